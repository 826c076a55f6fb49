/*
 * Runs a line-level debugger for IronPython scripts shown in an AvalonEdit editor, using text
 * markers both as breakpoints and as the highlight for the current line. Start collects the names
 * of functions defined in the script and registers ShutDown to run when execution is cancelled.
 * PauseScriptExecution is given a trace frame and an event kind ("call", "line", "return") and
 * decides from DebuggerState, a stack of entered user functions and the markers on that line
 * whether to pause; when it pauses it hands out a new ManualResetEvent and keeps it as
 * TracebackWaiter. The step and continue commands set a new state and signal that waiter, which
 * releases the paused thread. GetVariableValue builds hover text from the script scope or from the
 * paused frame's locals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.AddIn;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BrasaVel;
using BrasaVel.Actions.Base;
using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using Microsoft.Scripting.Hosting;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces.Commands;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Services;
using UI.Scripting.ViewModels;
using UI.Scripting.Wpf.Models;

namespace UI.Scripting.Wpf.Services
{
  /// <summary>
  ///   Provides breakpoint marker services for IronPython scripting language.
  /// </summary>
  [System.Composition.Export(typeof(IBreakpointMarkerService))]
  public class BreakpointMarkerService : EditorTextHandlerService, IBreakpointMarkerService
  {
    #region Fields

    /// <summary>
    /// One logger is shared by every instance of the service.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("BreakpointMarkerService");
    private IExecutionService _executionService;
    /// <summary>
    /// Token returned by the cancellation registration in Initialize; ShutDown disposes it.
    /// </summary>
    private IDisposable _executionCancelledEventToken;

    /// <summary>
    /// Last line number recorded while stepping. StepOver compares against it to spot a jump back
    /// to an earlier line, as in a loop.
    /// </summary>
    private int _lastLineExecuted;
    /// <summary>
    /// Frame, code object, event kind and payload from the latest PauseScriptExecution call; the
    /// frame is also published to the script scope for hover inspection.
    /// </summary>
    private TraceBackFrame _curFrame;
    private FunctionCode _curCode;
    private string _curResult;
    private object _curPayload;
    /// <summary>
    /// Breakpoints already hit in the current run, so each one pauses only once; ShutDown empties
    /// it for the next run.
    /// </summary>
    private List<BreakpointMarker> _processedBreakpoints = new List<BreakpointMarker>();
    private bool _inUserDefinedModule;
    /// <summary>
    /// Function names that Initialize finds on "def" lines of the document.
    /// </summary>
    private List<string> _userDefinedFunctions = new List<string>();
    /// <summary>
    /// Names of user functions entered while stepping in. An empty stack means stepping is back at
    /// the level where it began.
    /// </summary>
    private Stack<string> _FunctionCallStack = new Stack<string>();
    private bool _scriptStopRequested;
    private List<BreakpointMarker> _bpMarkersProcessed = new List<BreakpointMarker>();

    #endregion

    #region Events

    /// <summary>
    ///   Signals that breakpoint has been reached and the script is terminated
    /// </summary>
    public event EventHandler ScriptReadyToTerminateAtBreak;

    #endregion

    #region Properties

    /// <summary>
    ///   Gets and sets the debugging state for the current script.
    /// </summary>
    public IBreakpointMarkerService.DebuggingState DebuggerState { get; set; }

    /// <summary>
    /// Initialize reads ExecutionService and Document, so both must be set before Start is called.
    /// The state then starts as Continue, so the script runs until its first breakpoint.
    /// </summary>
    public void Start()
    {
      Initialize();
      DebuggerState = IBreakpointMarkerService.DebuggingState.Continue;
    }

    /// <summary>
    ///   The document currently being highlighted.
    /// </summary>
    /// <remarks>document can only be set once during runtime.</remarks>
    public override TextDocument Document
    {
      get
      {
        return base.Document;
      }
      set
      {
        // The base setter stores the document. Everything after it only wires up the editor.
        base.Document = value;

        // The editor is changed through the dispatcher, so the margin and renderers are attached
        // later, not before this setter returns. If Editor is not a TextEditor, nothing is
        // attached.
        IoC.Current.Container.GetInstance<IDispatcher>()
           .BeginInvoke(() =>
                        {
                          // Attach margin to editor
                          if (Editor is TextEditor textEditor)
                          {
                            // Inserted at index 0 so the breakpoint margin sits leftmost; it
                            // receives this service so it can reach the markers.
                            textEditor.TextArea.LeftMargins.Insert(0, new BreakPointMargin(this));
                            // The service registers itself as both background renderer and line
                            // transformer, so its markers' colours are drawn on the text view.
                            textEditor.TextArea.TextView.BackgroundRenderers.Add(this);
                            textEditor.TextArea.TextView.LineTransformers.Add(this);
                          }
                        });

        // Unlike the editor hookup, this registration happens at once, on the calling thread.
        MarkerTypes.Add(typeof(BreakpointMarker));
      }
    }

    public IExecutionService ExecutionService
    {
      get
      {
        return _executionService;
      }
      set
      {
        // A null assignment is ignored, so an existing execution service stays in place.
        if (value == null)
          return;

        _executionService = value;
      }
    }

    /// <summary>
    /// Runs when execution is cancelled and returns at once if debugging is already off. Otherwise
    /// it restores marker colours, clears the per-run state and releases any paused trace thread.
    /// </summary>
    public void ShutDown()
    {
      if (DebuggerState == IBreakpointMarkerService.DebuggingState.None)
        return;

      foreach (var marker in GetMarkers)
      {
        if (marker is BreakpointMarker bm)
        {
          // Tag is cast to string only for highlighted breakpoint markers, because the && stops at
          // IsHighlighted. Hit breakpoints return to dark red on white, and every other colour is
          // cleared.
          if (bm.IsHighlighted && ((string)bm.Tag).Contains("BP"))
          {
            bm.BackgroundColor = Colors.DarkRed;
            bm.ForegroundColor = Colors.White;
          }
          else
          {
            bm.BackgroundColor = null;
            bm.ForegroundColor = null;
          }
        }
        else
        {
          marker.BackgroundColor = null;
          marker.ForegroundColor = null;
        }

        // Each marker is redrawn so the restored colours show without waiting for another repaint.
        Redraw(marker);
      }

      // The order matters: state is set to None before the waiter is signalled, so a trace thread
      // blocked on it resumes with debugging already off. The signalled waiter is left for the
      // next pause to dispose, since the trace thread may not have reached its wait yet.
      _executionCancelledEventToken.Dispose();
      // Emptying the call stack and the list of hit breakpoints lets the next run step from the
      // top and stop at every breakpoint again.
      _FunctionCallStack.Clear();
      _processedBreakpoints.Clear();

      DebuggerState = IBreakpointMarkerService.DebuggingState.None;
      TracebackWaiter?.Set();
    }

    /// <summary>
    /// Registers ShutDown for the Cancelled state, then scans each document line for function
    /// definitions.
    /// </summary>
    private void Initialize()
    {
      _executionCancelledEventToken = ExecutionService.EventManager.Register(ExecutionState.Cancelled, ShutDown);

      foreach (var line in Document.Lines)
      {
        var lineText = Document.GetText(line);

        // Only lines that begin exactly with "def " count, so indented definitions are skipped.
        // The line must also end in ":", so "def f(x):  # note" is skipped too.
        if (lineText.StartsWith("def ") && lineText.EndsWith(":") && lineText.Contains("(") && lineText.Contains(")"))
        {
          // For "def foo(a, b):", start is 4 and the "(" is found at 7, so length is 3 and "foo"
          // is recorded.
          var start = lineText.IndexOf("def ") + "def ".Length;
          var length = lineText.IndexOf("(", start) - start;
          _userDefinedFunctions.Add(lineText.Substring(start, length).Trim());
        }
      }
    }

    /// <summary>
    /// Expects a MouseEventArgs and an Editor that is a TextEditor. It returns the word under the
    /// mouse, replaced by a value description while the debugger is paused. When not paused, or
    /// when the word is not a known variable, the bare word comes back.
    /// </summary>
    public string GetVariableValue(object e)
    {
      var textEditor = (TextEditor)Editor;

      var txt = string.Empty;
      // A null position means the pointer is not over text, and the result is an empty string.
      var pos = textEditor.GetPositionFromPoint(((MouseEventArgs)e).GetPosition(textEditor));

      if (pos != null)
      {
        var line = pos.Value.Line;
        var column = pos.Value.Column;

        var offset = textEditor.Document.GetOffset(line, column);
        // Word borders are searched backward and forward from the hovered offset. When either
        // search returns -1, txt stays empty.
        var wordStart = TextUtilities.GetNextCaretPosition(textEditor.Document,
                                                           offset,
                                                           LogicalDirection.Backward,
                                                           CaretPositioningMode.WordBorder);
        var wordEnd = TextUtilities.GetNextCaretPosition(textEditor.Document,
                                                         offset,
                                                         LogicalDirection.Forward,
                                                         CaretPositioningMode.WordBorder);

        if (wordStart != -1 && wordEnd != -1)
        {
          var length = wordEnd - wordStart;
          txt = textEditor.Document.GetText(wordStart, length);
        }

        var descriptionText = string.Empty;
        // Values are only looked up while execution is held in Break or a step state.
        if (!string.IsNullOrWhiteSpace(txt) && DebuggerState != IBreakpointMarkerService.DebuggingState.Continue
                                            && DebuggerState != IBreakpointMarkerService.DebuggingState.None)
        {
          // Global script variables are checked first. Locals of the paused frame are tried only
          // when the name is not a global.
          var scope = ExecutionService.Scope;
          if (scope.GetVariableNames().Contains(txt))
          {
            var variableValue = scope.GetVariable(txt);
            var type = variableValue.GetType();

            List<PropertyInfo> properties = null;

            // The facade is required for the description; without it the hover text is empty.
            var regex = ExecutionService.Facade;
            if (regex == null)
              return string.Empty;

            // CreateMapForCommand looks the type up by its short name. A null CommandItem sends
            // the value to the enumerable or ToString branches below.
            var cmp = new CodeCompletionService(ExecutionService.Facade, ExecutionService.Shaper);

            CommandItem commandItem = null;
            cmp.CreateMapForCommand(type.Name, out commandItem);

            if (commandItem != null)
            {
              var typeDesc = string.Empty;

              // Properties are gathered only for ScriptingCommand values. For any other mapped
              // type every item is skipped, and the text ends up empty.
              var isCommand = variableValue is ScriptingCommand;
              if (isCommand)
                properties = ReflectionHelper.GetProperties<ScriptingCommand>((ScriptingCommand)variableValue);

              // The four trailing outputs of FormatAttributesText are discarded; only the
              // formatted items are used.
              var list = ScriptHelpViewModel.FormatAttributesText(regex,
                                                                  ExecutionService.Shaper,
                                                                  null,
                                                                  commandItem.CompletionItems.ToList(),
                                                                  commandItem,
                                                                  isCommand,
                                                                  out _,
                                                                  out _,
                                                                  out _,
                                                                  out _);

              // Each item is matched to a child by Description, and output attributes are skipped.
              // The property with the child's name supplies the value, so a Timeout of 5 adds the
              // line "<declaration>: 5".
              foreach (var item in list)
              {
                if (item.Description == null)
                  continue;

                var childItem = commandItem.Children.FirstOrDefault(c => item.Description.Equals(c.Description));
                if (childItem == null || childItem.AttributeType == ScriptAttribute.ScriptAttributeType.Output)
                  continue;

                var property = properties != null
                                 ? properties.FirstOrDefault(p => p.Name.Equals(childItem.Name))
                                 : null;
                if (property == null)
                  continue;

                // A null property value is shown as "None", Python's spelling of null.
                object val = property.GetValue(variableValue) ?? "None";
                typeDesc += $"{item.Declaration}: {val}" + Environment.NewLine;
              }

              txt = typeDesc;
            }
            else if (variableValue is IEnumerable && type != typeof(string))
            {
              txt = string.Empty;
              foreach (var entry in variableValue)
                txt += entry + Environment.NewLine;
            }
            else
            {
              txt = variableValue.ToString();
            }
          }
          else if (scope.GetVariableNames().Contains("__CurFrame__"))
          {
            var frame = scope.GetVariable("__CurFrame__") as TraceBackFrame;
            // Only dictionary locals are searched. Any other f_locals value leaves txt as the
            // hovered word.
            switch (frame?.f_locals)
            {
              case IDictionary dict:
                try
                {
                  // Keys are compared with Equals against the hovered word, and the first match
                  // ends the loop through the break below.
                  foreach (var key in dict.Keys)
                  {
                    if (key.Equals(txt))
                    {
                      var localValue = dict[txt];
                      // A local holding null produces no hover text.
                      if (localValue == null)
                        return string.Empty;

                      var localType = localValue.GetType();
                      List<PropertyInfo> localProperties = null;

                      var facade = ExecutionService.Facade;
                      if (facade == null)
                        return string.Empty;

                      // Same mapping as for globals, but command detection here uses the
                      // IScriptingCommand interface.
                      new CodeCompletionService(ExecutionService.Facade, ExecutionService.Shaper)
                        .CreateMapForCommand(localType.Name, out var localItem);

                      if (localItem == null)
                      {
                        txt = localValue.ToString();
                        break;
                      }

                      var isCommand = localValue is IScriptingCommand;
                      if (isCommand)
                        localProperties = ReflectionHelper.GetProperties<IScriptingCommand>((IScriptingCommand)localValue);

                      var list = ScriptHelpViewModel.FormatAttributesText(facade,
                                                                          ExecutionService.Shaper,
                                                                          null,
                                                                          localItem.CompletionItems.ToList(),
                                                                          localItem,
                                                                          isCommand,
                                                                          out _,
                                                                          out _,
                                                                          out _,
                                                                          out _);

                      foreach (var item in list)
                      {
                        if (item.Description == null)
                          continue;

                        var childItem = localItem.Children.FirstOrDefault(c => item.Description.Equals(c.Description));
                        if (childItem == null || childItem.AttributeType == ScriptAttribute.ScriptAttributeType.Output)
                          continue;

                        var property = localProperties != null
                                         ? localProperties.FirstOrDefault(p => p.Name.Equals(childItem.Name))
                                         : null;
                        if (property == null)
                          continue;

                        var val = property.GetValue(localValue) ?? "None";
                        descriptionText += $"{item.Declaration}: {val}" + Environment.NewLine;
                      }

                      txt = descriptionText;
                      break;
                    }
                  }
                }
                catch (Exception)
                {
                  // ignored
                }

                break;
            }
          }
        }
      }

      return txt;
    }

    #endregion

    #region TextHandleManager Overrides

    /// <summary>
    ///   Waits for the debugger to allow script to proceed
    /// </summary>
    public ManualResetEvent TracebackWaiter { get; set; }

    /// <summary>
    ///   Returns true if there is at least one marker breakpoint setting.
    /// </summary>
    public bool CanDebug
    {
      get
      {
        // True when any marker is selectable. Cast throws if a marker does not implement
        // ITextMarker.
        return GetMarkers.Cast<ITextMarker>().Any(m => m.IsSelectable);
      }
    }

    /// <summary>
    /// The interface version passes null as the third argument of the base Create.
    /// </summary>
    object IBreakpointMarkerService.Create(int startOffset,
                                           int length)
    {
      return Create(startOffset,
                    length,
                    null);
    }

    public bool InUserDefinedModule
    {
      get
      {
        return _inUserDefinedModule;
      }
      private set
      {
        // PropertyChanged is raised only when the value actually changes.
        if (_inUserDefinedModule == value)
          return;

        _inUserDefinedModule = value;
        OnPropertyChanged("InUserDefinedModule");
      }
    }

    #endregion

    #region IEngineTraceManager Members

    /// <summary>
    ///   Method is called after the tracing has stopped.
    /// </summary>
    /// <param name="frame">Frame of currrent call</param>
    /// <param name="result">Result information for current call</param>
    /// <param name="payload">Exception typically</param>
    public void OnEngineTrace(TraceBackFrame frame,
                              string result,
                              object payload)
    {
      // Raises ScriptReadyToTerminateAtBreak only after a stop has been requested, passing null as
      // the event arguments.
      if (ScriptStopRequested)
        ScriptReadyToTerminateAtBreak?.Invoke(this, null);
    }

    public string BaseString { get; set; }

    public bool ScriptStopRequested
    {
      get
      {
        return _scriptStopRequested;
      }
      set
      {
        // The field is logged before assignment, so the message shows the previous value.
        logger.Debug($"ScriptStopRequested ={_scriptStopRequested}");
        _scriptStopRequested = value;
      }
    }

    /// <summary>
    ///   Pauses the execution of the script.
    /// </summary>
    /// <param name="frame"></param>
    /// <param name="result"></param>
    /// <param name="payload"></param>
    /// <param name="resetEvent"></param>
    /// <returns>Returns true if the script is paused, otherwise returns false</returns>
    public bool PauseScriptExecution(TraceBackFrame frame,
                                     string result,
                                     object payload,
                                     out ManualResetEvent resetEvent)
    {
      // The previous waiter is disposed and cleared before any early return, so a command issued
      // while no pause is pending finds TracebackWaiter null; the step and continue commands then
      // skip the signal.
      TracebackWaiter?.Dispose();
      TracebackWaiter = null;
      resetEvent = null;

      // Without a frame there is nothing to show, so the state falls back to Continue and the
      // script keeps running.
      _curFrame = frame;
      if (_curFrame == null)
      {
        DebuggerState = IBreakpointMarkerService.DebuggingState.Continue;
        return false;
      }

      // curCode and func hold the same code object.
      var curCode = frame.f_code;
      var func = frame.f_code;
      _curCode = curCode;

      _curResult = result;
      _curPayload = payload;

      // Set frame as scope variable for inspection.
      ExecutionService.Scope.SetVariable("__CurFrame__",
                                         _curFrame);

      var lineNumber = (int)_curFrame.f_lineno;
      // Markers above the current line get their resting colours back; the current line and those
      // below keep theirs.
      ResetColors(lineNumber);

      // "<module>" is the name of top-level script code. A function counts as user-defined only by
      // matching a name gathered by Initialize.
      InUserDefinedModule = _userDefinedFunctions.Any() && _curCode.co_name != "<module>"
                                                        && _userDefinedFunctions.Contains(_curCode.co_name);

      BreakpointMarker bpMarker = null;
      TextMarker marker = null;

      if (InUserDefinedModule)
      {
        // Both lookups require co_filename "<string>", meaning code compiled from a string, and a
        // marker on the current line. Inside a user function the code name must be a gathered
        // function name; otherwise it must be "<module>".
        bpMarker = GetMarkers.Where(m => m is BreakpointMarker)
                             .Cast<BreakpointMarker>()
                             .FirstOrDefault(m => m.LineNumber == lineNumber
                                                  && _userDefinedFunctions.Contains(_curCode.co_name)
                                                  && _curCode.co_filename == "<string>");

        marker = GetMarkers.Where(m => m is TextMarker)
                           .Cast<TextMarker>()
                           .FirstOrDefault(m => m.LineNumber == lineNumber
                                                && _userDefinedFunctions.Contains(_curCode.co_name)
                                                && _curCode.co_filename == "<string>");
      }
      else
      {
        bpMarker = GetMarkers.Where(m => m is BreakpointMarker)
                             .Cast<BreakpointMarker>()
                             .FirstOrDefault(m => m.LineNumber == lineNumber
                                                  && _curCode.co_name == "<module>"
                                                  && _curCode.co_filename == "<string>");

        marker = GetMarkers.Where(m => m is TextMarker)
                           .Cast<TextMarker>()
                           .FirstOrDefault(m => m.LineNumber == lineNumber
                                                && _curCode.co_name == "<module>"
                                                && _curCode.co_filename == "<string>");
      }

      // No breakpoint here, so DebuggerState alone decides whether to pause.
      if (bpMarker == null)
      {
        logger.Debug($"Traceback Execute System or non-set marker");
        Console.WriteLine("Line {0} Func {1} Result {2}", _curFrame.f_lineno, _curCode.co_name, result);

        // Didn't hit breakpoint. Figure out whether we do something here or not.
        ExecutionService.DebugBreakpointReached = false;

        // StepOver highlights the current line green. With an empty call stack it skips "return"
        // events and every function body, so calls run through without stopping.
        if (DebuggerState == IBreakpointMarkerService.DebuggingState.StepOver)
        {
          if (marker != null)
          {
            if (lineNumber < _lastLineExecuted)
              ResetColors(_lastLineExecuted + 1);
            else
              ResetColors(marker.LineNumber);

            EnsureLineVisible(lineNumber);
            SetColors(marker,
                      Colors.LightSeaGreen,
                      Colors.Black);
          }

          // Only module-level "line" events with an empty call stack update the last executed
          // line.
          if (_FunctionCallStack.Count == 0 && func.co_name == "<module>" && result == "line")
            _lastLineExecuted = lineNumber;

          if (result.Equals("return"))
            return false;

          if (_FunctionCallStack.Count == 0 && func.co_name != "<module>")
            return false;

          // The new waiter is handed out and also kept, so a later command can Set it.
          resetEvent = TracebackWaiter = new ManualResetEvent(false);
          return true;
        }

        // StepOut keeps running until the entered functions return. Say StepIn pushed "foo": lines
        // inside foo do not pause, foo's return pops to empty and clears InUserDefinedModule, and
        // the next module line pauses.
        if (DebuggerState == IBreakpointMarkerService.DebuggingState.StepOut)
        {
          if (InUserDefinedModule)
          {
            switch (result)
            {
              // Nested calls to user functions are pushed, so their returns do not end the step
              // out early.
              case "call":
                if (_userDefinedFunctions.Contains(func.co_name))
                  _FunctionCallStack.Push(func.co_name);
                break;

              case "return":
                if (_FunctionCallStack.Count > 0)
                {
                  _FunctionCallStack.Pop();
                  if (_FunctionCallStack.Count == 0)
                    InUserDefinedModule = false;
                }
                return false;
            }

            _lastLineExecuted = lineNumber;

            // Back at the starting level the line is shown and the state switches to StepOver for
            // the following events.
            if (_FunctionCallStack.Count == 0)
            {
              EnsureLineVisible(lineNumber);
              SetColors(marker,
                        Colors.LightSeaGreen,
                        Colors.Black);

              DebuggerState =
                IBreakpointMarkerService.DebuggingState.StepOver;
            }

            if (_FunctionCallStack.Count > 0)
              return false;
          }

          // Code that is neither top-level nor a user function, such as library calls, never
          // pauses here.
          if (func.co_name != "<module>" && !InUserDefinedModule)
            return false;

          EnsureLineVisible(lineNumber);
          SetColors(marker,
                    Colors.LightSeaGreen,
                    Colors.Black);

          resetEvent = TracebackWaiter = new ManualResetEvent(false);
          return true;
        }

        // StepIn highlights the line dark blue and follows calls into user functions, keeping the
        // call stack in step through UpdateCallbackStack.
        if (DebuggerState == IBreakpointMarkerService.DebuggingState.StepIn)
        {
          if (marker != null)
          {
            EnsureLineVisible(marker.LineNumber);
            ResetColors(marker.LineNumber);
            SetColors(marker,
                      Colors.DarkBlue,
                      Colors.White);
          }

          if (_userDefinedFunctions.Contains(func.co_name))
            UpdateCallbackStack(result,
                                func.co_name);
          else if (_FunctionCallStack.Count == 0 && func.co_name != "<module>")
            return false;

          // "return" events never pause when stepping in.
          if (result == "return")
            return false;

          _lastLineExecuted = lineNumber;
          resetEvent = TracebackWaiter = new ManualResetEvent(false);
          return true;
        }

        // Continue clears highlights above the line and never pauses without a breakpoint.
        if (DebuggerState == IBreakpointMarkerService.DebuggingState.Continue)
        {
          ResetColors(lineNumber);
          return false;
        }
      }
      else
      {
        // A breakpoint already hit in this run is passed over, so one inside a loop stops only on
        // the first pass.
        if (_processedBreakpoints.Contains(bpMarker))
        {
          ResetColors(lineNumber);
          return false;
        }

        ExecutionService.DebugBreakpointReached = true;

        // Breakpoint cannot be reached another time!
        _processedBreakpoints.Add(bpMarker);

        EnsureLineVisible(bpMarker.LineNumber);
        // Yellow marks the breakpoint line where execution is held, and the state becomes Break.
        TracebackLine(bpMarker);

        DebuggerState = IBreakpointMarkerService.DebuggingState.Break;
        resetEvent = TracebackWaiter = new ManualResetEvent(false);
        return true;
      }

      // Any other state, such as Break reached on a line without a breakpoint, falls back to
      // Continue, and the script runs on.
      DebuggerState = IBreakpointMarkerService.DebuggingState.Continue;
      return false;
    }

    /// <summary>
    /// Push on "call" and pop on "return" while the stack is not empty. "line" and any other event
    /// leave the stack as it is.
    /// </summary>
    private void UpdateCallbackStack(string result,
                                     string funcName)
    {
      switch (result)
      {
        case "call":
          _FunctionCallStack.Push(funcName);
          break;
        case "return":
        {
          if (_FunctionCallStack.Count > 0)
            _FunctionCallStack.Pop();
          break;
        }
      }
    }

    private void EnsureLineVisible(int lineNumber)
    {
      if (lineNumber == 0)
        return;

      // Posted to the dispatcher because this runs on the trace thread and the editor belongs to
      // the UI thread.
      IoC.Current.Container.GetInstance<IDispatcher>()
         .BeginInvoke(() =>
                      {
                        var textEditor = (TextEditor)Editor;

                        // A null visual line means the line is not rendered right now, so the
                        // editor scrolls only when the line is off screen.
                        if (textEditor.TextArea.TextView.GetVisualLine(lineNumber) == null)
                        {
                          logger.Debug("Breakpoint not presently visible... scrolling into view!");
                          var vertOffset = textEditor.TextArea.TextView.GetVisualTopByDocumentLine(lineNumber);
                          textEditor.ScrollToVerticalOffset(vertOffset);

                          // The caret is put at the start of the following line; on the last line
                          // of the document it stays on that line.
                          var textPos = textEditor.Document.GetOffset(Math.Min(lineNumber + 1, textEditor.Document.LineCount), 0);
                          textEditor.TextArea.Caret.Offset = textPos;
                        }
                      });
    }

    /// <summary>
    /// Applies to every marker strictly above currentLineNumber. Breakpoints return to dark red on
    /// white; others get Transparent, which SetColors turns into no colour.
    /// </summary>
    private void ResetColors(int currentLineNumber)
    {
      foreach (var marker in GetMarkers.Cast<ITextMarker>()
                                       .Where(m => m.LineNumber < currentLineNumber)
                                       .Cast<TextMarker>())
      {
        if (marker is BreakpointMarker)
          SetColors(marker,
                    Colors.DarkRed,
                    Colors.White);
        else
          SetColors(marker,
                    Colors.Transparent,
                    Colors.Transparent);
      }
    }

    private void SetColors(TextMarker marker,
                           Color background,
                           Color foreground)
    {
      // Callers pass the line's marker even when no marker was found, so a null marker is ignored.
      if (marker == null)
        return;

      // Transparent stands for "no colour", stored as null, rather than a painted transparent
      // fill.
      if (background != Colors.Transparent)
        marker.BackgroundColor = background;
      else
        marker.BackgroundColor = null;

      if (foreground != Colors.Transparent)
        marker.ForegroundColor = foreground;
      else
        marker.ForegroundColor = null;

      // The marker is redrawn at once so the new colours appear during the pause.
      Redraw(marker);
    }

    private void TracebackLine(TextMarker marker)
    {
      // Uses _curFrame and _curCode, so it must be called only after PauseScriptExecution has set
      // them.
      Console.WriteLine("Line {0} Func {1}", _curFrame.f_lineno, _curCode.co_name);
      SetColors(marker,
                Colors.Yellow,
                Colors.Black);
    }

    #endregion

    #region Commands

    /// <summary>
    /// Each read of a command property builds a new DelegateCommand. The state is set before the
    /// waiter is signalled, so the released thread reads the new state; with no pause pending, only
    /// the state changes, and it takes effect on the next trace event.
    /// </summary>
    public ICommand OnStepIn => new DelegateCommand(() =>
                                                          {
                                                            logger.Debug("OnStepIn");
                                                            DebuggerState = IBreakpointMarkerService.DebuggingState.StepIn;
                                                            TracebackWaiter?.Set();
                                                          });

    public ICommand OnStepOut => new DelegateCommand(() =>
                                                           {
                                                             logger.Debug("OnStepOut");
                                                             DebuggerState = IBreakpointMarkerService.DebuggingState.StepOut;
                                                             TracebackWaiter?.Set();
                                                           });

    public ICommand OnStepOver => new DelegateCommand(() =>
                                                            {
                                                              logger.Debug("OnStepOver");
                                                              DebuggerState = IBreakpointMarkerService.DebuggingState.StepOver;
                                                              TracebackWaiter?.Set();
                                                            });

    public ICommand OnContinue => new DelegateCommand(() =>
                                                            {
                                                              logger.Debug("OnContinue");
                                                              DebuggerState = IBreakpointMarkerService.DebuggingState.Continue;
                                                              TracebackWaiter?.Set();
                                                            });

    #endregion
  }
}
