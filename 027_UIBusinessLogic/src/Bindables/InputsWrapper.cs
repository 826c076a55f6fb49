/*
 * Provides the shared view-model behind a property-panel input list, plus one concrete variant
 * whose add button runs a plain action. InputsWrapper holds two delegates: SourceData produces the
 * owning Toys, and InputContainers maps those to the buckets that hold inputs. Both are
 * re-evaluated on each use, so the buttons and flags follow the current model. Subclasses supply
 * AddInputs, while the shared part adds a remove-all button, a lazily created cubby manager and
 * refresh notifications for computed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Bindables;


public class ActionInputsWrapper : InputsWrapper
{
    private readonly Action _addInputsAction;

    public ActionInputsWrapper(IFacade facade, Action addInputsAction,
        Func<IEnumerable<Toy>> sourceData, Func<IEnumerable<Toy>, IEnumerable<Toy>> inputContainers,
        Func<string> labelName, Func<IEnumerable<Toy>, bool> buttonsEnabled = null)
        : base(facade, sourceData, inputContainers, labelName, buttonsEnabled)

    {
        // Invoked on each click of AddInputs; this wrapper opens no prompt of its own.
        _addInputsAction = addInputsAction;
    }

    private ButtonValue _addInput;
    public override ButtonValue AddInputs
    {
        get
        {
            return
                _addInput ??
                (_addInput = new ButtonValue(() => _getlabelName?.Invoke(),
                    () => ButtonLabel?.Invoke() ?? UI.Localization.Strings.Add,
                    DisplayProperties.DisplayPropertyTooltip.None, HorizontalAlignment.Right)
                {
                    OnUserClicked = () =>
                    {
                        _addInputsAction();
                        // The click handler returns no command, because the action has already
                        // run.
                        return null;
                    },
                    EnabledCheck = () => _buttonsEnabled(SourceData())
                });
        }
    }
}

public abstract class InputsWrapper : RefreshableVmBase
{
    protected readonly IFacade _facade;
    protected readonly Func<string> _getlabelName;
    protected readonly Func<IEnumerable<Toy>, bool> _buttonsEnabled;

    [Refreshable] public abstract ButtonValue AddInputs { get; }
    protected Func<string> ButtonLabel { get; set; }

    public Func<IEnumerable<Toy>> SourceData { get; set; }
    public Func<IEnumerable<Toy>, IEnumerable<Toy>> InputContainers { get; set; } // usually a cast applied to the function above in a derived concrete wrapper class
    public Predicate<ICubbyViewModel> ValidChild { get; set; }
    public Func<bool> VisibilityCheck { get; set; }

    public bool IsVisible => VisibilityCheck?.Invoke() ?? true;
    
    protected ButtonValue _removeInputs;

    protected InputsWrapper(IFacade facade, Func<IEnumerable<Toy>> sourceData, 
        Func<IEnumerable<Toy>, IEnumerable<Toy>> inputContainers, 
        Func<string> labelName, Func<IEnumerable<Toy>, bool> buttonsEnabled = null) : base()
    {
        _facade = facade;
        InputContainers = inputContainers;
        SourceData = sourceData;
        _getlabelName = labelName;
        _buttonsEnabled = buttonsEnabled;
        // A null predicate becomes one that always returns true, so every later call can invoke
        // _buttonsEnabled without a null check.
        if (_buttonsEnabled == null) _buttonsEnabled = _ => true;
    }

    private PropertyPanelInputCubbyManager _propertyPanelInputCubbyManager;
    [Refreshable]
    public PropertyPanelInputCubbyManager PropertyPanelInputCubbyManager
    {
        // Created on first read with a list snapshot of InputContainers(SourceData()) and the
        // ValidChild value current at that moment, so setting ValidChild afterwards does not reach
        // the manager.
        get { return _propertyPanelInputCubbyManager ?? (_propertyPanelInputCubbyManager = 
                new PropertyPanelInputCubbyManager(_facade, InputContainers(SourceData()).ToList(), SourceData, _buttonsEnabled, ValidChild)); }
    }

    public PropertyPanelInputBucketVm InputBucketVm => PropertyPanelInputCubbyManager.InputBucketVm;

    [Refreshable]
    public ButtonValue RemoveAllFeatures
    {
        get
        {
            if (_removeInputs == null)
            {
                _removeInputs = new ButtonValue(null,
                    () => UI.Localization.Strings.Remove_All, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch);
                // When the button is clicked, null containers are skipped and the children of all
                // remaining containers are gathered into one DeleteCommand.
                _removeInputs.OnUserClicked = () => new DeleteCommand(_facade,
                    InputContainers(SourceData())
                        .Where(t => t != null).SelectMany(t => t.Children).ToList());
                // Enabled only when at least one non-null container has a child and the button
                // predicate allows it. For example, containers [null, empty] give false.
                _removeInputs.EnabledCheck = () => InputContainers(SourceData()).Any(t => t?.Children.Any() ?? false) &&
                                                   _buttonsEnabled(SourceData());
            }

            return _removeInputs;
        }
    }

    public bool InputBucketHasClickableItems => InputContainers(SourceData()).Where(t => t != null).SelectMany(t => t.Children).Any();

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        // InputBucketVm, InputBucketHasClickableItems and IsVisible are computed on read and not
        // marked Refreshable, so change notifications for them are raised here explicitly after
        // the base refresh.
        RaisePropertyChanged(nameof(InputBucketVm));
        RaisePropertyChanged(nameof(InputBucketHasClickableItems));
        RaisePropertyChanged(nameof(IsVisible));
    }
}
