/*
 * Abstract base for one measurement of a target. It holds a timestamp, target offsets and optional
 * temperature, pressure, humidity and sampling RMS, and links to its Instrument through a
 * prescribed child cubby. Serialize writes the fields in the order the serializing constructor
 * reads them back. That constructor also upgrades older saved schemas. The target is found by
 * walking up from the observation to its input bucket and then to that bucket's parent.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur( "Observation", 2 )]
    public abstract class Observation : MetrologyBuildingToy
    {

        /// <summary>
        /// The write order must match the read order in the serializing constructor, or every later
        /// field is read as the wrong value.
        /// </summary>
        public override void Serialize( BlurSerializer s )
        {
            base.Serialize( s );
            s.Write( timeStamp );
            s.Write( Offsets );
            s.Write( temperature );
            s.Write( pressure );
            s.Write( humidity );
            s.Write( samplingRms );
        }
        protected Observation( BlurSerializer s ) : base( s )
        {
            timeStamp = DateTime.Now;
            var schema = s.GetSavedSchema( typeof( Observation ) );
            timeStamp = s.Read<DateTime>();
            if (schema < 1)
            {
                // Schema 0 stored the obsolete offsets object, which may be null; a null becomes
                // default TargetOffsets.
                var obsOffsets = (TargetOffsetsObsoleted?)s.ReadObject();
                Offsets = obsOffsets != null
                    ? new TargetOffsets( obsOffsets.Offset, obsOffsets.OffsetRadial )
                    : new TargetOffsets();
            }
            else
            {
                Offsets = s.Read<TargetOffsets>();
            }
            temperature = s.ReadNullable<double>();
            pressure = s.ReadNullable<double>();
            // Before schema 2, units were not fixed, so they are guessed from the value. For
            // example, a temperature of 20.0 is below 40 and is taken as Celsius, becoming 293.15
            // Kelvin. A pressure above 100 is taken as kilopascals and converted to bar.
            if (schema < 2)
            {
                if (temperature.HasValue && temperature.Value < 40.0)
                    temperature = UnitOfTemperature.Convert( temperature.Value, UnitOfTemperature.UnitType.Celsius,
                        UnitOfTemperature.UnitType
                        .Kelvin );
                if (pressure.HasValue && pressure.Value > 100.0)
                    pressure = UnitOfPressure.Convert( pressure.Value, UnitOfPressure.UnitType.KiloPascal, UnitOfPressure
                        .UnitType
                        .Bar );
            }
            // Humidity and sampling RMS are read after the unit upgrade because they follow
            // pressure in the stored stream.
            humidity = s.ReadNullable<double>();
            samplingRms = s.ReadNullable<double>();
        }

        private DateTime timeStamp = DateTime.Now;

        protected Observation()
        {
        }

        protected Observation( Observation source )
        {
            Set( source );
        }

        /// <summary>
        /// Copies only the measurement values and the name; the instrument link is left for the
        /// caller to set.
        /// </summary>
        private void Set( Observation source )
        {
            TimeStamp = new DateTime( source.TimeStamp.Ticks );
            Offsets = source.Offsets;
            temperature = source.temperature;
            pressure = source.pressure;
            humidity = source.humidity;
            samplingRms = source.samplingRms;
            //  Note: we do not set the instrument - this requires coordination with other classes outside of the constructor
            Name = source.Name;
        }

        /// <summary>
        /// This is the time of this observation, so that we can accurately reject for instance not grid time aligned points, or 
        /// do point correlations such as mirror compensation observations.
        /// </summary>
        public DateTime TimeStamp {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// offsets such as probe offset, prism offset, projectile offset
        /// </summary>
        public TargetOffsets Offsets { get; set; }

        private double? temperature;
        private double? pressure;
        private double? humidity;
        private double? samplingRms;

        /// <summary>
        /// Temperature during measurement in Kelvin.
        /// </summary>
        public double? Temperature {
            get { return temperature; }
            set { temperature = value; }
        }

        /// <summary>
        /// Pressure during measurement in Bar.
        /// </summary>
        public double? Pressure {
            get { return pressure; }
            set { pressure = value; }
        }

        /// <summary>
        /// Humidity during measurement (percentage).
        /// </summary>
        public double? Humidity {
            get { return humidity; }
            set { humidity = value; }
        }

        /// <summary>
        /// The RMS of sub samplings that combined to create this measurement. Should be the same units as the CurrentError(Length)Units.
        /// </summary>
        public double? SamplingRms {
            get { return samplingRms; }
            set { samplingRms = value; }
        }
    
        /// <summary>
        /// A null SamplingRms stays null; only the offsets and an existing RMS are scaled by s.
        /// </summary>
        public virtual void Scale(double s)
        {
            Offsets.Scale( s );
            if (SamplingRms != null)
                SamplingRms *= s;
        }

        /// <summary>
        /// The Instrument slot is created as an empty cubby; any other prescribed child is handled
        /// by the base class.
        /// </summary>
        public override Cubby MakePrescribedChild( PrescribedChild pc )
        {
            if (pc == PrescribedChild.Instrument)
                return AddEmptyPrescribedCubby( pc );
            return base.MakePrescribedChild( pc );
        }

        /// <summary>
        /// Returns null when no Instrument cubby exists.
        /// </summary>
        public Instrument? GetInstrument()
        {
            return (Instrument?)GetPrescribedChild( PrescribedChild.Instrument )?.GetToy();
        }

        /// <summary>
        /// Passing null detaches the instrument rather than attaching nothing.
        /// </summary>
        public void SetInstrument( Instrument? inst )
        {
            if (inst == null)
            {
                RemoveInstrument();
                return;
            }
            GetPrescribedChildOrAdd( PrescribedChild.Instrument ).AttachToy( inst, true );
        }

        /// <summary>
        /// Does nothing when there is no Instrument cubby. If the observation has no building, the
        /// cubby is not removed.
        /// </summary>
        public void RemoveInstrument()
        {
            var cubby = GetPrescribedChild( PrescribedChild.Instrument );
            if (cubby == null)
                return;
            GetBuilding()?.RemoveCubby( cubby );
        }

        /// <summary>
        /// Assumes the parent is an InputBucket; any other parent makes the cast throw.
        /// </summary>
        public InputBucket GetObservationBucket()
        {
            return (InputBucket)GetParent();
        }

        /// <summary>
        /// Relies on the chain target, then input bucket, then observation.
        /// </summary>
        public TargetToy GetTarget()
        {
            return (TargetToy)GetObservationBucket().GetParent();
        }

        /// <summary>
        /// Subclasses supply the measured vector and the probing and approach directions.
        /// </summary>
        public abstract NVector3 GetVector();

        public abstract NVector3 GetProbingDirection();

        public abstract NVector3 GetApproachDirection();
    }
}
