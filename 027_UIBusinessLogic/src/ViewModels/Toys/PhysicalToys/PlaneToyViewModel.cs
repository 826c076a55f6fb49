/*
 * Provides the property-panel view model for a plane toy and keeps the plane listed in the
 * facade's shared AllPlanes collection while it exists. The plane is removed from that collection
 * on deletion and added back on restore. Three view-only values are kept: the direction-drawing
 * flag, the individual display scale and the use-default-scale flag. Serialize and the serializing
 * constructor write and read them in one fixed order. Panel entries are display values that are
 * created on first access and read these fields. Edits become commands that set the fields by
 * name. On rename, cut toys of cross-section analyses that use this plane are renamed as well.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Attributes;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;



namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Template(Key = "PlaneTemplate")]
    [BlurAttribute("PlaneToyViewModel", 0)]
    public class PlaneToyViewModel
        : PhysicalToyViewModel<PlaneToy>,
          IDirectionalToyViewModel,
          IRespondToRename
    {
        /// <summary>
        /// Individual scale, reported by DisplayScale only while _useDefaultDisplayScale is false;
        /// a new plane starts at 1.0.
        /// </summary>
        private double _displayScale = 1.0;
        /// <summary>
        /// Starts true, so a new plane follows the application-wide plane size until the user turns
        /// the default off.
        /// </summary>
        private bool _useDefaultDisplayScale = true;
        private bool _drawDirection;
        private BoolValue _drawDirectionDisplay;
        private NormalBindable _normalBindable;
        private LengthValue _distanceFromOriginAlongNormal;
        private LabelValue _graphicSizeLabel;
        private ScaleIterator _displaySizeValue;
        private BoolValue _useDefaultDisplaySizeValue;
        public bool IsOutlined { get; set; }



        public PlaneToyViewModel(PlaneToy toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }


        /// <summary>
        /// Unlike the public constructor, this one does not call CommonInit; registration in
        /// AllPlanes happens through OnFacadeAssigned, which does.
        /// </summary>
        protected PlaneToyViewModel(BlurSerializer s)
            : base(s)
        {
            // The read order must match the write order in Serialize (flag, scale, use-default
            // flag); changing one side alone shifts every later value.
            _drawDirection = s.ReadBool();
            _displayScale = s.ReadDouble();
            _useDefaultDisplayScale = s.ReadBool();
        }


        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_drawDirection);
            s.Write(_displayScale);
            s.Write(_useDefaultDisplayScale);
        }


        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }


        protected override void CommonInit()
        {
            base.CommonInit();
            // CommonInit runs from both the public constructor and OnFacadeAssigned, and each run
            // adds the toy to AllPlanes.
            Facade.FacadeContentInfo.AllPlanes.Add(Toy);
        }


        public override void OnDeleted()
        {
            // Removal comes before base cleanup and OnRestored re-adds the toy after base restore,
            // so a deleted plane stays out of AllPlanes until it is restored.
            Facade.FacadeContentInfo.AllPlanes.Remove(Toy);
            base.OnDeleted();
        }


        public override void OnRestored()
        {
            base.OnRestored();
            Facade.FacadeContentInfo.AllPlanes.Add(Toy);
        }


        public bool DrawDirection
        {
            get => _drawDirection;
            set { _drawDirection = value; }
        }

        public override string IconResource => "PlaneIcon";

        // The scale for how we display the planes. Each plane keeps its own value,
        // which is used unless the default size from the application settings applies.
        public double DisplayScale
        {
            get
            {
                // Example: with the default in use and PlaneDisplaySize set to 2.5, this returns
                // 2.5 even when _displayScale holds 0.3; the 0.3 is kept and returned again once
                // the default is turned off.
                if (!_useDefaultDisplayScale) return _displayScale;
                ApplicationSettings appSettings = OverwriteSettingsProfile<ApplicationSettings>.Instance;
                return appSettings.PlaneDisplaySize;
            }
            set => _displayScale = value;
        }

        // Allows to overwrite a global size setting by an individual Plane setting.
        public bool UseDefaultDisplayScale
        {
            get => _useDefaultDisplayScale;
            set { _useDefaultDisplayScale = value; }
        }

        [Property(Group.None, true, Order = 30, Intersectable = true, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue DrawDirectionDisplay
        {
            get
            {
                // Built once; the change handler reads BuildingValue from this same instance, so
                // it refers to the field rather than to a local.
                _drawDirectionDisplay ??= new BoolValue(() => PropertyStrings.DrawDirection, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => _drawDirection,
                        OnUserChanged = () => new SetDrawDirectionCommand(Facade, Toy.YieldList(), _drawDirectionDisplay.BuildingValue),
                        EnabledCheck = () => LockedByUser == false
                    };
                return _drawDirectionDisplay;
            }
        }


        [Property(Group.Geometry, true, 5, "ToyTransformTemplate")]
        public TransformValue Transform => GetTransformDisplayProperty(true);


        [Drillable(Group.Geometry)]
        public NormalBindable NormalBindable => _normalBindable ??= new NormalBindable(Facade, this, () => Facade.PropertyPanelViewModel);


        [Property(Group.Geometry_ProjectedAngles, true, 5, "ToyProjectedAnglesTemplate")]
        public ProjectedAnglesValue ProjectedAngles => GetProjectedAnglesDisplayProperty();


        [Property(Group.None, true, 50, null, CompositeGroup.GraphicSizeDisplay)]
        public LabelValue GraphicSizeLabel
        {
            get => _graphicSizeLabel ??= new LabelValue(() => Strings.Size)
            {
                EnabledCheck = () => LockedByUser == false
            };
        }


        [Property(Group.None, true, 50, null, CompositeGroup.GraphicSizeDisplay)]
        public ScaleIterator DisplaySizeValue
        {
            get
            {
                if (_displaySizeValue == null)
                {
                    // Editing is disabled while the default applies, because DisplayScale would
                    // ignore the stored value then; entries are limited to 0.01 through 100, and a
                    // change becomes a command that writes _displayScale by field name.
                    ScaleValue scaleValue = new ScaleValue(() => Facade, () => PropertyStrings.Scale, DisplayPropertyTooltip.None, false)
                    {
                        DataSource = () => DisplayScale,
                        EnabledCheck = () => !UseDefaultDisplayScale && LockedByUser == false,
                        MinValue = 0.01,
                        MaxValue = 100,
                        CommandWhenChanged = val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_displayScale"), new List<Toy>() {Toy}, toyVm => toyVm, val, () => PropertyStrings.SetPlaneScale)
                    };

                    // The iterator callback builds the same command but runs Do itself instead of
                    // returning it; each step moves the scale by a fixed 0.1 whatever its current
                    // size.
                    _displaySizeValue = new ScaleIterator(() => Facade, scaleValue, value =>
                    {
                        SetViewModelPropertyCommand cmd = new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_displayScale"), new List<Toy>() {Toy}, toyVm => toyVm, value, () => PropertyStrings.SetPlaneScale);
                        cmd.Do();
                    }){StepSizeFunction = x => 0.1};
                }
                return _displaySizeValue;
            }
        }


        [Property(Group.None, true, 50, null, CompositeGroup.GraphicSizeDisplay)]
        public BoolValue UseDefaultDisplaySizeValue
        {
            get
            {
                // Toggling writes _useDefaultDisplayScale by name, which switches the value
                // DisplayScale reports and enables or disables DisplaySizeValue.
                _useDefaultDisplaySizeValue ??= new BoolValue(() => PropertyStrings.Use_Default, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => UseDefaultDisplayScale,
                        CommandWhenChanged =
                        value => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_useDefaultDisplayScale"), new List<Toy>() {Toy}, toyVm => toyVm, value, () => PropertyStrings.ToggleDefaultPlaneScale),
                        EnabledCheck = () => LockedByUser == false
                    };
                return _useDefaultDisplaySizeValue;
            }
        }


        public override ICalloutInformation CalloutInfo => _calloutInfo ??= new PlaneToyCalloutInformation(this);


        /// <summary>
        /// Checks every cross-section analysis below the building root; where an analysis has a cut
        /// toy for this plane, that toy gets the analysis's default section name, and the running
        /// list is passed on to UpdateToyName.
        /// </summary>
        public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
        {
            foreach (CrossSectionAnalysis anaToy in Facade.Building.Root.GetDescendentToysOfType<CrossSectionAnalysis>())
            {
                CrossSectionCutToy cutToy = anaToy.FindCutToyForSectionPlane(Toy);
                if (cutToy != null)
                {
                    UpdateToyName(cutToy, anaToy.GetDefaultNameForSection(Toy), runningListOfRenamedToys);
                }
            }
        }
    }
}
