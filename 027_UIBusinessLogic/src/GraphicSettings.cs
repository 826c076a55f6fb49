/*
 * Holds the graphics display state of a view: display mode, projection, on/off toggles, camera,
 * the colorizable items whose colorbar is shown, per-item colorization modes, and the callouts
 * attached to the view. An instance is built with defaults, copied from another instance, or
 * restored from a BlurSerializer; Serialize and the protected reading constructor must read and
 * write the same fields in the same order. The reading constructor also upgrades layouts saved
 * under older schemas. Callouts added or removed through AddCallouts and RemoveCallouts get their
 * back-reference set or cleared, and an event is fired on EventManager.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic
{
    /// <summary>
    /// The attribute declares schema 3; files saved under older schemas are upgraded by the reading
    /// constructor's branches for schemas below 3, 2 and 1.
    /// </summary>
    [Blur("GraphicSettings", 3)]
    public class GraphicSettings : IGraphicSettings, IBlurSerializable
    {
        #region Fields

        private DisplayMode _displayMode;
        private Projection _projectionMode;

        private bool _showNavAxis;
        private bool _relativeToWorkingFrame;
        private bool _eyeDomeLightingEnabled;
        private bool _showFpsMeter;
        private bool _showProbes;
        private bool _showCallouts;
        private bool _drawNormals;
        private bool _drawPointLabels;
        private bool _enableOrbitOperator;
        /// <summary>
        /// May be null; the copy constructor checks for this before cloning.
        /// </summary>
        private CameraState _cameraState;

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults turn on the navigation axis, eye-dome lighting, probes, callouts and the orbit
        /// operator, and turn off the FPS meter. RelativeToWorkingFrame, DrawNormals and
        /// DrawPointLabels keep their default of false.
        /// </summary>
        public GraphicSettings(DisplayMode displayMode = DisplayMode.eDisplayModeIsometric, Projection projectionMode = Projection.eProjectionOrthographic)
        {
            _displayMode = displayMode;
            _projectionMode = projectionMode;
            _showNavAxis = true;
            _eyeDomeLightingEnabled = true;
            _showProbes = true;
            _showCallouts = true;
            _showFpsMeter = false;
            _enableOrbitOperator = true;

            NVector3 initialCameraPosition = new NVector3(100,-100,100);
            // (-0.5, 0.5, -0.5) normalises to about (-0.577, 0.577, -0.577), which points from the
            // position (100, -100, 100) straight back toward the origin, with Z as up.
            NVector3 initialCameraDirection = new NVector3(-.5, .5, -.5).Normalize();
            NVector3 initialUpVector = new NVector3(0, 0, 1);
            _cameraState = CameraState.GetFreeLookCamera(initialCameraPosition, initialCameraDirection, initialUpVector, 100);

            // The collections and EventManager are created only in CommonInit, so every
            // constructor other than the reading one must call it.
            CommonInit();
        }

        public GraphicSettings(GraphicSettings source)
        {
            DisplayMode = source.DisplayMode;
            ProjectionMode = source.ProjectionMode;
            ShowNavAxis = source.ShowNavAxis;
            RelativeToWorkingFrame = source.RelativeToWorkingFrame;
            EyeDomeLightingEnabled = source.EyeDomeLightingEnabled;
            ShowFpsMeter = source.ShowFpsMeter;
            ShowProbes = source.ShowProbes;
            ShowCallouts = source.ShowCallouts;
            DrawNormals = source.DrawNormals;
            DrawPointLabels = source.DrawPointLabels;
            EnableOrbitOperator = source.EnableOrbitOperator;
            CameraState = source.CameraState == null ? null : new CameraState(source.CameraState); //don't want the copy to refer to the same CameraState as this.

            // CommonInit runs after the scalar values are copied but before the collections are
            // filled, because it replaces the collections with new empty ones.
            CommonInit();
            // Only the containers are new; the same callout objects and colorbar providers are
            // added, so the copy shares them with source.
            foreach (IHaveColorizableData vm in source.VisibleColorbarProviders) {
                VisibleColorbarProviders.Add(vm);
            }
            ((GarsaliaThreadSafeDictionary<IRegionalValues, ColorizationMode>)ToyColorizationSettings).AddRange(source.ToyColorizationSettings);
            // The callouts are unioned in directly rather than through AddCallouts, so their
            // GraphicSettings back-reference is left unchanged and no CalloutsAdded event fires.
            Callouts.UnionWith(source.Callouts);
        }

        private void CommonInit()
        {
            VisibleColorbarProviders = new GarsaliaThreadSafeHashSet<IHaveColorizableData>();
            ToyColorizationSettings = new GarsaliaThreadSafeDictionary<IRegionalValues, ColorizationMode>();
            Callouts = new  GarsaliaThreadSafeHashSet<CalloutToyViewModelBase>();
            EventManager = new EventManagerWithParameter<CalloutEvents>(CalloutEvents.DummyEventThatDoesNothing);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The write order here must match the read order in the protected constructor exactly, or
        /// later fields are read from the wrong position.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write<DisplayMode>(_displayMode);
            s.Write<Projection>(_projectionMode);
            s.Write(_showNavAxis);
            s.Write(_relativeToWorkingFrame);
            s.Write(_eyeDomeLightingEnabled);
            s.Write(_showFpsMeter);
            s.Write(_showProbes);
            s.Write(_showCallouts);
            s.Write(_drawNormals);
            s.Write(_drawPointLabels);
            s.Write(_enableOrbitOperator);
            // The cast sends the camera state through the general object overload, which pairs
            // with ReadObject on the reading side.
            s.Write((object)_cameraState);
            s.WriteDictionaryObValue(ToyColorizationSettings);
            s.WriteObjects(VisibleColorbarProviders);
            s.WriteObjects(Callouts);
        }

        /// <summary>
        /// The reading constructor does not call CommonInit; it creates every collection and
        /// EventManager itself from the stream or from scratch.
        /// </summary>
        protected GraphicSettings(BlurSerializer s)
        {
            // The schema stored with the data is used below to pick the layout of the colorbar set
            // and to apply the older upgrades.
            int schema = s.GetSavedSchema<GraphicSettings>(this);

            _displayMode = s.Read<DisplayMode>();
            _projectionMode = s.Read<Projection>();
            _showNavAxis = s.ReadBool();
            _relativeToWorkingFrame = s.ReadBool();
            _eyeDomeLightingEnabled = s.ReadBool();
            _showFpsMeter = s.ReadBool();
            _showProbes = s.ReadBool();
            _showCallouts = s.ReadBool();
            _drawNormals = s.ReadBool();
            _drawPointLabels = s.ReadBool();
            _enableOrbitOperator = s.ReadBool();
            _cameraState = (CameraState) s.ReadObject();
            ToyColorizationSettings = s.ReadGarsaliaThreadSafeDictionaryObValue<IRegionalValues, ColorizationMode>();

           // Before schema 3 this set held Toy objects, and each one is converted. A toy that is
           // itself IHaveColorizableData is kept, and a toy with colorized outputs adds each
           // non-null output. So a toy that is both contributes itself and its outputs.
           if (schema < 3)
            {
                GarsaliaThreadSafeHashSet<Toy> visibleColorbarToys = s.ReadGarsaliaThreadSafeObjectHashSet<Toy>();
                var visibleColorbarVms = new HashSet<IHaveColorizableData>();
                foreach (Toy toy in visibleColorbarToys)
                {
                    if (toy is IHaveColorizableData toyVm)
                    {
                        visibleColorbarVms.Add(toyVm);
                    }

                    if (toy is IHaveColorizedOutput toyWithOutput)
                    {
                        foreach (IHaveColorizableData vm in toyWithOutput.GetColorizedOutputs()
                                                                         .Where(c => c != null).ToList())
                        {
                            visibleColorbarVms.Add(vm);
                        }
                    }
                }

                VisibleColorbarProviders = new GarsaliaThreadSafeHashSet<IHaveColorizableData>(visibleColorbarVms);
            }
            else
            {
                VisibleColorbarProviders = s.ReadGarsaliaThreadSafeObjectHashSet<IHaveColorizableData>();
            }

            Callouts = s.ReadGarsaliaThreadSafeObjectHashSet<CalloutToyViewModelBase>();
            // EventManager is not saved, so a new one is created on load.
            EventManager = new EventManagerWithParameter<CalloutEvents>(CalloutEvents.DummyEventThatDoesNothing);

            #region Refactor to have IColorizable and IColorizable Outputs

            // For each Construction and Alignment in the set, the EvaluationDiffVG colorizable
            // output is removed and its vector group is added when present. Alignments also add
            // their colored cloud when it is non-null. ToList copies each filtered sequence so the
            // set can be changed while looping.
            if (schema < 1)
            {
                //The old VisibleColorbarToys were a hashset of Vms, and those vms would determine what data was drawn on by the colorbar 
                //(e.g. Vm.Toy's actual/error/theo/user+tol... that now would be 'calculated' to decide which vector's to draw the colorbar on).
                //Instead VisibleColorbarProviders will now contain both IColorizable Toys and IColorizableOutputs

                foreach (var construction in VisibleColorbarProviders.OfType<GARSALIA.Data.Metrology.Construction>().ToList())
                {
                    VisibleColorbarProviders.Remove(construction.GetColorizableOutput(PrescribedChild.EvaluationDiffVG));
                    var diffVG = construction.GetVectorGroup(PrescribedChild.EvaluationDiffVG);
                    if (diffVG != null)
                    {
                        VisibleColorbarProviders.Add(diffVG);
                    }
                }

                foreach (var alignment in VisibleColorbarProviders.OfType<Alignment>().ToList())
                {
                    VisibleColorbarProviders.Remove(alignment.GetColorizableOutput(
                        PrescribedChild.EvaluationDiffVG));
                    var diffVector = alignment.GetVectorGroup(PrescribedChild.EvaluationDiffVG);
                    if (diffVector != null)
                    {
                        VisibleColorbarProviders.Add(diffVector);
                    }

                    //it's non null for cloud alignments that have been run
                    var cloud = alignment.GetColoredCloud();
                    if (cloud != null)
                    {
                        VisibleColorbarProviders.Add(cloud);
                    }
                }
            }

            #endregion

            #region Remove disconnected callouts. See MEAS 2222

            if (schema < 2)
            {
                //before Save version 2 it was possible to create disconnected callouts.
                foreach (var ctvm in Callouts.Where(ctvm => ctvm.Toy.IsDisconnected()))
                {
                    Callouts.Remove(ctvm);
                }
            }

            #endregion
        }

        #endregion

        #region ImportSettings

        /// <summary>
        /// Merges another instance's colorbar providers and colorization modes into this one.
        /// Scalar settings, the camera and callouts are not imported.
        /// </summary>
        public void ImportMainGraphicsSettings(IFacade facade, GraphicSettings settingsToImport)
        {
            foreach (IHaveColorizableData toy in settingsToImport.VisibleColorbarProviders)
            {
                VisibleColorbarProviders.Add(toy);
            }

            // Each imported provider's view model is resolved through the facade. Only view models
            // implementing IProvideValuesForColorizedOutputVm contribute their working colorizer
            // settings, and the colorbar overlay is told to show those settings.
            var colorVmsOnListToImport = settingsToImport.VisibleColorbarProviders.Select(toy => toy.GetToyViewModel(facade))
                                                         .OfType<IProvideValuesForColorizedOutputVm>().Select(vm => vm.WorkingColorizerSettingsVm).ToList();

            facade.MainGraphicsViewModel.GraphicsPaneViewModel.ColorBarOverlay.SetColorBarVis(colorVmsOnListToImport, true);

            foreach (var entry in settingsToImport.ToyColorizationSettings)
            {
                ToyColorizationSettings.Add(entry);
            }
        }

        #endregion

        #region Events

        public void OnDeleted()
        {
            // The live Callouts set is passed in; RemoveCallouts copies it with ToList before
            // ExceptWith changes it.
            RemoveCallouts(Callouts);
        }

        public void OnRestored()
        {
            AddCallouts(Callouts);
        }

        public EventManagerWithParameter<CalloutEvents> EventManager { get; private set; }
               
        /// <summary>
        /// Each callout gets this instance as its back-reference and is marked Dirty before joining
        /// the set. The event carries the caller's original sequence.
        /// </summary>
        public void AddCallouts(IEnumerable<CalloutToyViewModelBase> calloutsToAdd)
        {
            var calloutsToAddList = calloutsToAdd.ToList();
            
            foreach (CalloutToyViewModelBase callout in calloutsToAddList)
            {
                callout.GraphicSettings = this;
                callout.Dirty = true;
            }
            
            Callouts.UnionWith(calloutsToAddList);
            EventManager.Fire(CalloutEvents.CalloutsAdded, calloutsToAdd);
        }
        
        public void RemoveCallouts(IEnumerable<CalloutToyViewModelBase> calloutsToRemove)
        {
            // The sequence is materialised before it is used both for the set difference and for
            // clearing back-references.
            var calloutsToRemoveList = calloutsToRemove.ToList();
            Callouts.ExceptWith(calloutsToRemoveList);
            calloutsToRemoveList.ForEach(c => c.GraphicSettings = null);
            EventManager.Fire(CalloutEvents.CalloutsWillBeRemoved, calloutsToRemove);
        }

        /// <summary>
        /// Items without an entry are treated as Colored, so the dictionary only needs to hold
        /// modes other than Colored.
        /// </summary>
        public ColorizationMode CurrentColorizationMode(IRegionalValues colorizableToy)
        {
            return ToyColorizationSettings.TryGetValue(colorizableToy, out var mode) ? mode : ColorizationMode.Colored;
        }

        /// <summary>
        /// Keeps the rule that Colored is never stored. Setting Colored on an item that had another
        /// mode removes its entry, and setting a different mode on an absent item adds one. Setting
        /// Colored on an absent item, or the current mode on any item, changes nothing.
        /// </summary>
        public void SetColorizationMode(IRegionalValues colorableToy, ColorizationMode mode)
        {
            // The lock makes the lookup and the following change one step for callers that go
            // through this method.
            lock (ToyColorizationSettings)
            {
                if (ToyColorizationSettings.TryGetValue(colorableToy, out var curMode))
                {
                    if (mode == curMode)
                    {
                        return; //If set to the same value, do nothing since the toy is already in the dictionary
                    }

                    if (mode == ColorizationMode.Colored)
                    {
                        ToyColorizationSettings.Remove(colorableToy); // Un-set toy so we don't store a useless entry
                    }
                    else
                    {
                        ToyColorizationSettings[colorableToy] = mode;
                    }
                }
                else if (mode != ColorizationMode.Colored)
                    ToyColorizationSettings.Add(colorableToy, mode);
            }
        }
        
        /// <summary>
        /// The operands are an interface and a class, so == compares references; only the same Toy
        /// instance counts as visible.
        /// </summary>
        public bool IsColorbarVisible(Toy settingsProvider)
        {
            return VisibleColorbarProviders.Any(visibleProviders => visibleProviders == settingsProvider);
        } 

        #endregion
        
        #region Properties
        public GarsaliaThreadSafeHashSet<IHaveColorizableData> VisibleColorbarProviders { get; private set; }
        public IDictionary<IRegionalValues, ColorizationMode> ToyColorizationSettings { get; private set; }
        public GarsaliaThreadSafeHashSet<CalloutToyViewModelBase> Callouts { get; private set; }
        
        public DisplayMode DisplayMode
        {
            get { return _displayMode; }
            set
            {
                _displayMode = value;
            }
        }

        public Projection ProjectionMode
        {
            get { return _projectionMode; }
            set { _projectionMode = value; }
        }

        public bool ShowNavAxis
        {
            get { return _showNavAxis; }
            set { _showNavAxis = value; }
        }

        public bool RelativeToWorkingFrame
        {
            get { return _relativeToWorkingFrame; }
            set { _relativeToWorkingFrame = value; }
        }

        public bool EyeDomeLightingEnabled
        {
            get { return _eyeDomeLightingEnabled; }
            set { _eyeDomeLightingEnabled = value; }
        }

        public bool ShowFpsMeter
        {
            get { return _showFpsMeter; }
            set { _showFpsMeter = value; }
        }
        public bool ShowProbes
        {
            get { return _showProbes; }
            set { _showProbes = value; }
        }

        public bool ShowCallouts
        {
            get { return _showCallouts; }
            set { _showCallouts = value; }
        }

        public bool DrawNormals
        {
            get { return _drawNormals; }
            set { _drawNormals = value; }
        }

        public bool DrawPointLabels
        {
            get { return _drawPointLabels; }
            set { _drawPointLabels = value; }
        }
        public bool EnableOrbitOperator
        {
            get { return _enableOrbitOperator; }
            set { _enableOrbitOperator = value; }
        }

        public CameraState CameraState
        {
            get { return _cameraState; }
            set { _cameraState = value; }
        }

        #endregion
    }
}
