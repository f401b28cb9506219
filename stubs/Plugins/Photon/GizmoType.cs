// Stands in for the Photon network service's bundled client library (ExitGames.Client.GUI):
// the gizmo shapes its GizmoTypeDrawer draws.
namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        Cube,
        Sphere,
        WireCube,
        WireSphere
    }
}
