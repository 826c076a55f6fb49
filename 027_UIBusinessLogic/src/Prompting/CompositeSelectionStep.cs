/*
 * Base for selection steps that expose a set of related selection steps through
 * GetAssociatedSteps.
 */
using System;
using System.Collections.Generic;

namespace UI.BusinessLogic.Prompting;

public abstract class CompositeSelectionStep : SelectionStep
{
    public abstract HashSet<SelectionStep> GetAssociatedSteps();

    public CompositeSelectionStep(UI.Interfaces.Data.IFacade facade,
                                  Func<string>               promptText) : base(facade, promptText)
    {
    }
}
