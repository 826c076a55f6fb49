/*
 * Code-behind event handlers for the HUD templates. Each handler takes its view model from the
 * sender's DataContext and ignores senders that don't carry the expected type. One handler slides
 * a measurement panel in or out by animating its top margin. The others send a live instrument
 * home, open scan-filter or acquisition-profile dialogs, end an in-progress measurement when the
 * acquisition selector opens, and clear a toy's measurement target.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Injection;

namespace UI.WpfCore.InstrumentTemplates
{
    public partial class HudRelatedTemplates
    {
        // Just used to move the panel out of the way of the panel below it
        private const double HEIGHT = -124;

        public HudRelatedTemplates() => InitializeComponent();

        /// <summary>
        /// Showing the panel animates its top margin from -124 to 0 over 300 ms with ease-out.
        /// Hiding runs 0 to -124 over 200 ms with ease-in, so the panel leaves faster than it
        /// arrives.
        /// </summary>
        private void MeasurementPanel_ShouldBeShownChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is not Grid body) return;

            Duration time;
            Thickness start, end;
            ExponentialEase popInPopOutEase = new();

            // Implement a simple animation to slide the panel up/down as needed
            if ((bool)e.NewValue)
            {
                time = new Duration(TimeSpan.FromMilliseconds(300));
                popInPopOutEase.EasingMode = EasingMode.EaseOut;
                start = new Thickness(0, HEIGHT, 0, 0);
                end = new Thickness(0);
            }
            else
            {
                time = new Duration(TimeSpan.FromMilliseconds(200));
                popInPopOutEase.EasingMode = EasingMode.EaseIn;
                start = new Thickness(0);
                end = new Thickness(0, HEIGHT, 0, 0);
            }

            var animation = new ThicknessAnimation(start, end, time) { EasingFunction = popInPopOutEase };

            // The animation is started through the dispatcher resolved from the IoC container. A
            // new BeginAnimation on Margin replaces any slide still running, so a quick toggle
            // restarts from the given start value.
            IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(new(()=> body.BeginAnimation(MarginProperty, animation)));
        }

        private void HomePosition(object sender, RoutedEventArgs e)
        {
            var liveInst = (sender as FrameworkElement)!.DataContext as ILiveInstrument;
            // The home command runs on a thread-pool task that is not awaited, so the UI thread is
            // not held while the instrument moves. A DataContext that is not an ILiveInstrument
            // leaves liveInst null, and nothing is sent.
            _ = Task.Run(() => 
            {
                liveInst?.SendInstrumentToHomePosition();
            });
        }

        private async void ScannerIcon_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking the scanner icon opens the scan filter profile dialog only in
            // Scanning mode. A scanning instrument with no such profile throws.
            if ((sender as FrameworkElement)?.DataContext is not LiveInstrumentViewModel liveInst ||
                liveInst.MeasureMode != InstrumentMeasurementType.Scanning) return;

            var scanningInstrumentAction = liveInst.ScanFilterProfileBind;
            if (scanningInstrumentAction == null)
            {
                throw new InvalidOperationException("Should have a Scanning InstrumentAction if in scan mode!!");
            }

            await scanningInstrumentAction.ShowDialog();
        }

        private async void EditAcquisitionProfile(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button == null) return;

            var instAction = button.DataContext as InstrumentActionViewModel;
            // The drop-down is closed before the dialog check, so it closes whether or not a
            // dialog follows.
            var acqPopup = button.GetVisualParent<ComboBox>();
            acqPopup.IsDropDownOpen = false;

            // If the acquisition profile does not permit changing its parameters, then exit.
            if (instAction == null || instAction.WrappedParameters.Count == 0)
            {
                e.Handled = true;
                return;
            }

            await instAction.ShowDialog();
        }

        private async void AcqProSelector_OnDropDownOpened(object sender, EventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is not LiveInstrumentViewModel liveInstrument)
                return;

            // If this item is visually overlapped and you're mid measure it will set a point. Bad. Stop that.
            if (liveInstrument.PerformingMeasurement)
                liveInstrument.DoMeasurementRequest();
        }

        private void FinishMeasuring_Clicked(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is not IInstrumentToyViewModel instToy)
                return;

            // Runs the set-target command with a null target for the toy and its facade.
            new SetMeasurementTargetCommand(instToy.Facade, instToy.Toy, null).Run();
        }
    }
}
