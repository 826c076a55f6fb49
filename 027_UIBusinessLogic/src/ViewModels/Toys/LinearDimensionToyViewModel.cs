/*
 * Builds the view model for a linear dimension toy. It turns its line geometry and toleranced
 * criteria into one length mark and exposes the nominal and actual lengths plus a label rotation
 * slider. GetDimensions prefers the nominal line and falls back to the actual one. It formats the
 * criteria values with the building's converter and passes them to the static
 * CreateDimensionableCharacteristicLength. The rotation slider reads and writes LabelPlaneRotation
 * on the label manager's drag helper for the length mark.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("LinearDimensionToyViewModel2", 0)]
    public class LinearDimensionToyViewModel : DimensionToyViewModel<LinearDimensionToy>
    {
        /// <summary>
        /// Beyond the base state this class saves nothing, so the constructor reads nothing more.
        /// </summary>
        protected LinearDimensionToyViewModel(BlurSerializer s) : base(s){}

        public LinearDimensionToyViewModel(LinearDimensionToy toy, IFacade facade) :
            base(toy, facade, VisibilityState.Visible)
        {
        }

        public override string IconResource => "LinearDimensionIcon";

        public override ICalloutInformation CalloutInfo => _calloutInfo ??= new LinearDimensionToyCalloutInformation(this);

        public override List<DimensionableCharacteristic> GetDimensions()
        {
            // With neither nominal nor actual line present the method returns null.
            Line geom = Toy.Nominal ?? Toy.Actual;
            if (geom == null) return null;

            bool? isInTolerance = null;
            string actual = null;
            string nominal = null;
            var critDim = GetTolerancedCriteria();
            if (!(critDim is null))
            {
                var tolResult = critDim.ToleranceResult?.Result;
                // isInTolerance stays null without criteria or a result, and becomes true only on
                // Pass.
                if (tolResult.HasValue)
                    isInTolerance = tolResult == TolResult.Pass;

                ICriteriaDouble crit = critDim.Criteria;
                var converter = Facade.Building.Converter;
                // Unlike the angular view model, no extra unit representation is appended to the
                // formatted text.
                if (crit.Actual != null) actual = converter.ToDisplay(crit.Actual).DisplayValue;
                if (crit.Nominal != null) nominal = converter.ToDisplay(crit.Nominal).DisplayValue;
            }

            var result = new List<DimensionableCharacteristic>();
            // The mark is oriented by the toy's DimensionNormal.
            var displayChar = CreateDimensionableCharacteristicLength(geom, geom.Frame, actual, nominal, Toy.DimensionNormal, isInTolerance);
            result.Add(displayChar);

            return result;
        }

        /// <summary>
        /// Public and static, so it can build a length mark from any line without a view model
        /// instance.
        /// </summary>
        public static DimensionableCharacteristicLength CreateDimensionableCharacteristicLength(Line geom, NTransform frame, string actual, string nominal, NVector3 normal, bool? isInTolerance)
        {
            // The line runs along its frame's local z axis. Its start is the frame's origin and
            // its end lies Length along z; a line of length 10 ends at local (0, 0, 10), with the
            // label offset at (5, 0, 0).
            var origVec = geom.Frame * new NVector3();
            var endVec = geom.Frame * new NVector3(0, 0, geom.Length);

            return new DimensionableCharacteristicLength(DimensionableCharacteristicID.LengthID,
                actual, nominal, isInTolerance, origVec, endVec, new NVector3(geom.Length / 2, 0, 0), normal);
        }

        [Property(group: Group.Nominal, shouldNotify: true, orderedGroup: 5, styleKey: "TextEntryLabelLeft")]
        public LengthValue LengthNominalDisplay =>
            _lengthNominalDisplay ??= new(() => Facade, () => Strings.Length, DisplayPropertyTooltip.None, true)
            {
                DataSource = () => Toy.Nominal?.Length,
                VisibilityCheck = () => Toy.Nominal != null,
                EnabledCheck = () => Toy.Locked == false // For whole control
            };

        [Property(group: Group.Actual, shouldNotify: true, orderedGroup: 5, styleKey: "TextEntryLabelLeft")]
        public LengthValue LengthActualDisplay =>
            _lengthActualDisplay ??= new(() => Facade, () => Strings.Length, DisplayPropertyTooltip.None, true)
            {
                DataSource = () => Toy.Actual?.Length,
                VisibilityCheck = () => Toy.Actual != null,
                EnabledCheck = () => Toy.Locked == false // For whole control
            };

        private LengthValue _lengthNominalDisplay;
        private LengthValue _lengthActualDisplay;

        [Property(shouldNotify: true, orderedGroup: 50, styleKey: "ToyAngleValueSlider")]
        public AngleIterator DimensionLabelRotationIterator
        {
            get
            {
                // The slider covers 0 to 180 degrees in steps of 1. It stays disabled until the
                // label manager has a drag helper for the length mark.
                return _dimensionLabelRotationIterator ??= new(() => Facade,
                    new AngleValue(() => Facade, () => PropertyStrings.Label_Rotation, readOnly: false)
                    {
                        MinValue = 0,
                        MaxValue = 180,
                        DataSource = () => ((LengthLabelDragHelper)LabelManager.GetDragHelper((int)DimensionableCharacteristicID.LengthID))?.LabelPlaneRotation,
                        CommandWhenChanged = val => new SetPropertyOrFieldCommand(Facade,
                            LabelManager.GetDragHelper((int)DimensionableCharacteristicID.LengthID), nameof(LengthLabelDragHelper.LabelPlaneRotation), val, Toy)
                        { Description = PropertyStrings.Label_Rotation },
                        EnabledCheck = () => LabelManager.GetDragHelper((int)DimensionableCharacteristicID.LengthID) is not null,
                    }, OnLabelRotationSlideChanging)
                {
                    StepSizeFunction = _ => 1
                };
            }
        }
        private AngleIterator _dimensionLabelRotationIterator;

        /// <summary>
        /// Called while the slider is dragged. It sets the rotation directly, without a command,
        /// and queues a graphics update so the label redraws at once; the committed value goes
        /// through CommandWhenChanged.
        /// </summary>
        private void OnLabelRotationSlideChanging(double rot)
        {
            ((LengthLabelDragHelper)LabelManager.GetDragHelper((int)DimensionableCharacteristicID.LengthID)).LabelPlaneRotation = rot;
            Facade.Building.AddNotificationToQueue(new GraphicsUpdate(Toy, false));
        }
    }
}
