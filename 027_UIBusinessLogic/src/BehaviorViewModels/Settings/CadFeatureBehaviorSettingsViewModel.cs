/*
 * Shows the CAD feature behavior's surface and edge filter distances as editable length values for
 * the property grid and for scripts. Each edit becomes a SetPropertyOrFieldCommand on the behavior
 * settings, tagged with the construction toy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.BehaviorViewModels.Settings
{
    [Blur(nameof(CadFeatureBehaviorSettingsViewModel))]
    public class CadFeatureBehaviorSettingsViewModel: GeometryBehaviorSettingsViewModel<CADFeatureBehavior>
    {
        public CadFeatureBehaviorSettingsViewModel(IFacade facade, Construction toy, CADFeatureBehavior beh) : base(facade, toy, beh)
        { 
            CommonInit();
        }
        
        /// <summary>
        /// The serializer path does not call CommonInit, so both length values stay null until
        /// OnFacadeAssigned builds them.
        /// </summary>
        protected CadFeatureBehaviorSettingsViewModel(BlurSerializer s): base(s)
        {
        }

        private void CommonInit()
        {
            // DataSource reads the live settings on each call, so the display follows changes made
            // elsewhere. MinValue sets a lower bound of 0 for the distance.
            EdgeFilterDistanceDisplay = new LengthValue(() => _facade,
                () => PropertyStrings.EdgeFilterDistance,
                DisplayPropertyTooltip.CADFeatureEdgeFilterDistance, false)
            {
                DataSource = () => GetBehaviorSettings.EdgeFilterDistance,
                CommandWhenChanged = (newVal) => new SetPropertyOrFieldCommand(_facade,
                    GetBehaviorSettings, nameof(GetBehaviorSettings.EdgeFilterDistance), newVal, Toy),
                MinValue = 0
            };

            SurfaceFilterDistanceDisplay =  new LengthValue(()=>_facade,  
                ()=>PropertyStrings.SurfaceFilterDistance, 
                DisplayPropertyTooltip.CADFeatureSurfaceFilterDistance, false)
            {
                DataSource = ()=>GetBehaviorSettings.SurfaceFilterDistance,
                CommandWhenChanged = (newVal)=> new SetPropertyOrFieldCommand(_facade, 
                    GetBehaviorSettings, nameof(GetBehaviorSettings.SurfaceFilterDistance), newVal, Toy), 
                MinValue = 0
            };
        }

        public override void OnFacadeAssigned(IFacade facade)
        {
            base.OnFacadeAssigned(facade);
            // Builds the length values for deserialized instances. If it also runs after the
            // public constructor, it replaces the pair that constructor created.
            CommonInit();
        }
        /// <summary>
        /// Goes through Behavior on every read and is not cached, so the lambdas always reach the
        /// current settings object.
        /// </summary>
        private CADFeatureBehaviorSettings GetBehaviorSettings => Behavior.CadFeatureBehaviorSettings;

        /// <summary>
        /// Scripts reach this value as the SurfaceFilterDistance field of
        /// CADFeatureBehaviorSettings, found through BehaviorSettings on a
        /// GeometryConstructionToyViewModel. The private setter means only CommonInit assigns it.
        /// </summary>
        [Property(Group.Geomfit_Settings, true, 20)]
        [ExposeFieldToScripting(nameof(CADFeatureBehaviorSettings.SurfaceFilterDistance), "Surface Filter Distance",
            "Set the maximum deviation from the surface for which input data will be considered to apply to that surface.",
            "BehaviorSettings", typeof(CADFeatureBehaviorSettings), typeof(GeometryConstructionToyViewModel))]
        public LengthValue SurfaceFilterDistanceDisplay { get; private set; }

        [Property(Group.Geomfit_Settings, true, 25)]
        [ExposeFieldToScripting(nameof(CADFeatureBehaviorSettings.EdgeFilterDistance), "Edge Filter Distance",
            "Set the distance from edges that input data will be filtered before comparing to the surface.",
            "BehaviorSettings", typeof(CADFeatureBehaviorSettings), typeof(GeometryConstructionToyViewModel))]
        public LengthValue EdgeFilterDistanceDisplay { get; private set; }
    }
}
