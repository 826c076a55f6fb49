/*
 * Message box window that shows up to three buttons described by a GarsaliaMessageBox view model.
 * ShowModal and ShowNonModal both call FillButtons first, which sets the startup position, labels
 * each button with a translated caption, and wires clicks and shortcut keys. Any wired button or
 * shortcut writes its DialogButton into vm.Result and closes the window, so vm.Result is the one
 * place the choice is stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Composition;
using System.Runtime.InteropServices;
using UI.Interfaces;
using UI.Interfaces.Dialogs.WarningViews;
using UI.Interfaces.UI;
using UI.Localization;
using UI.BusinessLogic.Helpers;
using UI.WpfCore;
using UI.WpfCore.ViewModels;
using UI.WpfCore.WindowSupport;
using UI.Interfaces.Dialogs;
using Key = System.Windows.Input.Key;

namespace UI.WpfCore.Views
{
    [Export(typeof(IGarsaliaMessageBox))]
    public partial class GarsaliaMessageBoxView : GarsaliaWindow, IGarsaliaMessageBox
    {
        /// <summary>
        /// VkKeyScan maps a character to the virtual-key code that produces it under the current
        /// keyboard layout.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern short VkKeyScan(char ch);

        public GarsaliaMessageBoxView():base(null)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Turns a shortcut character into the WPF Key that KeyDown reports, so shortcuts follow
        /// the active layout instead of a fixed letter table.
        /// </summary>
        private static Key ResolveKey(char charToResolve)
        {
            return KeyInterop.KeyFromVirtualKey(VkKeyScan(charToResolve));
        }

        public  void ShowModal(GarsaliaMessageBox vm, IGarsaliaWindow parent)
        {
            ForwardHotkeys = false;
            ShowInTaskbar = false;
            FillButtons(vm);
            Owner = parent as Window;
            // ShowDialog blocks until the window closes; if a button or shortcut closed it,
            // vm.Result holds that choice.
            ShowDialog();
        }

        private  void FillButtons(GarsaliaMessageBox vm)
        {
            // Position must be set before Show or ShowDialog, because WPF reads it when the window
            // first appears; an unlisted value leaves the current setting.
            switch (vm.Location)
            {
                case GarsaliaMessageBox.StartupLocation.CenterScreen:
                    WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    break;
                case GarsaliaMessageBox.StartupLocation.CenterOwner:
                    WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    break;
                case GarsaliaMessageBox.StartupLocation.Manual:
                    WindowStartupLocation = WindowStartupLocation.Manual;
                    break;
            }

            // Left and middle buttons appear only if the view model supplies them; the right
            // button keeps its current visibility when vm.RightButton is null.
            LeftButton.Visibility = MiddleButton.Visibility = Visibility.Collapsed;

            
           Action<DialogButton?,Button,char> setup = (button,target,shortcut) =>
                                                         {
                                                             // A null button means that slot is unused and stays
                                                             // as it is.
                                                             if (button == null) return;
                                                             target.Visibility = Visibility.Visible;
                                                             target.Content =  GetFormattedTextBlock(button.Value,shortcut);
 
                
                            target.Click += (s, e) =>
                                                {
                                                    vm.Result = button.Value;
                                                    Close();
                                                };
                            // The default button is clicked by Enter and gets the
                            // DefaultButtonForegroundBrush resource as its text colour.
                            if (vm.DefaultButton == button)
                            {
                                target.IsDefault = true;
                                (target.Content as TextBlock).Foreground = Application.Current.TryFindResource("DefaultButtonForegroundBrush") as SolidColorBrush;
                            }
                            // IsCancel lets Escape click whichever button equals vm.CancelButton.
                            target.IsCancel = vm.CancelButton == button;

                            // A shortcut of 0 means none; otherwise a window-level KeyDown handler
                            // compares against the lowercase character's key, so 'Y' and 'y' both
                            // select the key Y.
                            if (shortcut != 0)
                                KeyDown += (s, e) =>
                                               {

                                                   if (e.Key == ResolveKey(char.ToLower(shortcut)))
                                                   {
                                                       vm.Result = button.Value;
                                                       Close();
                                                   }
                                               };

                        };
            setup(vm.LeftButton, LeftButton, vm.LeftButtonShortcut);
            setup(vm.MiddleButton, MiddleButton, vm.MiddleButtonShortcut);
            setup(vm.RightButton, RightButton, vm.RightButtonShortcut);

            // Fixes keyboard focus order left to right, whichever buttons are visible.
            LeftButton.TabIndex = 0;
            MiddleButton.TabIndex = 1;
            RightButton.TabIndex = 2;

            // The icon template is looked up by resource key; a missing key yields a null
            // template.
            if (string.IsNullOrWhiteSpace(vm.IconResource) == false)
            {
                IconControl.Template =
                    Application.Current.TryFindResource(vm.IconResource) as ControlTemplate;
            }
            
            // Set last, after the buttons are configured, so bindings see the finished view model.
            DataContext = vm;
        }

        /// <summary>
        /// Returns at once; vm.Result is filled later, when a button or shortcut closes the window.
        /// </summary>
        public  void ShowNonModal(GarsaliaMessageBox vm, IGarsaliaWindow parent)
        {

            FillButtons(vm);
            Owner = parent as Window;
            Show();
        }

        /// <summary>
        /// Underlines the first case-insensitive match of the shortcut in the translated caption:
        /// "Cancel" with 'n' gives "Ca", underlined "n", then "cel".
        /// </summary>
        private static TextBlock GetFormattedTextBlock(DialogButton button, char shortcut)
        {
            var tb = new TextBlock();
            var placedButtonString = EnumHelper.GetLocalizationKey(button).Translate();
            if (shortcut == 0)
            {
                tb.Text = placedButtonString;
                return tb;
            }

            var index = placedButtonString.IndexOf(shortcut.ToString(), StringComparison.OrdinalIgnoreCase);
            // The shortcut letter is absent from the caption, so plain text is shown.
            if (index == -1)
            {
                tb.Text = placedButtonString;
                return tb;
            }

            if (placedButtonString.Length == 1)
            {
                tb.Inlines.Add(new Underline(new Run(placedButtonString)));
                return tb;
            }

            if (index == 0)
            {
                tb.Inlines.Add(new Underline(new Run($"{placedButtonString[0]}")));
                tb.Inlines.Add(new Run(placedButtonString.Substring(1,placedButtonString.Length-1)));
                return tb;
            }

            // Match in the middle: text before, underlined letter, text after.
            if (index < (placedButtonString.Length - 1))
            {
                tb.Inlines.Add(new Run(placedButtonString.Substring(0, index)));
                tb.Inlines.Add(new Underline(new Run($"{placedButtonString[index]}")));               
                tb.Inlines.Add(new Run(placedButtonString.Substring(index+1, placedButtonString.Length - (index+1))));
                return tb;
            }
            
            // Match on the last character: "Save" with 'e' gives "Sav" followed by an underlined
            // "e".
            tb.Inlines.Add(new Run(placedButtonString.Substring(0, index)));
            tb.Inlines.Add(new Underline(new Run($"{placedButtonString[index]}")));                           
            return tb;
        } 
    }
}
