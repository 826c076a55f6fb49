/*
 * Holds the previous and the new text for a set of text box annotations and switches between them.
 * Do applies no text; when any annotation in the previous-text map is locked, it writes the
 * previous text back and then throws. Undo writes the previous map and Redo writes the new map
 * into each annotation's text box view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetDrawingTextBoxTextCommand : CommandBase
{
    private readonly Dictionary<DrawingAnnotation, string> _previousText;
    private readonly Dictionary<DrawingAnnotation, string> _newText;
    /// <summary>
    /// Only the keys of the previous-text map are checked for a lock; keys that appear only in the
    /// new-text map are not.
    /// </summary>
    public override Exception CanExecuteException => _previousText.Keys.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public SetDrawingTextBoxTextCommand(IFacade facade, Dictionary<DrawingAnnotation, string> newText, Dictionary<DrawingAnnotation, string> previousText)
        : base(facade)
    {
        _newText = newText;
        _previousText = previousText;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
        {
            // The previous text is written back before the throw, so a locked annotation is left
            // showing its old text.
            Undo();
            throw CanExecuteException;
        }
    }

    public override void Undo()
    {
        foreach (KeyValuePair<DrawingAnnotation, string> pair in _previousText)
        {
            TextBoxAnnotationViewModel tv = (Facade.ViewModelManager.WaitForToyToBeWrapped(pair.Key) as DrawingAnnotationToyViewModel)?.AnnotationVm as TextBoxAnnotationViewModel;
            // The loop stops at the first annotation that is not wrapped as a text box annotation,
            // so entries after it in the dictionary's enumeration keep their current text.
            if (tv == null) return;
            tv.TextSource = pair.Value;
        }
    }

    public override void Redo()
    {
        foreach (KeyValuePair<DrawingAnnotation, string> pair in _newText)
        {
            TextBoxAnnotationViewModel tv = (Facade.ViewModelManager.WaitForToyToBeWrapped(pair.Key) as DrawingAnnotationToyViewModel)?.AnnotationVm as TextBoxAnnotationViewModel;
            // Redo stops in the same way as Undo, at the first entry without a text box view
            // model.
            if (tv == null) return;
            tv.TextSource = pair.Value;
        }
    }

    public override string Description
    {
        get => CommandStrings.Set_Drawing_Text;
        set { }
    }
}
