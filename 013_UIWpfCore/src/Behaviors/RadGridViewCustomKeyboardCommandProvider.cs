/*
 * Replaces the grid's default key-to-command mapping. Up, Down, PageUp, PageDown, Home and End
 * keep the default commands. Left and Right collapse or expand the current tree row, and F2 starts
 * editing. Tab and Enter commit an edit in progress and Escape cancels it. Every other key, and
 * every non-navigation key when there is no current cell, yields an empty command list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;

namespace UI.WpfCore.Behaviors
{
    public class RadGridViewCustomKeyboardCommandProvider : DefaultKeyboardCommandProvider
    {
        private readonly GridViewDataControl dataControl;

        public RadGridViewCustomKeyboardCommandProvider( GridViewDataControl dataControl )
            : base( dataControl )
        {
            this.dataControl = dataControl;
        }

        public override IEnumerable<ICommand> ProvideCommandsForKey( Key key )
        {
            GridViewCell cell = this.dataControl.CurrentCell;

            // Navigation goes to the base provider before the null-cell check, so it still works
            // when no cell is current.
            switch( key )
            {
            case Key.Up:
            case Key.Down:
            case Key.PageUp:
            case Key.PageDown:
            case Key.Home:
            case Key.End:
                return base.ProvideCommandsForKey( key );
            }

            if( cell == null )
            {
                return new List<ICommand>();
            }

            switch( key )
            {
            case Key.Left:
                // Only tree list rows can collapse; for a plain grid row this key changes nothing.
                // After the break, Left and Right reach the edit check, which never matches them,
                // so they return no commands.
                TreeListViewRow parentRow = cell.ParentRow as TreeListViewRow;
                if( parentRow != null )
                {
                    parentRow.IsExpanded = false;
                }
                break;
            case Key.Right:
                TreeListViewRow treeRow = cell.ParentRow as TreeListViewRow;
                if( treeRow != null )
                {
                    treeRow.IsExpanded = true;
                }
                break;
            case Key.F2:
                // For RadGridView the cell is put into edit mode directly. The BeginEdit command
                // is returned for every control type.
                if( this.dataControl is RadGridView )
                {
                    cell.IsInEditMode = true;
                }
                return new List<ICommand>()
                       {
                           RadGridViewCommands.BeginEdit
                       };
            }

            // commit & cancel editing
            if( cell.IsInEditMode )
            {
                // Tab and Enter both commit and Escape cancels only the cell edit. Outside edit
                // mode these keys produce no commands.
                if( key == Key.Tab )
                {
                    return new List<ICommand>()
                           {
                               RadGridViewCommands.CommitEdit
                           };
                }
                else if( key == Key.Enter )
                {
                    return new List<ICommand>()
                           {
                               RadGridViewCommands.CommitEdit
                           };
                }
                else if( key == Key.Escape )
                {
                    return new List<ICommand>()
                           {
                               RadGridViewCommands.CancelCellEdit
                           };
                }
            }

            return new List<ICommand>();
        }
    }
}
