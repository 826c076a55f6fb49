/*
 * A completion entry exported for composition. The list shows its Content, or its Text when no
 * content is set, and choosing it replaces the completion segment with Text.
 */
using System;
using System.Composition;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using UI.Scripting.Interfaces;

namespace UI.Scripting.Wpf.Models;

[Export(typeof(ICodeCompletionItem))]
public class CodeCompletionItem : ICompletionData, ICodeCompletionItem
{

    private object _content;
    public ImageSource Image => null;

    public string Text { get; set; }

    public object Content
    {
        // Items created with only Text still show a label, because a null content falls back to
        // Text.
        get => _content ?? Text;
        set => _content = value;
    }

    public object Description { get; set; }

    public double Priority { get; private set; }

    public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
    {
        // Text is inserted whether or not custom display content is set.
        textArea.Document.Replace(completionSegment, Text);
    }
}
