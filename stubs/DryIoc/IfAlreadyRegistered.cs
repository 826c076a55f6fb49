// Stand-in for DryIoc.IfAlreadyRegistered of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// What a registration does when the service already has one with the same key.
    /// </summary>
    public enum IfAlreadyRegistered
    {
        AppendNotKeyed,
        Throw,
        Keep,
        Replace,
        AppendNewImplementation
    }
}
