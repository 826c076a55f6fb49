/*
 * Command that makes a connected instrument use the selectable target matching a requested type
 * and radius, delegating the change to a nested SetSelectableTargetCommand that Undo and Redo
 * forward to. Do filters the live instrument's targets by type, picks one whose name encodes the
 * matching diameter, prefers a unique target whose converted radial offset matches, falls back to
 * the first of the type only for types without a selectable radius, and otherwise throws
 * CommandFailureException.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;
using static System.Globalization.CultureInfo;
using static System.Linq.Enumerable;

namespace UI.BusinessLogic.Commands
{
    public class SetPlayProbeCommand : CommandBase
    {
        private readonly PlaySetProbe _playToy;
        private readonly GARSALIA.Data.Metrology.Instrument _instrument;
        private readonly targetType _targetType;
        private readonly double _radiusInInches;
        /// <summary>
        /// Set only by Do; Undo or Redo before Do dereferences null.
        /// </summary>
        private SetSelectableTargetCommand _setSelectableTarget;

        public override Exception CanExecuteException => null;

        public SetPlayProbeCommand(IFacade facade, PlaySetProbe playToy, targetType targetType, double radiusInInches)
            : base(facade)
        {
            _playToy = playToy;
            _instrument = _playToy.GetData();
            _targetType = targetType;
            _radiusInInches = radiusInInches;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) { throw CanExecuteException; }

            var liveInst = ConnectionHelper.GetLiveInstrumentVmCheckingConnection(Facade, _instrument);
            var targets = liveInst.SelectableTargetsViewModels.Where(s => s.SelectableTarget.targAtt.targType == _targetType).ToList();
            // No target of the requested type at all: fail with the localized type name.
            if (!targets.Any())
            {
                var localizedProbeTypeString = _targetType.GetLocalizationKey().Translate();
                throw new CommandFailureException(string.Format(CommandStrings.InstrumentDoesNotSupportSelectableProbesOfThisType, _instrument.Name, localizedProbeTypeString));
            }
            // The name match compares against twice the radius, i.e. the diameter: radius 0.25
            // matches a target named "Ball 0.5".
            SelectableTarget targetToCheck = targets.FirstOrDefault(s => DoesTargetMatchProbeSize(s.SelectableTarget, _radiusInInches))?.SelectableTarget;

            var targetsMatchingSize = targets.Where(t => RadiiMatch(t, _radiusInInches)).ToList();
            // A single radius match overrides the name match; with zero or several radius matches
            // the name match stands.
            if (targetsMatchingSize.Count == 1) { targetToCheck = targetsMatchingSize[0].SelectableTarget; }

            //only fall back to a default for target types without a selectable radius
            if (targetToCheck == null && !_targetType.DoesTargetHaveSelectableRadius())
            {
                // Every entry in targets already has this type, so this takes the first one.
                targetToCheck = targets.FirstOrDefault(s => s.SelectableTarget.targAtt.targType == _targetType)?.SelectableTarget;
            }

            if (targetToCheck == null)
            {
                throw new CommandFailureException(string.Format(CommandStrings.InstrumentDoesNotContainMatchingSelectableTarget, _instrument.Name, _targetType, _radiusInInches));
            }

            _setSelectableTarget = new SetSelectableTargetCommand(Facade, _instrument, targetToCheck);
            DoNestedCommand<SetSelectableTargetCommand>(_setSelectableTarget, cancelToken);
        }

        public override void Undo() => _setSelectableTarget.Undo();

        public override void Redo() => _setSelectableTarget.Redo();

        private bool RadiiMatch(SelectableTargetViewModel targetVm, double radiusInInInches)
        {
            // The live instrument is resolved again for each target checked, and the cast assumes
            // the wrapped view model is an InstrumentToyViewModel.
            var liveInst = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_instrument);
            // The target's offset is in instrument units and is converted to inches before
            // comparing, since the requested radius is in inches.
            var targetRadiusInInches = UnitOfLength.Convert(targetVm.SelectableTarget.radialOffset, liveInst.LiveInstrumentVM.InstUnits.LengthUnits, UnitOfLength.UnitType.Inches);
            // A tolerance of 1e-08 inches after conversion.
            if (radiusInInInches.IsEqualWithinTolerance(targetRadiusInInches, 1e-08, false)) { return true; }
            return false;
        }

        public override string Description
        {
            get { return Strings.Set_Probe_Reflector; }
            set { }
        }

        private static bool DoesTargetMatchProbeSize(SelectableTarget target, double probeRadius)
        {
            // The leading lazy ".*?" means the first decimal number in the name is captured whole:
            // "Ball 12.7" yields "12.7".
            Match match = Regex.Match(target.name, @"^.*?([0-9]+\.[0-9]+).*$"); //any number of digits, a decimal point ('.' in invariant culture), any number of digits
            // The tolerance of 1e-14 is effectively exact. A name holding only an integer, such as
            // "Ball 12", never matches because the pattern needs a decimal point.
            return match.Success && Convert.ToDouble(match.Groups[1].Value, InvariantCulture).IsEqualWithinTolerance(probeRadius * 2, 1e-14, false);
        }
    }
}
