namespace belleLix.Algo.Section.MeshRadialSection
{
    using valradex;
    using valradex.Data;
    using Surface = valradex.Data.Surface;
    using valradex.Point;
    using System;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Mesh to be sectionned.
        /// </summary>
        public Surface.IMMesh Mesh;

        /// <summary>
        /// First point on the axis of the radial section.
        /// </summary>
        public MGPointT<double> FirstPointOnAxis;

        /// <summary>
        /// Second point on the axis of the radial section.
        /// </summary>
        public MGPointT<double> SecondPointOnAxis;

        /// <summary>
        /// A point on first plain.
        /// </summary>
        public Nullable<MGPointT<double>> PointOnTheFirstPlane;

        /// <summary>
        /// Default value is 1.
        /// </summary>
        public uint NumberOfSections = 1;

        /// <summary>
        /// Maximum angle between two computed sections.
        /// </summary>
        public Unit.Radian MaxAngle;

        /// <summary>
        /// Distance between to consecutive sections
        /// </summary>
        public double OffsetDistance;

        /// <summary>
        /// Minimum points in order to return a closed piece of section.
        /// </summary>
        public uint MinClosedLine;

        /// <summary>
        /// Minimum points in order to return an opened piece of section.
        /// </summary>
        public uint MinOpenedLine;

        /// <summary>
        /// Mode for chaining.
        /// </summary>
        public ChainingMode Mode;

        /// <summary>
        /// Absolute accuracy.
        /// </summary>
        public Nullable<double> AbsoluteAccuracy;

        /// <summary>
        /// Delegate function for the progress bar.
        /// </summary>
        public ProgressDelegate Thermo;
    }
}
