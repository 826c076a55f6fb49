using System;
using System.Collections.Generic;

namespace UI.Interfaces.Prompting;

public interface IPromptStep
{
    /// <summary>
    /// The callback receives the steps that finished, so a step can report itself plus any copies
    /// it spawned.
    /// </summary>
    void Begin(Action<IEnumerable<IPromptStep>> stepComplete);
    void Cleanup();

    /// <summary>
    /// Create a copy of this step, for use as a repeat prompt for a single step
    /// </summary>
    IEnumerable<IPromptStep> PromptConfirmedWithNoSelection();

    /// <summary>
    /// Copies mark themselves through IsCopy so repeated prompts can be told apart from the
    /// original step.
    /// </summary>
    IPromptStep Duplicate();
    bool IsCopy { get; set; }

    void Undo();
}
