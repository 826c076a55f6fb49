/*
 * Keeps a named list of string modes, each with its own selected flag, and exposes selection by
 * mode text. SelectParam marks every mode whose value matches and clears all others, while the
 * readers return the first selected mode. SetEqualTo merges another list into this one by mode
 * text. The list and the default are written to and read from a Blur stream in the same order.
 */
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
namespace GARSALIA.Instruments;

[Blur("ActionParamStringList")]
[DebuggerDisplay("{_name}, selected:{Selected.value}")]
public class ActionParamStringList : InstrumentActionParameter, IActionParamStringList
{
    public readonly string defaultValue;

    /// <summary>
    /// A new list is returned, so callers cannot add or remove modes, but the mode objects
    /// themselves are shared.
    /// </summary>
    public IEnumerable<IActionParamString> Modes => new List<IActionParamString>(modes);

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteObjects(modes);
        s.Write(defaultValue);
    }

    private List<ActionParamString> modes = new List<ActionParamString> { };

    protected ActionParamStringList(BlurSerializer s) : base(s)
    {
        modes = s.ReadObjectList<ActionParamString>();
        defaultValue = s.ReadString();
    }

    public ActionParamStringList(string _name, string _defaultValue) : base(_name)
    {
        this.defaultValue = _defaultValue;
    }

    public ActionParamStringList(ActionParamStringList source):base(source)
    {
        defaultValue = source.defaultValue;

        
        SetEqualTo(source);
    }
    /// <summary>
    /// No duplicate check is made, and a mode added as selected does not clear any mode already
    /// selected.
    /// </summary>
    public void AddMode(string name, bool selected = false)
    {
        modes.Add(new ActionParamString(name, selected));
        OnPropertyChanged("Selected");
    }
    
    public IActionParamString GetSelected()
    {
        foreach(var x in modes)
        {
            if (x.selected)
                return x;
        }
        // With nothing selected, a placeholder named "Not Set" is returned; it is not added to the
        // list.
        return new ActionParamString("Not Set", false);
    }

    /// <summary>
    /// Matches by the argument's name, whereas the Selected setter matches by its value.
    /// </summary>
    public void SetSelected(IActionParamString selected)
    {
        SelectParam(selected.name);
    }

    public IActionParamString Selected
    {
        get => GetSelected();

        set
        {
            SelectParam(value.value);
            OnPropertyChanged("Selected");
        }
    }

    /// <summary>
    /// A miss still clears every mode and returns false: with A selected, SelectParam("C") leaves
    /// nothing selected. When several modes share the text, all of them are selected.
    /// </summary>
    public bool SelectParam(string _modeStrg)
    {
        bool success_ = false;
        foreach(var mode in modes)
        {
            if(mode.value == _modeStrg)
            {
                mode.selected = true;
                success_ = true;
            }
            else
            {
                mode.selected = false;
            }            
        }
        return success_;
    }

    public bool GetSelectedParam(ref ActionParamString selected)
    {
        foreach (var mode in modes)
        {
            if (mode.selected)
            {
                selected = mode;
                return true;
            }
        }
        // Sets null and returns false when no mode is selected.
        selected = null;
        return false;
    }

    public ActionParamString GetModeByName(string _name)
    {
        foreach (var mode in modes)
        {
            if (mode.value == _name)
            {
                return mode;
            }
        }
        return null;
    }

    public List<string> GetAllModes()
    {
        List<string> returnVal = new List<string> { };
        foreach (var mode in modes)
        {
            returnVal.Add(mode.value);
        }
        return returnVal;
    }

    public override bool Equals(object obj)
    {
        if (base.Equals(obj) == false)
            return false;

        ActionParamStringList item = obj as ActionParamStringList;
        if (item == null)
            return false;

        // Modes are compared element by element in order, so the same modes in a different order
        // are unequal.
        return defaultValue == item.defaultValue && modes.SequenceEqual(item.modes);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override void SetEqualTo(IActionParameter input)
    {
        ActionParamStringList item = input as ActionParamStringList;
        if (item == null)
            return;

        base.SetEqualTo(input);

        // Modes found by text take the source's selected flag, source modes missing here are
        // appended as copies, and modes only in this list stay as they are; the default is not
        // copied.
        foreach (ActionParamString itemModes in item.modes)
        {
            ActionParamString actionparam = GetModeByName(itemModes.value);
            if (actionparam != null)
            {
                actionparam.selected = itemModes.selected;
            }
            else
            {
                modes.Add(itemModes.MakeCopy());
            }
        }
    }

    public override void TraceOut()
    {
        base.TraceOut();

        foreach (var mode in modes)
        {
            mode.TraceOut();
        }
            
    }

}
