/*
 * Base view model for a construction behavior's settings that adds a measurement count limit: a
 * checkbox that enables the limit and an integer field that holds it. The public constructor seeds
 * both values from the application settings profile for the given behavior, and the display values
 * read them back through DataSource lambdas. A user edit does not change the fields; it returns a
 * command for Toy that carries the pending BuildingValue. Serialization stores the two values, Toy
 * and Behavior, and the facade is supplied afterwards through OnFacadeAssigned.
 */
#region namespaces

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

#endregion

namespace UI.BusinessLogic.ViewModels.Behaviors.Settings
{
    [Blur]
    public class ConstructionBehaviorSettingsViewModel<TBehavior> : RefreshableVmBase, IConstructionBehaviorSettingsViewModel where TBehavior : ConstructionBehavior
    {
        #region fields

        protected IFacade _facade;
        private bool _isMeasurementLimitEnabled;
        private BoolValue _measurementLimitEnabledDisplay;
        private int _measurementLimit;
        private IntValue _measurementLimitDisplay;

        #endregion

        #region serialization
        /// <summary>
        /// The values are written in a fixed order, and the deserializing constructor reads them
        /// back in that same order. Changing the order in one place without the other misreads
        /// every later value.
        /// </summary>
        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_isMeasurementLimitEnabled);
            s.Write(_measurementLimit);
            s.Write(Toy);
            s.Write(Behavior);
        }

        /// <summary>
        /// This constructor does not restore _facade. It stays null until OnFacadeAssigned supplies
        /// it.
        /// </summary>
        protected ConstructionBehaviorSettingsViewModel(BlurSerializer s)
        {
            _isMeasurementLimitEnabled = s.ReadBool();
            _measurementLimit = s.ReadInt();
            Toy = (Construction)s.ReadObject();
            Behavior = (TBehavior)s.ReadObject();
        }

        public virtual void OnFacadeAssigned(IFacade facade)
        {
            _facade = facade;
        }

        #endregion

        #region constructors

        public ConstructionBehaviorSettingsViewModel(IFacade facade, Construction toy, TBehavior beh)
        {
            _facade = facade;
            Toy = toy;
            Behavior = beh;

            // Both values come from OverwriteSettingsProfile<ApplicationSettings> for this
            // behavior, so a new view model starts from the profile's settings.
            _isMeasurementLimitEnabled = OverwriteSettingsProfile<ApplicationSettings>.Instance.IsCountLimitEnabled(beh);
            _measurementLimit = OverwriteSettingsProfile<ApplicationSettings>.Instance.MeasurementCountLimit(beh);
        }
        #endregion
        
        #region properties
        protected TBehavior Behavior { get; }
        public Construction Toy { get; }

        /// <summary>
        /// The setter changes only the field that the checkbox reads as its DataSource. It issues
        /// no command.
        /// </summary>
        public bool IsMeasurementLimitEnabled
        {
            get => _isMeasurementLimitEnabled;
            set => _isMeasurementLimitEnabled = value;
        }
        /// <summary>
        /// The checkbox is disabled for an AutoFeatureBehavior or a locked Toy. Its command
        /// receives Toy wrapped as a one-item list.
        /// </summary>
        [Property(Group.Inputs, true, 30, Composite = CompositeGroup.MeasurementLimit)]
        public BoolValue MeasurementLimitEnabledDisplay => _measurementLimitEnabledDisplay ?? (_measurementLimitEnabledDisplay = new BoolValue(() => Strings.Desired_Point_Count, DisplayPropertyTooltip.None)
        {
            DataSource = () => _isMeasurementLimitEnabled,
            OnUserChanged = () => new SetMeasurementLimitEnabledCommand(_facade, Toy.YieldList(), _measurementLimitEnabledDisplay.BuildingValue),
            EnabledCheck = () => !(Behavior is AutoFeatureBehavior) && !Toy.Locked
        });

        public int MeasurementLimit
        {
            get => _measurementLimit;
            set => _measurementLimit = value;
        }

        /// <summary>
        /// The field is shown only when the behavior allows measurement limits, and an
        /// AutoFeatureBehavior on Toy always displays 0. It is editable only while the checkbox's
        /// pending value is true and Toy is unlocked, and MinValue 0 rejects negative counts.
        /// </summary>
        [Property(Group.Inputs, true, 30, Composite = CompositeGroup.MeasurementLimit)]
        public IntValue MeasurementLimitDisplay => _measurementLimitDisplay ?? (_measurementLimitDisplay = new IntValue(() => _facade, () => Strings.Desired_Point_Count, DisplayPropertyTooltip.None)
        {
            MinValue = 0,
            VisibilityCheck = () => Behavior.AllowMeasurementLimits,
            DataSource = () => Toy.Behavior is AutoFeatureBehavior ? 0 : _measurementLimit,
            OnUserChanged = () => new SetMeasurementLimitCommand(_facade, Toy.Yield(), _measurementLimitDisplay.BuildingValue),
            EnabledCheck = () => MeasurementLimitEnabledDisplay.BuildingValue && !Toy.Locked
        });

        #endregion
    }
}
