/*
 * Code-behind for the text box formatting toolbar of the drawing view, which keeps the toolbar in
 * step with the drawing selection. On Loaded it subscribes SelectionChanged to the view model's
 * selection manager, and on Unloaded it disposes that subscription. On each selection change it
 * shows the toolbar only when every selected item is a text box annotation. It then collects the
 * matching DrawingTextBoxView controls from DrawingWindowView and loads them into
 * vm.SelectedTextBoxes. The remaining handlers insert fields into a single selected box and keep
 * the font, size and alignment controls in step with the multi-change commands bound to them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.RibbonView;
using Telerik.Windows.Data;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Injection;
using UI.Localization;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.ViewModels;
using UI.WpfCore.Services;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingTextBoxToolbarView.xaml
    /// </summary>
    public partial class DrawingTextBoxToolbarView : UserControl
    {
        /// <summary>
        /// Handle returned by the event manager registration. It is null until the first Loaded,
        /// and the latest one is disposed on Unloaded.
        /// </summary>
        private IDisposable _selectionToken;

        public DrawingTextBoxToolbarView()
        {
            InitializeComponent();

            // vm is read from DataContext at this point, so DataContext must already be a
            // DrawingTextBoxToolbarViewModel when the control loads. Each Loaded registers again,
            // and the new token replaces the stored one.
            Loaded += (sender, args) =>
            {
                _selectionToken = vm.SelectionManager.EventManager.Register(DrawingSelectionEvents.SelectionChanged, SelectionChanged);
            };

            Unloaded += (sender, args) =>
            {
                _selectionToken?.Dispose();
            };
        }

        /// <summary>
        /// The as-cast yields null for any other DataContext, and the handlers below use vm without
        /// null checks.
        /// </summary>
        private DrawingTextBoxToolbarViewModel vm => DataContext as DrawingTextBoxToolbarViewModel;

        /// <summary>
        /// Assigned from outside this control. It must be set before a text-box-only selection
        /// occurs, because SelectionChanged searches its DrawingView.
        /// </summary>
        public DrawingWindowView DrawingWindowView { get; set; }

        private void SelectionChanged()
        {
            // The work is queued through the IDispatcher resolved from the container instead of
            // running inline with the selection event, so Visibility and the visual tree are
            // touched from the dispatcher.
            IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
            {
                // Any() is required because All() returns true on an empty sequence. Without it,
                // clearing the selection would show the toolbar.
                if (vm.SelectionManager.SelectedItems.Any() && vm.SelectionManager.SelectedItems.All(s => s is DrawingAnnotationToyViewModel a && a.AnnotationType == AnnotationType.TextBox))
                {
                    Visibility = Visibility.Visible;

                    // Keeps only the wrappers whose view model is selected and whose content is a
                    // text box view. If the views are not in the tree, the list can be empty while
                    // the toolbar is still visible.
                    LoadToolBar(DrawingWindowView
                        .DrawingView.ChildrenOfType<DrawingItemWrapper>().Where(d => d.DataContext is DrawingItemBaseToyViewModel { IsSelected: true } && d.Content is DrawingTextBoxView)
                        .Select(d => d.Content as DrawingTextBoxView).ToList());
                }
                else
                {
                    Visibility = Visibility.Collapsed;

                    LoadToolBar(null);
                }
            });
        }

        /// <summary>
        /// A null argument only clears the toolbar state. Entries are keyed by the annotation's
        /// Toy, and each value is the control's TextBox, which later field insertion uses.
        /// </summary>
        private void LoadToolBar(List<DrawingTextBoxView> textBoxes)
        {
            vm.SelectedTextBoxes.Clear();
            if (textBoxes != null)
            {

                foreach (DrawingTextBoxView textBox in textBoxes)
                {
                    vm.SelectedTextBoxes.Add(((TextBoxAnnotationViewModel)textBox.DataContext).Toy, textBox.TextBox);
                    // The whole document of each box is selected, so anything acting on the
                    // current selection covers all of its text.
                    textBox.TextBox.Document.Selection.SelectAll();
                }

                // The field menu is looked up by name in the ribbon's template. It is enabled only
                // for exactly one focusable box, which matches the single-box rule in
                // UpdateTextWithField. When textBoxes is null, the menu state is left unchanged.
                if (TextRibbon.Template.FindName("FieldMenu", TextRibbon) is Menu menu)
                {
                    menu.IsEnabled = vm.SelectedTextBoxes.Count == 1 && vm.SelectedTextBoxes.First().Value.IsFocusable;
                }
            }

            // This runs in both cases, so the view model also refreshes after the collection has
            // been cleared.
            vm.RespondToSelectionChanged();
        }

        private void FieldItem_OnClick(object sender, RoutedEventArgs e)
        {
            // The clicked item's DataContext is a template field. For known types a fresh instance
            // is built whose delegate reads the current settings at evaluation time. Page fields
            // render "#", and blank job, part or serial values render "<Unset>".
            var menuItem = (e.OriginalSource as MenuItem)?.DataContext as RtbField;
            RtbField field = null;
            switch (menuItem)
            {
                case RtbPageField pageField:
                    field = new RtbPageField(() => "#");
                    break;
                case RtbPageTotalField pageTotalField:
                    field = new RtbPageTotalField(() => "#");
                    break;
                case RtbUsernameField usernameField:
                    field = new RtbUsernameField(() => vm.Facade.Settings.UserName);
                    break;
                case RtbJobNameField jobField:
                    field = new RtbJobNameField(() => string.IsNullOrWhiteSpace(vm.Facade.Settings.JobName) ? "<Unset>" : vm.Facade.Settings.JobName);
                    break;
                case RtbPartNumberField partField:
                    field = new RtbPartNumberField(() => string.IsNullOrWhiteSpace(vm.Facade.Settings.PartNumber) ? "<Unset>" : vm.Facade.Settings.PartNumber);
                    break;
                case RtbSerialNumberField serialField:
                    field = new RtbSerialNumberField(() => string.IsNullOrWhiteSpace(vm.Facade.Settings.SerialNumber) ? "<Unset>" : vm.Facade.Settings.SerialNumber);
                    break;
                case RtbLengthUnitsField lengthField:
                    field = new RtbLengthUnitsField(() => EnumHelper.GetLocalizationKey(vm.Facade.Building.Converter.DisplayFormatter.LengthUnits).Translate());
                    break;
                case RtbAngleUnitsField angleField:
                    field = new RtbAngleUnitsField(() => EnumHelper.GetLocalizationKey(vm.Facade.Building.Converter.DisplayFormatter.AngleUnits).Translate());
                    break;
            }

            // Types without a case, such as custom user fields from the submenu, are inserted as
            // the original instance.
            if (field == null)
            {
                field = (e.OriginalSource as MenuItem)?.DataContext as RtbField;
            }

            UpdateTextWithField(field);
        }

        private void UpdateTextWithField(RtbField selectedField)
        {
            // Only CodeBasedField values are inserted, and only when exactly one box is selected.
            // Anything else is dropped without notice.
            if (selectedField is CodeBasedField field && vm.SelectedTextBoxes.Count == 1)
            {
                vm.SelectedTextBoxes.First().Value.InsertField(field);
            }
        }

        private async void AddItem_OnClick(object sender, RoutedEventArgs e)
        {
            // A null result from the view model inserts nothing. Otherwise the new field's Info is
            // wrapped in an RtbCustomUserField and inserted like a menu field.
            var field = await vm.AddCustomField();
            if (field != null)
            {
                UpdateTextWithField(new RtbCustomUserField(field.Info));
            }
        }

        private void MenuItem_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            // Forces the CustomFields binding to re-read each time the submenu opens, so fields
            // added since the last opening are listed.
            vm.RaisePropertyChanged(nameof(vm.CustomFields));
        }

        /// <summary>
        /// Seems to be necessary to collapse the color palette popup.
        /// </summary>
        private void ColorEditor_DropdownClosed(object sender, RoutedEventArgs e)
        {
            var ribbonItem = sender as FrameworkElement;
            if (ribbonItem?.DataContext is ColorBindable cbVm)
            {
                if (cbVm.Color != null)
                {
                    cbVm.Color.IsPaletteOpen = false;
                }
            }

            // If focus stayed on the split button, it is moved to the nearest focusable visual
            // ancestor of the sender, or to the main window when none is found. Focus is cleared
            // first so that setting the focused element in the sender's focus scope takes effect.
            if (Keyboard.FocusedElement is RadSplitButton)
            {
                UIElement focused = ribbonItem.FindVisualAncestorOfType<UIElement>();
                // Climbs one visual parent at a time until an element is focusable or the tree
                // runs out.
                while (focused?.Focusable == false)
                {
                    focused = focused.FindVisualAncestorOfType<UIElement>();
                }

                DependencyObject keyboardScope = FocusManager.GetFocusScope(ribbonItem);
                Keyboard.ClearFocus();
                FocusManager.SetFocusedElement(keyboardScope, focused ?? Application.Current.MainWindow);
            }
        }

        private void FontPicker_NewDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This fires when the combo box receives a new font command. The displayed font is
            // then shown from the command, and a null DisplayFamily clears the selection by
            // setting index -1.
            if ((sender as RadRibbonComboBox)?.DataContext is not MultiChangeFontFamilyCommand ct)
            {
                return;
            }

            var cb = (RadRibbonComboBox)sender;
            var newFont = ct.DisplayFamily;
            if (newFont == null)
            {
                cb.SelectedIndex = -1;
            }
            else
            {
                cb.SelectedValue = newFont;
            }
        }

        private void FontPicker_MultiSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is not MultiChangeFontFamilyCommand ct)
            {
                return;
            }

            // The picked FontFamily is written back to the command. Selections that are not
            // FontFamily values are ignored.
            if ((sender as RadRibbonComboBox)?.SelectedValue is FontFamily selectedFont)
            {
                ct.DisplayFamily = selectedFont;
            }
        }

        private void FontSize_NewDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as RadRibbonComboBox)?.DataContext is not MultiChangeFontSizeCommand sz)
            {
                return;
            }

            var cb = (RadRibbonComboBox)sender;
            // A null DisplaySize clears the selection. Otherwise each item's Tag is parsed as a
            // number and compared within 1e-14. For example, DisplaySize 12 selects the item
            // tagged "12". There is no break, so the last match wins, and if nothing matches the
            // previous selection is kept.
            if (sz.DisplaySize == null)
            {
                cb.SelectedIndex = -1;
            }
            else
            {
                for (var i = 0; i < cb.Items.Count; i++)
                {
                    string itemTag = (cb.Items[i] as RadRibbonComboBoxItem)?.Tag?.ToString();
                    if (double.TryParse(itemTag, out double result))
                    {
                        if (result.IsEqualWithinTolerance(sz.DisplaySize.Value, 1e-14))
                        {
                            cb.SelectedIndex = i;
                        }
                    }
                }
            }
        }

        private void FontSize_MultiSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is not FrameworkElement { DataContext: MultiChangeFontSizeCommand sz })
            {
                return;
            }

            // The selected item's Tag becomes the new size. Items whose Tag does not parse as a
            // double are ignored.
            if ((sender as RadRibbonComboBox)?.SelectedItem is RadRibbonComboBoxItem selectedSize && double.TryParse(selectedSize.Tag?.ToString(), out double result))
            {
                sz.DisplaySize = result;
            }
        }

        private void TextAlignButton_NewDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            var button = sender as RadRibbonToggleButton;

            if ((button)?.DataContext is not MultiChangeTextAlignmentCommand align)
            {
                return;
            }

            // Each alignment toggle checks itself only when DisplayAlignment matches the alignment
            // its Name stands for. A null or different alignment unchecks it.
            if (align.DisplayAlignment is RadTextAlignment.Left && button.Name == "LeftAlign")
            {
                button.IsChecked = true;
            }
            else if (align.DisplayAlignment is RadTextAlignment.Center && button.Name == "CenterAlign")
            {
                button.IsChecked = true;
            }
            else if (align.DisplayAlignment is RadTextAlignment.Right && button.Name == "RightAlign")
            {
                button.IsChecked = true;
            }
            else if (align.DisplayAlignment is RadTextAlignment.Justify && button.Name == "JustifyAlign")
            {
                button.IsChecked = true;
            }
            else
            {
                button.IsChecked = false;
            }
        }

        private void TextAlign_MultiChecked(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement { DataContext: MultiChangeTextAlignmentCommand ta })
            {
                return;
            }

            var buttonClicked = sender as RadRibbonToggleButton;

            // The button's CommandParameter is converted with Telerik's alignment parser. If
            // parsing fails, DisplayAlignment is set to null and the other buttons keep their
            // checked state.
            if (Telerik.Windows.Documents.RichTextBoxCommands.ChangeTextAlignmentCommand.TryConvertCommandParameter(buttonClicked?.CommandParameter, out RadTextAlignment alignment))
            {
                ta.DisplayAlignment = alignment;
                SetStateForTextAlignmentButtons(alignment);
            }
            else
            {
                ta.DisplayAlignment = null;
            }
        }

        /// <summary>
        /// Removes check if another align button is selected.
        /// </summary>
        private void SetStateForTextAlignmentButtons(RadTextAlignment alignment)
        {
            // The buttons are found by name in the ribbon template. For example, Center unchecks
            // Left, Right and Justify and leaves Center as its own toggle set it.
            if (TextRibbon.Template.FindName("LeftAlign", TextRibbon) is RadRibbonToggleButton leftAlign && alignment != RadTextAlignment.Left)
            {
                leftAlign.IsChecked = false;
            }

            if (TextRibbon.Template.FindName("CenterAlign", TextRibbon) is RadRibbonToggleButton centerAlign && alignment != RadTextAlignment.Center)
            {
                centerAlign.IsChecked = false;
            }

            if (TextRibbon.Template.FindName("RightAlign", TextRibbon) is RadRibbonToggleButton rightAlign && alignment != RadTextAlignment.Right)
            {
                rightAlign.IsChecked = false;
            }

            if (TextRibbon.Template.FindName("JustifyAlign", TextRibbon) is RadRibbonToggleButton justifyAlign && alignment != RadTextAlignment.Justify)
            {
                justifyAlign.IsChecked = false;
            }
        }
    }
}
