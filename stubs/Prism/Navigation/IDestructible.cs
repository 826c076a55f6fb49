// Stand-in for Prism.Navigation.IDestructible of Prism.
namespace Prism.Navigation
{
    /// <summary>
    /// A view or view model told when it leaves its region for good.
    /// </summary>
    public interface IDestructible
    {
        void Destroy();
    }
}
