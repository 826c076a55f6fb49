// Stand-in for DryIoc.Setup of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Extra settings of a registration.
    /// </summary>
    public sealed class Setup
    {
        public static readonly Setup Default = new Setup();

        /// <summary>The container holds a created or given instance only weakly.</summary>
        public bool WeaklyReferenced { get; private set; }

        /// <summary>The service is resolved by a call each time instead of being inlined into its consumer.</summary>
        public bool AsResolutionCall { get; private set; }

        public static Setup With(bool weaklyReferenced = false, bool asResolutionCall = false)
        {
            return new Setup { WeaklyReferenced = weaklyReferenced, AsResolutionCall = asResolutionCall };
        }
    }
}
