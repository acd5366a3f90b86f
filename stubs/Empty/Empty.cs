// Stand-in for Curvy (FluffyUnderware.Curvy) and LanteRel: the scripts name these namespaces and use nothing from them.
namespace FluffyUnderware.Curvy
{
    public static class CurvyPlaceholder { }
}

namespace LanteRel
{
    public static class LanteRelPlaceholder { }
}
