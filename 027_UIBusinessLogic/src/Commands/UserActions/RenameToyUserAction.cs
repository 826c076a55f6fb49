/*
 * Rename action plus static name validation. A single selected cubby is renamed in place by
 * handing it to the editable-name context. Several cubbies open a bulk-rename window, but only
 * when none of them lies under the active play list. ValidChange and IsValidName return a
 * localized error message, or null when the name is acceptable.
 */
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class RenameToyUserAction : UserAction
{
    private readonly IEditableName? _contextSource;

    public RenameToyUserAction(IEditableName? context)
    {
        _contextSource = context;
    }

    protected override bool CanExecute()
    {
        var cubbyViewModels = ContextCubbyViewModels;

        if (!cubbyViewModels.Any())
        {
            return false;
        }

        if (cubbyViewModels.Any(c => c.GetToy().Locked))
        {
            return false;
        }

        // A single rename goes through the editable-name context, so without one only a selection
        // of two or more is allowed.
        if (_contextSource is null && cubbyViewModels.Count <= 1)
        {
            return false;
        }

        return true;
    }

    protected override async Task OnExecute()
    {
        var cubbyViewModels = ContextCubbyViewModels;
        if (cubbyViewModels.Count == 1)
        {
            var cubbyViewModel = cubbyViewModels.First();
            if (cubbyViewModel is not null)
            {
                _contextSource!.NameContext = cubbyViewModel;
            }
        }
        else
        {
            // With several cubbies, nothing happens if any of them lies under the active play
            // list.
            if (cubbyViewModels.All(cvm => !cvm.IsDescendentOf(Facade.ActivePlayList)))
            {
                var bulkRenameWindow = new BulkRenameViewModel(Facade, cubbyViewModels.Select(t => t.GetToy()).ToList());
                bulkRenameWindow.ShowAndForget();
            }
        }
    }


    public override string MenuTitle => CommandStrings.Rename;

    public override int Priority => 180;

    public override string InputGestureText => "F2";

    public static string? ValidChange(string proposedName, Toy toy)
    {
        // Uniqueness is checked only after the name itself is valid, so an empty name reports
        // emptiness rather than a clash.
        string? errorMessage = IsValidName(proposedName);
        if (errorMessage is not null)
            return errorMessage;
        else if (!toy.WillNameBeUniqueInFirstHolderLocation(proposedName))
            return string.Format(Strings.The_name___0___is_already_in_use_, proposedName);

        return null;
    }

    public static string? IsValidName(string proposedName)
    {
        if (string.IsNullOrWhiteSpace(proposedName))
            return Strings.Name_cannot_be_empty_;

        // A name is valid only if PurifyName leaves it unchanged; any difference is reported with
        // the consecutive-spaces-or-slash message.
        var purifiedName = Building.PurifyName(proposedName);

        if (proposedName == purifiedName)
            return null;

        return CommandStrings
           .Names_cannot_contain_two_or_more_consecutive_spaces_or_the_slash_character_;
    }
}
