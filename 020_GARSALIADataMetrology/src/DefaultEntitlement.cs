/*
 * Entitlement that blocks neither cloud operations nor instrument connections.
 */
namespace GARSALIA.Data.Metrology
{
    public class DefaultEntitlement : IEntitlement
    {
        public bool IsBlockingCloudOperations => false;
        public bool IsBlockingInstrumentConnection => false;
    }
}
