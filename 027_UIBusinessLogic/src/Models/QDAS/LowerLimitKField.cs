/*
 * Records which kind of lower limit a characteristic has, as a LowerLimitType K-field holding the
 * LimitType integer code.
 */
using JetBrains.Annotations;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class LowerLimitKField : LimitKField
    {
        public LowerLimitKField(int characteristicNo, LimitType limitType) : base(characteristicNo,
                                                                                  KField.LowerLimitType, limitType) { }
    }
}
