// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts call.
namespace UnityEngine.UI;

public class Graphic : Component
{
    public Color color;
}

public class RawImage : Graphic
{
}

public class Text : Graphic
{
    public string text;
}
