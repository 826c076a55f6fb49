/*
 * Presents an ellipse toy in the property panel and builds its on-screen dimensions. Each panel
 * entry is a value object that is created lazily and then cached. Its DataSource reads the toy or
 * a local field, its OnUserChanged returns a command that applies the edit, and its EnabledCheck
 * blocks edits while the toy is locked. The draw-direction flag is the only state this class adds
 * to serialization. It is read after the base state and written after the base state, so the two
 * sides stay in step.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using Localization = UI.Localization.PropertyStrings;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    /// <summary>
    /// Adds the radius and diameter editors, the draw-direction toggle and the two diameter
    /// dimensions to the shared physical-toy behaviour.
    /// </summary>
    [Blur("EllipseToyViewModel", 0)]
    public class EllipseToyViewModel : PhysicalToyViewModel<EllipseToy>, IDirectionalToyViewModel
    {
        /// <summary>
        /// This flag is persisted by Serialize and by the serializer constructor. It is shown
        /// through DrawDirectionDisplay.
        /// </summary>
        private bool _drawDirection;
        private BoolValue _drawDirectionDisplay;
        /// <summary>
        /// Each of these caches is filled on first access by its property getter, so every later
        /// read returns the same display object.
        /// </summary>
        private NormalBindable? _normalBindable;
        private LengthValue? _minorRadius;
        private LengthValue? _minorDiameter;
        private LengthValue? _majorRadius;
        private LengthValue? _majorDiameter;

        /// <summary>
        /// Builds a view model around an existing toy. Every panel value is created later, on first
        /// access.
        /// </summary>
        public EllipseToyViewModel(EllipseToy toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Must read the flag after the base constructor has consumed its own data, matching the
        /// order Serialize writes it.
        /// </summary>
        protected EllipseToyViewModel(BlurSerializer s) : base(s)
        {
            _drawDirection = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // Written last, after the base data, because the deserializing constructor reads it in
            // that position.
            s.Write(_drawDirection);
        }

        public override string? IconResource => "EllipseIcon";

        public bool DrawDirection
        {
            get => _drawDirection;
            // Only stores the flag. The panel toggle does not call this setter; a user change goes
            // through SetDrawDirectionCommand instead.
            set => _drawDirection = value;
        }

        [Property(Group.None, true, order: 1000, Intersectable = true, Order = 20,
            PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue ShowDimensions => GetShowDimensionsDisplayProperty();

        [Property(Group.None, true, order: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
        public LabelValue DimensionSizeControlText => GetDimensionSizeControlText(() => Toy.ShowDimensions);

        [Property(Group.None, true, order: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
        public LengthIterator DimensionLabelSizeValue => GetDimensionLabelSizeValue();

        [Property(Group.None, true, order: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
        public BoolValue OverrideLabelSizeDefaultValue => GetOverrideLabelSizeDefaultValue();

        [Property(Group.None, true, order: 25, preferedTemplate: "BoolEntryLabelLeft")]
        public BoolValue InwardPositiveNormalProperty => GetInwardPositiveNormalsDisplayProperty();

        [Property(Group.None, true, order: 1000, Intersectable = true, Order = 30,
            PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue DrawDirectionDisplay => _drawDirectionDisplay ??=
            new BoolValue(() => Localization.PropertyStrings.DrawDirection)
            {
                DataSource = () => _drawDirection,
                OnUserChanged = () => new SetDrawDirectionCommand(Facade, Toy.YieldList(), _drawDirectionDisplay!.BuildingValue),
                EnabledCheck = () => !Toy.Locked
            };

        [Property(Group.Geometry, true, order: 5, preferedTemplate: "ToyTransformTemplate")]
        public TransformValue Transform => GetTransformDisplayProperty(true);

        [Drillable(Group.Geometry)]
        public NormalBindable NormalBindable => _normalBindable ??= new NormalBindable(Facade, this, () => Facade.PropertyPanelViewModel);

        [Property(Group.Geometry, true, order: 10, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
        [DynamicDataField("Minor_Radius")]
        public LengthValue MinorRadius
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (_minorRadius == null)
                {
                    // readOnly is taken from Toy.IsComputedOutput only once, when the value is
                    // first built, and later changes are not picked up. The value is editable only
                    // while the toy is unlocked and GetDirectContributors returns null. DataSource
                    // yields null for an invalid toy, so the panel shows no number.
                    _minorRadius =
                        new LengthValue(() => Facade, () => Localization.PropertyStrings.Minor_Radius, readOnly: Toy.IsComputedOutput)
                        {
                            DataSource = () => Toy.Valid ? Toy.EllipseGeom.MinorAxis : null,
                            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.EllipseGeom,
                                nameof(Ellipse.MinorAxis), _minorRadius.BuildingValue, Toy),
                            EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                            // Enable even if computed value
                        };
                }

                return _minorRadius;
            }
        }

        [Property(Group.Geometry, true, order: 10, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
        [DynamicDataField("Minor_Diameter")]
        public LengthValue MinorDiameter
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (_minorDiameter == null)
                {
                    // The display doubles MinorAxis and a user edit is halved back before being
                    // stored. For example, entering 10 sets MinorAxis to 5. Radius and diameter
                    // both write the same axis, so editing either one changes both.
                    _minorDiameter =
                        new LengthValue(() => Facade, () => Localization.PropertyStrings.Minor_Diameter, readOnly: Toy.IsComputedOutput)
                        {
                            DataSource = () => Toy.Valid ? Toy.EllipseGeom.MinorAxis*2 : null,
                            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.EllipseGeom,
                                nameof(Ellipse.MinorAxis), _minorDiameter.BuildingValue/2, Toy),
                            EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                        };
                }

                return _minorDiameter;
            }
        }

        [Property(Group.Geometry, true, order: 20, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
        [DynamicDataField("Major_Radius")]
        public LengthValue MajorRadius
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (_majorRadius == null)
                {
                    // Mirrors MinorRadius but targets MajorAxis. The same lock and contributor
                    // rules decide whether it can be edited.
                    _majorRadius =
                        new LengthValue(() => Facade, () => Localization.PropertyStrings.Major_Radius, readOnly: Toy.IsComputedOutput)
                        {
                            DataSource = () => Toy.Valid ? Toy.EllipseGeom.MajorAxis : null,
                            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.EllipseGeom,
                                nameof(Ellipse.MajorAxis), _majorRadius.BuildingValue, Toy),
                            EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                        };
                }

                return _majorRadius;
            }
        }

        [Property(Group.Geometry, true, order: 20, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
        [DynamicDataField("Major_Diameter")]
        public LengthValue MajorDiameter
        {
            get
            {
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (_majorDiameter == null)
                {
                    // Shows MajorAxis * 2 and stores half of the entered value. For example,
                    // entering 8 sets MajorAxis to 4.
                    _majorDiameter =
                        new LengthValue(() => Facade, () => Localization.PropertyStrings.Major_Diameter, readOnly: Toy.IsComputedOutput)
                        {
                            DataSource = () => Toy.Valid ? Toy.EllipseGeom.MajorAxis * 2 : null,
                            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.EllipseGeom,
                                nameof(Ellipse.MajorAxis), _majorDiameter.BuildingValue / 2, Toy),
                            EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                        };
                }

                return _majorDiameter;
            }
        }

        [Property(Group.Geometry_ProjectedAngles, true, order: 5, preferedTemplate: "ToyProjectedAnglesTemplate")]
        public ProjectedAnglesValue ProjectedAngles => GetProjectedAnglesDisplayProperty();

        /// <summary>
        /// Returns null when the toy has no ellipse geometry. Otherwise it returns two length
        /// dimensions: the minor diameter first, then the major diameter. Facade.Building is
        /// assumed to be present for unit conversion.
        /// </summary>
        protected override List<DimensionableCharacteristic>? GetDimensionsInner()
        {
            Ellipse? ellipse = Toy.EllipseGeom;
            if (ellipse == null) return null;

            DisplayConverter converter = Facade.Building!.Converter;
            List<DimensionableCharacteristic> dimensions = new();

            // 1. Minor Diameter (Vertical line on the minor axis)
            double majorDia = ellipse.MajorAxis * 2;
            double minorDia = ellipse.MinorAxis * 2;
            // offset scaled to 5% of overall dimension length
            double maxDim = Math.Max(minorDia, majorDia);
            double textOffset = maxDim * 0.05;
            // gap / 2 always equals textOffset, so each label sits 10% of the larger diameter
            // beyond the other axis's half-length. For example, with MajorAxis 5 and MinorAxis 3,
            // the diameters are 10 and 6 and textOffset is 0.5.
            double gap = maxDim * 0.05 * 2;

            // For the minor dimension the offset uses the major half-length. With the example
            // values, labelYOffset is 5 + 0.5 + 0.5 = 6.
            double labelYOffset = (majorDia / 2) + textOffset + gap / 2;
            double clearanceOffset = minorDia / 2;

            // The endpoints lie on the local Y axis at ±MinorAxis and are mapped through the
            // ellipse frame. With the example values they are (0,-3,0) and (0,3,0) before the
            // transform.
            NVector3 localStartY = ellipse.Frame * new NVector3(0, -clearanceOffset, 0);
            NVector3 localEndY = ellipse.Frame * new NVector3(0, clearanceOffset, 0);

            string minDiaText = converter.ToDisplay(minorDia).DisplayValue!;
            // The label position vector is passed in local terms without applying the frame, for
            // example (3, 6, 0). The frame's Z axis is supplied as the final argument.
            DimensionableCharacteristicLength minDiaDimension =
                new(DimensionableCharacteristicID.Ellipse_Minor_Diameter, minDiaText, null, null, localStartY,
                    localEndY, new NVector3(ellipse.MinorAxis, labelYOffset, 0), ellipse.Frame.GetZAxis());
            dimensions.Add(minDiaDimension);

            // 2. Major Diameter (Horizontal line on the x-axis)
            labelYOffset = (minorDia / 2) + textOffset + gap / 2;
            clearanceOffset = majorDia / 2;

            // The endpoints lie on the local X axis at ±MajorAxis, (-5,0,0) and (5,0,0) in the
            // example, and the label vector is (5, 4, 0).
            NVector3 localStartX = ellipse.Frame * new NVector3(-clearanceOffset, 0, 0);
            NVector3 localEndX = ellipse.Frame * new NVector3(clearanceOffset, 0, 0);

            string majDiaText = converter.ToDisplay(majorDia).DisplayValue!;
            DimensionableCharacteristicLength majDiaDimension =
                new(DimensionableCharacteristicID.Ellipse_Major_Diameter, majDiaText, null, null, localStartX,
                    localEndX, new NVector3(ellipse.MajorAxis, labelYOffset, 0), ellipse.Frame.GetZAxis());
            dimensions.Add(majDiaDimension);

            return dimensions;
        }

        /// <summary>
        /// Cached in the inherited _calloutInfo field on first access. The callout object receives
        /// this view model.
        /// </summary>
        public override ICalloutInformation CalloutInfo => _calloutInfo ??= new EllipseToyCalloutInformation(this);
    }
}
