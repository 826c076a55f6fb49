/*
 * Builds the button that opens the tolerance table dialog for a nominally defined tolerance. Its
 * text, visibility and click handler all read factory.ToleranceTable at call time, so the button
 * follows later changes to the table.
 */
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.NominallyDefined
{
    public static class ToleranceTableDialogButtonBuilder
    {
        public static ButtonValue Create(IFacade facade, INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            // Both text delegates give the same "View {0}" text.
            return new ButtonValue(() => ViewTableName(factory), () => ViewTableName(factory), 
                DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                VisibilityCheck = () => ToleranceTableExists(factory),
                OnUserClicked = () => OnClick(facade, factory),
            };
        }

        private static string ViewTableName(INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            var tableType = GetLocalizedToleranceTableType(factory);
            return string.Format(Strings.ViewTableName_View_0, tableType);
        }

        /// <summary>
        /// Returns EnumHelper's localization key for the table's ToleranceType, or null when there
        /// is no table. In that case string.Format inserts an empty string.
        /// </summary>
        private static string? GetLocalizedToleranceTableType(INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            IToleranceTable? toleranceTable = factory.ToleranceTable;
            if (toleranceTable == null)
            {
                return null;
            }

            return EnumHelper.GetLocalizationKey(toleranceTable.ToleranceType);
        }

        private static bool ToleranceTableExists(INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            return factory.ToleranceTable != null;
        }

        private static ICommandBase? OnClick(IFacade facade, INominallyDefinedToleranceDisplayPropsFactory factory)
        {
            var toleranceTable = factory.ToleranceTable;

            // The visibility check hides the button when there is no table, so reaching this point
            // is an invalid state.
            if (toleranceTable == null)
            {
                throw new InvalidOperationException();
            }

            // Opens the dialog and returns no command.
            new ToleranceTableDialogViewModel(facade, toleranceTable).ShowAndForget();

            return null;
        }
    }
}
