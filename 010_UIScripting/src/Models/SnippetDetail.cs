/*
 * Turns recorded commands into script text and keeps that text joined into one string.
 * SnippetDetail interprets a single command, either from its Command or from a script key and
 * values, through an ILanguageInterpreter. It caches the result so each snippet is interpreted at
 * most once. SnippetDetails is a locked list of snippets. Every add or remove also updates the
 * joined string and each snippet's ScriptIndex and ScriptLength, then raises change notifications.
 * Removing or clearing snippets also updates the shared interpreter's count or state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Runtime.CompilerServices;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Logging;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Scripting.Annotations;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Interpreters;

namespace UI.Scripting.Models
{

  [Export(typeof(ISnippetDetail))]
  [Export(typeof(SnippetDetail))]  
  public class SnippetDetail : ISnippetDetail
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SnippetDetail");

    /// <summary>
    /// Cached interpretation; null means not yet interpreted, and an empty string means a failed or
    /// null-command interpretation.
    /// </summary>
    private string _interpretation;

    public SnippetDetail() { }    

    public SnippetDetail(ILanguageInterpreter interpreter, string language = "Python")
    {
      _language = language;
      _languageInterpreter = interpreter;
    }

    private ILanguageInterpreter _languageInterpreter;

    private readonly string _language;
    /// <summary>
    /// Gets/Sets index to start of position in a string of passed Script (one that generated script produced)
    /// </summary>
    public int ScriptIndex { get; set; }

    /// <summary>
    /// Gets/Sets length of the script (the one that generated the passed script)
    /// </summary>
    public int ScriptLength { get; set; }

    /// <summary>
    /// Gets/Sets the command that this snippet interprets
    /// </summary>
    public ILoggableCommand Command { get; set; }                              

    /// <summary>
    /// Override to interpret command to facilitate logging
    /// </summary>
    public override string ToString()
    {
      if (Command?.Command != null)
      {
        // Interpretation runs only while the cache is null; on failure it is logged and the cache
        // becomes "" so later calls return "" without trying again.
        if(_interpretation == null && !_languageInterpreter.InterpretForLog(Command.Command, out _interpretation))
        {
          logger.Error($"Unable to interpret command {Command.Command.GetType()} for {_language}");
          if (_interpretation == null)
          {
            _interpretation = "";
          }
        }

        // A result equal to the null-command marker is stored as empty, so that command adds no
        // script text.
        if (_interpretation == Strings.NULL_COMMAND)
        {
          _interpretation = string.Empty;
        }
      }
      else if (string.IsNullOrEmpty(_interpretation))
      {
        // Without a Command, a value set earlier by SetInterpretation is returned; if none was
        // set, an error is logged and "" is cached.
        logger.Error($"Unable to interpret command {Command?.Command?.GetType()} for {_language}");
        if (_interpretation == null)
        {
          _interpretation = "";
        }
      }
      return _interpretation;
    }

    public ISnippetDetail Create()
    {
      // Replaces this instance's interpreter as well, so this instance and the new snippet share
      // one PythonInterpreter, and the new snippet uses the default "Python" language.
      _languageInterpreter = new PythonInterpreter();
      return new SnippetDetail(_languageInterpreter);
    }

    public void SetInterpretation(IFacade facade, string scriptKey, Dictionary<string, object> scriptValues)
    {
      if (!string.IsNullOrEmpty(scriptKey))
      {
        // Values are converted in place before interpreting: a list whose first element is an
        // NVector3 is swapped for its script-type list. Replacing an existing key does not change
        // Count, so the index loop stays valid.
        for (int i = 0; i < scriptValues.Count; i++)
        {
          var pk = scriptValues.Keys.ElementAt(i);
          var v = scriptValues.Values.ElementAt(i);
          if (_languageInterpreter.IsGenericList(v.GetType()) && v is IList)
          {
            if (((IList)v).Count > 0 && ((IList)v)[0]?.GetType() == typeof(NVector3))
            {
              List<IN_NVector> formatted = ScriptableObject.ConvertFromInspireTypeListToScriptTypeList(v);
              scriptValues[pk] = formatted;
            }
          }
        }
        // Runs only if nothing is cached, so a second call on the same snippet does nothing once
        // an interpretation exists.
        if (_interpretation == null && !_languageInterpreter.InterpretForLog(facade, scriptKey, scriptValues, out _interpretation))
        {
          logger.Error($"Unable to interpret command {Command?.Command?.GetType()} for {_language}");
          if (_interpretation == null)
          {
            _interpretation = "";
          }
        }
      }
    }
  }


  /// <summary>
  /// Keeps _snippetString in step with the list. Example: adding "a=1" then "b=22" gives indexes 0
  /// and 3, lengths 3 and 4, and the string "a=1b=22".
  /// </summary>
  public class SnippetDetails : GarsaliaThreadSafeList<SnippetDetail>, INotifyPropertyChanged, ISnippetDetails 
  {
    public new void Add(SnippetDetail detail)
    {
      lock (this)
      {
        base.Add(detail);

        var thisString = detail.ToString();
        detail.ScriptLength = (thisString).Length;
        // The index is the string length before appending, so each snippet records where its own
        // text starts.
        detail.ScriptIndex = _snippetString.Length;
        _snippetString += thisString;

        OnPropertyChanged(nameof(SnippetsString));
        OnPropertyChanged(nameof(Count));
      }
    }

    public void AddRange(IEnumerable<SnippetDetail> details)
    {
      lock (this)
      {
        var theseDetails = details as IList<SnippetDetail> ?? details.ToList();

        base.AddRange(theseDetails);

        foreach (var detail in theseDetails)
        {
          // Unlike Add, each snippet here is followed by "\n", and the newline counts in its
          // ScriptLength.
          var thisString = detail.ToString() + "\n";

          detail.ScriptLength = thisString.Length;
          detail.ScriptIndex = _snippetString.Length;
          _snippetString += thisString;
        }

        OnPropertyChanged(nameof(SnippetsString));
        OnPropertyChanged(nameof(Count));
      }
    }

    public new bool Remove(SnippetDetail detail)
    {
      lock (this)
      {
        if (!base.Remove(detail))
        {
          return false;
        }

        // If the recorded span runs past the string's end, the string is rebuilt from the
        // remaining snippets with no separators, and every index and length is recalculated.
        if (detail.ScriptIndex + detail.ScriptLength > _snippetString.Length)
        {
          _snippetString = "";
          foreach (var thisDetail in this)
          {
            var thisString = thisDetail.ToString();
            thisDetail.ScriptLength = (thisString).Length;
            thisDetail.ScriptIndex = _snippetString.Length;

            _snippetString += thisString;
          }
        }
        else
        {
          // Otherwise only the span is cut. Example: removing (0,3) from "a=1b=22" leaves "b=22",
          // and the later snippet's index moves from 3 to 0.
          _snippetString = _snippetString.Remove(detail.ScriptIndex, detail.ScriptLength);
          foreach (var thisDetail in this)
          {
            if (thisDetail.ScriptIndex > detail.ScriptIndex)
            {
              thisDetail.ScriptIndex -= detail.ScriptLength;
            }
          }
        }

        OnPropertyChanged(nameof(SnippetsString));
        OnPropertyChanged(nameof(Count));

        // Each successful removal decrements the interpreter's count once; RemoveAll calls this
        // once per removed snippet.
        _languageInterpreter.DecrementCount();

        return true;
      }
    }

    public new int RemoveAll(Predicate<SnippetDetail> detail)
    {
      lock (this)
      {
        var removeThese = this.Where(d => detail(d));
        // Notifications are held back while removing so that listeners get one SnippetsString and
        // Count change at the end, not one per removal.
        _repressPropChanged = true;
        var count = 0;
        foreach (var remove in removeThese)
        {
          Remove(remove);
          count++;
        }
        _repressPropChanged = false;
        OnPropertyChanged(nameof(SnippetsString));
        OnPropertyChanged(nameof(Count));
        return count;
      }
    }

    public new void Clear()
    {
      base.Clear();
      _snippetString = "";
      // The interpreter is reset along with the list and string.
      _languageInterpreter.Reset();
      OnPropertyChanged(nameof(SnippetsString));
      OnPropertyChanged(nameof(Count));
    }
    /// <summary>
    /// Override ToString
    /// </summary>
    public override string ToString()
    {
      return _snippetString;
    }

    /// <summary>
    /// INotifyPropertyChanged Support
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = (a, b) => { };


    [NotifyPropertyChangedInvocator]
    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      if (!_repressPropChanged)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    private bool _repressPropChanged;

    public SnippetDetails(ILanguageInterpreter interpreter)
    {
      _languageInterpreter = interpreter;
    }

    private readonly ILanguageInterpreter _languageInterpreter;

    /// <summary>
    /// Gets the current string of script
    /// </summary>
    public string SnippetsString
    {
      get
      {
        return ToString();
      }
    }

    /// <summary>
    /// String of the collection of snippets
    /// </summary>
    private string _snippetString = "";
  }
}
