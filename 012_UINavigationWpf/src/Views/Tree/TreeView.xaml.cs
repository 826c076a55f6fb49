/*
 * Dockable tree view exported both as itself and as ITreeView. It exposes its inner tree control
 * for name editing, shows a selecting cursor while Alt is held, and expands a given item into view
 * through that inner tree.
 */
namespace UI.Navigation.Wpf.Views.Tree;

using System;
using System.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Interfaces.Data;
using Interfaces.Managers;
using Interfaces.UI;
using WpfCore.Views;
using ModifierKeys = System.Windows.Input.ModifierKeys;

[Export, Export(typeof(ITreeView))]
public partial class TreeView : DockableViewBase, ITreeView {

  public TreeView() {
    this.InitializeComponent();
  }

  public IEditableName ListView => this.RTreeView;

  public override void UpdateCursor() {
    // Queued on the dispatcher, so the cursor is set on the UI thread whatever thread calls this.
    this.Dispatcher.BeginInvoke(() => {
      // An equality test, not a flag test: Alt combined with Shift or Ctrl falls back to the arrow
      // cursor.
      if (Keyboard.Modifiers == ModifierKeys.Alt) {
        this.Cursor = (Cursor)this.CursorManager.GetCursor(SaCursors.Selecting);
      }
      else {
        this.Cursor = (Cursor)this.CursorManager.GetCursor(SaCursors.Arrow);
      }
    });
  }

  public async Task ExpandItemIntoView(ICubbyViewModel item, bool selectItem) {
    await this.RTreeView.FindInTree(item, selectItem);
  }
}
