/*
 * Defines the named action-parameter base, integer parameters with and without limits, and a
 * serializable collection of instrument actions. InstrumentActionParameter holds name, display
 * name, id, read-only and visibility flags, and each subclass extends its Serialize, SetEqualTo,
 * Equals and TraceOut by calling the base first and then handling its own fields. Serialization
 * writes fields in a fixed order, and each protected BlurSerializer constructor reads them back in
 * that same order, base first. ActionProfiles keeps a list of InstrumentAction and looks actions
 * up by name or by type, treating no match as an AcType.Null action and more than one match as an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments
{
    // *****************************************************************************

    [DebuggerDisplay("{_name}"), BlurAttribute("InstrumentActionParameter", 0)]
    public class InstrumentActionParameter : IActionParameter
    {
        /// <summary>
        /// Every class in this file asks for a logger under the same name, so their TraceOut output
        /// lands in one log category.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

        /// <summary>
        /// Matches parameters by exact runtime type and name only, ignoring id, flags and value; it
        /// is shared and holds no state.
        /// </summary>
        public static IEqualityComparer<IActionParameter> NameComparer { get; } = new NameEqualityComparer();


        // ********* INSTANCE VARIABLES ***************
        protected bool _isReadOnly = false;
        /// <summary>
        /// These initializers give the defaults that any constructor which does not set a field
        /// keeps.
        /// </summary>
        protected string _name = "Not Set";
        protected string _displayName = "Not Set";
        protected int _id = -1;
        protected bool _showMe = true;

        // ********* CONSTRUCTORS AND DESTRUCTOR ***************
        public InstrumentActionParameter()
        {
            _name = "Not Set";
            _displayName = _name;
            _id = -1;
            _isReadOnly = false;
            _showMe = true;
        }

        /// <summary>
        /// Copies fields directly rather than through virtual SetEqualTo, so a null displayName
        /// stays null here, whereas SetEqualTo would fall back to the name.
        /// </summary>
        protected InstrumentActionParameter(IActionParameter p)
        {
            _name = p.name;
            _displayName = p.displayName;
            _id = p.id;
            _isReadOnly = p.isReadOnly;
            _showMe = p.showMe;
        }

        // ********* PUBLIC CONSTRUCTORS ***************
        public InstrumentActionParameter(string name)
        {
            // Only name and display name are set; id stays -1, read-only false and showMe true
            // from the field initializers.
            _name = name;
            _displayName = _name;
        }

        public InstrumentActionParameter(InstrumentActionParameter source)
        {
            // SetEqualTo is virtual, so when a subclass is being copied this dispatches to the
            // subclass override before the subclass constructor body runs. Copying an
            // ActionParamIntWithRange reaches its SetEqualTo three times (here, in
            // ActionParamInt's constructor and in its own), and each pass copies name, value, min
            // and max.
            SetEqualTo(source);
        }

        // ********** LEGACY CONVERSION ********************
        public void SetFromLegacy(IActionParameter l)
        {
            // Same as SetEqualTo and dispatched virtually, so a subclass copies its own fields as
            // well.
            SetEqualTo(l);
        }

        // ******** OPERATORS ***************
        public virtual void SetEqualTo(IActionParameter input)
        {
            _name = input.name;
            // A null display name falls back to the name just copied; for input named "Speed" with
            // no display name, both become "Speed".
            _displayName = input.displayName ?? _name;
            _id = input.id;
            _isReadOnly = input.isReadOnly;
            _showMe = input.showMe;
        }

        /// <summary>
        /// Two parameters are equal on name, id, read-only and showMe; displayName is not compared.
        /// Any subclass instance passes the cast, and subclasses tighten the test in their own
        /// overrides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            InstrumentActionParameter p = obj as InstrumentActionParameter;

            if (p == null)
            {
                return false;
            }

            return (_name == p._name &&
                    _id == p._id &&
                    _isReadOnly == p._isReadOnly &&
                    _showMe == p._showMe);
        }

        public override int GetHashCode()
        {
            // Hashes only name and id, both of which Equals compares, so equal objects always hash
            // alike.
            return (_name.GetHashCode() ^ _id.GetHashCode());
        }

        public void SetID(int id)
        {
            // Outside SetEqualTo and deserialization, this is the only way to change id, since the
            // id property is get-only.
            _id = id;
        }

        // *****************************************************************************
        public virtual void TraceOut()
        {
            logger.Debug("Name: " + _name);
            logger.Debug("id: " + _id);
            logger.Debug("isReadOnly = " + _isReadOnly);
            logger.Debug("showMe = " + _showMe);
        }

        // ******** SERIALIZATION ***************
        public virtual void Serialize(BlurSerializer s)
        {
            // The write order here must match the reading constructor below; subclasses append
            // their fields after these.
            s.Write(_name);
            s.Write(_id);
            s.Write(_isReadOnly);
            s.Write(_showMe);
            s.Write(_displayName);
        }

        protected InstrumentActionParameter(BlurSerializer s)
        {
            // Reads in the order Serialize writes: name, id, read-only, showMe, display name.
            _name = s.ReadString();
            _id = s.ReadInt();
            _isReadOnly = s.ReadBool();
            _showMe = s.ReadBool();
            _displayName = s.ReadString();
        }

        // *****************************************************************************
        // *****************************************************************************
        // *****************************************************************************
        // *****************************************************************************
        //
        // IActionParameter
        //
        // 
        public string name
        {
            get { return _name; }
            // None of the setters here raise PropertyChanged; only ActionParamInt.value does.
            set { _name = value; }
        }

        public string displayName
        {
            get { return _displayName; }
        }

        public int id
        {
            get { return _id; }
        }

        public bool isReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        public bool showMe
        {
            get { return _showMe; }
            set { _showMe = value; }
        }

        // ****************************************************************************
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        // *****************************************************************************

        private sealed class NameEqualityComparer : IEqualityComparer<IActionParameter>
        {
            public bool Equals(IActionParameter x, IActionParameter y)
            {
                // Same reference, including both null, counts as equal; exactly one null does not.
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (ReferenceEquals(x, null))
                {
                    return false;
                }

                if (ReferenceEquals(y, null))
                {
                    return false;
                }

                // The runtime types must match exactly, so an ActionParamInt and an
                // ActionParamIntWithRange with the same name are not equal.
                if (x.GetType() != y.GetType())
                {
                    return false;
                }

                return x.name == y.name;
            }

            public int GetHashCode(IActionParameter obj)
            {
                // A null name hashes to 0; equal names give equal hashes, which is what Equals
                // needs.
                var result = 0;
                if (obj.name != null)
                {
                    result += obj.name.GetHashCode();
                }
                return result;
            }
        }
        //
        // *****************************************************************************

        protected enum UnitType
        {
            unitless,
            length,
            length_meter,
            time_sec,
            time_milliSec,
            frequency,
            angle,
            angle_milliRad,
            angle_arcsecond,
            percent
        };
    };

    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    #region Int Params
    [DebuggerDisplay("{_name}, {value}"), BlurAttribute("ActionParamInit", 0)]
    public class ActionParamInt : InstrumentActionParameter, IActionParamInt
    {
        /// <summary>
        /// Writes to the same log category as the base class.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

        // *****************************************************************************
        private int _value;
        /// <summary>
        /// Set from the initial value at construction and kept through later value changes.
        /// </summary>
        public int _defaultValue;

        // *****************************************************************************
        // ****************** Begin IActionParameter Implementation *********************
        // *****************************************************************************

        public override void Serialize(BlurSerializer s)
        {
            // The value and default go after all base fields, matching the reading constructor
            // below.
            base.Serialize(s);
            s.Write(_value);
            s.Write(_defaultValue);
        }

        protected ActionParamInt(BlurSerializer s) : base(s)
        {
            // The base constructor has already read the base fields, so the stream now sits at
            // this class's value and default.
            _value = s.ReadInt();
            _defaultValue = s.ReadInt();
        }

        public ActionParamInt(string n, int v) : base(n)
        {
            _value = v;
            // The default is the starting value: ActionParamInt("x", 5) has value 5 and default 5,
            // and a later SetValue(7) leaves the default at 5.
            _defaultValue = _value;
        }

        public ActionParamInt(ActionParamInt source) : base(source)
        {
            // SetEqualTo does not copy the default, so it is taken here explicitly before the
            // value copy.
            _defaultValue = source._defaultValue;
            SetEqualTo(source);
        }

        public override void SetEqualTo(IActionParameter input)
        {
            // Input that is not an ActionParamInt leaves every field unchanged, base fields
            // included. When it is one, only name, flags and value are copied and the default is
            // kept.
            ActionParamInt p = input as ActionParamInt;
            if (p != null)
            {
                base.SetEqualTo(input);
                _value = p._value;
            }

        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            // The base check already passed, so this adds only the value comparison; any
            // non-ActionParamInt fails here.
            ActionParamInt p = obj as ActionParamInt;

            if (p == null)
            {
                return false;
            }

            return (_value == p._value);
        }

        public override int GetHashCode()
        {
            // Value is left out of the hash so it cannot change while an object sits in a hashed
            // collection; equal objects still share name and id.
            return base.GetHashCode();
        }

        /// <summary>
        /// Always succeeds and, unlike the value setter, raises no PropertyChanged.
        /// </summary>
        public bool SetValue(int newValue)
        {
            _value = newValue;
            return true;
        }

        // *****************************************************************************
        // ****************** End IActionParameter Implementation ***********************
        // *****************************************************************************

        public override void TraceOut()
        {
            base.TraceOut();
            logger.Debug("Value: " + _value);
        }

        // ********************* PROPERTIES **********************
        public int value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Passes the literal property name "value" to listeners.
                OnPropertyChanged(nameof(value));
            }
        }

        public int defaultValue
        {
            get { return _defaultValue; }
        }
    };

    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    // *****************************************************************************
    //
    // ActionParamInt w / Range
    //
    // *****************************************************************************
    [BlurAttribute("ActionParamIntWithRange", 0)]
    public class ActionParamIntWithRange : ActionParamInt, IActionParamIntWithRange
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

        /// <summary>
        /// Public bounds with no check against value in this class; both default to 0 when not
        /// given.
        /// </summary>
        public int min;
        public int max;

        // ****************** Begin IActionParameter Implementation ********************

        public override void Serialize(BlurSerializer s)
        {
            // The bounds go after the base and ActionParamInt fields, matching the reading
            // constructor.
            base.Serialize(s);
            s.Write(min);
            s.Write(max);
        }

        protected ActionParamIntWithRange(BlurSerializer s) : base(s)
        {
            min = s.ReadInt();
            max = s.ReadInt();
        }

        /// <summary>
        /// The parameters hide the inherited _name and _value fields inside this constructor, so
        /// base(_name, _value) receives the arguments.
        /// </summary>
        public ActionParamIntWithRange(string _name, int _value, int _min = 0, int _max = 0) : base(_name, _value)
        {
            min = _min;
            max = _max;
        }

        public ActionParamIntWithRange(ActionParamIntWithRange source) : base(source)
        {
            SetEqualTo(source);
        }

        public override void SetEqualTo(IActionParameter input)
        {
            // Acts only on another ActionParamIntWithRange; a plain ActionParamInt input changes
            // nothing, not even name or value.
            ActionParamIntWithRange p = input as ActionParamIntWithRange;
            if (p != null)
            {
                base.SetEqualTo(input);
                min = p.min;
                max = p.max;
            }
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            ActionParamIntWithRange p = obj as ActionParamIntWithRange;

            if (p == null)
            {
                return false;
            }

            // The value test repeats the one in ActionParamInt.Equals, and the bounds are the new
            // condition here.
            return (value == p.value && min == p.min && max == p.max);
        }

        public override int GetHashCode()
        {
            // Bounds are left out of the hash, which is still consistent with Equals.
            return base.GetHashCode();
        }
        // ****************** End IActionParameter Implementation ***********************

        public override void TraceOut()
        {
            base.TraceOut();

            logger.Debug("Value: " + value);
            logger.Debug("Min: " + min);
            logger.Debug("Max: " + max);
        }

        /// <summary>
        /// Read-only views of the public min and max fields.
        /// </summary>
        public int MinRange { get { return min; } }
        public int MaxRange { get { return max; } }
    };
    #endregion

    // *****************************************************************************
    #region ActionProfiles
    [BlurAttribute("ActionProfiles", 0)]
    public class ActionProfiles : IBlurSerializable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

        /// <summary>
        /// Public and mutable, so callers can add duplicates; lookups below report them only when
        /// asked.
        /// </summary>
        public List<InstrumentAction> acs = new List<InstrumentAction>();

        public void Serialize(BlurSerializer s)
        {
            // Writes the whole list as objects; the reading constructor replaces acs with the list
            // read back.
            s.WriteObjects(acs);
        }

        protected ActionProfiles(BlurSerializer s)
        {
            acs = s.ReadObjectList<InstrumentAction>();
        }

        public ActionProfiles() { }

        public InstrumentAction GetActionByName(string acName)
        {
            // With no match this returns a fresh AcType.Null action rather than null, and it
            // throws when two actions share the name.
            List<InstrumentAction> matchingAcs = acs.Where((a) => a.name == acName).ToList();

            if (!matchingAcs.Any())
            {
                return new InstrumentAction(AcType.Null);
            }

            if (matchingAcs.Count > 1)
            {
                throw new InvalidOperationException("Should not have multiple InstrumentActions with the same name..");
            }

            return matchingAcs.First();
        }

        public InstrumentAction GetActionByType(AcType acType)
        {
            // The direct type match always wins; only when there is none does a request for
            // CreateScanArea or CreateScanLines return the single ScanAreaAndLine action.
            List<InstrumentAction> matchingAcs = acs.Where((a) => a.actionType == acType).ToList();

            // if it's a scan area or scan lines, fall back to the combined area-and-line profile
            if (!matchingAcs.Any() && (acType == AcType.CreateScanArea || acType == AcType.CreateScanLines))
            {
                matchingAcs = acs.Where((a) => a.actionType == AcType.ScanAreaAndLine).ToList();
            }

            if (!matchingAcs.Any())
            {
                // As with name lookup, no match gives a new AcType.Null action, so callers must
                // test its type rather than test for null.
                return new InstrumentAction(AcType.Null);
            }

            if (matchingAcs.Count > 1)
            {
                throw new InvalidOperationException("Should not have multiple InstrumentActions with the same name..");
            }

            return matchingAcs.First();
        }

        public bool HasActionByName(string acName)
        {
            // Stops at the first match and, unlike GetActionByName, never throws on duplicates.
            foreach (var a in acs)
            {
                if(a.name == acName)
                { return true; }
            }

            return false;
        }

        public static bool operator ==(ActionProfiles b1, ActionProfiles b2)
        {
            // Two nulls are the same reference and so compare equal here.
            if (ReferenceEquals(b1,b2))
            {
                return true;
            }

            // Casting to object makes this a reference test and avoids calling this operator
            // again.
            if (((object)b1 == null) || ((object)b2 == null))
            {
                return false;
            }

            return b1.Equals(b2);
        }

        public static bool operator !=(ActionProfiles b1, ActionProfiles b2)
        {
            return !(b1 == b2);
        }

        public override bool Equals(object obj)
        {
            ActionProfiles b2 = obj as ActionProfiles;

            if (b2 == null)
            {
                return false;
            }

            // Compares the actions element by element, in order, so separate lists holding equal
            // actions compare equal.
            return this.acs.SequenceEqual(b2.acs);
        }

        public override int GetHashCode()
        {
            // Count-based hash, consistent with the element-wise Equals.
            return(this.acs.Count.GetHashCode());
        }

        /// <summary>
        /// Logs a header line and then each action's own trace in list order.
        /// </summary>
        public void TraceOut()
        {
            logger.Debug("ActionProfiles:");
            foreach (var ac in acs)
            {
                ac.TraceOut();
            }
        }

        public bool ProfilesAreUniquelyNamed()
        {
            // Checks every ordered pair, so 3 actions make 6 comparisons; an empty or
            // single-element list is unique.
            for (int i = 0; i < acs.Count; i++)
            {
                var outerLoop = acs[i];
                for (int j = 0; j < acs.Count; j++)
                {
                    if (j != i)
                    {
                        var innerLoop = acs[j];
                        // Two entries clash when NameActionTypeComparer finds them equal, and one
                        // clash is enough to return false.
                        if (InstrumentAction.NameActionTypeComparer.Equals(outerLoop, innerLoop))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    };

    // *****************************************************************************
    #endregion
    // *****************************************************************************
}
