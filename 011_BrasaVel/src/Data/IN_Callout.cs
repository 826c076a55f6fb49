/*
 * Exposes a criteria callout to scripts as write-only boolean outputs that choose which parts of
 * the callout label are shown. Each setter builds a command object and runs it at once with Do.
 * The name toggle uses a command that the view model supplies. The other five target the view
 * model's callout visibility object by member name, and each attaches a refresh request for its
 * matching visibility property. Nothing is cached, so every assignment reads the visibility object
 * again.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;
using IN = BrasaVel.Data.Base;
using GARSALIA.Data.Framework;

namespace BrasaVel.Data
{
    /// <summary>
    /// Wraps a CriteriaCalloutViewModel. The constructors forward to the typed base, which takes
    /// nothing, the view model itself or a callout name.
    /// </summary>
    [ExposeToScripting("Callout object", false)]
    public class IN_Callout : IN_DataTyped<CriteriaCalloutViewModel>
    {
        #region Constructors

        public IN_Callout()
            : base() { }
        public IN_Callout(CriteriaCalloutViewModel toyVM)
            : base(toyVM)
        {
        }
        public IN_Callout(string calloutName)
            : base(calloutName)
        {
        }

        #endregion Constructors

        #region Display Callout's Outputs

        /// <summary>
        /// Set to true to show a label showing the criterion name.
        /// </summary>
        [Output("Show Name?")]
        public bool ShowName
        {
            set
            {
                // The view model builds the command itself, and calling Do runs it immediately
                // instead of leaving it for later.
                ViewModel.CommandToSetFeatureNameVisibility(value).Do();
            }
        }

        /// <summary>
        /// Set to true to show the deviation (error) value.
        /// </summary>
        [Output("Show Deviation?")]
        public bool ShowDeviation
        {
            set
            {
                // The visibility object is fetched on every set instead of being stored, so the
                // command targets the callout's current visibility settings.
                var calloutVisibility = ViewModel.GetCalloutVisibility();
                // The member is named by string, so "Deviation" must match a property or field on
                // the visibility object exactly. ExtraRefreshAction asks the facade to refresh the
                // view model property that mirrors this flag.
                var command = new SetPropertyOrFieldCommand(CurrentFacade, calloutVisibility, "Deviation", value)
                { ExtraRefreshAction = () => CurrentFacade.RequestRefresh(ViewModel.CriteriaCalloutVisibilityViewModel.DeviationVisProperty) };
                command.Do();
            }
        }
        /// <summary>
        /// Set to true to show the actual value.
        /// </summary>
        [Output("Show Actual?")]
        public bool ShowActual
        {
            set
            {
                var calloutVisibility = ViewModel.GetCalloutVisibility();
                // Same pattern as ShowDeviation, with the member "Actual" and the
                // actual-visibility property refreshed.
                var command = new SetPropertyOrFieldCommand(CurrentFacade, calloutVisibility, "Actual", value)
                { ExtraRefreshAction = () => CurrentFacade.RequestRefresh(ViewModel.CriteriaCalloutVisibilityViewModel.ActualVisProperty) };
                command.Do();
            }
        }
        /// <summary>
        /// Set to true to show the nominal value.
        /// </summary>
        [Output("Show Nominal?")]
        public bool ShowNominal
        {
            set
            {
                var calloutVisibility = ViewModel.GetCalloutVisibility();
                // Same pattern, with the member "Nominal" and the nominal-visibility property
                // refreshed.
                var command = new SetPropertyOrFieldCommand(CurrentFacade, calloutVisibility, "Nominal", value)
                { ExtraRefreshAction = () => CurrentFacade.RequestRefresh(ViewModel.CriteriaCalloutVisibilityViewModel.NominalVisProperty) };
                command.Do();
            }
        }
        /// <summary>
        /// Set to true to show the tolerance value.
        /// </summary>
        [Output("Show Tolerance?")]
        public bool ShowTolerance
        {
            set
            {
                var calloutVisibility = ViewModel.GetCalloutVisibility();
                // Same pattern, with the member "Tolerance" and the tolerance-visibility property
                // refreshed.
                var command = new SetPropertyOrFieldCommand(CurrentFacade, calloutVisibility, "Tolerance", value)
                { ExtraRefreshAction = () => CurrentFacade.RequestRefresh(ViewModel.CriteriaCalloutVisibilityViewModel.ToleranceVisProperty) };
                command.Do();
            }
        }

        /// <summary>
        /// Set to true to show the charact ID value.
        /// </summary>
        [Output("Show Characteristic ID?")]
        public bool ShowCharacteristicID
        {
            set
            {
                var calloutVisibility = ViewModel.GetCalloutVisibility();
                // The member string here is "CharId", not the output's longer name, and it must
                // match the visibility object's member.
                var command = new SetPropertyOrFieldCommand(CurrentFacade, calloutVisibility, "CharId", value)
                { ExtraRefreshAction = () => CurrentFacade.RequestRefresh(ViewModel.CriteriaCalloutVisibilityViewModel.CharIdVisProperty) };
                command.Do();
            }
        }

        #endregion Display Callout's Outputs
    }
}
