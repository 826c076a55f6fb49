/*
 * Holds the GeoCom communication return-code bounds, 3072 to 3107, that both header codecs share.
 */
namespace GeoComClient
{
    internal class EncoderDecoderBase
    {
        protected const int GRC_COM = 3072;

        protected const int GRC_COM_CONS_REQ = 3107;

        protected const int GRC_COM_ERO = 3072;
    }
}
