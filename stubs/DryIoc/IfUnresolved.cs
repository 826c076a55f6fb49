// Stand-in for DryIoc.IfUnresolved of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// What Resolve does for a service that has no registration.
    /// </summary>
    public enum IfUnresolved
    {
        Throw,
        ReturnDefault
    }
}
