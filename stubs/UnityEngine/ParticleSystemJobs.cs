// Stand-in for Unity (UnityEngine.ParticleSystemJobs): only a placeholder so the scripts' `using` compiles.
namespace UnityEngine.ParticleSystemJobs
{
    public static class Placeholder { }
}
