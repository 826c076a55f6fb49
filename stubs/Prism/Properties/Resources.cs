// Stand-in for Prism.Properties.Resources of Prism: the messages the stand-in throws.
namespace Prism.Properties
{
    internal static class Resources
    {
        internal const string RegionNotFound = "The region manager does not contain the {0} region.";
        internal const string RegionNameExists = "A region named {0} is already registered.";
        internal const string NoRegionAdapter = "No region adapter is mapped for {0}.";
    }
}
