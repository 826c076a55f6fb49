/*
 * Presentation source that renders its root visual into a HostVisual through a VisualTarget, so
 * one visual tree can appear inside another tree's host. Setting RootVisual swaps the target's
 * root, reports the change through RootChanged, and lays out a UIElement root at its own desired
 * size.
 */
using System.Windows;
using System.Windows.Media;

namespace UI.WpfCore.Controls;

/// <summary>
/// Source for rendering a visual within a host visual.
/// </summary>
public class VisualTargetPresentationSource : PresentationSource
{
    private VisualTarget _visualTarget;

    public VisualTargetPresentationSource(HostVisual hostVisual)
    {
        _visualTarget = new VisualTarget(hostVisual);
    }

    public override Visual RootVisual
    {
        get => _visualTarget.RootVisual;
        set
        {
            Visual oldRoot = _visualTarget.RootVisual;

            _visualTarget.RootVisual = value;

            RootChanged(oldRoot, value);

            if (value is UIElement rootElement)
            {
                // Infinite available size lets the root measure to its natural size, which Arrange
                // then uses from origin 0,0.
                rootElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                rootElement.Arrange(new Rect(rootElement.DesiredSize));
            }
        }
    }

    protected override CompositionTarget GetCompositionTargetCore()
    {
        return _visualTarget;
    }

    /// <summary>
    /// The source never reports itself as disposed.
    /// </summary>
    public override bool IsDisposed => false;
}
