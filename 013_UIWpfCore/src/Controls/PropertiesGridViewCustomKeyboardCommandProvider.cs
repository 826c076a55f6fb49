using System.Collections.Generic;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Keys for a read-only properties grid: vertical navigation keeps the default commands; keys
    /// that would edit or delete rows yield no command.
    /// </summary>
    public class PropertiesGridViewCustomKeyboardCommandProvider : DefaultKeyboardCommandProvider
    {
        public PropertiesGridViewCustomKeyboardCommandProvider(GridViewDataControl dataControl)
            : base(dataControl)
        {
        }

        public override IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            switch (key)
            {
            case Key.Up:
            case Key.Down:
            case Key.PageUp:
            case Key.PageDown:
            case Key.Home:
            case Key.End:
                return base.ProvideCommandsForKey(key);
            }

            return new List<ICommand>();
        }
    }
}
