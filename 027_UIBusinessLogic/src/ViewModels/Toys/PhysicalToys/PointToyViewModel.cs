/*
 * Provides the view model for a single point toy, built on the point base view model. It adds a
 * points-to-point-features action to the menu and redraws the point when its parent changes. It
 * also shows the normal and the planar and radial offsets. The offset entries are read-only when
 * the toy has no computable. Their edits turn into set-offset commands carrying the entered value.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using GARSALIA.GraphicsPanes;


namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [BlurAttribute("PointToyViewModel", 0)]
    public class PointToyViewModel
        : PointToyBaseViewModel,
          IsRespondToParentChanges
    {
        private NormalBindable _normalBindable;
        private LengthValue _planarOffset;
        private LengthValue _radialOffset;

        /// <summary>The toy of this view model is always a <see cref="PointToy"/> (see the constructor).</summary>
        private new PointToy Toy => (PointToy)base.Toy;



        public PointToyViewModel(PointToy toy, IFacade facade)
            : base(toy, facade) 
        {
        }


        protected PointToyViewModel(BlurSerializer s)
            : base(s) 
        {
        }


        public override string IconResource => "PointIcon";


        /// <summary>
        /// Extends the base set rather than replacing it, so every base menu item stays available.
        /// </summary>
        public override HashSet<System.Type> GetMenuItems()
        {
            HashSet<System.Type> itemHash = base.GetMenuItems();

            itemHash.Add(typeof(PointsToPointFeaturesUserAction));

            return itemHash;
        }


        public void OnParentChanged()
        {
            // Redraws the point when its parent changes, at the unspecified update level.
            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }


        [Drillable(Group.Geometry)]
        public virtual NormalBindable NormalBindable =>
            _normalBindable ??= new NormalBindable(Facade, this, () => Facade.PropertyPanelViewModel);
        
        
        /// <summary>
        /// Built once and reused; an invalid toy shows an invalid vector, an invalid normal hides
        /// the entry, and the IsComputedOutput flag is read only at first creation.
        /// </summary>
        public override UnitVectorValue GetNormalDisplayProperty()
        {
            _direction ??= new UnitVectorValue(
                () => Facade,
                () => PropertyStrings.Normal,
                DisplayPropertyTooltip.None,
                Toy.IsComputedOutput
            ) {
                DataSource = () => Toy.Valid ? Toy.Normal : NVector3.Invalid,
                VisibilityCheck = () => Toy.Normal.IsValid(),
                EnabledCheck = () => Toy.Locked == false
            };
            return _direction;
        }


        [Property(Group.Geometry, true, 20, "TextEntryLabelLeft")]
        [DynamicDataField("Planar_Offset")]
        public LengthValue PlanarOffset
        {
            // readOnly is evaluated once, when the entry is first built, so a computable assigned
            // later does not make an existing entry editable.
            get =>
                _planarOffset ??= new LengthValue(
                    () => Facade,
                    () => Strings.Planar_Offset,
                    DisplayPropertyTooltip.None,
                    readOnly: Toy.MyComputable == null
                ) {
                    DataSource = () => Toy.GetTargetOffset(),
                    OnUserChanged = () => new SetPlanarOffsetCommand(Facade, Toy, _planarOffset.BuildingValue),
                    EnabledCheck = () => Toy.Locked == false
                };
        }


        [Property(Group.Geometry, true, 30, "TextEntryLabelLeft")]
        [DynamicDataField("Radial_Offset")]
        public LengthValue RadialOffset
        {
            // Same pattern as PlanarOffset, but it reads the radial offset and issues
            // SetRadialOffsetCommand with the value the user entered.
            get =>
                _radialOffset ??= new LengthValue(
                    () => Facade,
                    () => Strings.Radial_Offset,
                    DisplayPropertyTooltip.None,
                    readOnly: Toy.MyComputable == null
                ) {
                    DataSource = () => Toy.GetTargetOffsetRadial(),
                    OnUserChanged = () => new SetRadialOffsetCommand(Facade, Toy, _radialOffset.BuildingValue),
                    EnabledCheck = () => Toy.Locked == false
                };
        }
    }
}
