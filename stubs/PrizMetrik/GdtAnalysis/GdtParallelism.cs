// Stand-in for PrizMetrik.GdtAnalysis.GdtParallelism (parallelism).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtParallelism : GdtOrientation
    {
    }
}
