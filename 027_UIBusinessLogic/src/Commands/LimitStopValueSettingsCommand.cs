/*
 * Abstract command base whose Do and Undo delegate to the static Modify and Unmodify methods of
 * ModifyLimitStopValueSettingsHelper, using the helper passed in at construction. It also exposes
 * a scripting-support object to callers.
 */
using System;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public abstract class LimitStopValueSettingsCommand : CommandBase
    {
        private readonly ModifyLimitStopValueSettingsHelper _helper;

        public ModifyLimitStopSettings_ScriptingSupport ScriptingSupport { get; }

        protected LimitStopValueSettingsCommand(IFacade facade, ModifyLimitStopValueSettingsHelper helper, ModifyLimitStopSettings_ScriptingSupport scriptingSupport) : base(facade)
        {
            ScriptingSupport = scriptingSupport;
            _helper = helper;
        }

        #region Overrides of CommandBase
        /// <summary>
        /// A getter-only auto property that no constructor here assigns, so it is always null and
        /// never blocks execution.
        /// </summary>
        public override Exception CanExecuteException { get; }
        #endregion

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            ModifyLimitStopValueSettingsHelper.Modify(_helper);
        }

        public override void Undo()
        {
            ModifyLimitStopValueSettingsHelper.Unmodify(_helper);
        }

        /// <summary>
        /// The description is fixed, and the setter discards any value.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.Modify_Colorizer_Style;
            set { }
        }
    }
}
