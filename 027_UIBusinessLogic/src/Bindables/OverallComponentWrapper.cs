/*
 * Exposes the overall weight of a weight vector as a bindable checkbox and numeric field. Edits
 * from either one become ModifyWeightCommands that change only OverallWeight. Both bindables read
 * Weight from the base each time they are evaluated and are created lazily on first access. The
 * visibility of the field and of the checkbox comes from the two functions the caller passes in.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.Weights;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class OverallComponentWrapper : WeightWrapperBase
    {
        public OverallComponentWrapper(IFacade facade, Alignment alignment, WeightToyVector weightToy, Func<bool> componentValueVisible, Func<bool> checkBoxVisible) : base(facade, alignment, weightToy, componentValueVisible, checkBoxVisible) { }

        private BoolValue? _usingComponent;
        [Refreshable]
        public override BoolValue UsingComponent
        {
            get
            {
                if (_usingComponent == null)
                {
                    // Ticked when the overall weight is above zero; ticking sets it to 1 and
                    // unticking sets it to 0. Unlike the per-direction wrapper, neither value here
                    // has an enabled check, so the overall weight can always be switched and
                    // edited.
                    _usingComponent = new BoolValue(label: () => PropertyStrings.Overall_Weight)
                    {
                        DataSource = () => Weight.OverallWeight > 0,
                        CommandWhenChanged = val => GetCommandForNewValue(val ? 1 : 0)
                    };
                }

                return _usingComponent;
            }
        }

        private UnitlessValue? _componentValue;
        [Refreshable]
        public override UnitlessValue ComponentValue
        {
            get
            {
                if (_componentValue == null)
                {
                    // MinValue 0 bounds entries from below; an accepted number goes straight to
                    // GetCommandForNewValue as the new overall weight.
                    _componentValue = new UnitlessValue(
                        facade: () => _facade,
                        label: () => PropertyStrings.Overall_Weight)
                    {
                        MinValue = 0,
                        DataSource = () => Weight.OverallWeight,
                        CommandWhenChanged = GetCommandForNewValue
                    };
                }

                return _componentValue;
            }
        }

        // Overall weight update command
        public override ICommandBase? GetCommandForNewValue(double newOverallWeight)
        {
            // The record copy leaves the component weights as they are: components (2, 3, 4) stay
            // (2, 3, 4) while only the overall weight takes the new value.
            WeightVectorValue newValue = GetWeightValue() with
            {
                OverallWeight = newOverallWeight
            };

            return ModifyWeightCommand.Create(_facade, _weightToy, _alignment, newValue);
        }
    }
}
