/*
 * Builds the controls for dynamic colorization settings: a selector offering every
 * ColorizationStyle value, and a button that opens the percent-stops dialog. Picking a style
 * produces an undoable command that applies the new style. The button appears only while the style
 * is PercentStops. Each change, undo or redo refreshes toRefresh, so the owning dialog can rebuild
 * its preview.
 */
using GARSALIA.Core;
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels.Support
{
    public class ModifyDynamicColorizationSettingsOnlyViewModel
    {
        public SelectableValue<ColorizationStyle> ColorizationStyleSelector { get; private set; }
        public ButtonValue ModifyPercentStopsButton { get; private set; }

        public ModifyDynamicColorizationSettingsOnlyViewModel(IFacade facade, DynamicColorizerSettings settings, IRefreshable toRefresh)
        {
            // The choices come from every enum value, the current choice is read live from
            // settings, and each label comes from the enum's localization key.
            ColorizationStyleSelector = new SelectableValue<ColorizationStyle>(false,
                                                                        () => Enum.GetValues(typeof(ColorizationStyle)).Cast<ColorizationStyle>(),
                                                                        () => settings.StopColorSettings.ColorizationStyle,
                                                                        () => String.Empty,
                                                                        DisplayPropertyTooltip.None,
                                                                        () => true,
                                                                        (style) => EnumHelper.GetLocalizationKey(style))
            {
                CommandWhenChanged = (ColorizationStyle val) =>
                {
                    // One helper per selection is shared by do, undo and redo, so Modify and
                    // Revert act on the same captured change.
                    var helper = new ModifyColorizationStyleHelper(settings.StopColorSettings, val);

                    return new GenericCommand(facade)
                    {
                        OnDo = async () =>
                        {
                            helper.Modify();
                            toRefresh.ProcessorRefresh();
                        },
                        OnUndo = async () =>
                        {
                            helper.Revert();
                            toRefresh.ProcessorRefresh();
                        },
                        OnRedo = async () =>
                        {
                            helper.Modify();
                            toRefresh.ProcessorRefresh();
                        }
                    };
                }
            };

            ModifyPercentStopsButton = new ButtonValue(() => PropertyStrings.Boundaries_PercentStopsDialog,
                                            () => PropertyStrings.Boundaries_PercentStopsDialog,
                                            DisplayPropertyTooltip.None,
                                            HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    ModifyPercentStopsSettingsDialogViewModel dialog = new ModifyPercentStopsSettingsDialogViewModel(facade, settings);
                    // The dialog is not awaited, so the refresh below runs as soon as it opens,
                    // not after it closes.
                    dialog.Show().FireAndForget();

                    toRefresh.ProcessorRefresh();

                    return null;
                },
                VisibilityCheck = () => settings.StopColorSettings.ColorizationStyle == ColorizationStyle.PercentStops
            };
        }
    }
}
