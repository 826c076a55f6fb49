/*
 * Exposes one direction of a weight vector (overall, X, Y or Z) as two bindable values: a checkbox
 * saying whether that direction carries weight, and a numeric field holding its weight. Both
 * values read the current Weight from the base class through lambdas, so each evaluation reflects
 * the latest data. User edits from either value go through GetCommandForNewValue, which builds a
 * ModifyWeightCommand that replaces only the chosen component. Both bindables are created lazily
 * on first access and cached in nullable fields.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using UI.BusinessLogic.Commands.Weights;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class ComponentWrapper : WeightWrapperBase
    {
        /// <summary>
        /// Fixed at construction; selects which part of the weight each switch below reads and
        /// writes.
        /// </summary>
        private ComponentDirection Direction { get; }
        /// <summary>
        /// Passes the base a check-box visibility function that always returns true.
        /// </summary>
        public ComponentWrapper(IFacade facade, Alignment alignment, WeightToyVector weightToy, Func<bool> componentValueVisible, ComponentDirection direction) : base(facade, alignment, weightToy, componentValueVisible, () => true) => Direction = direction;

        /// <summary>
        /// True only when the selected weight is strictly positive; an enum value not listed here
        /// throws.
        /// </summary>
        private bool UsingComponentDataSource =>
            Direction switch
            {
                ComponentDirection.Overall => Weight.OverallWeight > 0,

                ComponentDirection.X => Weight.ComponentWeights.x > 0,
                ComponentDirection.Y => Weight.ComponentWeights.y > 0,
                ComponentDirection.Z => Weight.ComponentWeights.z > 0,
                _ => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// Raw weight for the selected direction; for example, Y reads ComponentWeights.y.
        /// </summary>
        private double ComponentValueDataSource =>
            Direction switch
            {
                ComponentDirection.Overall => Weight.OverallWeight,
                ComponentDirection.X => Weight.ComponentWeights.x,
                ComponentDirection.Y => Weight.ComponentWeights.y,
                ComponentDirection.Z => Weight.ComponentWeights.z,
                _ => throw new ArgumentOutOfRangeException()
            };

        private BoolValue? _usingComponent;
        [Refreshable]
        public override BoolValue UsingComponent
        {
            get
            {
                if (_usingComponent == null)
                {
                    // Ticking sends 1 as the new weight and unticking sends 0. The checkbox is
                    // disabled while the overall weight is zero within 1E-14.
                    _usingComponent = new BoolValue(label: () => PropertyStrings.Component_Weight)
                    {
                        DataSource = () => UsingComponentDataSource,
                        CommandWhenChanged = val => GetCommandForNewValue(val ? 1 : 0),
                        EnabledCheck = () => !Weight.OverallWeight.IsEqualWithinTolerance(0, 1E-14)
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
                    // MinValue 0 bounds edits from below. The field is disabled when either the
                    // overall weight or this direction's weight is zero within 1E-14, so a
                    // direction must be switched on through the checkbox before its value can be
                    // typed.
                    _componentValue = new UnitlessValue(
                        facade: () => _facade,
                        label: () => PropertyStrings.Component_Weight)
                    {
                        MinValue = 0,
                        DataSource = () => ComponentValueDataSource,
                        CommandWhenChanged = GetCommandForNewValue,
                        EnabledCheck = () => !Weight.OverallWeight.IsEqualWithinTolerance(0, 1E-14) && !ComponentValueDataSource.IsEqualWithinTolerance(0, 1E-14)
                    };
                }

                return _componentValue;
            }
        }

        // X, Y, or Z (the ComponentDirection that this class was instantiated with) component weight update command
        public override ICommandBase? GetCommandForNewValue(double newValue)
        {
            // Overall has no case here, so for an Overall wrapper both the checkbox and the field
            // produce a null command.
            var dir = Direction;
            switch (dir)
            {
                case ComponentDirection.X:
                    // Keeps the other two components from the current weight: with weights (2, 3,
                    // 4) and newValue 5 for X, this builds (5, 3, 4).
                    NVector3 newV = new(newValue, Weight.ComponentWeights.y, Weight.ComponentWeights.z);
                    return GetModifyComponentCommand(newV);
                case ComponentDirection.Y:
                    NVector3 newVy = new(Weight.ComponentWeights.x, newValue, Weight.ComponentWeights.z);
                    return GetModifyComponentCommand(newVy);
                case ComponentDirection.Z:
                    NVector3 newVz = new(Weight.ComponentWeights.x, Weight.ComponentWeights.y, newValue);
                    return GetModifyComponentCommand(newVz);
                default:
                    return null;
            }
        }

        private ICommandBase? GetModifyComponentCommand(NVector3 newComponent)
        {
            // The record `with` copy changes only ComponentWeights, so the overall weight and
            // every other field of the current value carry over.
            WeightVectorValue newValue = GetWeightValue() with
            {
                ComponentWeights = newComponent
            };

            return ModifyWeightCommand.Create(_facade, _weightToy, _alignment, newValue);
        }
    }   
}
