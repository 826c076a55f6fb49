/*
 * Adds a Checks group to the point-group measurement view model for a DriftCheck. The group holds
 * an expanded container that locks with the toy, the inherited measurement cycles list, and a
 * button that appends a cycle through AddMeasurementCycleCommand. The list and the button share
 * one composite group, and the button is visible only while the list is.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur]
    public class DriftCheckViewModel : PointGroupMeasurementViewModel<DriftCheck>
    {
        #region Construct

        public DriftCheckViewModel(DriftCheck check, IFacade facade) : base(check, facade)
        {
        }

        protected DriftCheckViewModel(BlurSerializer s) : 
            base(s) 
        {
            
        }
        #endregion


        #region Overrides
        public override string IconResource => "DriftCheckIcon";

        #endregion

        #region Bindables
        ContainerDetail _checksContainer;
		[Container(UI.BusinessLogic.Mapping.Group.Checks, Order = 150)]
        public ContainerDetail ChecksContainer => _checksContainer ?? (_checksContainer = new ContainerDetail
        {
            IsExpanded = true,
            IsContentLocked = () => Toy.Locked
        });

		/// <summary>
		/// Re-exposes the base class's MeasurementCycleViewModels under Checks, and the button's
		/// VisibilityCheck reads this property.
		/// </summary>
		[Property(Group.Checks, Composite = CompositeGroup.DriftCheckChecks)]
		public MeasurementCyclesBindable MeasurementCyclesBindable => MeasurementCycleViewModels;

        /// <summary>
        /// Clicks are allowed unless the toy is locked while the control node is active.
        /// </summary>
        ButtonValue _addCheck;
        [Property(Group.Checks, Composite = CompositeGroup.DriftCheckChecks)]
        public ButtonValue AddCheck => _addCheck ?? (_addCheck = new ButtonValue(() => Strings.Click_____to_add_a_drift_check, () => null, 
            DisplayPropertyTooltip.None, horizontalAlignment: HorizontalAlignment.Left) 
        {
            OnUserClicked = () =>
            {
                // The command runs here directly, and null is returned in place of a command
                // object.
                new AddMeasurementCycleCommand(Facade, Toy).Run();
                return null;
            },
            EnabledCheck = () => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive,
			VisibilityCheck = () => MeasurementCyclesBindable.IsVisible,
        });

        #endregion
    }
}
