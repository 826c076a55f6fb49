using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Identifies a criterion by its tag and the serial numbers of the toys it relates to. The base
    /// equality ignores Name.
    /// </summary>
    [Blur("CriteriaId", 0)]
    public class CriteriaId : IBlurSerializable, IHaveCriteriaId, IHaveCriteria
    {
        /// <summary>
        /// A set, so order and duplicates in the supplied guids never affect equality or hashing.
        /// </summary>
        protected internal readonly HashSet<Guid> _relatesTo;

        public string Name { get; set; }
        public Criteria Tag { get; }


        public CriteriaId(string name = null, Criteria tag = Criteria.None, params Guid[] relatesTo)
        {
            Name = name;
            Tag = tag;

            _relatesTo = relatesTo != null ? new HashSet<Guid>(relatesTo) : new HashSet<Guid>();
        }

        /// <summary>
        /// If the source has no relation set, this copy's set stays null.
        /// </summary>
        public CriteriaId(CriteriaId other)
        {
            Name = other.Name;
            Tag = other.Tag;
            if (other._relatesTo != null)
            {
                _relatesTo = new HashSet<Guid>(other._relatesTo);
            }
        }

        /// <summary>
        /// The same name always gives the same guid, because MD5's 16-byte digest is used directly
        /// as the guid bytes.
        /// </summary>
        public static CriteriaId CreateConsistentGuidToString(string name, GDTCheckToy parentCheckToy)
        {
            var md5Data = System.Text.Encoding.UTF8.GetBytes(name);

            using (var md5Signature = System.Security.Cryptography.MD5.Create())
            {
                var hashData = md5Signature.ComputeHash(md5Data);
                var checkGuidToStringID = new Guid(hashData);
                return new CriteriaId(name, parentCheckToy.GetCriteriaTag(), checkGuidToStringID, parentCheckToy.SerialNumber);
            }
        }

        /// <summary>
        /// These Guids represent the CriteriaSet that owns this CriteriaId, and the collection of Toys used to make this criteria.
        /// So one must know which building owns the criteriaId, and what collection of toys this criteria refers to.
        /// With that we can get criteria id's useful for the new context by replacing RelatesTo with some alternate Guids.
        /// 
        /// Eg. 
        /// 
        /// 
        ///   The criteria 'GDT Circularity Precise Circle' exists in Toy Context, and relates to [Guid of the Circle check toy]
        ///   The criteria 'Commit Point Deviation' exists in part context, and relates to [Guid of Commit Point Toy]
        ///   The criteria 'Center X' exists in Circle context, and relates to [Guid of Circle given toy]
        /// 
        ///   If we would like to get the criteria of the same type for part context for these 3 examples, then we would need to know
        ///   the Guids of those will be stored in Part Context, but this criteriaId is owned by Toy Context, and the criteria id now has 
        ///   knowledge of those Guids which it relates to.
        ///   
        /// NOTE:  
        ///     When going to part context all is well, because only one copy exists of each given toy.
        ///     
        /// NOTE:
        ///     When going to toy context, and there are multiple Circles all is not well.  The user will have to search through each circle
        ///     and find the Circle with Criteria Id Equivalence to locate the criteria matching this criteria id that was on other circles
        /// </summary>
        public CriteriaId GetCriteriaIdForContext(MetrologyBuilding bld, ContextNode sourceContext, ICollection<Toy> sourceToys, ContextNode targetContext)
        {
            // A source context equal to the target returns this same instance, not a copy.
            if (sourceContext.Equals(targetContext))
                return this;

            HashSet<Guid> sourceGuids = GetRelatesTo();
            // Source toys that the relations don't match are dropped, and relations with no
            // matching toy are lost.
            List<Toy> sourceRelatesTo = sourceToys.Where(t => sourceGuids.Contains(t.SerialNumber)).ToList();

            var targetGuidList = new List<Guid>();

            foreach(var sourceToy in sourceRelatesTo)
            {
                Cubby sourceCubby = sourceToy.GetToy().GetFirstHolderOfMe();
                // This assumes an equivalent cubby exists in the target context, and does not
                // check the result for null.
                Cubby targetCubby = bld.GetEquivalentCubbyForContext(sourceCubby, targetContext);
                Toy targetToy = targetCubby.GetToy();

                targetGuidList.Add(targetToy.SerialNumber);
            }

            // The circular-pattern subtypes are rebuilt as their own type so their name-aware
            // equality still applies in the new context.
            if (this is CircularPatternPointsCriteriaId)
                return new CircularPatternPointsCriteriaId(Name, targetGuidList.ToArray());
            else if (this is CircularPatternAnglesCriteriaId)
                return new CircularPatternAnglesCriteriaId(Name, targetGuidList.ToArray());
            else
                return new CriteriaId(Name, Tag, targetGuidList.ToArray());
        }

        public CriteriaId(Criteria tag, params Guid[] relatesTo) : this(null, tag, relatesTo) { }

        /// <summary>
        /// Criteria refer to an original set "number" measurement.  I keep them in the dictionaries of the criteriasets with fitData and measuredData to keep a pool of measured data
        /// that a check can pull from to make new out-of-tolerance-checks.  
        /// </summary>
        /// <param name="tag"></param>
        public CriteriaId(Criteria tag) : this(null, tag, Array.Empty<Guid>()) { }

        /// <summary>
        /// False for an id made from the tag alone.
        /// </summary>
        public bool HasExternalRelationship => _relatesTo.Any();

        /// <summary>
        /// The write order of name, tag and relations must match the read order in the serializing
        /// constructor.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(Name);
            s.Write(Tag);
            s.Write(_relatesTo);
        }

        protected CriteriaId(BlurSerializer s)
        {
            Name = s.ReadString();
            Tag = s.Read<Criteria>();
            _relatesTo = s.ReadHashSet<Guid>();
        }

        /// <summary>
        /// Relations to duplicated toys are mapped to the copies' serials, and any other relation
        /// keeps its original guid.
        /// </summary>
        public CriteriaId UpdateRelatesToForDuplication(Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup)
        {
            // The circular-pattern subtypes are copied as their own type so their name-aware
            // equality still applies.
            CriteriaId newCriteriaId = this is CircularPatternPointsCriteriaId
                ? new CircularPatternPointsCriteriaId(Name, Array.Empty<Guid>())
                : this is CircularPatternAnglesCriteriaId
                    ? new CircularPatternAnglesCriteriaId(Name, Array.Empty<Guid>())
                    : new CriteriaId(Name, Tag);
            foreach (var relation in _relatesTo.ToList())
            {
                // Searches the keys by serial number, so the cost is linear per relation.
                var otherKeyMatch = sourceToTargetLookup.Keys.FirstOrDefault(k => k.SerialNumber.Equals(relation));
                if (otherKeyMatch != null)
                {
                    var otherMatch = sourceToTargetLookup[otherKeyMatch];
                    newCriteriaId._relatesTo.Add(otherMatch.SerialNumber);
                }
                else
                {
                    newCriteriaId._relatesTo.Add(relation);
                }
            }

            return newCriteriaId;
        }

        /// <summary>
        /// Returns a copy, so callers can't change this id's relations.
        /// </summary>
        public HashSet<Guid> GetRelatesTo()
        {
            return new HashSet<Guid>(_relatesTo);
        }

        private static bool RelationsAreEqual(HashSet<Guid> relationsA, HashSet<Guid> relationsB)
        {
            return relationsA.Count == relationsB.Count && relationsA.All(relationsB.Contains);
        }

        protected virtual bool Equals(CriteriaId other)
        {
            return Tag == other.Tag && RelationsAreEqual(_relatesTo, other._relatesTo);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Only ids of the exact same runtime type can be equal, so a base id never equals a
            // subtype id.
            if (obj.GetType() != GetType()) return false;
            return Equals((CriteriaId)obj);
        }

        public override int GetHashCode()
        {
            var code = new HashCode();
            code.Add(Tag);
            // Relations are combined in an order-independent way, so sets with equal contents hash alike.
            if (_relatesTo != null && _relatesTo.Any())
            {
                var relationsHash = 0;
                foreach (var g in _relatesTo)
                {
                    relationsHash ^= g.GetHashCode();
                }
                code.Add(relationsHash);
            }
            return code.ToHashCode();
        }

        public override string ToString()
        {
            var outString = Tag.ToString() ?? "";
            // The name is added only when it differs from the tag's text, so a name equal to the
            // tag isn't shown twice.
            if (outString != Name)
                outString += " " + Name;
            outString = outString ?? "";
            if (_relatesTo == null || !_relatesTo.Any())
            {
                return outString;
            }
            outString += " RelatesTo: ";
            outString += string.Join(",", _relatesTo);
            return outString;
        }

        public CriteriaId Id => this;
    }
}
