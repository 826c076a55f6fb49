using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// A class for wrapping inputs of any data sources. The source data encapsulates all the Toys in the
/// input data. This is captured as an IEnumerable, as we sometimes want multiple things to be inputs
/// to a process. Sometimes there is only one item for some process, but it is modeled very generically here.
/// <para/>An example could be a Best Fit process, where we want multiple features' Best Fits to be saved
/// together in some process-level model. 
/// <para/>Additionally, the input needn't be parented to or part of the source data, so we have InputContainers
/// being a function <code>Func&lt;IEnumerable&lt;Toy&gt;, IEnumerable&lt;Toy&gt;&gt;</code>
/// <para/> This function maps the source data to some other related (but perhaps not parented) data and returns
/// those related datum as the inputs. 
/// </summary>
public class PromptInputsWrapper : InputsWrapper
{
    private readonly Func<IEnumerable<Toy>, IEnumerable<IPromptStep>> _promptSteps;
    private ButtonValue _addInputs;

    [Refreshable]
    public override ButtonValue AddInputs
    {
        get
        {
            return
                _addInputs ??
                (_addInputs = new ButtonValue(() => _getlabelName?.Invoke(),
                    () => ButtonLabel?.Invoke() ?? Strings.Add,
                    DisplayPropertyTooltip.None, HorizontalAlignment.Right)
                {
                    OnUserClicked = () =>
                    {
                        // The last argument is null, so no further option is passed to the
                        // workflow.
                        var prompt = new PromptWorkflow(_facade, _promptSteps(SourceData()), PromptLabel, null);
                        _facade.PromptingManager.BeginPrompt(prompt);
                        return null;
                    },
                    EnabledCheck = () => _buttonsEnabled(SourceData())
                });
        }
    }

    public Func<string> PromptLabel { get; set; }

    public PromptInputsWrapper(IFacade facade, Func<IEnumerable<Toy>> sourceData,
        Func<IEnumerable<Toy>, IEnumerable<Toy>> inputContainers,
        Func<IEnumerable<Toy>, IEnumerable<IPromptStep>> promptSteps,
        Func<string> labelName, Func<string> promptLabel,
        Func<IEnumerable<Toy>, bool> buttonsEnabled = null) : base(facade, sourceData, inputContainers, labelName,
        buttonsEnabled)
    {
        PromptLabel = promptLabel;
        _promptSteps = promptSteps;
    }

    /// <summary>
    /// Copy constructor: reuses every delegate of the source wrapper and swaps in a new source data
    /// function, letting one configuration serve another set of owners.
    /// </summary>
    public PromptInputsWrapper(PromptInputsWrapper sourceWrapper, Func<IEnumerable<Toy>> sourceData) : this(
        sourceWrapper._facade, sourceData, sourceWrapper.InputContainers, sourceWrapper._promptSteps,
        sourceWrapper._getlabelName, sourceWrapper.PromptLabel, sourceWrapper._buttonsEnabled)
    {
    }
}
