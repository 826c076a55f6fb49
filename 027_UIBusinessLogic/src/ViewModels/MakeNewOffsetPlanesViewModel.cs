/*
 * Builds a section-cut plane and previews evenly spaced offset copies of it. It reuses the copy
 * preview and Apply logic of MakeOffsetCopiesViewModel, with the prototype counted as the first
 * copy. The seed plane comes either from the working frame, turned to the selected PlaneDirection,
 * or from a plane the user extracts from CAD through a prompt. Every input change ends in
 * ProcessorRefresh, which lets the base redraw the copies, re-announces the mode properties and
 * then rebuilds the seed plane through UpdateSeedPlane and SetToy. _startingOffset and
 * _reverseDirection live in the base class and are read both here, to place the seed plane, and by
 * the base through OffsetSettings.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.CAD;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
    public class MakeNewOffsetPlanesViewModel : MakeOffsetCopiesViewModel
    {
        /// <summary>
        /// Frame the seed plane starts from: the extracted plane's transform in CAD mode, otherwise
        /// a MakeCopy of the working frame; it is reassigned on every UpdateSeedPlane pass that
        /// gets past the early return.
        /// </summary>
        private NTransform _referenceTransform;
        private LengthValue _startingOffsetDisplay;
        /// <summary>
        /// Plane picked from CAD; null until the extraction prompt's callback runs, and kept if the
        /// user switches back to the working-frame option.
        /// </summary>
        private PlaneToy _extractedPlane;
        public override string Title => PropertyStrings.MakeSectionCuts;

        /// <summary>
        /// Default orientation YZ, which RotatePlaneAxis turns into the working-frame axes in the
        /// order y, z, x.
        /// </summary>
        private PlaneDirection _selectedDirection = PlaneDirection.YZ;

        public MakeNewOffsetPlanesViewModel(Thing destinationParent, IFacade facade)
            : base(facade, destinationParent, true)
        {
            // Builds the first seed plane at once so the preview appears before any input; in CAD
            // mode with no extracted plane this clears the toy instead.
            UpdateSeedPlane();
        }

        private void UpdateSeedPlane()
        {
            if (InFromCAD && _extractedPlane == null)
            {
                //We are in from the CAD mode, but we have no plane selected yet and user cannot choose values until a plane
                //is acquired, so just set the toy to null.
                SetToy(null);
                return;
            }

            _referenceTransform = InFromCAD ? _extractedPlane.Transform : Facade.Building.Converter.WorkingFrame.MakeCopy();
            var plane = new PlaneToy() { Name = PropertyStrings.Cut_Plane };
            // The shift and axis changes act on the MakeCopy result; in CAD mode
            // _referenceTransform is the extracted plane's own Transform object, so changing it
            // directly would pile up on every refresh.
            var transform = _referenceTransform.MakeCopy();
            plane.Transform = transform;
            if (!InFromCAD)
            {
                RotatePlaneAxis(ref plane ,SelectedDirection); //In from the CAD, we want to respect the provided transform
            }
            // Moves the plane along its Z axis by the starting offset, negated when reversed; for
            // example, _startingOffset 0.5 with _reverseDirection true shifts it by -0.5.
            transform.ShiftTranslationAlongZAxis((_reverseDirection ? -1 : 1) * _startingOffset);
            SetToy(plane);
            // Runs after SetToy, which had set _originToy to the seed plane itself, so
            // OffsetSettings.OriginToy ends up as the working-frame toy or the extracted plane
            // instead.
            _originToy = InFromCAD? _extractedPlane : Facade.Building.Converter.WorkingFrameToy;

        }

        /// <summary>
        /// Reorders the working-frame axes so the plane lies in the chosen pair of axes:
        /// XZ gives normal Y, YZ gives normal X, XY gives normal Z.
        /// </summary>
        private void RotatePlaneAxis(ref PlaneToy plane, PlaneDirection direction)
        {
            // Axes are read fresh from the working frame on each call, so the result does not
            // depend on the plane's current axes.
            Facade.Building.Converter.WorkingFrame.GetAxes(out NVector3 x, out NVector3 y,out NVector3 z );
            // Each branch passes a cyclic permutation of x, y, z, so the axis set keeps its
            // handedness.
            if (direction == PlaneDirection.XY)
            {
                plane.Transform.SetAxes(x, y, z);
            }
            else if (direction == PlaneDirection.XZ)
            {
                plane.Transform.SetAxes(z, x,y);
            }
            else if (direction == PlaneDirection.YZ)
            {
                plane.Transform.SetAxes(y, z, x);
            }
        }

        private MakeNewOffsetPlanesSeedOptions _selectedOption;
        /// <summary>
        /// Switching the seed option drives the prompt: choosing CAD opens the plane-extraction
        /// prompt at once, as if the button had been clicked, and any other option cancels the
        /// active prompt.
        /// </summary>
        public MakeNewOffsetPlanesSeedOptions SelectedOption
        {
            get => _selectedOption;
            set
            {
                _selectedOption = value;
                if (InFromCAD)
                {
                    ExtractPlane.OnUserClicked();
                }
                else
                {
                    Facade.PromptingManager.CancelPrompt();
                }
                ProcessorRefresh();
            }
        }
        /// <summary>
        /// Derived from SelectedOption on each read; because it has no setter, ProcessorRefresh
        /// raises its change notification.
        /// </summary>
        public bool InFromCAD => SelectedOption == MakeNewOffsetPlanesSeedOptions.FromCAD;

        private ButtonValue _extractPlane;

        [Refreshable]
        public ButtonValue ExtractPlane
        {
            get
            {
                // Built once. The label is a delegate, so it switches to the extracted wording
                // after _extractedPlane is set and the view refreshes.
                return _extractPlane ?? (_extractPlane = new ButtonValue(
                                            () => PromptingStrings.Select_CAD,
                                            () => _extractedPlane == null ? PropertyStrings.MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane__ : PropertyStrings.MakeNewOffsetPlanesViewModel_ExtractPlane_Extracted_Plane,
                                            DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                                        {
                                            OnUserClicked = () =>
                                            {
                                                // The callback stores the picked plane, clears its
                                                // CAD model info and refreshes, which rebuilds the
                                                // seed plane from it.
                                                var promptCommand = new ExtractFromCADFeatureOfType<PlaneToy>(Facade,
                                                    planeExtracted =>
                                                    {
                                                        _extractedPlane = planeExtracted;
                                                        _extractedPlane.SetCadModelInfo(null);
                                                        // Always in reverse direction from auto-detect plane. These planes are projected with the Z axis in the other direction.
                                                        if (InFromCAD)
                                                        {
                                                            _reverseDirection = true;
                                                        }
                                                        ProcessorRefresh();
                                                        return null;
                                                    });
                                                // The prompt workflow is handed this view model;
                                                // Closing cancels the active prompt only when its Id
                                                // is this view model.
                                                Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptCommand,
                                                    () => PromptingStrings.MakeNewOffsetPlanesViewModel_ExtractPlane_Extract_Plane_from_CAD, this));
                                                return null;
                                            },
                                            VisibilityCheck = () => InFromCAD
                                        }
                                   );
            }
        } 

        [Refreshable]
        public LengthValue StartingOffsetDisplay
        {
            get
            {
                // Shows and edits the base class's _startingOffset; an edit copies BuildingValue
                // back and refreshes, which shifts the seed plane again.
                return _startingOffsetDisplay ?? (_startingOffsetDisplay = new LengthValue(
                                                      () => Facade,
                                                      () => PropertyStrings.StartingOffset,
                                                      DisplayPropertyTooltip.None,
                                                      false)
                                                {
                                                    DataSource = () => _startingOffset,
                                                    OnUserChanged = () =>
                                                    {
                                                        _startingOffset = _startingOffsetDisplay.BuildingValue;
                                                        ProcessorRefresh();
                                                        return null;
                                                    }
                                                });

            }
        }
        /// <summary>
        /// Working-frame orientation, not applied in CAD mode, where the extracted transform is
        /// kept; setting the same value returns early and skips a redundant refresh.
        /// </summary>
        public PlaneDirection SelectedDirection
        {
            get
            {
                return _selectedDirection;
            }
            set
            {
                if (value == _selectedDirection) return;
                _selectedDirection = value;
                OffsetSettings.SelectedDirection = value;
                RaisePropertyChanged(nameof(SelectedDirection));
                ProcessorRefresh();
            }
        }

        /// <summary>
        /// The base refresh first redraws the copies from the current prototype, then the mode
        /// properties are re-announced for bound controls, and last UpdateSeedPlane builds a new
        /// seed that SetToy redraws the copies from.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(SelectedOption));
            RaisePropertyChanged(nameof(InFromCAD));
            UpdateSeedPlane();
        }

        /// <summary>
        /// Cancels the prompt only when the active one belongs to this view model, so a prompt
        /// started elsewhere survives; base Closing then disposes the sketch pad.
        /// </summary>
        public override bool Closing()
        {
            if (Facade.PromptingManager.ActivePrompt?.Id == this) Facade.PromptingManager.CancelPrompt();

            return base.Closing();
        }
    }
}
