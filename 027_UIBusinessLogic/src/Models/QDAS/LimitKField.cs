namespace UI.BusinessLogic.Models.QDAS
{
    public abstract class LimitKField : CharacteristicKField
    {
        /// <summary>
        /// Written as its integer value, 0 to 2.
        /// </summary>
        public enum LimitType
        {
            NoLimit = 0,
            LimitValue = 1,
            NaturalLimit = 2,
            // The tolerance builder's names: a side with a tolerance value has a limit value, a
            // disabled side has no limit.
            RealNumber = LimitValue,
            Unlimited = NoLimit
        }

        /// <summary>
        /// Subclasses differ only in which field they fill.
        /// </summary>
        protected LimitKField(int characteristicNo, KField kField, LimitType limitType) : base(characteristicNo,
            kField, ((int) limitType).ToString())
        {
        }
    }
}
