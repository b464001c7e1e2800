/*
 * Draws a path gizmo in the Scene view: on each gizmo pass, path is rebuilt from every Transform
 * under this object, its own included, and lines are drawn in rayColor between consecutive
 * entries.
 */
using UnityEngine;
using UnityScript.Lang;

[AddComponentMenu(@"CarPhys/AIScripts/AIPath")]
[System.Serializable]
public class AIPath : MonoBehaviour
{
    public Array path;
    public Color rayColor;

    /// <summary>
    /// Defaults are an empty path and white lines.
    /// </summary>
    public AIPath()
    {
        path = new Array();
        rayColor = Color.white;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = rayColor;
        Array pathTransforms = (Array)transform.GetComponentsInChildren(typeof(Transform));
        path = new Array();
        foreach (Transform pathTransform in pathTransforms)
        {
            path.Add(pathTransform);
        }
        // After the full list, the object's own transform is appended once more.
        foreach (Transform pathTransform in pathTransforms)
        {
            if (pathTransform == transform)
            {
                path.Add(pathTransform);
            }
        }
        for (int v = 0; v < (path.length - 1); v++)
        {
            Vector3 point = (path[v] as Transform).position;
            if (v > 0)
            {
                Vector3 previousPoint = (path[(v - 1)] as Transform).position;
                Gizmos.DrawLine(previousPoint, point);
            }
        }
    }

    public virtual void Main()
    {
    }
}
