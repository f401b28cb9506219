/*
 * Draws one Unity gizmo shape at a point. It sets the shared gizmo color, then draws a solid or
 * wire cube or sphere whose size is a single edge length or diameter.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
    public class GizmoTypeDrawer
    {
        public static void Draw(Vector3 center, GizmoType type, Color color, float size)
        {
            Gizmos.color = color;
            switch (type)
            {
                case GizmoType.Cube:
                    Gizmos.DrawCube(center, Vector3.one * size);
                    break;
                case GizmoType.Sphere:
                    // Spheres take size as a diameter, so size 2 gives radius 1, which matches a
                    // cube with edge 2.
                    Gizmos.DrawSphere(center, size * 0.5f);
                    break;
                case GizmoType.WireCube:
                    Gizmos.DrawWireCube(center, Vector3.one * size);
                    break;
                case GizmoType.WireSphere:
                    Gizmos.DrawWireSphere(center, size * 0.5f);
                    break;
                // Any other type draws nothing, but Gizmos.color has already been changed.
                default:
                    break;
            }
        }
    }
}
