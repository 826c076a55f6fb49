using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    /// <summary>A toy whose tolerance can be edited.</summary>
    public interface IToyWithTolerance : ISetToleranceProvider, IExposeToy<Toy>
    {
    }
}
