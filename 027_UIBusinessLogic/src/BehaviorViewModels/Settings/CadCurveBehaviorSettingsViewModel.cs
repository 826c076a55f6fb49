/*
 * Exposes the edge filter distance of a CAD curve behavior as a single editable length in the
 * geometry fit settings group. The public constructor and the deserialization path both end in
 * CommonInit. The public constructor calls it directly. A deserialized instance gets it from
 * OnFacadeAssigned, once a facade exists.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology.Constructions;

namespace UI.BusinessLogic.BehaviorViewModels.Settings
{
    [Blur("CadCurveBehaviorSettingsViewModel", 0)]
    public class CadCurveBehaviorSettingsViewModel : GeometryBehaviorSettingsViewModel<CADCurveBehavior>
    {
        public CadCurveBehaviorSettingsViewModel(IFacade facade, Construction toy, CADCurveBehavior beh) : base(facade, toy, beh)
        {
            CommonInit();
        }

        /// <summary>
        /// Leaves EdgeFilterDistanceDisplay unset; it is created only when OnFacadeAssigned later
        /// runs CommonInit.
        /// </summary>
        protected CadCurveBehaviorSettingsViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned(IFacade facade)
        {
            base.OnFacadeAssigned(facade);
            CommonInit();
        }

        private void CommonInit()
        {
            // Reads the value from the behavior settings each time it is refreshed, and sends
            // edits through a SetPropertyOrFieldCommand on the Toy; MinValue 0 sets the lowest
            // accepted distance.
            EdgeFilterDistanceDisplay = new LengthValue(
                () => this._facade, 
                () => PropertyStrings.EdgeFilterDistance, 
                DisplayPropertyTooltip.CADFeatureEdgeFilterDistance, 
                false)
            {
                DataSource = () => GetBehaviorSettings.EdgeFilterDistance,
                CommandWhenChanged = (newVal) => new SetPropertyOrFieldCommand(_facade, GetBehaviorSettings, nameof(GetBehaviorSettings.EdgeFilterDistance), newVal, Toy),
                MinValue = 0,
            };
        }

        private CADCurveBehaviorSettings GetBehaviorSettings
        {
            get
            {
                return Behavior.CadCurveBehaviorSettings;
            }
        }
        [Property(Group.Geomfit_Settings, true, 25)]
        public LengthValue EdgeFilterDistanceDisplay { get; private set; }
    }
}
