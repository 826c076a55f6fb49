/*
 * Error records from a measurement: a named value with an optional source entity. Subclasses add
 * planar and radial parts, a delta vector, a best-fit flag with its nominal holder, or a nested
 * list of items. Each Serialize writes the base fields first and then its own, and each reading
 * constructor reads them back in the same order.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("ErrorItem")]
    public class ErrorItem : IBlurSerializable
    {
        //Point Name
        public string Name;

        //Point Value
        public double Value;
        public object SourceEntity;

        public ErrorItem()
        {
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(Name);
            s.Write(Value);
            // The source is cast to IBlurSerializable for writing, so an object that does not
            // implement it throws InvalidCastException. Null passes.
            s.Write((IBlurSerializable)SourceEntity);
        }

        protected ErrorItem(BlurSerializer s)
        {
            Name=s.ReadString();
            Value=s.ReadDouble();
            SourceEntity=s.ReadObject();
        }

        public override string ToString()
        {
            return $"Error: {Name}, Value: {Value}";
        }
    }

    [Blur("ErrorItemRadialPlanar")]
    public class ErrorItemRadialPlanar : ErrorItem
    {
        public double Planar;//XY
        public double Radial;//XY

        public ErrorItemRadialPlanar()
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Planar);
            s.Write(Radial);
        }

        protected ErrorItemRadialPlanar(BlurSerializer s) : base(s)
        {
            this.Planar=s.ReadDouble();
            this.Radial=s.ReadDouble();
        }

        /// <summary>
        /// Treats the two components as legs of a right triangle, so Planar 3 and Radial 4 give 5.
        /// </summary>
        public double GetRadialPlanarMag()
        {
            var ret = new NVector3(Planar,Radial,0);
            return ret.Length();
        }

        public override string ToString()
        {
            return $"{base.ToString()}, Planar: {Planar}, Radial: {Radial}";
        }
    }

    [Blur("ErrorItemVec", 1)]
    public class ErrorItemVec : ErrorItem
    {
        public NVector3 Delta;

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Delta);
        }

        protected ErrorItemVec(BlurSerializer s) : base(s)
        {
            // Schema 0 data stored the vector in a legacy layout, so the saved schema picks the
            // reader.
            var schema = s.GetSavedSchema(this);
            if (schema<1)
                Delta = NVector3.ReadLegacyVector(s);
            else
                Delta = s.Read<NVector3>();
        }

        public ErrorItemVec()
        {
            Delta=new NVector3();
        }
        public override string ToString()
        {
            return $"{base.ToString()}, Components: {Delta}";
        }
    }

    [Blur("ErrorItemVecBestFit")]
    public class ErrorItemVecBestFit : ErrorItemVec
    {
        public bool UsedInFit;
        
        //CubbyPath
        public Cubby NominalCubby;

        public ErrorItemVecBestFit()
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(UsedInFit);
            s.Write(NominalCubby);
        }

        protected ErrorItemVecBestFit(BlurSerializer s) : base(s)
        {
            UsedInFit=s.ReadBool();
            // The cast throws if the stored object is not a Cubby.
            NominalCubby=(Cubby)s.ReadObject();
        }
    }

    [Blur("ErrorItemWithItems")]
    public class ErrorItemWithItems : ErrorItem
    {
        public GarsaliaThreadSafeList<ErrorItem> ErrorList = new GarsaliaThreadSafeList<ErrorItem>();

        public ErrorItemWithItems()
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.WriteObjects(ErrorList);
        }

        protected ErrorItemWithItems(BlurSerializer s) : base(s)
        {
            // Replaces the list made by the field initializer with the one read from the stream.
            ErrorList = s.ReadGarsaliaThreadSafeObjectList<ErrorItem>();
        }
    }
}
