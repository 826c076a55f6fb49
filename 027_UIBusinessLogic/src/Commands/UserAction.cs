/*
 * Base for commands that act on the facade's current selection or on an explicit override
 * selection. Availability combines a license check, an SPC control node check, the virtual
 * CanExecute and any extra checks a subclass puts in _canExecutes. Running goes through
 * AsyncRunner, which repeats the built-in checks before calling the derived OnExecute.
 * GetDistinctUserActionsFor builds a context menu by reflecting over the action types listed by
 * view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommonServiceLocator;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public abstract class UserAction : AsyncDelegateCommand, IUserAction, IMenuUserAction, INotifyPropertyChanged
{
    private IFacade? _facade;
    
    /// <summary>
    /// Resolved once when the type is initialized. Dispatcher and Aggregator query it on every
    /// access and are null when no container is set.
    /// </summary>
    protected static readonly IServiceLocator? Injector = IoC.Current?.Container;
    
    protected static IDispatcher? Dispatcher => Injector?.GetInstance<IDispatcher>();
    protected static Prism.Events.IEventAggregator? Aggregator => Injector?.GetInstance<Prism.Events.IEventAggregator>();

    protected abstract Task OnExecute();

    public abstract string MenuTitle { get; }

    protected UserAction(IFacade facade) : this()
    {
        Facade = facade;
    }

    protected readonly List<Func<bool>> _canExecutes = [];

    protected UserAction() : base(null)
    {
        // Sets the inherited predicate so every entry in _canExecutes must also return true; with
        // an empty list, CanExecuteInternal alone decides.
        _canExecute = _ => CanExecuteInternal() && _canExecutes.All(e => e());
    }

    public IFacade? Facade
    {
        get => _facade;
        set
        {
            _facade = value;
            if (_facade is not null)
            {
                OnFacadeChanged();
            }
        }
    }

    protected virtual void OnFacadeChanged()
    {
    }

    private async Task OnExecuteInternal()
    {
        // Repeats the built-in conditions at run time, but not the _canExecutes entries.
        if (!CanExecuteInternal())
            return;

        await OnExecute();
    }

    protected virtual bool IsSupportedInInspireViewer => false;

    protected virtual bool IsSupportedInSpcSampleContext => false;

    private bool CanExecuteInternal()
    {
        // Without a license, only actions that opt in through IsSupportedInInspireViewer stay
        // available.
        if (!Inspire.IsLicensed && !IsSupportedInInspireViewer)
            return false;

        // Unless IsSupportedInSpcSampleContext is true, the action is disabled while the SPC
        // control node isn't active. With no facade this check is skipped.
        if (!IsSupportedInSpcSampleContext && Facade != null && !Facade.SPCManager.ControlNodeIsActive)
            return false;

        return CanExecute();
    }

    protected virtual bool CanExecute()
    {
        return true;
    }

    protected override async Task AsyncRunner(object? parameter)
    {
        await OnExecuteInternal();
    }

    public virtual string Tooltip => string.Empty;
    public virtual string InputGestureText => string.Empty;
    public virtual string IconResource => "BlankControlTemplate";
    public virtual int Priority => int.MaxValue;
    public virtual List<ICubbyViewModel>? OverrideSelection { get; set; }

    /// <summary>
    /// Each Context property reads the facade's selection unless OverrideSelection is set, in which
    /// case it maps those cubby view models instead. The selection branch needs a facade.
    /// </summary>
    protected List<GARSALIA.Data.Framework.Toy> ContextToys =>
        OverrideSelection is null
            ? Facade!.SelectionManager!.SelectedToys
            : OverrideSelection.Select(c => c.ToyViewModel.GetToy()).ToList();

    protected List<IToyViewModel> ContextToyViewModels => OverrideSelection is null
        ? Facade!.SelectionManager.SelectedToyViewModels
        : OverrideSelection.Select(c => c.ToyViewModel).ToList();

    protected List<GARSALIA.Data.Framework.Cubby> ContextCubbies =>
        OverrideSelection is null
            ? Facade!.SelectionManager.SelectedCubbies
            : OverrideSelection.Select(cvm => cvm.Cubby).ToList();

    protected List<ICubbyViewModel> ContextCubbyViewModels =>
        OverrideSelection is null ? Facade!.SelectionManager.SelectedCubbyViewModels : OverrideSelection;

    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Raises change notifications for the localized texts so bindings read them again in the new
    /// culture.
    /// </summary>
    public void OnCultureChanged()
    {
        OnPropertyChanged(nameof(MenuTitle));
        OnPropertyChanged(nameof(Tooltip));
    }

    /// <summary>
    /// Populates the list of UserActions for the selected cubbies using the static 'AddUserActionsForContext' method on each cubby's IUserAction class
    /// </summary>
    public static IEnumerable<IUserAction> GetDistinctUserActionsFor(List<ICubbyViewModel> cubbyVms, bool includeCubbyVmUserActionsAsWell)
    {
        if (!cubbyVms.Any())
            return new List<IUserAction>();
        
        // Keeps one view model per distinct type. The action set starts from the first type's menu
        // items and is intersected with each other type's, so types offering {A,B} and {B,C} leave
        // {B}.
        var toyVmTypes = cubbyVms.Select(cvm => cvm.ToyViewModel).DistinctBy(vm => vm.GetType()).ToList();
        var actions = toyVmTypes[0].GetMenuItems();
        for (int j = 1; j < toyVmTypes.Count; j++)
        {
            actions.IntersectWith(toyVmTypes[j].GetMenuItems());
        }
        if (includeCubbyVmUserActionsAsWell)
        {
            // Cubby view model actions come from the first cubby only and are added after the
            // intersection, so they aren't filtered by it.
            actions.UnionWith(cubbyVms[0].GetMenuItems());
        }
        var facade = cubbyVms.First().Facade;
        var contextualMenuItems = new List<IUserAction>();
        var toyVms = cubbyVms.Select(cvm => cvm.ToyViewModel).ToList();
        var toys = toyVms.Select(tvm => tvm.GetToy()).ToList();
        foreach (var type in actions)
        {
            // A type with a public AddUserActionsForContext adds its own items; it is invoked with
            // a null target, so it must be static. Otherwise the type is created through a
            // constructor taking IFacade, and types with neither are skipped.
            var method = type.GetMethod("AddUserActionsForContext");
            if (method != null)
            {
                method.Invoke(null, [facade, contextualMenuItems, cubbyVms, toyVms, toys]);
            }
            else
            {
                if (type.GetConstructor(new[] { typeof(IFacade) }) is not null)
                {
                    contextualMenuItems.Add((IUserAction)Activator.CreateInstance(type, facade)!);
                }
            }
        }
        foreach (var actionItem in contextualMenuItems)
        {
            // Pins every created action to these cubbies, so its Context properties ignore later
            // selection changes.
            actionItem.OverrideSelection = cubbyVms;
        }
        return contextualMenuItems;
    }

}
