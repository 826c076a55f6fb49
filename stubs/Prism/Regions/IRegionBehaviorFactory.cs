// Stand-in for Prism.Navigation.Regions.IRegionBehaviorFactory of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// The behavior types every new region gets, by key.
    /// </summary>
    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        bool ContainsKey(string behaviorKey);

        IRegionBehavior CreateFromKey(string key);
    }
}
