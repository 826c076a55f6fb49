using System;

/// <summary>
/// Obsolete members keep their places so the values of later members stay stable.
/// </summary>
public enum CloudType
{
    /// <summary>
    /// a raw imported cloud, can't be deleted
    /// </summary>
    Imported,
    /// <summary>
    /// this is obsolete and can be changed to a new type at anytime, with migration based on soemthing.
    /// Until then, don't use it. We have Related children now.
    /// </summary>
    [Obsolete]
    MeasuredCloud,
    /// <summary>
    /// this is obsolete and can be changed to a new type at anytime, with migration based on soemthing.
    /// Until then, don't use it. We have Related children now.
    /// </summary>
    [Obsolete]
    Feature,
    /// <summary>
    /// Values are positional; add new members only at the end.
    /// </summary>
    Extraction,
    Filter,
    CrossSectionSlice,
    /// <summary>
    /// the Derived Cloud extrapolated from a GDT Check 
    /// </summary>
    Vertex,
    Error,
    FromCloudPoints,
    Output,
    /// <summary>
    /// useful for when you don't want output to be set to the type by default
    /// </summary>
    Finalized,
    /// <summary>
    /// When cloud points of a mesh are extracted like to represent an evaluation
    /// that occurred around a particular mesh. Useful for Rendering that custom Mesh in Construction
    /// Details, Evaluation cloud, Mesh Output, etc
    /// </summary>
    MeshDerivedCloud,
    ApertureOrigin,
    ApertureOriginDeviations,
    Color,
    ColorMap,
    CrossSectionDeviations,
    Splitted = 18,
    Uniform = 20,
    /// <summary>
    /// A cloud read from a PLY file: an imported cloud.
    /// </summary>
    Raw = Imported
}
