// A plain stand-in for the Unity engine, which is not rebuilt here: only the members that the scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang;

public class Array : IEnumerable
{
    readonly List<object> items = new List<object>();

    public int length
    {
        get { return items.Count; }
    }

    public object this[int index]
    {
        get { return items[index]; }
    }

    public void Add(object item)
    {
        items.Add(item);
    }

    public IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }

    public static explicit operator Array(System.Array source)
    {
        var array = new Array();
        array.items.AddRange(source.Cast<object>());
        return array;
    }
}
