namespace GARSALIA.Core
{
    /// <summary>
    /// A toy that callouts can be attached to; callouts with no data move to the nearest one. (marker interface)
    /// </summary>
    public interface ICalloutTarget
    {
    }
}
