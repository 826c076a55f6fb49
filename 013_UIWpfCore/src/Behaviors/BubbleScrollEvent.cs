/*
 * Swallows mouse-wheel input at the attached element and re-raises it as a new MouseWheel event
 * from that element, so it bubbles up to ancestors.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace UI.WpfCore.Behaviors;

public sealed class BubbleScrollEvent : Behavior<UIElement>
{
	protected override void OnAttached()
	{
		base.OnAttached();
		AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
	}

	protected override void OnDetaching()
	{
		AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
		base.OnDetaching();
	}

	private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
	{
		// Handling the preview suppresses the original wheel event, leaving only the copy raised
		// below.
		e.Handled = true;
		var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
		eventArg.RoutedEvent = UIElement.MouseWheelEvent;
		AssociatedObject.RaiseEvent(eventArg);
	}
}
