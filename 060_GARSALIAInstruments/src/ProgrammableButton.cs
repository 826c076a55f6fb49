/*
 * Describes a programmable button by number, hit type, manufacturer name, function code and an
 * optional Guid. It serializes at schema 1, which added the Guid as the last field. Equality
 * compares number, hit type, Guid and function but not the manufacturer name. The hash uses only
 * number and hit type, so equal buttons always hash alike.
 */
using System;
using System.Diagnostics;
using GARSALIA.Instruments;
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    [DebuggerDisplay("buttonNum:{ButtonNum} - hitType:{HitType} | name:{ManufacturerName}  | function:{Function}")]
    [BlurAttribute("ProgrammableButton", 1)]
    public class ProgrammableButton : IBlurSerializable
    {
       /// <summary>
       /// -1 when the constructor is called without a function.
       /// </summary>
       private int _function;
        private string _manufacturerName;
        private readonly eButtonHitType _hitType;
        private readonly int _buttonNum;
        private Guid? _playToyGuid;

        public eButtonHitType HitType => _hitType;

        public string ManufacturerName => _manufacturerName;
        public int ButtonNum => _buttonNum;
        public int Function
        {
            get => _function;
            set => _function = value;
        }

        public Guid? PlayToyGuid
        {
            get => _playToyGuid;
            set => _playToyGuid = value;
        }

        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(_function);
            s.Write(_manufacturerName);
            s.Write(_hitType);
            s.Write(_buttonNum);
            s.Write(_playToyGuid);
        }

        /// <summary>
        /// Schema 0 data ends after the button number, so the Guid is read only when the saved
        /// schema is 1 or higher and stays null otherwise. Keeping the Guid last leaves the first
        /// four reads the same for both versions.
        /// </summary>
        protected ProgrammableButton(GARSALIA.Core.BlurSerializer s)
        {
            _function = s.ReadInt();
            _manufacturerName = s.ReadString();
            _hitType = s.Read<eButtonHitType>();
            _buttonNum = s.ReadInt();
            var schemaVersion = s.GetSavedSchema<ProgrammableButton>(this);
            if (schemaVersion >= 1)
            {
                _playToyGuid = s.ReadNullable<Guid>();
            }
        }

        public ProgrammableButton(int buttonNum, string manufacturerName, eButtonHitType hitType, int function = -1)
        {
            _buttonNum = buttonNum;
            _hitType = hitType;
            _manufacturerName = manufacturerName;
            _function = function;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="programmableButton"></param>
        public ProgrammableButton(ProgrammableButton programmableButton)
        {
            _buttonNum = programmableButton._buttonNum;
            _hitType = programmableButton._hitType;
            _manufacturerName = programmableButton._manufacturerName;
            _function = programmableButton._function;
            _playToyGuid = programmableButton._playToyGuid;
        }

        /// <summary>
        /// The object casts call the base reference comparison, so this operator does not recurse
        /// into itself. The reference check already covers two nulls.
        /// </summary>
        public static bool operator ==(ProgrammableButton a, ProgrammableButton b)
        {
            if (ReferenceEquals(a, b)) // if both are null, or both are same instance, return true.
                return true;

            if (((object)a == null) || ((object)b == null)) // if one is null, but not both, return false
                return false;

            return DoValuesMatch(a, b);
        }

        public static bool operator !=(ProgrammableButton a, ProgrammableButton b)
        {
            return !(a == b);
        }

        /// <summary>
        /// An argument that is null or not a ProgrammableButton becomes null through the as cast
        /// and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var b = obj as ProgrammableButton;

            if (ReferenceEquals(b, null)) // if one is null, but not both, return false
                return false;

            return DoValuesMatch(this, b);
        }

        /// <summary>
        /// Do the actual equal check
        /// </summary>
        /// <param name="current">Current (master)</param>
        /// <param name="compareItem">The item to check</param>
        /// <returns></returns>
        public static bool DoValuesMatch(ProgrammableButton current, ProgrammableButton compareItem)
        {
            return current._buttonNum == compareItem._buttonNum && 
                   current.HitType == compareItem.HitType && 
                   current._playToyGuid == compareItem._playToyGuid &&
                   current._function == compareItem._function;
        }

        /// <summary>
        /// Just check names and hit type
        /// </summary>
        /// <param name="compareItem"></param>
        /// <returns></returns>
        public bool DoesNameAndHitTypeMatch(ProgrammableButton compareItem)
        {
            return _buttonNum == compareItem._buttonNum && HitType == compareItem.HitType;
        }

        /// <summary>
        /// Built from the number and hit type only, for example button 3 hashes the text "3☺"
        /// followed by the hit type name. Buttons equal under DoValuesMatch always share these, so
        /// the hash agrees with Equals; buttons differing only in function or Guid collide.
        /// </summary>
        public override int GetHashCode()
        {
            return $"{_buttonNum}☺{HitType}".GetHashCode();
        }
    }
}
