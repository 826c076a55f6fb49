/*
 * Commands that apply rich-text formatting to several annotation text boxes at once and record the
 * result as one drawing command. Each command maps annotations to their RadRichTextBox and passes
 * the first box to the Telerik base class. On execution, each affected document is exported to
 * RTF, the box's own command is run, and the document is exported again. Both maps are then handed
 * to SetDrawingTextBoxTextCommand. Toggle and current-style state come from non-public Telerik
 * members read through reflection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Data.Metrology;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.RichTextBoxCommands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Models;
using UI.Interfaces.Data;

namespace UI.Reporting.Wpf.ViewModels;

public abstract class MultiRadRichTextCommand : RichTextBoxCommandBase, IGarsaliaRadRichTextCommand
{
    /// <summary>
    /// Keyed by annotation so the before and after RTF snapshots can be passed on per annotation.
    /// </summary>
    protected readonly Dictionary<DrawingAnnotation, RadRichTextBox> _boxes;
    protected readonly IFacade Facade;

    /// <summary>
    /// Needs at least one box: First throws on an empty dictionary, and that first box becomes the
    /// base command's target.
    /// </summary>
    protected MultiRadRichTextCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes.First().Value)
    {
        Facade = facade;
        _boxes = boxes;
    }

    /// <summary>
    /// One formatter shared by all multi-box commands, the toggle commands included, for taking
    /// snapshots.
    /// </summary>
    public static readonly RtfFormatProvider RtfFormatter = new();

    /// <summary>
    /// Reads the box's non-public CurrentSpanStyle property and returns null if the property is not
    /// found or its value is not a Span.
    /// </summary>
    public static Span GetCurrentSpanStyle(RadRichTextBox box) => box.GetType()
        .GetProperty("CurrentSpanStyle", BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box) as Span;
}

public abstract class MultiToggleCommand : ToggleCommandBase, IGarsaliaRadRichTextCommand
{
    protected readonly Dictionary<DrawingAnnotation, RadRichTextBox> _boxes;
    protected readonly IFacade Facade;

    protected MultiToggleCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes.First().Value)
    {
        Facade = facade;
        _boxes = boxes;
    }

    /// <summary>
    /// Invokes the non-public GetToggleState of a box's own toggle command; any result other than a
    /// bool, including a missing method, counts as off.
    /// </summary>
    protected static bool AnswerCommandState(ToggleCommandBase cmd)
    {
        var state = cmd.GetType().GetMethod("GetToggleState",
            BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(cmd, null);
        if (state is bool boln)
        {
            return boln;
        }

        return false;
    }
}

public abstract class MultiChangeColorCommand : MultiRadRichTextCommand
{
    protected MultiChangeColorCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes, facade)
    {
    }

    /// <summary>
    /// Accepts a Color directly, or a string such as "Red" or "#FF0000" parsed by the WPF
    /// ColorConverter; a result that is not a Color gives null, and ExecuteOverride then does
    /// nothing.
    /// </summary>
    protected static Color? CreateColor(object parameter)
    {
        Color? color = null;
        if (parameter is Color c)
        {
            color = c;
        }
        else
        {
            var obj = ColorConverter.ConvertFromString((string)parameter);
            if (obj is Color color1)
            {
                color = color1;
            }
        }

        return color;
    }
}

public class MultiChangeFontForeColorCommand : MultiChangeColorCommand, INotifyPropertyChanged
{
    /// <summary>
    /// Transparent stands for mixed colors or no boxes; setting the property applies the color to
    /// the boxes that differ and notifies bindings.
    /// </summary>
    public Color ActiveColor
    {
        get => GetActiveColor();
        set
        {
            SetColor(value);
            OnPropertyChanged();
        }
    }

    public MultiChangeFontForeColorCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes, facade)
    {
        // Caret style changes are followed only when there is a single box; with several boxes
        // ActiveColor is re-raised only by its own setter.
        if (boxes.Count == 1)
        {
            boxes.First().Value.CurrentSpanStyleChanged += OnCurrentSpanStyleChanged;
        }
    }

    private void OnCurrentSpanStyleChanged(object sender, System.EventArgs e)
    {
        OnPropertyChanged(nameof(ActiveColor));
    }

    protected override void ExecuteOverride(object parameter)
    {
        var color = CreateColor(parameter);

        if (color.HasValue)
        {
            SetColor(color.Value);
        }
    }

    private void SetColor(Color color)
    {
        Dictionary<DrawingAnnotation, string> beforeText = new();
        Dictionary<DrawingAnnotation, string> afterText = new();
        // Only boxes whose current foreground differs are changed, so applying red to a red box
        // and a blue box touches just the blue one; if none differ, no command is recorded.
        var boxes = _boxes.Where(b => GetCurrentSpanStyle(b.Value).ForeColor != color).Select(row => row.Key).ToList();
        if (!boxes.Any())
        {
            return;
        }

        foreach (var key in boxes)
        {
            // Snapshot, apply, snapshot for each box, so the drawing command receives both states
            // of every changed document.
            beforeText.Add(key, RtfFormatter.Export(_boxes[key].Document));
            _boxes[key].Commands.ChangeFontForeColorCommand.Execute(color);
            afterText.Add(key, RtfFormatter.Export(_boxes[key].Document));
        }

        // Recorded once for all changed boxes, after the formatting has already been applied to
        // them.
        new SetDrawingTextBoxTextCommand(Facade, afterText, beforeText).Run();
    }

    private Color GetActiveColor()
    {
        if (_boxes.Count == 0)
        {
            return Colors.Transparent;
        }

        // The first box's color is returned only if every box agrees: black and black give black,
        // black and red give Transparent.
        var c = GetCurrentSpanStyle(_boxes.Values.First()).ForeColor;
        if (_boxes.Count > 1)
        {
            foreach (var item in _boxes)
            {
                if (!GetCurrentSpanStyle(item.Value).ForeColor.Equals(c))
                {
                    return Colors.Transparent;
                }
            }
        }

        return c;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class MultiToggleBoldCommand : MultiToggleCommand
{
    public MultiToggleBoldCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes, facade)
    {
    }

    protected override void ExecuteOverride(object parameter)
    {
        Dictionary<DrawingAnnotation, string> beforeText = new();
        Dictionary<DrawingAnnotation, string> afterText = new();
        // The combined state is on only when every box is bold, and the boxes matching it are
        // toggled. If all are bold, all become plain. If one is bold and one is plain, only the
        // plain one toggles, so the selection ends in one state.
        var currentState = GetToggleState();
        var boxes = _boxes.Where(b => AnswerCommandState(b.Value.Commands.ToggleBoldCommand) == currentState).Select(row => row.Key).ToList();
        if (!boxes.Any())
        {
            return;
        }

        foreach (var key in boxes)
        {
            beforeText.Add(key, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[key].Document));
            _boxes[key].ToggleBold();
            afterText.Add(key, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[key].Document));
        }

        new SetDrawingTextBoxTextCommand(Facade, afterText, beforeText).Run();
    }

    protected override bool GetToggleState()
    {
        // An empty dictionary would read as on, but the constructor already requires at least one
        // box.
        return _boxes.All(b => AnswerCommandState(b.Value.Commands.ToggleBoldCommand));
    }
}

public class MultiToggleItalicCommand : MultiToggleCommand
{
    public MultiToggleItalicCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes, facade)
    {
    }

    protected override void ExecuteOverride(object parameter)
    {
        Dictionary<DrawingAnnotation, string> beforeText = new();
        Dictionary<DrawingAnnotation, string> afterText = new();
        var currentState = GetToggleState();
        // Works like bold: with mixed italics, only the non-italic boxes are toggled.
        var boxes = _boxes.Where(b => AnswerCommandState(b.Value.Commands.ToggleItalicCommand) == currentState).Select(row => row.Key).ToList();
        if (!boxes.Any())
        {
            return;
        }

        foreach (var key in boxes)
        {
            beforeText.Add(key, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[key].Document));
            _boxes[key].ToggleItalic();
            afterText.Add(key, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[key].Document));
        }

        new SetDrawingTextBoxTextCommand(Facade, afterText, beforeText).Run();
    }

    protected override bool GetToggleState()
    {
        return _boxes.All(b => AnswerCommandState(b.Value.Commands.ToggleItalicCommand));
    }
}
