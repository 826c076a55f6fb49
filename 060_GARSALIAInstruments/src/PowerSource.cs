/*
 * PowerSource keeps a list of PowerObject entries and starts with the one given. Each PowerObject
 * records a name, power type, level and charging flag, changed through setters. Both classes
 * serialize their fields in the same order they read them back.
 */
using GARSALIA.Core;
using System.Collections.Generic;

namespace GARSALIA.Instruments
{
    [BlurAttribute("PowerSource", 0)] 
    public class PowerSource : IBlurSerializable
    {
        public List<PowerObject> PowerObjects = new List<PowerObject>();

        public PowerSource(PowerObject powerObject)
        {
            PowerObjects.Add(powerObject);
        }

        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.WriteObjects(PowerObjects);
        }

        /// <summary>
        /// The list built by the field initializer is replaced by the list read from the
        /// serializer.
        /// </summary>
        protected PowerSource(GARSALIA.Core.BlurSerializer s)
        {
            PowerObjects = s.ReadObjectList<PowerObject>();
        }
    }


    [BlurAttribute("PowerObject", 0)]
    public class PowerObject : IBlurSerializable
    {
        public string Name { get; private set; }
        public PowerType PowerType { get; private set; }
        /// <summary>
        /// The initializer value is overwritten by both constructors; the public one defaults to
        /// MaxPower, which is also 100.
        /// </summary>
        public double PowerLevel { get; private set; } = 100;

        public bool IsCharging { get; private set; }

        private const int MaxPower = 100;
        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(Name);
            s.Write(PowerType);
            s.Write(PowerLevel);
            s.Write(IsCharging);
        }

        protected PowerObject(GARSALIA.Core.BlurSerializer s)
        {
            Name = s.ReadString();
            PowerType = s.Read<PowerType>();
            PowerLevel = s.ReadDouble();
            IsCharging = s.ReadBool();
        }

        public PowerObject(string name, PowerType powerType, double powerLevel = MaxPower)
        {
            Name = name;
            PowerType = powerType;
            PowerLevel = powerLevel;
            IsCharging = false;
        }

        public void SetName(string name)
        {
            Name = name;
        }

        public void SetType(PowerType type)
        {
            PowerType = type;
        }

        /// <summary>
        /// The value is stored as given; no bound against MaxPower is applied here.
        /// </summary>
        public void SetPowerLevel(double newPower)
        {
            PowerLevel = newPower;
        }

        /// <summary>
        /// Only this method and the reading constructor can make IsCharging true.
        /// </summary>
        public void SetChargingStateOn()
        {
            IsCharging = true;
        }
    }
}
