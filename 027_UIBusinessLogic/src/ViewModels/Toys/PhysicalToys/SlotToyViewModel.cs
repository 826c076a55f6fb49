/*
 * Presents a slot toy in the property panel as a set of display properties that are built on first
 * access and read the toy's slot geometry through delegates, so each refresh shows current values.
 * User edits to slot type, length and width become commands issued through the facade. The
 * draw-direction flag lives on the view model, not the toy. Serialize writes it after the base
 * data, and the serialization constructor reads it back at the same position, so the two must stay
 * in step. GetDimensionsInner turns the slot's length and width into two dimension annotations
 * placed by the slot's frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Settings;
using static GARSALIA.Geometry.Slot;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Blur("SlotToyViewModel", 0)]
    public class SlotToyViewModel : PhysicalToyViewModel<SlotToy>, IDirectionalToyViewModel, IRespondToCleaningViewModel
    {
        /// <summary>
        /// Every TypeOfSlot enum member, collected once and shared by all instances as the
        /// slot-type choice list, so a member added to the enum shows up in the list automatically.
        /// </summary>
        private static readonly List<TypeOfSlot> availableSlotTypes = [.. Enum.GetValues(typeof(TypeOfSlot)).Cast<TypeOfSlot>()];

        public SlotToyViewModel(SlotToy toy, IFacade facade)
            : base(toy, facade)
        {
        }

        protected SlotToyViewModel(BlurSerializer s)
            : base(s)
        {
            // Read after the base data, in the same order Serialize writes it; reordering either
            // side misaligns the stream.
            _drawDirection = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // Written last so the serialization constructor's ReadBool lines up with it.
            s.Write(_drawDirection);
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            // The icon depends on the slot type, so the binding is told to re-read it after
            // processing.
            RaisePropertyChanged(nameof(IconResource));
        }

        public override string IconResource
        {
            get
            {
                // Only a round slot gets the round icon; every other slot type falls back to the
                // square one.
                return Toy.SlotGeom.SlotType == TypeOfSlot.Round ? "RoundSlotIcon" : "SquareSlotIcon";
            }
        }

        private bool _drawDirection;
        /// <summary>
        /// The setter raises no change notification; the DrawDirectionDisplay property reads this
        /// field through its DataSource delegate when it refreshes.
        /// </summary>
        public bool DrawDirection { get => _drawDirection; set => _drawDirection = value; }

        public void OnCleaned()
        {
            // Same icon refresh as after a processor refresh.
            RaisePropertyChanged(nameof(IconResource));
        }

        [Property(Group.None, true, Intersectable = true, Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue ShowDimensions
        {
            get
            {
                return GetShowDimensionsDisplayProperty();
            }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public LabelValue DimensionSizeControlText
        {
            get { return GetDimensionSizeControlText(() => Toy.ShowDimensions); }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public LengthIterator DimensionLabelSizeValue
        {
            get
            {
                return GetDimensionLabelSizeValue();
            }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public BoolValue OverrideLabelSizeDefaultValue
        {
            get
            {
                return GetOverrideLabelSizeDefaultValue();
            }
        }

        [Property(Group.None, true, 25, preferedTemplate: "BoolEntryLabelLeft", aggregateResult: false)]
        public BoolValue InwardPositiveNormalProperty
        {
            get
            {
                return GetInwardPositiveNormalsDisplayProperty();
            }
        }
        private BoolValue _drawDirectionDisplay = null;
        [Property(Group.None, true, Intersectable = true, Order = 30, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue DrawDirectionDisplay
        {
            get 
            {
                // Built once and cached. The command lambda reads
                // _drawDirectionDisplay.BuildingValue only when the user changes the value, by
                // which time the field has been assigned.
                return _drawDirectionDisplay ?? (_drawDirectionDisplay = new BoolValue(() => PropertyStrings.DrawDirection, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _drawDirection,
                    OnUserChanged = () => new SetDrawDirectionCommand(Facade, Toy.YieldList(), _drawDirectionDisplay.BuildingValue),
                    EnabledCheck = () => !Toy.Locked
                });
            }
        }
        [Property(Group.Geometry, canLoad: true, order: 5, preferedTemplate: "ToyTransformTemplate", aggregateResult: false)]
        public TransformValue Transform
        {
            get
            {
                return GetTransformDisplayProperty(true);
            }
        }

        private NormalBindable _normalBindable = null;
        [Drillable(Group.Geometry)]
        public NormalBindable NormalBindable
        {
            get
            {
                // Created once. The panel is fetched through a delegate, so the facade's current
                // PropertyPanelViewModel is used each time.
                return _normalBindable ?? (_normalBindable = new NormalBindable(Facade, this, () => Facade.PropertyPanelViewModel));
            }
        }

        private SelectableValue<TypeOfSlot> _slotType;
        [Property(Group.Geometry, canLoad: true, order: 0, preferedTemplate: "SelectableValueLabelLeft", aggregateResult: false)]
        public SelectableValue<TypeOfSlot> SlotType
        {
            get
            {
                if (_slotType == null)
                {
                    // The choice list, the current value and the label are delegates, so they are
                    // evaluated afresh rather than copied. A change goes through a generic command
                    // that sets the member named "SlotType" on the slot geometry. Editing is
                    // blocked while the toy is locked or has any direct contributors.
                    _slotType = new SelectableValue<TypeOfSlot>(
                        false,
                        () => availableSlotTypes,
                        () => Toy.SlotGeom.SlotType,
                        () => PropertyStrings.Slot_Type,
                        DisplayPropertyTooltip.None,
                        () => !Toy.IsComputedOutput)
                    {
                        OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.SlotGeom, "SlotType", _slotType.CurrentSelection, Toy),
                        NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(),
                        EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                    };
                }

                return _slotType;
            }
        }

        [Property(Group.Geometry, canLoad: true, order: 10, preferedTemplate: "TextEntryLabelLeft", aggregateResult: false)]
        [DynamicDataField("Length", DynamicDataFieldType.Double)]
        public LengthValue Length
        {
            get
            {
                if (_length == null)
                {
                    // Called to assign the inherited _length field; the lines below then replace
                    // its validation and change handling.
                    this.GetLengthDisplayProperty();

                    // Null means the value is accepted. With a width of 10, a length of 8 is
                    // rejected with the message, and a length of 10 is accepted.
                    _length.ValidChange = val =>
                       {
                           return val >= Toy.SlotGeom.Width ? null : Strings.SlotLengthCannotBeShorterThanSlotWidth;
                       };

                    // The default handler is cleared so the edit is applied only through
                    // CommandWhenChanged. The true flag makes the shared command set the length,
                    // where Width passes false.
                    _length.OnUserChanged = null;
                    _length.CommandWhenChanged = val => new SetSlotLengthOrWidthCommand(Facade, [Toy], val, true);
                }

                return _length;
            }
        }

        private LengthValue _width;
        [Property(Group.Geometry, canLoad: true, order: 20, preferedTemplate: "TextEntryLabelLeft", aggregateResult: false)]
        [DynamicDataField("Width", DynamicDataFieldType.Double)]
        public LengthValue Width
        {
            get
            {
                if (_width == null)
                {
                    // Unlike the other arguments, IsComputedOutput is passed as a value, so it is
                    // read once at creation and not on each refresh.
                    _width = new LengthValue(() => Facade, () => Strings.Width, DisplayPropertyTooltip.None, Toy.IsComputedOutput);
                    // This goes through the Width getter, but _width is already assigned, so it
                    // returns the same object without recursing. An invalid toy shows no value.
                    Width.DataSource = () => Toy.Valid ? Toy.SlotGeom.Width : null;
                    _width.CommandWhenChanged = val => new SetSlotLengthOrWidthCommand(Facade, [Toy], val, false);
                    _width.EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null;

                    _width.ValidChange = val =>
                    {
                        // This mirrors the length rule: the width may equal the length but not
                        // exceed it. With a length of 10, a width of 10 is accepted and 10.5 is
                        // rejected.
                        return val <= Toy.SlotGeom.Length ? null : Strings.SlotWidthCannotBeLargerThanSlotLength;
                    };
                }

                return _width;
            }
        }

        [Property(Group.Geometry_ProjectedAngles, canLoad: true, order: 5, preferedTemplate: "ToyProjectedAnglesTemplate", aggregateResult: false)]
        public ProjectedAnglesValue ProjectedAngles
        {
            get
            {
                return GetProjectedAnglesDisplayProperty();
            }
        }

        /// <summary>
        /// Returns null when there is no slot geometry. Otherwise it returns two dimensions, length
        /// then width, built in local coordinates and mapped through the slot frame.
        /// </summary>
        protected override List<DimensionableCharacteristic> GetDimensionsInner()
        {
            var s = Toy.SlotGeom;
            if (s == null) return null;

            var dims = new List<DimensionableCharacteristic>();
            double offset = s.Length / 2;
            double yOffset = s.Width / 2;
            var s_converter = Facade.Building.Converter;

            // The length runs along local X from -L/2 to L/2. For a slot 40 long and 10 wide, that
            // is (-20,0,0) to (20,0,0), with (20,-10,0) as the vector after the endpoints. The
            // label is the length converted to display units.
            var start = s.Frame * new NVector3(-offset, 0, 0);
            var end = s.Frame * new NVector3(offset, 0, 0);
            var extensiong = s_converter.ToDisplay(s.Length).DisplayValue;
            var zAxis = s.Frame.GetZAxis();
            var dim = new DimensionableCharacteristicLength(DimensionableCharacteristicID.Length, extensiong, null, null, start, end, new NVector3(offset, -s.Width, 0), zAxis);
            dims.Add(dim);

            // The width runs along local Y from -W/2 to W/2. In the same example, that is (0,-5,0)
            // to (0,5,0), and the vector after the endpoints is (20,-40,0). Both dimensions use
            // the frame's Z axis.
            start = s.Frame * new NVector3(0, -yOffset, 0);
            end = s.Frame * new NVector3(0, yOffset, 0);
            extensiong = s_converter.ToDisplay(s.Width).DisplayValue;

            dim = new DimensionableCharacteristicLength(DimensionableCharacteristicID.Width, extensiong, null, null, start, end, new NVector3(2 * s.Width, -s.Length, 0), zAxis);
            dims.Add(dim);

            return dims;
        }

        /// <summary>
        /// Built once and cached in the inherited _calloutInfo field.
        /// </summary>
        public override ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new SlotToyCalloutInformation(this));
    }
}
