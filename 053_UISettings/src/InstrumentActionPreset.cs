/*
 * Holds a named, serializable snapshot of an instrument action that is compared by value. The
 * BlurSerializer constructor reads the name and then the action, in the order Serialize writes
 * them. IsDefault is set only through the public constructor and is never written, so every
 * deserialized preset has IsDefault false.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.Interfaces.Data;

namespace UI.Settings
{
    [Blur("InstrumentActionPreset", 0)]
    [DebuggerDisplay("{Name}, action: {_action}")]
    public class InstrumentActionPreset : IInstrumentActionPreset, IBlurSerializable
    {
        private InstrumentAction _action;
        private string _name;

        public void Serialize(BlurSerializer s)
        {
            s.Write(_name);
            s.Write(_action);
        }

        protected InstrumentActionPreset(BlurSerializer s)
        {
            _name = s.ReadString();
            _action = (InstrumentAction)s.ReadObject();
        }

        public InstrumentAction InstrumentAction { get { return _action; } set { _action = value;} }
        public string Name { get { return _name; } set { _name = value; } }
        public bool IsDefault { get; }

        public InstrumentActionPreset(InstrumentAction action, string presetName, bool isDefault = false)
        {
            _action = action;
            Name = presetName;
            IsDefault = isDefault;
        }

        /// <summary>
        /// Value equality over name, action and IsDefault. A default preset and a saved preset with
        /// the same name and action therefore do not match in Contains or Remove.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherPreset = obj as InstrumentActionPreset;

            if (otherPreset == null)
            {
                return false;
            }
            if (otherPreset.Name != Name)
            {
                return false;
            }
            if (otherPreset.InstrumentAction != InstrumentAction)
            {
                return false;
            }
            if (otherPreset.IsDefault != IsDefault)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode() ^ InstrumentAction.actionType.GetHashCode();
        }
    }
}
