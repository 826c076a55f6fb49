using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// The debugger display names Criteria, but this struct shows no such member, so the debugger
    /// may report an error for that expression.
    /// </summary>
    [DebuggerDisplay("{Criteria}")]
    public struct CriteriaBehavior
    {
        /// <summary>
        /// Each criterion gets its tolerance type and nominal rules. The two flags are
        /// CanOverrideNominal and CanNominalBeNegative, so a trailing "true, true" allows both a
        /// custom nominal and a negative one. GetBehavior throws a KeyNotFoundException for a
        /// defined criterion with no entry here, so every new Criteria value needs a row.
        /// </summary>
        public static readonly Dictionary<Criteria, CriteriaBehavior> CriteriaBehaviors = new Dictionary<Criteria, CriteriaBehavior>
        {
            //Even though there are ToleranceType.TwoSided and ToleranceType.Centerline they are actually considered two sided,
            // though for plane contours we must code up the widths differently to get something Ok.
            { Criteria.Rms, new CriteriaBehavior(ToleranceType.Squared) },
            { Criteria.Avg, new CriteriaBehavior(ToleranceType.Radial) },
            { Criteria.None, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.Radius, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.Diameter, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MajorAxis, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MinorAxis, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.Length, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.Width, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MinorRadius, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MinorDiameter, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MaxFitError, new CriteriaBehavior(ToleranceType.Radial) },
            { Criteria.OriginX, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.OriginY, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.OriginZ, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.OriginMag, new CriteriaBehavior(ToleranceType.Radial, true) },
            { Criteria.CenterX, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.CenterY, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.CenterZ, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.CenterMag, new CriteriaBehavior(ToleranceType.Radial, true) },
            { Criteria.VertexX, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.VertexY, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.VertexZ, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.VertexDeviation, new CriteriaBehavior(ToleranceType.Radial, true) },
            { Criteria.FocalPointX, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.FocalPointY, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.FocalPointZ, new CriteriaBehavior(ToleranceType.Radial, true, true) },
            { Criteria.FocalPointDeviation, new CriteriaBehavior(ToleranceType.Radial, true) },
            { Criteria.OriginR, new CriteriaBehavior(ToleranceType.Radial, true)},
            { Criteria.CenterR, new CriteriaBehavior(ToleranceType.Radial, true)},
            { Criteria.VertexR, new CriteriaBehavior(ToleranceType.Radial, true)},
            { Criteria.FocalPointR, new CriteriaBehavior(ToleranceType.Radial, true)},
            { Criteria.OriginTheta, new CriteriaBehavior(ToleranceType.Angular, true, true) },
            { Criteria.CenterTheta, new CriteriaBehavior(ToleranceType.Angular, true, true) },
            { Criteria.VertexTheta, new CriteriaBehavior(ToleranceType.Angular, true, true) },
            { Criteria.FocalPointTheta, new CriteriaBehavior(ToleranceType.Angular, true, true) },
            { Criteria.FocalLength, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthX, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthY, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthZ, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthXY, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthXZ, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.LengthYZ, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.DiameterMin, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.DiameterMax, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.PatternRadii, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.Max, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.Min, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.DistanceToAxis, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.CompensatedMag, new CriteriaBehavior(ToleranceType.Irrelevant, true, true) },
            { Criteria.MaxLength, new CriteriaBehavior(ToleranceType.Irrelevant, true) },
            { Criteria.MinLength, new CriteriaBehavior(ToleranceType.Irrelevant, true) },

            // metrology does not use distance directly with tolerances yet, comp x,y,z and r are done through comp mag
            { Criteria.CompensatedX, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.CompensatedY, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.CompensatedZ, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.CompensatedR, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.MaxMinDeviation, new CriteriaBehavior(ToleranceType.Irrelevant) },
            { Criteria.DeviationAlongNormal, new CriteriaBehavior(ToleranceType.Irrelevant, true, true) },
            { Criteria.PatternAngles, new CriteriaBehavior(ToleranceType.Theta, true) },
            { Criteria.AngleBetween, new CriteriaBehavior(ToleranceType.Theta, true) },
            { Criteria.IncludedAngle, new CriteriaBehavior(ToleranceType.Theta, true) },
            { Criteria.IncludedHalfAngle, new CriteriaBehavior(ToleranceType.Theta, true) },
            { Criteria.RotationAboutX, new CriteriaBehavior(ToleranceType.Theta, true, true) },
            { Criteria.RotationAboutY, new CriteriaBehavior(ToleranceType.Theta, true, true) },
            { Criteria.RotationAboutZ, new CriteriaBehavior(ToleranceType.Theta, true, true) },
            { Criteria.CompensatedTheta, new CriteriaBehavior(ToleranceType.Theta) },
            { Criteria.GDTFlatness, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCircularity, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCylindricity, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTStraightness, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTDiameter, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTRadius, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTWidth, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTPerpendicularity, new CriteriaBehavior(ToleranceType.Perpendicularity) },
            { Criteria.GDTParallelism, new CriteriaBehavior(ToleranceType.Perpendicularity) },
            { Criteria.GDTAngularity, new CriteriaBehavior(ToleranceType.Perpendicularity, true) },
            { Criteria.GDTLineProfile, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTSurfaceProfile, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTTruePosition, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTSymmetry, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTConcentricity, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCompositeTruePosition, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCompositeSurfaceProfile, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCompositeLineProfile, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTCircularRunout, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.GDTTotalRunout, new CriteriaBehavior(ToleranceType.TwoSided) },
            { Criteria.CustomLength, new CriteriaBehavior(ToleranceType.Radial) },
            { Criteria.CustomAngle, new CriteriaBehavior(ToleranceType.Angular) },
        };

        /// <summary>
        /// These integers come from criteria saved by the old format that are no longer defined in
        /// Criteria; each maps to its current value. Code 46 maps to None.
        /// </summary>
        public static readonly Dictionary<int, Criteria> LegacyCriteriaTypeToNewCriteriaType = new Dictionary<int, Criteria>
        {
            {4, Criteria.GDTCircularity},
            {7, Criteria.GDTCylindricity},
            {11, Criteria.GDTFlatness},
            {13, Criteria.GDTStraightness},
            {46 /*GDTModeOfCircularity*/, Criteria.None}
        };

        public static CriteriaBehavior GetBehavior(Criteria criteria)
        {
            // A defined value is used as it is. An undefined one is looked up in the legacy table,
            // and TryGetValue overwrites criteria with the mapped value. For example, a stored 11
            // becomes GDTFlatness, provided 11 is not itself a defined value.
            if (!Enum.IsDefined(typeof(Criteria), criteria) &&
                !LegacyCriteriaTypeToNewCriteriaType.TryGetValue((int)criteria, out criteria))
            {
                // An undefined value with no legacy mapping throws rather than falling back to a
                // default behavior.
                throw new InvalidOperationException();
            }

            // A defined criterion with no entry in CriteriaBehaviors throws a KeyNotFoundException
            // here.
            return CriteriaBehaviors[criteria];
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toleranceType">
        /// Type of tolerance that this criteria represents.
        /// </param>
        /// <param name="canOverrideNominal">
        /// Whether this criteria can have a custom nominal.  For example, radius will allow the Radius Nominal Override.
        /// </param>
        /// <param name="canNominalBeNegative">
        /// Whether the nominal of this criteria is allowed to be negative.  For example, angle can be 270 degrees if
        /// the angle -90 has been "unwrapped" into 270-degree form.
        /// </param>
        public CriteriaBehavior(ToleranceType toleranceType, bool canOverrideNominal = false, bool canNominalBeNegative = false)
        {
            ToleranceType = toleranceType;
            CanOverrideNominal = canOverrideNominal;
            CanNominalBeNegative = canNominalBeNegative;
        }

        /// <summary>
        /// Type of tolerance that this criteria represents.
        /// </summary>
        public ToleranceType ToleranceType { get; }

        /// <summary>
        /// Whether this criteria can have a custom nominal.  For example, radius will allow the Radius Nominal Override.
        /// </summary>
        public bool CanOverrideNominal { get; }

        /// <summary>
        /// Whether the nominal of this criteria is allowed to be negative.  For example, angle can be 270 degrees if
        /// the angle -90 has been "unwrapped" into 270-degree form.
        /// </summary>
        public bool CanNominalBeNegative { get; }
    }

    /// <summary>
    /// Criteria that is angle-valued
    /// </summary>
    [Blur("CriteriaAngle", 0)]
    public class CriteriaAngle : CriteriaDouble
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="criteria">
        /// Criteria ID
        /// </param>
        public CriteriaAngle(Criteria criteria = Criteria.None)
            : base(new CriteriaId(criteria))
        {
        }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="id">
        /// ID for this criteria
        /// </param>
        public CriteriaAngle(CriteriaId id)
            : base(id)
        {
        }

        /// <summary>
        /// Standard copy constructor.
        /// </summary>
        /// <param name="source">
        /// The source of the copy.
        /// </param>
        public CriteriaAngle(CriteriaAngle source)
            : base(source)
        {
        }

        /// <summary>
        /// Serializer constructor.
        /// </summary>
        /// <param name="s">
        /// BlurSerializer to use.
        /// </param>
        protected CriteriaAngle(BlurSerializer s)
            : base(s)
        {
        }

        /// <summary>
        /// "Unwraps" all angle values.
        /// </summary>
        /// <param name="angleRepresentation360">
        /// if true, this method will unwrap angles into the 0-360 range.  If false, it will unwarp them
        /// into the -180-180 range.
        /// </param>
        public void UnwrapAngles(bool angleRepresentation360 = false)
        {
            // Each of the three values may be null; a null one is skipped and the others are still
            // unwrapped.
            var nominal = Nominal;
            if (nominal != null)
                Nominal = nominal.Value.UnwrapAngle(angleRepresentation360);

            var actual = Actual;
            if (actual != null)
                Actual = actual.Value.UnwrapAngle(angleRepresentation360);

            var delta = Delta;
            if (delta != null)
                Delta = delta.Value.UnwrapAngle(angleRepresentation360);
        }

        /// <summary>
        /// Creates a custom criteria that's angle-valued
        /// </summary>
        /// <param name="name">
        /// Optional name
        /// </param>
        /// <returns>
        /// A new custom criteria that's angle-valued
        /// </returns>
        public static CriteriaAngle CreateCustom(string name = null)
        {
            // Each call makes a new Guid, so two custom criteria with the same name still get
            // different ids. Nominal and actual start at zero.
            return new CriteriaAngle(new CriteriaId(name, Criteria.CustomAngle, Guid.NewGuid())) { Nominal = 0.0d, Actual = 0.0d };
        }

        /// <summary>
        /// Creates a custom CriteriaDouble copied from the specified standard criteria, but with a new Id and all
        /// GUID references changed to match that. 
        /// </summary>
        /// <param name="existingCriteria">Existing standard criteria to copy the values from</param>
        public static CriteriaAngle CreateCustom(CriteriaAngle existingCriteria)
        {
            // Only the name is taken from the existing criterion; the Criteria tag becomes
            // CustomAngle and the id gets a new Guid.
            var newCriteria = CreateCustom(existingCriteria.Id.Name);
            SetupCustom(existingCriteria, newCriteria);
            return newCriteria;
        }

        /// <summary>
        /// This criterion is reported as representing angles, which differs from other
        /// CriteriaDouble types.
        /// </summary>
        public override CriteriaIsRepresenting IsRepresenting => CriteriaIsRepresenting.Angles;
    }

    /// <summary>
    /// The version here is 2, and the serializer constructor branches on the saved schema below 1
    /// and below 2. Raising it means adding a branch for the old layouts.
    /// </summary>
    [Blur("Criteria", 2)]
    [DebuggerDisplay("Id = {Id}")]
    public abstract class CriteriaBase : IBlurSerializable
    {
        /// <summary>
        /// The id of this criteria, mainly a way to refer to it symbolically instead of referring to it
        /// directly.
        /// </summary>
        private readonly CriteriaId _id;

        /// <summary>
        /// The id of this criteria, mainly a way to refer to it symbolically instead of referring to it
        /// directly.
        /// </summary>
        public CriteriaId Id => _id;

        /// <summary>
        /// The main constructor
        /// </summary>
        /// <param name="id">
        /// ID to set this criteria to.
        /// </param>
        protected CriteriaBase(CriteriaId id)
        {
            _id = id;
        }

        /// <summary>
        /// Legacy convenience constructor, right along the lines of the main one.
        /// </summary>
        /// <param name="id">
        /// ID to set this criteria to.
        /// </param>
        protected CriteriaBase(Criteria id)
            : this(new CriteriaId(id))
        {
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="c">
        /// Criteria to copy from.
        /// </param>
        protected CriteriaBase(CriteriaBase c)
            : this(c.Id)
        {
        }

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="s">
        /// Serializer to use for serialization.
        /// </param>
        public virtual void Serialize(BlurSerializer s)
        {
            // Only the id is written here. The serializer constructor reads it back as one object
            // when the schema is 1 or higher.
            s.Write(Id);
        }

        /// <summary>
        /// Serializer constructor.
        /// </summary>
        /// <param name="s">Serializer to use.</param>
        protected CriteriaBase(BlurSerializer s)
        {
            // The version the object was saved with decides how it is read, not the current
            // version.
            var schema = s.GetSavedSchema(this);
            if (schema < 1)
            {
                // In schema 0 the id was stored as separate fields: a name, a criteria value, then
                // a GuidItem holding the guids. They must be read in this order.
                var name = s.ReadString();
                var criteria = s.Read<Criteria>();
                var guids = ((GuidItem)s.ReadObject()).GetGuids();
                _id = new CriteriaId(name, criteria, guids);
            }
            else
            {
                // From schema 1 on, the id is stored as a single CriteriaId object.
                _id = (CriteriaId)s.ReadObject();
            }
            // Data saved before schema 2 keeps a name only for pattern and custom criteria; every
            // other criterion has its name cleared.
            if (schema < 2)
            {
                var c = Id.Tag;
                if ((c != Criteria.PatternAngles) &&
                    (c != Criteria.CustomAngle) &&
                    (c != Criteria.CustomLength) &&
                    (c != Criteria.PatternRadii))
                {
                    _id.Name = null;
                }
            }
        }

        /// <summary>
        /// Scales the criteria and its nominal, actual, tolerances and deltas.
        /// </summary>
        /// <param name="s">
        /// Amount to scale this by.
        /// </param>
        public virtual void Scale(double s)
        {
        }

        /// <summary>
        /// Determines whether a CriteriaBase is equal to this one.
        /// </summary>
        /// <param name="obj">
        /// Object to compare to.
        /// </param>
        /// <returns>
        /// true if equal, false if not
        /// </returns>
        protected virtual bool IsEqual(CriteriaBase obj)
        {
            // If Id were null, this would call any two objects equal. The constructors set _id
            // from the argument without checking it for null.
            return Id?.Equals(obj.Id) ?? true;
        }

        /// <summary>
        /// Implements equality operator checks, uses virtual IsEqual method.
        /// </summary>
        /// <param name="obj">
        /// Object to compare to.
        /// </param>
        /// <returns>
        /// true if equal, false if not
        /// </returns>
        public override bool Equals(object obj)
        {
            var criteriaBase = obj as CriteriaBase;
            // Any non-CriteriaBase, and null, is unequal. Subclasses widen the comparison by
            // overriding IsEqual.
            return criteriaBase != null && IsEqual(criteriaBase);
        }

        public override int GetHashCode()
        {
            // The hash uses only Id, so overrides of IsEqual must still treat equal ids as a
            // requirement, or equal objects could hash differently.
            return Id.GetHashCode();
        }
    }


    /// <summary>
    /// This came from the deprecated GuidItemCollection.  Used to read the id from coordinates and angles
    /// </summary>
    [Blur("GuidItem", 0)]
    [Obsolete]
    public class GuidItem : IBlurSerializable
    {
        /// <summary>
        /// The key is the guids joined by separators. A compound key joins two keys with an
        /// underscore, and guids inside a key are joined with a bar.
        /// </summary>
        private string _key;
        private const char GuidSeparator = '|';
        private const char CompoundSeparator = '_';

        public string Key => _key;

        public void Serialize(BlurSerializer s)
        {
            // This type exists only to read old data. It is never written back, so serializing it
            // throws.
            throw new InvalidOperationException();
        }

        protected GuidItem(BlurSerializer s)
        {
            _key = s.ReadString();
        }

        public GuidItem(List<Guid> guids)
        {
            _key = string.Join(GuidSeparator.ToString(), guids);
        }

        public GuidItem(Guid guid)
            : this(new List<Guid> { guid })
        {
        }

        public GuidItem(Guid guid1, Guid guid2)
            : this(new List<Guid> { guid1, guid2 })
        {
        }

        /// <summary>
        /// Two keys joined with an underscore; for example keys "a|b" and "c" become "a|b_c".
        /// GetGuids splits on both separators, so it returns all three guids flat.
        /// </summary>
        public GuidItem(GuidItem guidItem1, GuidItem guidItem2)
        {
            _key = string.Join(CompoundSeparator.ToString(), new List<string> { guidItem1.Key, guidItem2.Key });
        }

        public GuidItem(Guid guid, GuidItem guidItem)
        {
            // The guid comes first, then a bar, then the other key.
            _key = $"{guid}{GuidSeparator}{guidItem.Key}";
        }

        public override bool Equals(object obj)
        {
            var item = obj as GuidItem;
            if (item == null)
            {
                return false;
            }
            // Equality is an exact ordinal match of the key strings, so the same guids in a
            // different order or under different separators are unequal.
            return _key == item._key;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return Key;
        }

        public Guid[] GetGuids()
        {
            // Splitting on both separators returns the guids in key order and loses any grouping.
            // Guid.Parse throws if any part is not a guid, including the single empty part of an
            // empty key.
            return Key.Split(GuidSeparator, CompoundSeparator).Select(Guid.Parse).ToArray();
        }
    }

    /// <summary>
    /// Criteria defined by a 3D Vector, specifically a coordinate
    /// </summary>
    [Blur("CriteriaCoordinate", 0)]
    public class CriteriaCoordinate : CriteriaNVector
    {
        //Public for XAML
        public CriteriaCoordinate()
            : base(Criteria.None)
        {
        }

        /// <summary>
        /// Copying relies entirely on the base copy constructor; this class adds no state of its
        /// own.
        /// </summary>
        public CriteriaCoordinate(CriteriaCoordinate source)
            : base(source)
        {
        }

        protected CriteriaCoordinate(BlurSerializer s)
            : base(s)
        {
        }

    }
}
