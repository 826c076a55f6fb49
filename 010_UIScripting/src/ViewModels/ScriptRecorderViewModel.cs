using BrasaVel.Data.Base;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.Scripting.Base;
using UI.Scripting.Models;
using UI.Scripting.Services;

namespace UI.Scripting.ViewModels;

/// <summary>
/// The script recorder viewmodel.
/// </summary>
/// <seealso cref="PaneViewModelBase"/>
public class ScriptRecorderViewModel : PaneViewModelBase
{
    private readonly string _language;
    private readonly IDisposable? _didGenerateFacadeEventToken;
    private SnippetDetails? _snippets;
    private DelegateCommand? _toggleDetails;

    /// <summary>
    /// Gets or sets the information about command snippets.
    /// </summary>
    public SnippetDetails? Snippets
    {
        get => _snippets;
        set
        {
            if (value == _snippets) return;
            _snippets = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptRecorderViewModel"/> class.
    /// </summary>
    /// <param name="facade">The facade for the scripting language.</param>
    public ScriptRecorderViewModel(IFacade? facade) : this(facade, nameof(ScriptingLanguages.Python))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptRecorderViewModel"/> class.
    /// </summary>
    /// <param name="facade">The facade for the scripting language.</param>
    /// <param name="language">The language.</param>
    public ScriptRecorderViewModel(IFacade? facade, string language) : base(facade, false, false, false)
    {
        Snippets = (SnippetDetails?)facade?.CommandLogger.SnippetDetails;
        _language = language;
        // The registration token is kept so that OnDispose can unsubscribe. Without it the pane
        // would keep receiving facade-swap events after it is closed.
        _didGenerateFacadeEventToken = Notifier.RegisterAppEvent(AppProjectEvent.DidGenerateFacade, OnFacadeSwappedOut);
    }

    protected override void OnDispose()
    {
        // The matching recorder pane is looked up before teardown so that listeners hear that its
        // visibility changed. The lookup yields null when no recorder pane exists, and null is
        // what gets published in that case.
        var view = Injector.GetInstance<IWorkspaceManager>().Panes.FirstOrDefault(p => p.PaneType == PaneType.ScriptRecorder);
        Aggregator.GetEvent<PaneVisibilityChangedEvent>().Publish(view);
        _didGenerateFacadeEventToken?.Dispose();
        base.OnDispose();
    }

    /// <summary>
    /// Gets the display string used as a placeholder for the pane header.
    /// </summary>
    public string PaneHeaderString => PropertyStrings.Script_Recorder + $" ({_language})";


    /// <summary>
    /// Called when [did generate facade event].
    /// </summary>
    /// <param name="param">The parameter. Expected: IFacade.</param>
    private async Task OnFacadeSwappedOut(object? param)
    {
        // A facade swap replaces the injected facade, so the pane re-resolves it. The snippet
        // details are then re-read from the new facade's command logger so that they do not point
        // at the old one.
        Facade = Injector.GetInstance<IFacade>();
        Snippets = (SnippetDetails?)Facade.CommandLogger.SnippetDetails;
    }

    /// <summary>
    /// Gets a value indicating wether the recorder should show the selected scripting command details.
    /// </summary>
    /// <value>
    ///   <c>true</c> if [toggle details]; otherwise, <c>false</c>.
    /// </value>
    public bool ToggleDetails
    {
        // The toggle reflects a setting shared through CommandConstructorService, so every
        // recorder and interpreter sees the same verbosity. PythonInterpreter reads the same flag
        // when it formats commands.
        get => CommandConstructorService.VerboseMode;
    }

    /// <summary>
    /// Gets the on toggle details.
    /// </summary>
    /// <value>
    /// On toggle details.
    /// </value>
    public ICommand OnToggleDetails
    {
        get
        {
            // The command is created once, on first access. Bindings therefore always receive the
            // same instance.
            _toggleDetails ??= new DelegateCommand(() =>
            {
                CommandConstructorService.VerboseMode = (!CommandConstructorService.VerboseMode);
                // ToggleDetails has no backing field, so a change notification must be raised by
                // hand after flipping the shared flag.
                RaisePropertyChanged(nameof(ToggleDetails));
            });
            return _toggleDetails;
        }
    }
}
