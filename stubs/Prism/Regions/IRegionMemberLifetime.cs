// Stand-in for Prism.Navigation.Regions.IRegionMemberLifetime of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A view or view model that says whether it stays in its region once deactivated.
    /// </summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }
}
