/*
 * Shows a report section: its name, lock state, template, optional header text and the list of
 * report items it contains. The editable values are built lazily, read from the toy on demand and
 * change it only through SetPropertyOrFieldCommand, or through a prompt for the template.
 * CommonInit rebuilds the contents container and runs from the normal constructor and from
 * OnFacadeAssigned, which a deserialized instance relies on. The section inputs bindable is the
 * only member here that this class disposes.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur]
public class ReportSectionToyViewModel : ToyViewModel<ReportSectionToy>
{
    #region Var and Constructors
    private ButtonValue _sectionTemplate;
    private BoolValue _includeHeader;
    private TextValue _headerText;
    private SectionInputsBindable _sectionInputs;

    public ReportSectionToyViewModel(ReportSectionToy toy, IFacade facade) : base(toy, facade, VisibilityState.VisibleInTree)
    {
        CommonInit();
    }

    protected ReportSectionToyViewModel(BlurSerializer s) : base(s)
    {
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        CommonInit();
    }

    private void CommonInit()
    {
        // The header tracks the toy's current name. The contents lock follows the nearest
        // ReportToy on the path to the root, and a section with no such ancestor is never locked
        // by this rule.
        SectionContentsContainer = new ContainerDetail
        {
            IsExpanded = true,
            HeaderString = () => Toy.Name,
            IsContentLocked = () => (Toy.GetFirstInstanceOfTypeInFirstPathToRoot<ReportToy>()?.Locked ?? false)
        };
    }
    #endregion

    #region Display Props

    public override string IconResource => "ReportSectionIcon";

    [Container(Group.SectionContents, Group.None, 1000, Order = 100)]
    public ContainerDetail SectionContentsContainer { get; private set; }

    public DrawingToy Template => Toy.GetSectionTemplateToy();

    [Property(Group.SectionContents, false, 20, "TextEntryLabelLeft")]
    public override ITextValue Name => base.Name;

    [Property(Group.SectionContents, false, 20, "UserLockedTemplate")]
    public override BoolValue UserLocked => base.UserLocked;

    [Property(Group.SectionContents, false, 20, "CapsuleLabelLeft")]
    public ButtonValue SectionTemplate => _sectionTemplate ??= new ButtonValue
    (
        () => Strings.Template,
        () => Template?.Name ?? Strings.None,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Stretch
    )
    {
        OnUserClicked = () =>
        {
            // Clicking starts a prompt to choose the template instead of changing the toy
            // directly, so the click handler returns no command.
            var prompt = new SelectTemplateForReportSection(Facade, () => Toy);
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, prompt, () => Strings.Set_Report_Section_Template, null));
            return null;
        },
        EnabledCheck = () => !Toy.Locked
    };

    [Property(Group.SectionContents, false, 20, "UserLockedTemplate")]
    public BoolValue IncludeHeader => _includeHeader ??= new BoolValue(
            () => Strings.Include_Header,
            DisplayPropertyTooltip.None
        )
        {
            DataSource = () => Toy.IncludeHeader,
            CommandWhenChanged = newVal => new SetPropertyOrFieldCommand(Facade, Toy, nameof(ReportSectionToy.IncludeHeader), newVal, Toy)
        };

    [Property(Group.SectionContents, false, 20, "TextEntryLabelLeft")]
    public TextValue HeaderText => _headerText ??= new TextValue(
            () => Facade,
            () => Strings.Header_Text,
            DisplayPropertyTooltip.None,
            false)
        {
            DataSource = () => Toy.HeaderText,
            CommandWhenChanged = newVal => new SetPropertyOrFieldCommand(Facade, Toy, nameof(ReportSectionToy.HeaderText), newVal, Toy),
            EnabledCheck = () => Toy.IncludeHeader
        };

    [Property(Group.SectionContents, false, 30, "ReportItemsTemplate")]
    public SectionInputsBindable SectionInputsBindable => _sectionInputs ??= new SectionInputsBindable(Toy, Facade, () => !Toy.Locked);
    #endregion

    #region AffectedVms?
    #endregion

    #region Privates

    protected override void OnDispose()
    {
        _sectionInputs?.Dispose();
        base.OnDispose();
    }

    public override void OnDeleted()
    {
        // The field is cleared as well as disposed, so a later read of SectionInputsBindable
        // builds a fresh instance rather than reusing a disposed one.
        _sectionInputs?.Dispose();
        _sectionInputs = null;
        base.OnDeleted();
    }
    #endregion
}
