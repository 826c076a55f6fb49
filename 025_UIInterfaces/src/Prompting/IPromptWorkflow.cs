/*
 * Runs a prompt as a sequence of steps. Begin starts it with an optional completion action. Hover,
 * selection and backup calls are forwarded in, and OnCancel or Reset ends it. StepCompleted
 * matches the callback type that IPromptStep.Begin takes, so a finished step can report its
 * follow-up steps straight back to the workflow.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Graphics;

namespace UI.Interfaces.Prompting;

public interface IPromptWorkflow
{
    IPromptStep CurrentStep { get; }
    Func<string> Name { get; }
    bool BlockPromptSelection { get; set; }
    void DoWhenEnded(Action action);
    object Id { get; }
    void Begin(Action whenDone = null);
    void OnCancel(bool promptIsRestarting = false);

    void OnHoverEnter(object item, SelectionSource source);
    void OnHoverLoiter(object item, SelectionSource source);
    void OnHoverLeave(object item);

    void OnBackupRequested();
    void ClearAndReplaceCurrentSelectionStep(IPromptStep newSelectionStep);

    void OnSelection(
        IEnumerable<object> selectedItems, 
        IEnumerable<object> deselectedItems,
        SelectionSource source,
        GraphicalSelectionMethod selectionmethod);

    void OnRequestCurrentStepEnd();

    void UpdateCursor(string cursorPacketPrompt);
    void SetCursor(string dataTemplate);

    void StepCompleted(IEnumerable<IPromptStep> completeSteps);
    void Reset();

    AsyncEventManager<WorkflowState> EventManager { get; }
    bool LockLayoutEditorPropertyPanel { get; set; }
}

/// <summary>
/// Aliases share values: Begin is 0, Changed and ChangedStep are 2, and PromptBeginFired is 3, so
/// registering under an alias uses the same key as the member it equals.
/// </summary>
public enum WorkflowState
{
    Started,
    Disposed,
    StepBegun,
    StepCompleted,
    Idle,
    // The names the workflow fires and its listeners register under.
    Begin = Started,
    Changed = StepBegun,
    ChangedStep = StepBegun,
    PromptBeginFired = StepCompleted
}
