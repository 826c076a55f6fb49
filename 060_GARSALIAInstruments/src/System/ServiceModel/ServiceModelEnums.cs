/*
 * Declares concurrency and instance-context mode enums inside the System.ServiceModel namespace.
 */
namespace System.ServiceModel
{
    public enum ConcurrencyMode
    {
        Single,
        Reentrant,
        Multiple
    }

    public enum InstanceContextMode
    {
        PerSession,
        PerCall,
        Single
    }
}
