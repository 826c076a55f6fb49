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
            RealNumber = 3,
            Unlimited = 4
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
