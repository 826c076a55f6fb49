/*
 * A text marker that works as a line breakpoint. Clicking it switches a dark red and white
 * highlight on or off and sets or clears the "BP" tag. Turning it on also pins a text anchor at
 * the marker's start offset, so the marker can follow its line through edits. When an edit moves
 * the anchor to another line, OnDocumentChanged moves the marker to that line and sends any other
 * marker on that line to -1. It then re-runs the click command so the marker is highlighted again.
 */
using ICSharpCode.AvalonEdit.Document;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using UI.Scripting.Interfaces;

namespace UI.Scripting.Wpf.Models;

[SuppressMessage("Build", "CA1416:This call site is reachable on all platforms. 'MarkerTypes' is unsupported on: 'windows'", Justification = "<Pending>")]
public sealed class BreakpointMarker : TextMarker, IBreakpointMarker
{
    private readonly List<TextAnchor> _breakPointsAsAnchors = new();
    private bool _inExecutionMode;

    public BreakpointMarker()
    {

    }

    public bool InExecutionMode
    {
        get => _inExecutionMode;
        set
        {
            // Repeated assignments of the same value raise no PropertyChanged.
            if (value.Equals(_inExecutionMode)) return;
            _inExecutionMode = value;
            OnPropertyChanged(nameof(InExecutionMode));
        }
    }

    public override void OnTextChanged()
    {
        // The ??= operators fill in the breakpoint colors only where none are set, so colors
        // chosen elsewhere are kept.
        if (Tag is string tag && tag.Contains("BP"))
        {
            BackgroundColor ??= Colors.DarkRed;
            ForegroundColor ??= Colors.White;
        }
    }

    public override void OnDocumentChanged(DocumentChangeEventArgs e)
    {
        //  Make sure we actually are the same offset
        if (Anchor is not null && !Anchor.IsDeleted && LineNumber != Anchor.Line)
        {
            //  Remove any breakpoint at that location
            var bp = Service.GetMarkers.FirstOrDefault(m => m.LineNumber == Anchor.Line);
            // This marker's LineNumber differs from Anchor.Line, so any match found here is a
            // different marker.
            if (bp is not null)
                // Gimmick: Put breakpoints out of reach of this new anchor - it'll be deleted
                bp.LineNumber = -1;

            LineNumber = Anchor.Line;
            StartOffset = Anchor.Offset;
            // Clearing IsHighlighted first means the OnClick call that follows flips it back to
            // true, which re-applies the colors and tag and keeps the existing anchor. If
            // IsSelectable is false, the toggle is skipped and the marker stays unhighlighted.
            IsHighlighted = false;
            OnClick.Execute(null);
        }
    }

    #region Toggling behavior (onclick)

public ICommand OnClick =>
     new Prism.Commands.DelegateCommand(() =>
    {
        if (IsSelectable)
        {
            IsHighlighted = !IsHighlighted;
            if (IsHighlighted)
            {
                BackgroundColor = Colors.DarkRed;
                ForegroundColor = Colors.White;
                Tag = "BP";
                if (Anchor == null) Anchor = Service.Document.CreateAnchor(StartOffset);
            }
            else
            {
                BackgroundColor = null;
                ForegroundColor = null;
                Tag = null;
                Anchor = null;
            }
        }
    });
    #endregion
}
