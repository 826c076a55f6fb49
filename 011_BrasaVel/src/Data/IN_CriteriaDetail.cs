/*
 * Exposes a feature criterion's tolerance and nominal to scripts as plain properties. Getters read
 * the current tolerance from the tolerance display factory's provider, or the nominal from the
 * toleranced criteria provider, and turn the raw value into a display double through the criteria
 * display factory. Setters build a tolerance or nominal-override command and run it synchronously
 * with RunSync. Setters that change a value then mark the first holder of the criterion's toy
 * dirty in the compute engine and demand a sweep. The use-high and use-low flag setters only run
 * their command, and null values for high, low and nominal are rejected with a
 * ScriptCommandException.
 */
using BrasaVel.Actions.Base;
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace BrasaVel.Data
{
    [ExposeToScripting("Feature criteria detail object.", false)]
    public class IN_CriteriaDetail : IN_CriteriaDetailBase
    {
        public IN_CriteriaDetail()
        {
        }

        /// <summary>
        /// Passes the wrapped detail to the base class; the properties below reach the display
        /// factories through CriteriaDetail.
        /// </summary>
        public IN_CriteriaDetail(ICriteriaDetail detail)
            : base(detail)
        {
        }

        #region Public Properties
        [Parameter("Use High Tolerance?", false)]
        public bool UseHighTolerance
        {
            get
            {
                // Each cast throws InvalidCastException if the factory or its provider is not of
                // the single, set-tolerance kind.
                return ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance().UseUpper;
            }
            set
            {
                // The current tolerance is read first so the command is built from it, with only
                // the use-high flag replaced by value.
                var setTolerance = ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance();
                var dotNetCommand = CriteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(setTolerance.NewSetUseHigh(value));

                // Unlike the value setters, a flag change does not mark anything dirty or demand a
                // sweep.
                RunSync(dotNetCommand);
            }
        }

        [Parameter("Criteria High Tolerance", false)]
        public double? HighTolerance
        {
            get
            {
                // The upper raw value may be null; it is converted according to the criteria
                // display factory's type before being returned.
                return this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)CriteriaDetail.CriteriaDisplayFactory, CriteriaDetail.ToleranceDisplayFactory.CreateUpperDisplayProperty().GetNullableRawDisplayValue());
            }
            set
            {
                // A script None arrives here as null; rejecting it early keeps the .Value calls
                // below from failing.
                if (value == null)
                {
                    throw new ScriptCommandException("High Tolerance value cannot be None", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                var setTolerance = ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance();
                // Converts the script value from display units to a building value through
                // _displayFactory, and assumes the conversion yields a non-null result.
                var buildingValue = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value).Value;
                var dotNetCommand = CriteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(setTolerance.NewSetHigh(buildingValue));

                // The command runs before MarkDirty and DemandSweep, so the recomputation that
                // follows sees the new upper tolerance.
                RunSync(dotNetCommand);
                CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe());
                CurrentFacade.DemandSweep();
            }
        }

        [Parameter("Use Low Tolerance?", false)]
        public bool UseLowTolerance
        {
            get
            {
                return ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance().UseLower;
            }
            set
            {
                var setTolerance = ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance();
                var dotNetCommand = CriteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(setTolerance.NewSetUseLow(value));

                RunSync(dotNetCommand);
            }
        }

        [Parameter("Criteria Low Tolerance", false)]
        public double? LowTolerance
        {
            get
            {
                // Mirrors the HighTolerance getter, but reaches the lower value through the
                // deviation display factory interface.
                return this.GetCriteriaFactoryDoubleForType((ICriteriaDisplaySingleFactory)CriteriaDetail.CriteriaDisplayFactory, ((IToleranceDeviationDisplayFactory)CriteriaDetail.ToleranceDisplayFactory).CreateLowerDisplayProperty().GetNullableRawDisplayValue());
            }
            set
            {
                if (value == null)
                {
                    throw new ScriptCommandException("Low Tolerance value cannot be None", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                var setTolerance = ((ISetToleranceDeviationProvider)((IToleranceDisplaySingleFactory)CriteriaDetail.ToleranceDisplayFactory).ToleranceProvider).GetTolerance();
                var buildingValue = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value).Value;
                var dotNetCommand = CriteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(setTolerance.NewSetLow(buildingValue));

                // Same order as the high setter: apply the tolerance, mark the holder dirty, then
                // demand a sweep.
                RunSync(dotNetCommand);
                CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe());
                CurrentFacade.DemandSweep();
            }
        }

        [Parameter("Criteria Symmetric Tolerance Value", false)]
        public double SymmetricValue
        {
            // This property is write-only and non-nullable, so it has no null check. The current
            // tolerance is not read, so the symmetric tolerance replaces it outright.
            set
            {
                var buildingValue = this.GetBuildingValueFromCriteriaFactoryDoubleForType(_displayFactory, value).Value;
                var dotNetCommand = CriteriaDetail.ToleranceDisplayFactory.CreateSetToleranceCommand(SetToleranceDeviation.CreateSymmetric(buildingValue));

                RunSync(dotNetCommand);
                CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe());
                CurrentFacade.DemandSweep();
            }
        }

        [Parameter("Criteria Nominal", false)]
        public double? Nominal
        {
            get
            {
                return this.GetCriteriaFactoryDoubleForType(_displayFactory, _tolerancedCriteriaProvider.Value.Criteria.Nominal);
            }
            set
            {
                if (value == null)
                {
                    throw new ScriptCommandException("Nominal value cannot be None", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                // A first override command, created with the flag set to true over the same
                // providers, runs before the new nominal is converted and applied.
                var cmdNoOverride = SetCriteriaNominalOverrideCommand.Create(CurrentFacade, _tolerancedCriteriaProvider.YieldList(), true);
                RunSync(cmdNoOverride);

                if (_displayFactory == null)
                {
                    throw new InvalidOperationException();
                }
                SetCriteriaNominalOverrideCommand cmdSet = null;

                // Length factories convert with ConvertToBuildingLength and angle factories with
                // ConvertToBuildingAngle. Any other factory leaves cmdSet null, which leads to the
                // "Unsupported value" exception below.
                switch (_displayFactory.DoubleDisplayFactory)
                {
                    case LengthDisplayFactory _:
                        cmdSet = new SetCriteriaNominalOverrideCommand(CurrentFacade, _tolerancedCriteriaProvider.YieldList(), this.ConvertToBuildingLength(value.Value));
                        break;
                    case AngleDisplayFactory _:
                        cmdSet = new SetCriteriaNominalOverrideCommand(CurrentFacade, _tolerancedCriteriaProvider.YieldList(), this.ConvertToBuildingAngle(value.Value));
                        break;
                }

                if (cmdSet == null)
                {
                    throw new ScriptCommandException("Unsupported value", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                RunSync(cmdSet);
                CurrentFacade.Building.ComputeEngine.MarkDirty(_tolerancedCriteriaProvider.Toy.GetToy().GetFirstHolderOfMe());
                CurrentFacade.DemandSweep();
            }
        }
        #endregion

        #region Protected Methods
        protected override string GetNominalOutput()
        {
            // Reads the Nominal getter, which returns null as "None". The result ends with two
            // spaces, so a null nominal gives "Nominal: None  ".
            var nominalString = Nominal == null ? "None" : Convert.ToString(Nominal);
            return $"Nominal: {nominalString}{"  "}";
        }
        #endregion
    }
}
