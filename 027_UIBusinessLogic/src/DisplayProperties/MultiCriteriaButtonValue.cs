namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;

/// <summary>
/// Multi button for pushing toys to the criteria panel
/// </summary>
public class MultiCriteriaButtonValue : ButtonValue
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MultiCriteriaButtonValue"/> class.
    /// </summary>
    /// <param name="facade">The facade</param>
    /// <param name="toys">Collection of toys for which to push the criteria panel</param>
    /// <param name="label">The label of this property</param>
    /// <param name="buttonLabel">The label text displayed on the button itself</param>
    /// <param name="tooltip">The tooltip of this property</param>
    /// <param name="horizontalAlignment">The alignment of the button</param>
    public MultiCriteriaButtonValue(IFacade facade, IEnumerable<Toy> toys, Func<string> label, Func<string> buttonLabel, DisplayPropertyTooltip tooltip, HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left)
        : base(label, buttonLabel, tooltip, horizontalAlignment)
    {
        // The button shows only when every toy's view model is ICriteria; the check runs again
        // each time visibility is queried.
        this.VisibilityCheck = () => toys.All(t => t.GetViewModel(facade) is ICriteria);

        this.OnUserClicked = () =>
        {
            // The cast assumes the registered user action is a PushToCriteriaPanelUserAction and
            // throws otherwise.
            var cmd = (PushToCriteriaPanelUserAction)facade.UserActions.PushToCriteriaPanelUserAction;
            cmd.PushToCriteriaPanel(toys.Select(t => t.GetViewModel(facade)), true);
            // Null is returned because the push is not recorded as an undoable command.
            return null;
        };
    }
}
