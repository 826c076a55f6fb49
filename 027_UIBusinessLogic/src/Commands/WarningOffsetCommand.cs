/*
 * Changes the upper or lower warning offset as an undoable command. Each factory clones the live
 * settings, changes one offset on the clone and hands both to a ModifyWarningOffsetHelper. Do
 * copies the clone into the live settings, and Undo restores the snapshot the helper took.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using UI.Localization;
using System.Threading;
using System;

namespace UI.BusinessLogic.Commands
{
    public class WarningOffsetCommand : CommandBase
    {
        private readonly ModifyWarningOffsetHelper _helper;
        /// <summary>
        /// Do and Undo do not use this here; it is only stored and exposed.
        /// </summary>
        public ModifyLimitStopSettings_ScriptingSupport ScriptSupport { get; }

        private WarningOffsetCommand(IFacade facade, ModifyWarningOffsetHelper helper, ModifyLimitStopSettings_ScriptingSupport scriptSupport) : base(facade)
        {
            ScriptSupport = scriptSupport;
            _helper = helper;
        }

        public static WarningOffsetCommand ModifyUpper(IFacade facade, WarningStopValueSettings settings, double newOffset, ModifyLimitStopSettings_ScriptingSupport scriptSupport)
        {
            var clone = settings.MakeCopy();
            // At this point the clone differs from the live settings only in UpperOffset.
            clone.UpperOffset = newOffset;
            return new WarningOffsetCommand(facade, new ModifyWarningOffsetHelper(settings, clone), scriptSupport);
        }

        public static WarningOffsetCommand ModifyLower(IFacade facade, WarningStopValueSettings settings, double newOffset, ModifyLimitStopSettings_ScriptingSupport scriptSupport)
        {
            var clone = settings.MakeCopy();
            // At this point the clone differs from the live settings only in LowerOffset.
            clone.LowerOffset = newOffset;
            return new WarningOffsetCommand(facade, new ModifyWarningOffsetHelper(settings, clone), scriptSupport);
        }

        /// <summary>
        /// This is always null, so nothing prevents execution.
        /// </summary>
        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            ModifyWarningOffsetHelper.Modify(_helper);
        }

        public override void Undo()
        {
            ModifyWarningOffsetHelper.Unmodify(_helper);
        }

        public override string Description { get => CommandStrings.Modify_Warning_Offset; set { } }
    }
}
