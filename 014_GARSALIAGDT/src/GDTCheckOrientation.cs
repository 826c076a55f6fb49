using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    /// <summary>
    /// Base class for orientation based Geometric dimensioning and tolerancing check. This class forms a strait line with 
    /// <see cref="GDTCheckBasicTol"/> and <see cref="GDTCheckBasicTolWithMatMod"/>.
    /// </summary>
    public abstract class GDTCheckOrientation : GDTCheckBasicTolWithMatMod, IHaveGDTZoneType, IHaveProjectedZone
    {

        /// <summary>
        /// Only changed through the validating property or the constructor, so it always holds an
        /// available zone type.
        /// </summary>
        private GDTZoneType _gdtZoneType;

        /// <summary>
        /// Gets/Sets since it is assumed that a Projected Zone requires a varrying height for various evaluations, this
        /// property, if specified, will be the amount that the reference planes ( or feature itself in the case of a feature
        /// wrt to itself evaluation ) will be offset for the 'cylinder_orthonormal' method of evaluation where it is unclear as
        /// to how the offset planes should be evaluated. 
        /// </summary>
        public double? ProjectedZoneOffsetDistance { get; set; } = null;

        /// <summary>
        /// Gets/Sets the available <see cref="GDTZoneType"/>'s for this type of tolerance.
        /// </summary>
        public List<GDTZoneType> AvailableZoneTypes => new List<GDTZoneType> { GDTZoneType.Planar, GDTZoneType.Cylindrical };  
        
        /// <summary>
        /// Gets/Sets the <see cref="GDTZoneType"/>. See <see cref="IHaveGDTZoneType"/>.
        /// </summary>
        public GDTZoneType GDTZoneType
        {
            get { return _gdtZoneType; }
            set { 
                // AvailableZoneTypes builds a new list on each read, so the allowed set is fixed
                // to Planar and Cylindrical.
                if(!this.AvailableZoneTypes.Contains( value  ))
                {
                    // Any other zone type is rejected with no message.
                    throw new InvalidOperationException();
                }                
                _gdtZoneType = value; 
            }
        }

        /// <summary>
        /// Gets/Sets the modification to the projected zone height as described in <see cref="IHaveProjectedZone"/>
        /// </summary>
        public double? ProjectedZone { get; set; }

        /// <summary>
        /// Gets/Sets the cross section criteria as described in <see cref="IHaveProjectedZone"/>.
        /// </summary>
        public double? CrossSectionCriteria { get; set; }

        /// <summary> Gets/Sets the direction for this check. </summary>
        public NVector3 Direction { get; set; } = NVector3.Invalid;

        /// <summary>
        /// Default constructor for the orientation check.
        /// </summary>
        public GDTCheckOrientation() : base()
        {
            // Defaults to the first available type, Planar.
            _gdtZoneType = AvailableZoneTypes.First();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source">source object</param>
        public GDTCheckOrientation(GDTCheckOrientation source) : base() { Set(source); }

        // ===================================================================================
        // GDTBase overrides

        /// <summary> See <see cref="GDTBase.Set"/></summary>
        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            GDTCheckOrientation? valSrc = source as GDTCheckOrientation;

            // Goes through the validating setter; a non-orientation source falls back to Planar.
            GDTZoneType = valSrc?.GDTZoneType ?? GDTZoneType.Planar;
            ProjectedZone = valSrc?.ProjectedZone;
            ProjectedZoneOffsetDistance = valSrc?.ProjectedZoneOffsetDistance;
            // A missing source resets the direction to NVector3.Invalid instead of leaving it
            // unchanged.
            Direction = valSrc?.Direction ?? NVector3.Invalid;
            CrossSectionCriteria = valSrc?.CrossSectionCriteria;
        }

        /// <summary> See <see cref="GDTBase.ToString"/></summary>
        public override string ToString()
        {
            string s = base.ToString();
                   s = s + $", ZoneType: {GDTZoneType}";
                   s = s + $", ProjectedZone: " + (ProjectedZone == null ? "null" : $"{ProjectedZone}");
                   // The offset distance appears only when set, unlike ProjectedZone and
                   // CrossSectionCriteria, which always print.
                   s = s + (ProjectedZoneOffsetDistance != null ? $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}" : "");
                   s = s + $", Direction: {Direction}";
                   s = s + $", CrossSectionCriteria: " +(CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}");
            return s;
        }

        /// <summary> See <see cref="GDTBase.Scale"/> </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            // Base scaling covers the tolerances; the lengths below are the orientation-specific
            // ones.
            base.Scale(sLength, sAngle, reuseMgr);

            // All three are length values, and nulls stay null. Example: ProjectedZone 10 with 0.1
            // becomes 1.
            if (ProjectedZone.HasValue) { ProjectedZone = ProjectedZone * sLength; }
            if (ProjectedZoneOffsetDistance.HasValue) { ProjectedZoneOffsetDistance = ProjectedZoneOffsetDistance * sLength; }
            if (CrossSectionCriteria.HasValue) { CrossSectionCriteria = CrossSectionCriteria * sLength; }
        }

        /// <summary> See <see cref="GDTBase.Dump"/> </summary>
        public override void Dump(string indent, LogMethod logger)
        {
            base.Dump(indent, logger);
            indent += "   ";
            logger(indent + $"ZoneType: {GDTZoneType}");
            logger(indent + "ProjectedZone: " + (ProjectedZone == null ? "null" : $"{ProjectedZone}"));
            // Omitted from the dump when unset, matching ToString.
            if (ProjectedZoneOffsetDistance.HasValue)
            {
                logger(indent + $"ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}");
            }
            logger(indent + $"Direction: {Direction}");
            logger(indent + "CrossSectionCriteria: " + (CrossSectionCriteria == null ? "null" : $"{CrossSectionCriteria}"));
        }
    }
}
