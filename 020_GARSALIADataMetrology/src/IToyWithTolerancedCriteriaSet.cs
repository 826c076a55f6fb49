using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

/// <summary>A toy with a set of toleranced criteria and their nominal values.</summary>
public interface IToyWithTolerancedCriteriaSet : ITolerancedCriteriaSet, INominalValueProvider, IExposeToy<Toy>
{
}
