/*
 * Declares two contracts: one returns a list of items, the other converts an object to and from
 * bytes.
 */
namespace Garrolor.RDS_API
{
    public interface IGetData<ManagedT>
    {
        System.Collections.Generic.List<ManagedT> GetData();
    }

    public interface IZSharpSerialization
    {
        byte[] Serialize();
        void Deserialize(byte[] data, int offset);
        void Deserialize(byte[] data);
    }
}
