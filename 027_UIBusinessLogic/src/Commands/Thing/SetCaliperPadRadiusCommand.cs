/*
 * Sets a caliper pad radius. When the pads are locked together, both radii take the new value;
 * otherwise only the first or the second pad changes, as chosen by _firstPad. Do records both
 * previous radii, so Undo can restore them whichever one changed.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class SetCaliperPadRadiusCommand : CommandBase
    {
        CaliperFeatureToy _caliper;
        bool _firstPad;
        private double _radius;
        private double _previousFirstRadius;
        private double _previousSecondRadius;

        public SetCaliperPadRadiusCommand(IFacade facade, CaliperFeatureToy caliper, bool firstPad, double radius) : base(facade)
        {
            _caliper = caliper;
            _firstPad = firstPad;
            _radius = radius;
        }

        /// <summary>
        /// Never assigned, so it is always null.
        /// </summary>
        public override Exception? CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            _previousFirstRadius = _caliper.FirstPadRadius;
            _previousSecondRadius = _caliper.SecondPadRadius;

            if (_caliper.LockPadRadii)
            {
                // Example: locked pads with radii 2 and 2, set to 3, become 3 and 3, and Undo
                // returns both to 2.
                _caliper.FirstPadRadius = _caliper.SecondPadRadius = _radius;
            }
            else if (_firstPad)
            {
                _caliper.FirstPadRadius = _radius;
            }
            else
            {
                _caliper.SecondPadRadius = _radius;
            }

            _caliper.MarkDirty();
            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Both radii are restored even when only one changed, which matches the unlocked
            // single-pad case too.
            _caliper.FirstPadRadius = _previousFirstRadius;
            _caliper.SecondPadRadius = _previousSecondRadius;

            _caliper.MarkDirty();
            RequestDirtSweep();
        }

        public override string Description
        {
            get { return PromptingStrings.Set_Caliper_Pad_Radius; }
            set { }
        }
    }
}
