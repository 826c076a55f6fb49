/*
 * Exposes a point projector's behavior settings to scripts as four parameters. Getters read the
 * toy's last construction method or its PointProjectorBehavior settings through the fields that
 * CommonInit fills. Each setter checks the script value and then applies it as a command through
 * RunSync instead of writing the settings directly. Offset mode and offset value only report
 * values when the current operation allows them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    [ExposeToScripting("Point Project object")]
    public class IN_PointProjector : IN_DataTyped<PointProjectorViewModel>
    {
        private PointProjectorBehaviorSettings _behaviorSettings = null;
        private Func<ConstructionMethod> _operation;
        private Func<PointOffsetMode> _offsetMode;

        public IN_PointProjector()
            : base()
        {
        }

        public IN_PointProjector(PointProjectorViewModel toyVm)
            : base(toyVm)
        {
            CommonInit();
        }

        public IN_PointProjector(string ppName)
            : base(ppName)
        {
            CommonInit();
        }

        public IN_PointProjector(IFacade facade, string ppName)
            : base(facade, ppName)
        {
            CommonInit();
        }

        /// <summary>
        /// Called by every constructor except the parameterless one. The settings stay null when
        /// the toy's behavior is not a PointProjectorBehavior. The operation is read through a
        /// delegate, so each call sees the behavior's current LastConstructionMethod rather than
        /// the value at construction.
        /// </summary>
        private void CommonInit()
        {
            _behaviorSettings = (ViewModel.Toy.Behavior as PointProjectorBehavior)?.PointProjectorBehaviorSettings;
            _operation = () =>
                {
                    return ViewModel.Toy.Behavior.LastConstructionMethod;
                };
            _offsetMode = () =>
                {
                    // Falls back to BestFit when there are no settings, so OffsetValue treats that
                    // case as not PointOffsetOverride.
                    return _behaviorSettings?.PointOffsetMode ?? PointOffsetMode.BestFit;
                };
        }

        #region Point Projector Parameters

        [Parameter("Projector MaxPointCount")]
        public int? MaxPointCount
        {
            get { return _behaviorSettings.MaxCloudPointCount; }
            set
            {
                // A null from the script is ignored and leaves the count unchanged.
                if (value == null)
                {
                    return;
                }

                // The target member is passed by name as a string, so it has to match the member
                // on the settings object; the command runs synchronously.
                SetPropertyOrFieldCommand command = new SetPropertyOrFieldCommand(this.CurrentFacade, _behaviorSettings, "MaxCloudPointCount", value, ViewModel.GetToy());
                this.RunSync(command);
            }
        }

        [Parameter("Projector Operation")]
        public string Operation
        {
            get { return _operation().ToString(); }
            set
            {
                ConstructionMethod method;
                // The string must name a ConstructionMethod member, such as "OffsetAlongNormal",
                // matched case-sensitively by Enum.TryParse's default; any other text raises a
                // failure.
                if (!Enum.TryParse(value, out method))
                {
                    throw new ScriptCommandException("Operation " + value + " is not valid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                this.RunSync(new SetConstructionMethodCommand(this.CurrentFacade, this.ViewModel.Toy.Yield(), method));
            }
        }

        [Parameter("Projector Offset Mode.  Applicable if Operation is OffsetAlongNormal")]
        public string OffsetMode
        {
            get
            {
                // Returns null for any operation other than OffsetAlongNormal, even though the
                // stored setting still has a value.
                return _operation() != ConstructionMethod.OffsetAlongNormal ? null : (_behaviorSettings.PointOffsetMode.ToString());
            }
            set
            {
                PointOffsetMode pointOffsetMode;
                // Unlike OffsetValue, this setter does not check the current operation, so the
                // mode can be stored while it is not in effect.
                if (!Enum.TryParse(value, out pointOffsetMode))
                {
                    throw new ScriptCommandException("OffsetMode " + value + " is not valid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                SetPropertyOrFieldCommand command = new SetPropertyOrFieldCommand(this.CurrentFacade, _behaviorSettings, "PointOffsetMode", pointOffsetMode, this.ViewModel.Toy);
                this.RunSync(command);
            }
        }

        [Parameter("Projector Offset Value.  Applicable if Operation is OffsetAlongNormal and OffsetMode is PointOffsetOverride")]
        public double? OffsetValue
        {
            get
            {
                // Both conditions must hold; with OffsetAlongNormal and BestFit mode the getter
                // still returns null.
                return (_operation() == ConstructionMethod.OffsetAlongNormal && _offsetMode() == PointOffsetMode.PointOffsetOverride) ? _behaviorSettings.PointOffsetOverrideAmount : null;
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                // The same two conditions as the getter guard the write, and a non-null value
                // under any other combination raises a failure instead of being stored.
                if (_operation() == ConstructionMethod.OffsetAlongNormal && _offsetMode() == PointOffsetMode.PointOffsetOverride)
                {
                    SetPropertyOrFieldCommand command = new SetPropertyOrFieldCommand(this.CurrentFacade, _behaviorSettings, "PointOffsetOverrideAmount", (double)value, this.ViewModel.Toy);
                    this.RunSync(command);
                }
                else
                {
                    throw new ScriptCommandException("Offset value can only be set if Operation is OffsetAlongNormal and OffsetMode is PointOffsetOverride", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }
        }

        #endregion Point Projector Parameters
    }
}
