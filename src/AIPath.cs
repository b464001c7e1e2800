using UnityEngine;
using UnityScript.Lang;

[AddComponentMenu(@"CarPhys/AIScripts/AIPath")]
[System.Serializable]
public class AIPath : MonoBehaviour
{
    public Array path;
    public Color rayColor;

    public AIPath()
    {
        path = new Array();
        rayColor = Color.white;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        // Results include this object's own transform, which comes first.
        Array pathTransforms = (Array)(System.Array)transform.GetComponentsInChildren(typeof(Transform));
        path = new Array();
        foreach (Transform pathTransform in pathTransforms)
        {
            path.Add(pathTransform);
        }
        foreach (Transform pp in pathTransforms)
        {
            if (pp == transform)
            {
                path.Add(pp);
            }
        }
        // Lines join each entry to the one before it, so the first entry starts the route.
        for (int v = 0; v < (path.length - 1); v++)
        {
            Transform sp = (path[v] as Transform);
            Vector3 spp = sp.position;
            if (v > 0)
            {
                Transform sp2 = (path[(v - 1)] as Transform);
                Vector3 spp2 = sp2.position;
                Gizmos.DrawLine(spp2, spp);
            }
        }
    }

    public virtual void Main()
    {
    }
}
