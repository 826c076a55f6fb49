/*
 * Records which kind of upper limit a characteristic has, as an UpperLimitType K-field holding the
 * LimitType integer code.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class UpperLimitKField : LimitKField
    {
        public UpperLimitKField(int characteristicNo, LimitType limitType) : base(characteristicNo,
                                                                                  KField.UpperLimitType, limitType) { }
    }
}
