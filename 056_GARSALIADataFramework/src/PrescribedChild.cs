using System;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Prescribed children are toys that are expected to exist for a given toy, that have a specific purpose.
    /// They also require that the toys in question be unique, meaning that you can not insert another of a
    /// prescribed child type into a toy.
    /// </summary>
    public enum PrescribedChild
    {
        /// <summary>
        /// Stored data may hold these values by number, so new entries belong at the end and none
        /// should be removed.
        /// </summary>
        Unprescribed,
        Inputs,
        Nominal,
        Actual,
        Instrument,
        /// <summary>
        /// Kept, though obsolete, so later values keep their numbers.
        /// </summary>
        [Obsolete]
        Observations,
        Notes,
        Mesh,
        Clipping,
        Primary,
        Secondary,
        Origin,
        Planes,
        Data,
        View,
        Visibility,
        Annotations,
        MeasurementSet,
        FrameOfReference,
        Measurements,
        Features,
        Datums,
        PrimaryDatums,
        SecondaryDatums,
        TertiaryDatums,
        DatumUse,
        Datum,
        DirectionFeatures,
        [Obsolete]
        FinalMesh,
        GDT,
        Reference,
        VectorGroup,
        Relationships,
        ComputedNominal,
        ConditionedCloud,
        ConditionedEdgeCloud,
        VoxelReducedCloud,
        ColoredCloud,
        ColoredMesh,
        FeatureExtractionCloud,
        HelperPoints,
        Options,
        Callouts,
        Instruments,
        Points,
        Dimensions,
        FilterGeometry,
        GridCloud,
        VertexCloud,
        HighPoint,
        LowPoint,
        Shown,
        Hidden,
        Callout,
        CloudSlice,
        VectorGroupAxisCenter,
        VectorGroupCenterCenter,
        CardinalPoints,
        FilteredCloud,
        Perimeters,
        DimensionX,
        DimensionY,
        DimensionZ,
        DimensionXY,
        DimensionXZ,
        DimensionYZ,
        Dimension3D,
        ScanInstruction,
        ScanPointsInstruction,
        AutoMeasure,
        Fixed,
        Moving,
        ActivePlayList,
        RingBandCloud,
        BestFitPointsCloud,
        FeatureExtractionMesh,
        Context,
        PreviewMesh,
        Contributors,
        FirstPad,
        SecondPad,
        FirstPadFilteredCloud,
        SecondPadFilteredCloud,
        FirstPadCriticalPoint,
        SecondPadCriticalPoint,
        CardinalPointEndA,
        CardinalPointEndB,
        CardinalPointMiddle,
        SurfaceFilterCloud,
        ReportingFrameOfReference
    }

    /// <summary>
    /// Tells whether a prescribed child belongs to the nominal or the actual side.
    /// </summary>
    public enum PrescribedChildContext
    {
        Nominal,
        Actual,

    }
}
