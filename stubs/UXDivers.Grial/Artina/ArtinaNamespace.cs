// Stand-in for the UXDivers.Artina.Shared namespace, which the app imports without using a member of it.
namespace UXDivers.Artina.Shared
{
    public static class ArtinaNamespace
    {
    }
}
