// Stand-in for DOTween (DG.Tweening): Init sets up the tween engine; nothing is tweened by the scripts.
namespace DG.Tweening
{
    public static class DOTween
    {
        static bool initialized;

        public static void Init() => initialized = true;
    }
}
