/*
 * Dialog that drives CAD feature extraction through a prompt workflow whose selection step depends
 * on the chosen extraction mode. The mode is read from the application settings at construction
 * and again just before the window shows. At that point a workflow starts with a step built for
 * that mode, and it closes the window when it ends. Changing the mode saves it to the settings
 * and, while prompting is active, swaps the current selection step for one built for the new mode.
 * The repeat flag and custom action are passed to every step built.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using PropertyStrings = UI.Localization.PropertyStrings;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Settings.Base;
using UI.Interfaces;
using ApplicationSettings = UI.Settings.ApplicationSettings;

namespace UI.BusinessLogic.ViewModels
{
    public class ExtractFeaturesFromCadViewModel : ViewBoss
    {
        public ExtractFeaturesFromCadViewModel(IFacade facade, bool repeat = true, Action<IEnumerable<PhysicalToy>> customAction = null)
            : base(
                new WindowParameters(), facade: facade)
        {
            _repeat = repeat;
            _customAction = customAction;
            // Read here so the bound property has a value before the window shows; PreviewShow
            // reads it again.
            _extractionMode = OverwriteSettingsProfile<ApplicationSettings>.Instance.CadExtractionMode;
        }

        private CadExtractionMode _extractionMode;
        private readonly Action<IEnumerable<PhysicalToy>> _customAction;

        private readonly bool _repeat;

        protected override Action PreviewShow => () =>
        {
            _extractionMode = OverwriteSettingsProfile<ApplicationSettings>.Instance.CadExtractionMode;
            PromptWorkflow selectWorkflow = new PromptWorkflow(Facade, GenerateNewSelectionStep(),
                () => PropertyStrings.Feature_Extraction);
            // When the workflow ends, the dialog closes with it.
            selectWorkflow.DoWhenEnded(() => ForceClose());
            Facade.PromptingManager.BeginPrompt(selectWorkflow);
        };

        public CadExtractionMode ExtractionMode
        {
            get => _extractionMode;
            set
            {
                if (value == _extractionMode)
                    return;
                _extractionMode = value;
                // Saving right away makes this choice the starting mode for the next dialog.
                OverwriteSettingsProfile<ApplicationSettings>.Instance.CadExtractionMode = _extractionMode;
                OverwriteSettingsProfile<ApplicationSettings>.Save();

                if (Facade.PromptingManager.PromptingActive)
                {
                    // Replaces the running step so the prompt continues in the new mode without a
                    // new workflow being started.
                    Facade.PromptingManager.ActivePrompt?.ClearAndReplaceCurrentSelectionStep(GenerateNewSelectionStep());
                }

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The extraction modes the list offers: those with a localized label.
        /// </summary>
        public List<CadExtractionMode> ExtractionModes { get; } = Enum.GetValues<CadExtractionMode>()
            .Where(m => !string.IsNullOrEmpty(m.GetLocalizationKey())).ToList();

        /// <summary>
        /// Names an extraction mode of the list by its localized label.
        /// </summary>
        public Func<object, string> ExtractionModeName => o => ((CadExtractionMode)o).GetLocalizationKey();

        private SelectionStep GenerateNewSelectionStep()
        {
            // Stays null for any mode not listed below.
            SelectionStep selectionStep = null;
            switch (_extractionMode)
            {
                // Both point modes share one step type, which is told which mode to use.
                case CadExtractionMode.SurfacePoints:
                case CadExtractionMode.EdgePoints:
                    selectionStep = new ExtractCadPointsStep(Facade, _extractionMode, _repeat, _customAction);
                    break;
                // A picked face gives its own primitive (cylinder, sphere, plane, ...), through the
                // face step's feature extraction.
                case CadExtractionMode.PrimitiveGeometry:
                    selectionStep = new FaceOperationStep(Facade, CadFaceOperation.ExtractConstruction, _repeat, _customAction);
                    break;
                // General surfaces and edge curves also go through the face step and differ only
                // in the face operation passed.
                case CadExtractionMode.GeneralSurface:
                    selectionStep = new FaceOperationStep(Facade, CadFaceOperation.ExtractGeneralSurface, _repeat, _customAction);
                    break;
                case CadExtractionMode.EdgeCurve:
                    selectionStep = new FaceOperationStep(Facade, CadFaceOperation.ExtractEdges, _repeat, _customAction);
                    break;
                case CadExtractionMode.NominalGeometryFromPoints:
                    selectionStep = new ExtractCadNominalGeometryFromPointsStep(Facade, _repeat, _customAction);
                    break;
                default:
                    break;
            }
            return selectionStep;
        }

        public override string Title => PropertyStrings.Extract_From_CAD;
    }
}
