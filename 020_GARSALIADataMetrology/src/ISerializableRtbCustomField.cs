/*
 * A custom field with a read-only description and key and a settable value.
 */
namespace GARSALIA.Data.Metrology;

public interface ISerializableRtbCustomField
{
    string Description { get; }

    string Key { get; }

    string Val { get; set; }
}
