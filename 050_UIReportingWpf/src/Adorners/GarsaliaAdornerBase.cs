/*
 * Overlays a ContentControl with one templated chrome control whose DataContext is the adorned
 * item, so the chrome's template binds straight to that item. The generic base builds a single
 * TChrome, registers it as the adorner's only visual child, and stretches it over the whole
 * arrange area. Each subclass only picks the chrome type. Each chrome class redirects its default
 * style key to its own type, so its look comes from a style keyed by that type. SizeAdorner
 * repeats the same pattern without generics.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace UI.Reporting.Wpf.Adorners;

public class GarsaliaAdornerBase<TChrome> : Adorner
    where TChrome : Control, new() {

    /// <summary>
    /// WPF walks visual children through this count and GetVisualChild; with the single chrome
    /// added in the constructor it is 1.
    /// </summary>
    protected override int VisualChildrenCount => Visuals.Count;

    public TChrome Chrome { get; }
    private VisualCollection Visuals { get; }

    public GarsaliaAdornerBase(ContentControl designerItem)
        : base(designerItem) {
        SnapsToDevicePixels = true;

        // Setting DataContext to the adorned item lets bindings in the chrome's template read that
        // item's properties directly.
        Chrome = new TChrome { DataContext = designerItem };

        // Creating the collection with this as parent makes the chrome a visual child of the
        // adorner; a chrome created but never added would not render or receive input.
        Visuals = new VisualCollection(this) { Chrome };
    }

    protected override Size ArrangeOverride(Size arrangeBounds) {
        // new Rect(Size) starts at (0,0), so the chrome covers exactly the adorned element's area,
        // e.g. a 120×80 item gives a 120×80 chrome at the origin.
        Chrome.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    protected override Visual GetVisualChild(int index) {
        return Visuals[index];
    }
}

public class ResizeRotateAdorner : GarsaliaAdornerBase<ResizeRotateChrome> {

    public ResizeRotateAdorner(ContentControl item) : base(item) { }
}

public class ResizeAdorner : GarsaliaAdornerBase<ResizeChrome> {

    public ResizeAdorner(ContentControl item) : base(item) { }
}

public class RotateAdorner : GarsaliaAdornerBase<RotateChrome> {

    public RotateAdorner(ContentControl item) : base(item) { }
}

public class TwoPointAdorner : GarsaliaAdornerBase<TwoPointChrome> {

    public TwoPointAdorner(ContentControl item) : base(item) { }
}

public class ResizeRotateChrome : Control {

    static ResizeRotateChrome() {
        // Overriding the default style key in the static constructor makes WPF look up a style
        // keyed by this type, not the base Control style.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeRotateChrome),
            new FrameworkPropertyMetadata(typeof(ResizeRotateChrome)));
    }
}

public class ResizeChrome : Control {

    static ResizeChrome() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(ResizeChrome),
            new FrameworkPropertyMetadata(typeof(ResizeChrome)));
    }
}

public class RotateChrome : Control {

    static RotateChrome() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(RotateChrome),
            new FrameworkPropertyMetadata(typeof(RotateChrome)));
    }
}

public class TwoPointChrome : Control {

    static TwoPointChrome() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(TwoPointChrome),
            new FrameworkPropertyMetadata(typeof(TwoPointChrome)));
    }
}

/// <summary>
/// Same pattern as GarsaliaAdornerBase, with SizeChrome as the only child.
/// </summary>
public class SizeAdorner : Adorner {
    protected override int VisualChildrenCount {
        get {
            return visuals.Count;
        }
    }

    public SizeAdorner(ContentControl designerItem)
        : base(designerItem) {
        this.SnapsToDevicePixels = true;
        this.designerItem = designerItem;
        chrome = new SizeChrome();

        chrome.DataContext = designerItem;

        visuals = new VisualCollection(this);
        visuals.Add(chrome);
    }

    protected override Visual GetVisualChild(int index) {
        return visuals[index];
    }

    protected override Size ArrangeOverride(Size arrangeBounds) {
        // As in the generic base, the chrome is laid out from the origin to fill the adorned
        // element.
        chrome.Arrange(new Rect(new Point(0, 0), arrangeBounds));
        return (arrangeBounds);
    }

    SizeChrome chrome;
    VisualCollection visuals;
    ContentControl designerItem;
}

public class SizeChrome : Control {

    static SizeChrome() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome),
            new FrameworkPropertyMetadata(typeof(SizeChrome)));
    }
}
