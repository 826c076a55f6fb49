/*
 * Holds a serial number as a K-field fixed to characteristic number 0.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class SerialNumberKField : CharacteristicKField
    {
        public SerialNumberKField(string value) : base(0, KField.SerialNumber, value)
        {
        }
    }
}
