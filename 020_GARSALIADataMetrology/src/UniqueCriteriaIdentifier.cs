/*
 * Holds a legacy identifier that pairs an optional GuidItem with a Criteria tag. It can be read
 * from a BlurSerializer but not written back. CreateID turns it into a CriteriaId, so stored data
 * can be moved to that type.
 */
using System;
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;

namespace GARSALIA.Data.Metrology
{
    [DebuggerDisplay("Tag: {Tag}, GuidItem: {GuidItem}")]
    [Blur("UniqueCriteriaIdentifier", 0)]
    [Obsolete]
    public class UniqueCriteriaIdentifier : IBlurSerializable
    {
        private readonly GuidItem _guidItem;
        private readonly Criteria _tag;

        public void Serialize(BlurSerializer s)
        {
            // Writing always throws, so this type can be loaded but never saved.
            throw new InvalidOperationException();
        }

        protected UniqueCriteriaIdentifier(BlurSerializer s)
        {
            _guidItem = (GuidItem)s.ReadObject();
            _tag = s.Read<Criteria>();
        }

        [CanBeNull]
        public GuidItem GuidItem => _guidItem;

        public Criteria Tag => _tag;

        public UniqueCriteriaIdentifier(GuidItem guidItem, Criteria tag)
        {
            _guidItem = guidItem;
            _tag = tag;
        }

        public bool TagUsedOnceWithinCriteriaSet
        {
            get
            {
                // A null GuidItem means the tag by itself tells this criterion apart within its
                // set.
                return GuidItem == null;
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is UniqueCriteriaIdentifier otherUCI))
                return false;

            // When this side's GuidItem is null, the guids count as matching whatever the other
            // side holds, so only the tags decide.
            var guidsMatch = GuidItem?.Equals(otherUCI.GuidItem) ?? true;
            
            return guidsMatch && Tag == otherUCI.Tag;
        }

        public override int GetHashCode()
        {
            return GuidItem?.GetHashCode() ?? Tag.GetHashCode();
        }

        public override string ToString()
        {
            return $"{GuidItem}{Tag}";
        }

        public CriteriaId CreateID()
        {
            // The new id has no name. A null GuidItem passes null guids, which the CriteriaId
            // constructor turns into an empty relation set.
            return new CriteriaId(null, Tag, GuidItem?.GetGuids());
        }
    }
}
