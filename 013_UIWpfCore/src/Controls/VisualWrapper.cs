/*
 * Framework element that hosts a single Visual, given as Child or as XAML content, and exposes it
 * as its only visual child.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace UI.WpfCore.Controls
{
    [System.Windows.Markup.ContentProperty("Child")]
    public class VisualWrapper : FrameworkElement
    {
        private Visual _child;

        public Visual Child
        {
            get { return _child; }
            set {
                // The old child is detached before the new one is attached, so a replaced visual
                // does not stay parented here.
                if (_child != null)
                    RemoveVisualChild(_child);

                _child = value;

                if (_child != null)
            		AddVisualChild(_child);
            }
        }

	    protected override Visual GetVisualChild(int index)
	    {
		    if (_child != null && index == 0)
			    return _child;
		    // Any index other than 0, or any index when empty, throws, in line with a
		    // VisualChildrenCount of one or zero.
		    throw new ArgumentOutOfRangeException("index");
	    }

	    protected override int VisualChildrenCount
	    {
		    get { return _child != null ? 1 : 0; }
	    }
    }
}
