/*
 * Serializable holder for one option, whether toy lock controls are hidden; it defaults to false
 * and can be copied from another settings instance.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    [Blur("FunctionGuardSettings", 0)]
    public class FunctionGuardSettings : IBlurSerializable, IFunctionGuardSettings
    {
        /// <summary>
        /// A new field would have to be written here and read back in the protected constructor in
        /// the same order.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(HideToyLockControls);
        }
        protected FunctionGuardSettings(BlurSerializer s)
        {
            HideToyLockControls = s.ReadBool();
        }

        public FunctionGuardSettings()
        {
            InitializeSettings();
        }
        public FunctionGuardSettings(IFunctionGuardSettings src)
        {
            Apply(src);
        }

        public bool HideToyLockControls { get; set; }

        public void Apply(IFunctionGuardSettings settings)
        {
            HideToyLockControls = settings.HideToyLockControls;
        }
        public void InitializeSettings()
        {
            HideToyLockControls = false;
        }

    }

    



}
