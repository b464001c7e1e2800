/*
 * Drives the car, route and loading-screen scripts through Engine.Frame and checks the grip
 * values, gizmo lines and loading text they leave behind. Car builds a car at a given forward
 * speed, with a wheel collider that starts at stiffness 1 and asymptote 0.75, and AssertGrip
 * compares both values to four decimals. Objects made by earlier tests stay in the scene and keep
 * updating on every frame, so each check reads only objects its own test holds or a type that only
 * that test creates. Every test also ends with no key held, so the next test's first key press
 * counts as new.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so every job's test stays in this one class.
public class JobTests
{
    static BrakePhysics Car(float speed)
    {
        var car = new GameObject();
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
        var brake = car.AddComponent<BrakePhysics>();
        brake.Collider = car.AddComponent<WheelCollider>();
        brake.Car = car;
        return brake;
    }

    static void AssertGrip(BrakePhysics brake, float stiffness, float asymptoteValue)
    {
        Assert.Equal(stiffness, brake.Collider.sidewaysFriction.stiffness, 4);
        Assert.Equal(asymptoteValue, brake.Collider.sidewaysFriction.asymptoteValue, 4);
    }

    [Fact]
    public void RouteGizmoDrawsTheSameLinesOnEveryRepaint()
    {
        var points = new[] { new Vector3(5, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10), new Vector3(10, 0, 0) };
        var route = new GameObject().AddComponent<AIPath>();
        route.transform.position = points[0];
        route.rayColor = new Color { r = 1, a = 1 };
        foreach (var point in points[1..])
        {
            var waypoint = new GameObject();
            waypoint.transform.position = point;
            waypoint.transform.SetParent(route.transform);
        }
        for (int repaint = 0; repaint < 2; repaint++)
        {
            Gizmos.drawn.Clear();
            route.OnDrawGizmos();
            // Three lines join the route's own position to each child in order, all in rayColor,
            // and the second pass gives the same three rather than adding to them.
            Assert.Equal(points[..3].Zip(points[1..], (from, to) => (from, to, route.rayColor)), Gizmos.drawn);
        }
    }

    [Fact]
    public void HandbrakeHeldBySpaceOrButtonGripsFromTheNextFrame()
    {
        var brake = Car(20);
        brake.HandBrakeBool = true;
        Engine.Frame(0.1f, KeyCode.Space);
        AssertGrip(brake, 1, 0.75f);
        Engine.Frame(0.1f, KeyCode.Space);
        // Holding Space changes nothing on the frame it goes down; the asymptote drops to 0.2 on
        // the frame after.
        AssertGrip(brake, 1, 0.2f);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.75f);

        brake.HandBrakerTrue();
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.2f);
        brake.HandBrakerFalse();
        Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.75f);
    }

    [Fact]
    public void DriftTogglesWithGAndWinsOverHandbrakeAndAutoHandbrake()
    {
        var brake = Car(20);
        brake.HandBrakeBool = true;
        brake.AutoHandBrakeBool = true;
        brake.Collider.sidewaysSlip = 0.1f;
        // A 4-second frame with slip is longer than the 3.5 seconds after which the auto-handbrake
        // test sees its grip change. Even so, drift's grip of 0.1 and 7 holds under Space as well.
        Engine.Frame(4, KeyCode.G);
        Engine.Frame(0.1f, KeyCode.Space);
        AssertGrip(brake, 0.1f, 7);
        Engine.Frame(0.1f, KeyCode.Space);
        AssertGrip(brake, 0.1f, 7);
        brake.Collider.sidewaysSlip = 0;
        Engine.Frame(0.1f, KeyCode.G);
        Engine.Frame(0.1f);
        // With drift off, one 0.1-second frame moves each value 0.3 back toward the start: 0.1 +
        // 0.3 = 0.4 and 7 - 0.3 = 6.7.
        AssertGrip(brake, 0.4f, 6.7f);
    }

    [Fact]
    public void AutoHandbrakeAfterLongSlipAndReleasedOnFirstFrameUnderThreshold()
    {
        var brake = Car(20);
        brake.AutoHandBrakeBool = true;
        brake.Collider.sidewaysSlip = -0.1f;
        for (int frame = 0; frame < 34; frame++)
            Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.75f);
        Engine.Frame(0.1f);
        // Thirty-four 0.1-second frames of slip leave the grip alone, and the thirty-fifth
        // switches it to stiffness 2 and asymptote 0.2.
        AssertGrip(brake, 2, 0.2f);
        brake.Collider.sidewaysSlip = 0.06f;
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.75f);
    }

    [Fact]
    public void StartGripOnlyUnderThirtyMph()
    {
        var brake = Car(11.5f);
        brake.StartSideBool = true;
        Engine.Frame(0.1f);
        AssertGrip(brake, 1.5f, 0.75f);
        brake.Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 11.6f);
        Engine.Frame(0.1f);
        AssertGrip(brake, 1, 0.75f);
    }

    [Fact]
    public void RecoveryMovesThreeASecondAndStopsAtTheStartingGrip()
    {
        var brake = Car(20);
        brake.Collider.sidewaysFriction = new WheelFrictionCurve { stiffness = 2, asymptoteValue = 0.5f };
        Engine.Frame(0.1f, KeyCode.G);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f, KeyCode.G);
        Engine.Frame(0.5f);
        // Recovery starts from drift's 0.1 and 7, and half a second moves each value by 1.5. After
        // that, stiffness stops at the starting 2 while the asymptote goes from 5.5 to 4. After
        // 1.2 more seconds the asymptote would pass 0.5, so it stops there.
        AssertGrip(brake, 1.6f, 5.5f);
        Engine.Frame(0.5f);
        AssertGrip(brake, 2, 4);
        Engine.Frame(1.2f);
        AssertGrip(brake, 2, 0.5f);
    }

    [Fact]
    public void LoadingScreenFadesInLetsTheLevelActivateThenHidesAndIsReused()
    {
        var prefab = new GameObject();
        prefab.SetActive(false);
        var prefabScreen = prefab.AddComponent<LoadingEkrani>();
        prefabScreen.panel = prefab.AddComponent<RawImage>();
        prefabScreen.yazi = prefab.AddComponent<Text>();
        Resources.assets["LoadingEkrani"] = prefab;

        LoadingEkrani.LevelYukle("Level2");
        var screen = Assert.Single(Object.FindObjectsOfType<LoadingEkrani>());
        for (int frame = 1; frame <= 4; frame++)
        {
            Assert.Null(Engine.Frame(0.25f));
            var text = Assert.Single(Object.FindObjectsOfType<Text>());
            Assert.Equal("Loading %090", text.text);
            // Alpha rises by 0.3125 per 0.25-second frame, while the text stays at the 0.9
            // progress.
            Assert.Equal(0.3125f * frame, text.color.a, 4);
            Assert.Equal(0.3125f * frame, screen.panel.color.a, 4);
        }
        Assert.Equal("Level2", Engine.Frame(0.25f));
        Assert.Equal("Loading %100", screen.yazi.text);
        Assert.Empty(Object.FindObjectsOfType<LoadingEkrani>());

        LoadingEkrani.LevelYukle("Level3");
        Assert.Same(screen, Assert.Single(Object.FindObjectsOfType<LoadingEkrani>()));
        Assert.Null(Engine.Frame(0.25f));
        Assert.Equal("Level3", Engine.Frame(0.25f));
    }
}
