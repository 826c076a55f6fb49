/*
 * Converts values of any type to byte arrays and back, as a matched pair.
 */
namespace GeoComClient {
    interface ITypeConverter {
        S Decode<S>(byte[] toDecode);

        byte[] Encode<T>(T toEncode);
    }
}
