/*
 * Adds one working color stop to fixed colorizer settings as an undoable step, and undo removes
 * the same stop instance.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Colorizer.FixedColorStops
{
    public class AddNewFixedStopCommand : CommandBase
    {
        private readonly FixedColorizerSettings _settings;
        private readonly WorkingColorStop _newStop;

        public AddNewFixedStopCommand(IFacade facade, FixedColorizerSettings settings, WorkingColorStop newStop)
            : base(facade)
        {
            _settings = settings;
            _newStop = newStop;
        }

        /// <summary>
        /// This is never assigned here, so it stays null and the command is never blocked.
        /// </summary>
        public override Exception CanExecuteException { get; }
        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            _settings.Add(_newStop);
        }

        public override void Undo()
        {
            _settings.Remove(_newStop);
        }

        /// <summary>
        /// It stays empty unless a caller sets it.
        /// </summary>
        public override string Description { get; set; }
    }
}
