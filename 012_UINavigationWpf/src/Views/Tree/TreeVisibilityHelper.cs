/*
 * Turns a press, drag and release across a tree's eyeball buttons into one combined visibility
 * command. A mouse press captures the mouse, runs the command from DownAction and fixes the target
 * state for the whole gesture. While dragging, every newly hovered button gets a command from
 * MoveAction. A release that never left the first button also runs ClickAction. On release, all
 * executed commands are wrapped by MultiCommand under a Show or Hide label, and AfterDo runs after
 * each command.
 */
namespace UI.Navigation.Wpf.Views.Tree;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BusinessLogic.Base;
using BusinessLogic.Commands;
using Interfaces.Commands.Base;
using Interfaces.Data;
using Localization;
using Telerik.Windows.Controls;

public class TreeVisibilityHelper {
  private Button? _hoveredButton;
  private bool _isClick;
  /// <summary>
  /// Unknown means no gesture is in progress, and mouse moves are ignored in that state.
  /// </summary>
  private VisibilityState _desiredVis = VisibilityState.Unknown;
  private List<ICommandBase>? _visCmds;
  private readonly UIElement _host;

  /// <summary>
  /// These callbacks must be set before the first press, since DownAction and MoveAction are called
  /// without a null check.
  /// </summary>
  public MouseDownDelegate DownAction { private get; set; }
  public MouseClickDelegate ClickAction { private get; set; }
  public Action? AfterDo { private get; set; }
  public Func<Button, Button, VisibilityState, ICommandBase> MoveAction { private get; set; }

  public TreeVisibilityHelper(UIElement host) {
    this._host = host;
  }

  public void Eyeball_OnPreviewMouseDown(object sender, MouseButtonEventArgs e) {
    if (e.LeftButton == MouseButtonState.Pressed && e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released) {
      FrameworkElement senderCtrl = (FrameworkElement)sender;
      // Capture keeps move and release events coming to this button even after the pointer leaves
      // it.
      _ = Mouse.Capture(senderCtrl);
      senderCtrl.PreviewMouseMove += this.EyeballOnPreviewMouseMove;

      IToyViewModel toyViewModel = ((ICubbyViewModel)senderCtrl.DataContext).ToyViewModel;
      this._visCmds = [];
      // DownAction returns the first command and sets the target state that every later move in
      // this gesture reuses.
      ICommandBase? cmd = this.DownAction(toyViewModel, out this._desiredVis);
      cmd.Do();
      this.AfterDo?.Invoke();
      this._visCmds.Add(cmd);
      this._hoveredButton = (Button)senderCtrl;
      this._isClick = true;
      e.Handled = true;
    }
    else if (this._hoveredButton != null) {
      e.Handled = true;
    }
  }

  private void EyeballOnPreviewMouseMove(object sender, MouseEventArgs e) {

    if (this._desiredVis == VisibilityState.Unknown)
      return;

    Point mousePosition = e.GetPosition(this._host);
    HitTestResult hitTest = VisualTreeHelper.HitTest(this._host, mousePosition);

    if (hitTest == null) {
      this._isClick = false;
      return;
    }

    Button? button = hitTest.VisualHit.ParentOfType<Button>();
    // Moving within the last hovered button adds nothing, but any move onto another button or off
    // all buttons ends click status, even if the pointer returns.
    if (button == this._hoveredButton) {
      return;
    }

    this._isClick = false;
    if (button == null) {
      return;
    }

    // Given the new and the previous button; a null result leaves the previous button as the
    // hovered one for the next comparison.
    ICommandBase? cmd = this.MoveAction(button, this._hoveredButton!, this._desiredVis);

    if (cmd == null) {
      return;
    }
    this._hoveredButton = button;
    cmd.Do();
    this.AfterDo?.Invoke();
    this._visCmds!.Add(cmd);
  }

  public void Eyeball_OnPreviewMouseUp(object sender, MouseButtonEventArgs e) {
    // A release with no gesture in progress is ignored and left unhandled.
    if (this._hoveredButton == null) return;

    if (e.LeftButton == MouseButtonState.Released) {
      _ = Mouse.Capture(null);

      // A plain click adds the click command after the down command, so both go into the combined
      // command.
      if (this._isClick) {
        ICubbyViewModel cubbyViewModel = (ICubbyViewModel)((FrameworkElement)sender).DataContext;
        ICommandBase cmd = this.ClickAction(cubbyViewModel, this._desiredVis);
        cmd.Do();
        this.AfterDo?.Invoke();
        this._visCmds!.Add(cmd);
      }

      // The label is read from the target state before that state is reset below.
      string desc = this._desiredVis == VisibilityState.On ? Strings.Show : Strings.Hide;
      this._desiredVis = VisibilityState.Unknown;
      this._hoveredButton = null;
      // The same list is passed as both arguments, and the resulting combined command is run under
      // the Show or Hide label.
      _ = MultiCommand.CreateForAlreadyExecutedCommands(this._visCmds!, this._visCmds!, desc).Run();
      this._visCmds = null;
    }

    e.Handled = true;
  }
}
