/*
 * Applies computed scales from scale bar toys to the instruments they point at, and keeps what
 * Undo needs to reverse it. Each toy's GetScaleToApplyToInstrument decides whether it yields an
 * instrument and a scale, and toys that yield none are skipped both in the check and in Do. Do
 * records each touched instrument next to its previous overall scale in two parallel lists, and
 * Undo walks them backwards. The lock check runs before any change, so one locked target leaves
 * every instrument untouched.
 */
namespace UI.BusinessLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using GARSALIA.Data.Metrology;
    using GARSALIA.Logging;

    using UI.BusinessLogic.Base;
    using UI.Interfaces.Data;
    using UI.Localization;

    public class ApplyScaleBarCommand : CommandBase
    {
        public static bool CanExecute(IEnumerable<ScaleBarToy> toys)
        {
            return InnerCanExecuteException(toys) == null;
        }

        /// <summary>
        /// Only instruments a toy actually yields a scale for are checked; an empty or all-skipped
        /// toy list gives null, so the command counts as executable.
        /// </summary>
        private static Exception InnerCanExecuteException(IEnumerable<ScaleBarToy> toys)
        {
            var instruments = new List<Instrument>();
            foreach (var s in toys)
            {
                Instrument i;
                double scale;
                if (s.GetScaleToApplyToInstrument(out i, out scale))
                {
                    instruments.Add(i);
                }
            }

            return instruments.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;
        }

        public override Exception CanExecuteException => InnerCanExecuteException(ScaleBars);

        public override string Description { get; set; } = CommandStrings.Apply_Computed_Scale_to_Instrument;

        public ApplyScaleBarCommand(IFacade facade, List<ScaleBarToy> scaleBars) : base(facade)
        {
            this.ScaleBars = scaleBars;
        }

        protected override bool Undoable => this._instruments.Any();

        public List<ScaleBarToy> ScaleBars { get; private set; }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (this.CanExecuteException != null)
            {
                throw this.CanExecuteException;
            }

            Instrument instrument; double scale;
            foreach (var scaleBar in this.ScaleBars)
            {
                if (scaleBar.GetScaleToApplyToInstrument(out instrument, out scale))
                {
                    // The old scale is read before AddScaleToInstrument and stored at the same
                    // index as its instrument, which is how Undo pairs them.
                    this._oldScales.Add(instrument.GetOverallInstrumentScale());
                    this._instruments.Add(instrument);
                    this.Building.AddScaleToInstrument(instrument, scale);
                }
                else
                {
                    logger.Debug("Error getting scale.");
                }
            }

            this.RequestDirtSweep();
        }

        public override void Undo()
        {
            // Reverse order matters when one instrument is targeted twice: with s0 and then s1
            // recorded, restoring s1 first and s0 last leaves the original s0.
            for (var i = _instruments.Count - 1; i >= 0; --i)
            {
                this.Building.SetInstrumentScale(_instruments[i], _oldScales[i]);
            }

            this.RequestDirtSweep();
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ApplyScaleBarCommand));

        public override void Redo()
        {
            // Clearing first keeps both lists aligned with the fresh run, since Do records the old
            // scales again.
            this._oldScales.Clear();
            this._instruments.Clear();
            this.Do();
        }

        private readonly List<double> _oldScales = new List<double>();
        private readonly List<Instrument> _instruments = new List<Instrument>();
    }
}
