// The engine's part: builds what a scene holds, then reads one command a line:
// waypoint X Y Z | draw | load LEVEL | handbrake on | handbrake off | frame DT SPEED SLIP [space] [g]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Builds one route, one car with every brake option switched on, and an inactive loading-screen
// prefab, then turns each input line into a call on them. State carries over between lines:
// waypoints pile up under the route, and each frame command advances the shared engine time and
// input. A key therefore counts as pressed only on a frame whose previous frame command did not
// hold it.
var route = new GameObject().AddComponent<AIPath>();

var car = new GameObject();
var body = car.AddComponent<Rigidbody>();
var brake = car.AddComponent<BrakePhysics>();
brake.Collider = car.AddComponent<WheelCollider>();
brake.Car = car;
brake.HandBrakeBool = true;
brake.AutoHandBrakeBool = true;
brake.StartSideBool = true;

var prefab = new GameObject();
// Kept inactive so FindObjectsOfType skips it, and only copies made from it by a load show up in
// frame output.
prefab.SetActive(false);
var screen = prefab.AddComponent<LoadingEkrani>();
screen.panel = prefab.AddComponent<RawImage>();
screen.yazi = prefab.AddComponent<Text>();
Resources.assets["LoadingEkrani"] = prefab;

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Rebuilt from the split words, so extra spaces between words still match the fixed commands.
    var command = string.Join(" ", words);
    Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        if (words.Length == 4 && words[0] == "waypoint")
        {
            var waypoint = new GameObject();
            waypoint.transform.position = new Vector3(number(1), number(2), number(3));
            waypoint.transform.SetParent(route.transform);
        }
        else if (command == "draw")
        {
            // Gizmos.drawn is static and only grows, so it is emptied before each repaint.
            Gizmos.drawn.Clear();
            route.OnDrawGizmos();
            foreach (var drawn in Gizmos.drawn)
            {
                Console.WriteLine($"line {drawn.from} -> {drawn.to}");
            }
        }
        else if (words.Length == 2 && words[0] == "load")
        {
            LoadingEkrani.LevelYukle(words[1]);
        }
        else if (command == "handbrake on")
        {
            brake.HandBrakerTrue();
        }
        else if (command == "handbrake off")
        {
            brake.HandBrakerFalse();
        }
        else if (words.Length >= 4 && words[0] == "frame")
        {
            body.velocity = new Vector3(0, 0, number(2));
            brake.Collider.sidewaysSlip = number(3);
            // Keys after SLIP are optional and matched ignoring case, so space and g both work; a
            // name outside KeyCode throws ArgumentException, and the line is then reported as
            // unknown.
            var keys = Array.ConvertAll(words[4..], key => Enum.Parse<KeyCode>(key, true));
            var loaded = Engine.Frame(number(1), keys);
            var output = FormattableString.Invariant($"grip {brake.Collider.sidewaysFriction.stiffness} {brake.Collider.sidewaysFriction.asymptoteValue}");
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                output += FormattableString.Invariant($" | {text.text} {text.color.a}");
            }
            Console.WriteLine(loaded == null ? output : output + " | loaded " + loaded);
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }
    catch (Exception error) when (error is FormatException || error is ArgumentException)
    {
        Console.WriteLine("unknown command: " + line);
    }
}
