// Stand-in for Prism.IActiveAware of Prism.
namespace Prism
{
    /// <summary>
    /// A view or view model told when its region makes it active.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
