/*
 * Exposes a vector group's display settings to scripts: magnification, line thickness, spike
 * radius and graphic type. Getters read from the settings object the view model returns for
 * PrescribedChild.VectorGroupSettings. The three numeric setters ignore null input or a missing
 * VectorGroupBindable. Otherwise they build a modify command from the bindable, run it
 * synchronously and wait for changes. VectorGraphicType instead maps between the nested script
 * enum and the UI settings enum and assigns the bindable's GraphicTypeDisplay selection directly,
 * without a command.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Settings;
using UI.Localization;

namespace BrasaVel.Data
{
    [ExposeToScripting("Vector Group object")]
    public class IN_VectorGroup : Base.IN_DataTyped<VectorGroupToyViewModel>
    {
        public IN_VectorGroup() : base()
        {

        }

        public IN_VectorGroup(VectorGroupToyViewModel toyVm) : base(toyVm)
        {

        }

        [Parameter("Magnification")]
        public double? Magnification
        {
            // A null view model or settings object yields null instead of throwing.
            get => ViewModel?.GetVectorGroupSettings(PrescribedChild.VectorGroupSettings)?.Magnification;
            set
            {
                if (ViewModel?.VectorGroupBindable == null)
                    return;
                if (!value.HasValue)
                    return;

                // Magnification is passed through as given, with no unit conversion.
                var command = ViewModel.VectorGroupBindable.CreateModifyMagnificationCommand(value.Value);
                RunSync(command);
                WaitForChanges();
            }
        }

        [Parameter("Line Thickness")]
        public int? LineThickness
        {
            get => ViewModel?.GetVectorGroupSettings(PrescribedChild.VectorGroupSettings)?.LineThickness;
            set
            {
                if (ViewModel?.VectorGroupBindable == null)
                    return;
                if (!value.HasValue)
                    return;

                var command = ViewModel.VectorGroupBindable.CreateModifyLineThicknessCommand(value.Value);
                RunSync(command);
                WaitForChanges();
            }
        }

        [Parameter("Spike Radius")]
        public double? SpikeRadius
        {
            // Unlike magnification and line thickness, the spike radius is a length and is read in
            // display units.
            get => ConvertFromBuildingToDisplayLength(ViewModel.GetVectorGroupSettings(PrescribedChild.VectorGroupSettings).SpikeRadius);

            set
            {
                if (ViewModel?.VectorGroupBindable == null)
                    return;
                if (!value.HasValue)
                    return;

                // The value is converted from display units to building units before it goes to
                // the command.
                var buildingRadius = (double)(value.Value / ConvertFromBuildingToDisplayLength(1.0));
                // buildingRadius is the input divided by the display length of one building unit,
                // so if 1.0 shows as 1000, an input of 5 gives 0.005.
                var command = ViewModel.VectorGroupBindable.CreateModifySpikeRadiusCommand(buildingRadius);
                RunSync(command);
                WaitForChanges();
            }
        }

        [Parameter("Vector Graphic Type (Line / Spike)")]
        public IN_VectorGraphicType? VectorGraphicType
        {
            get
            {
                if (ViewModel == null)
                    return default;

                // The bindable is cast to VectorGroupBindable to reach GraphicTypeDisplay, and
                // another implementation would throw InvalidCastException.
                var coreType = ((VectorGroupBindable)ViewModel.VectorGroupBindable).GraphicTypeDisplay.CurrentSelection;

                // Line is the fallback, so any core value other than Line or Spike is reported as
                // Line.
                IN_VectorGraphicType scriptingType = IN_VectorGraphicType.Line;

                switch (coreType)
                {
                    case UI.Interfaces.Settings.VectorGraphicType.Line:
                        scriptingType = IN_VectorGraphicType.Line;
                        break;
                    case UI.Interfaces.Settings.VectorGraphicType.Spike:
                        scriptingType = IN_VectorGraphicType.Spike;
                        break;
                }

                return scriptingType;
            }
            set
            {
                if (ViewModel == null)
                    return;

                UI.Interfaces.Settings.VectorGraphicType coreType;

                // The match is on the enum name, so a null value falls to the default branch and
                // selects Line, unlike the numeric setters, which ignore null.
                switch (value?.ToString())
                {
                    case nameof(IN_VectorGraphicType.Line):
                        coreType = UI.Interfaces.Settings.VectorGraphicType.Line;
                        break;
                    case nameof(IN_VectorGraphicType.Spike):
                        coreType = UI.Interfaces.Settings.VectorGraphicType.Spike;
                        break;
                    default:
                        coreType = UI.Interfaces.Settings.VectorGraphicType.Line;
                        break;
                }

                ((VectorGroupBindable)ViewModel.VectorGroupBindable).GraphicTypeDisplay.CurrentSelection = coreType;
            }
        }

        /// <summary>
        /// The member names must stay equal to the nameof cases in the setter, or assignments fall
        /// back to Line.
        /// </summary>
        public enum IN_VectorGraphicType { Line, Spike }
    }
}
