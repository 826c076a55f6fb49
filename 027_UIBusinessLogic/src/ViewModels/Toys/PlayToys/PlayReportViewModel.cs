/*
 * Plays by showing the report for the toy's data toy at once, returning no command. The report is
 * picked through a button built by the base class's default data prompt.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur(nameof(PlayReportViewModel), 0)]
public class PlayReportViewModel
    : PlayToyWithDataViewModel<GARSALIA.Data.Metrology.PlayReport, GARSALIA.Data.Metrology.ReportToy>
{
    public PlayReportViewModel(GARSALIA.Data.Metrology.PlayReport toy, IFacade facade) : base(toy, facade)
    {
    }

    protected PlayReportViewModel(BlurSerializer s) : base(s)
    {
    }

    protected override ICommandBase? GetPlay()
    {
        // The report is shown as a side effect, and null is returned so no command is queued for
        // this play.
        ShowReportUserAction.ShowReportForToys(Facade, DataToy.Yield());
        return null;
    }

    private ButtonValue? _selectDataForPlayToy;

    [Property(Group.None, true, 1000,
        PreferedTemplate = PreferedTemplates.CapsuleLabelLeft, Order = 15)]
    public ButtonValue SelectDataForPlayToy
    {
        get
        {
            // The button is built on first access and then cached.
            return _selectDataForPlayToy ??= GetDefaultPromptForData(() => Strings.Report,
                () => PromptingStrings.Select_Report, () => PropertyStrings.Set_Report_to_Show);
        }
    }
}
