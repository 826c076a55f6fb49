namespace GARSALIA.Graphics;

using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.CAD;
using System.Drawing;
using GARSALIA.Geometry;

/// <summary>
/// Base contract for every item placed in the scene by an IGraphicsProvider.
/// </summary>
public interface IGraphicsEntity
{
    /// <summary>
    /// Placement of the entity in the scene.
    /// </summary>
    NTransform Frame { get; set; }
    Color DisplayColor { get; set; }
    object UserData { get; set; }
    /// <summary>
    /// UserData and UserIndex are for the caller to tag entities; nothing in these interfaces reads
    /// them.
    /// </summary>
    int UserIndex { get; set; }
    GeometryBase ExtractedGeom { get; set; } // required geometric types are filled in from and dmx file... such as N.Transform, Color, and the other entity specific geometries
    bool Visible { get; set; }
    bool Highlighted { get; set; }
    bool Selected { get; set; }
    bool HitTestable { get; set; }
    bool Draggable { get; set; }
    bool Overlay { get; set; } // true entities render on top of all scene geometry; false entities render relative to the scene's (and other entities) geometry
    int ZDisplacement { get; set; } //used to shift entities in Z to create layers from near to far (normal, overlay, callout)
    bool AlwaysOnTop { get; set; } // true entities do not follow the default Overlay rendering.  They always render on top of any other geometry. Used for callout geometry and texts.
    double AlwaysOnTopDepthRangeNear { get; set; }  // lets the user decide where in the depth range we should place these objects since setting them in front vs. behind doesn't always work right
    double AlwaysOnTopDepthRangeFar { get; set; }   // lets the user decide where in the depth range we should place these objects since setting them in front vs. behind doesn't always work right
    /// <summary>
    /// Pass null for checkAtCameraState to test against the current camera; padding is in window
    /// units.
    /// </summary>
    bool IsCompletelyInView(double horzPaddingWindowUnits, double vertPaddingWindowUnits, CameraState checkAtCameraState = null);
    void Update(); // causes the graphics scene to transform, remove, add, etc based on any changes to this entity (or the changes have already happened, however this additional call doesn't hurt)
    void Remove(); // removes the entity from the scene
}

/// <summary>
/// Tag interfaces with no members; code can branch on them to tell wire and surface geometry from
/// containers.
/// </summary>
public interface IGraphicsGeom : IGraphicsEntity { } // a tag unifier interface used by lines and planer surfaces to denote they have no real solid geometry (i.e., no additonal info besides color, line thickness, and frame) and should not be parents of any other type (except other graphics geom) (entities base)
public interface IGraphicsWireGeometry : IGraphicsGeom // a tag unifier interface used by lines, graphics text, callout lines and triads to denote they have no real solid geometry (i.e., no additonal info besides color, line thickness, and frame) and should not be parents of any other type (except other graphics geom) (entities base)
{ 
    bool Dashed { get; set; }
    double LineThicknessPixels { get; set; }
}
public interface IGraphicsSurfaceGeometry : IGraphicsGeom  // a tag unifier interface used by cylinders, parabaloids, etc. (entities base)
{ }

// Orientation frame denoting if its in use, its orientation, and how large to make it
public interface IGraphicsFrame : IGraphicsEntity
{
    bool Active { get; set; }
    double Size { get; set; }
}

public interface IGraphicsLine : IGraphicsWireGeometry
{
    double Length { get; set; }
    bool DrawArrowAtStart { get; set; }
    bool DrawArrowAtEnd { get; set; }
}

/// <summary>
/// The list has no setter; points are changed by editing the returned list in place.
/// </summary>
public interface IGraphicsPolyLine : IGraphicsWireGeometry
{
    List<NVector3> Points { get; }  // loc(0), loc(1), ..., loc(N)
}

public interface IGraphicsCircle : IGraphicsWireGeometry
{
    double Radius { get; set; }
}
public interface IGraphicsEllipse : IGraphicsWireGeometry
{
    double MajorAxis { get; set; }
    double MinorAxis { get; set; }
}
/// <summary>
/// Angle units are not fixed by this interface.
/// </summary>
public interface IGraphicsArc : IGraphicsWireGeometry
{
    double Radius { get; set; }
    double AngleStart { get; set; }
    double AngleEnd { get; set; }
    bool DrawArrows { get; set; }
}
/// <summary>
/// Provide either BoundingPoints or Size; Size lets the provider choose the extent itself.
/// </summary>
public interface IGraphicsPlane : IGraphicsWireGeometry
{
    List<NVector3> BoundingPoints { get; set; }
    double Size { get; set; }       // Lets the graphics provider guess at the appropriate size for the plane if you just supply a size instead of bounding points.  Handy when you're updating a plane and are using something like GetAutoscaledCamera to get the min bounds arount the plane.
}
public interface IGraphicsPoint : IGraphicsEntity
{
    PointMarkerType PointMarkerType { get; set; }
    double PointSize { get; set; }
    PointSizeUnits PointSizeUnits { get; set; }
}
/// <summary>
/// A point cloud is a container; the point-range methods take unsigned start and count, while the
/// color overloads take int indices.
/// </summary>
public interface IGraphicsPointCloud : IGraphicsEntityContainer
{
    CloudPointMarkerType PointMarker { get; set; }
    double PointSize { get; set; }
    CloudPointSizeUnits PointSizeUnits { get; set; }
    CloudPerformanceMode PerfMode { get; set; }
    void Clear();
    void Add(IList<NVector3> pts);
    /// <summary>
    /// Memory overload lets callers pass a slice without copying it into a list first.
    /// </summary>
    void Add(Memory<NVector3> ptsMemory);
    void RemovePoints(ulong startIndex, ulong count);
    void RemovePointsFromIndex(ulong startIndex);
    void RemovePointColors(ulong startIndex, ulong count);
    void SetPointColors(IList<Color> colors);
    void SetPointColors(int startIndex, IList<Color> colors);
    /// <summary>
    /// Maps each byte in values onto a color between lowColor and highColor, starting at
    /// startIndex; amount is passed on to the provider.
    /// </summary>
    void SetPointColorsWithByteMapper(int startIndex, Span<byte> values, Color lowColor, Color highColor, float amount);
    void SetPointColors(int startIndex, int count, Color color);
    void SetPointColors(ICollection<int> pointIndices, Color color);    // allows color changes to sparse subsets of the point cloud
    void RemovePointColors();
    void RemovePointColors(ICollection<int> pointIndices);    // allows color changes to sparse subsets of the point cloud
    void SetPointVisibilities(ulong startIndex, ulong totalCount, bool isVisible);
    void SetPointVisibilities(ICollection<int> indices, bool visible);    // allows visibility changes to sparse subsets of the point cloud
    /// <summary>
    /// Unset clears per-point visibility for the range rather than setting it to hidden.
    /// </summary>
    void UnsetPointVisibilities(ulong startIndex, ulong totalCount);
    ulong GetPointCount();
    /// <summary>
    /// Shows the direction of every everyIth point when the mode includes directions.
    /// </summary>
    void ShowDirections(int everyIth, PointCloudDisplayMode mode);
    /// <summary>
    /// Pushes changed point colors of the first count entries to the display.
    /// </summary>
    void UpdatePointColors(int count);
}
public interface IGraphicsEntityContainer : IGraphicsEntity { } // used just to tag entities that could consist of a collection of other entities so no infinite recursion is possible.  In other words, if an IGraphicsCylinder returns an IGraphicsParaboloid, the result will be the parabaloid but not signed up for resize and removal when the cylinder gets moved and removed so it will go stale causing memory leaks or worse.

// object displayed relative to the active scene frame... also used as a container to other geometry... (container base)
public interface IGraphicsSceneObject : IGraphicsEntityContainer
{
    /// <summary>
    /// Data is untyped; general UI code expects an IGraphicsEntity or a List of them.
    /// </summary>
    object Data { get; set; } // IGraphicsEntity or List<IGraphicsEntity> for general purpose UI, other types can be used for dependency driven semantics
    bool OverrideColorRGB { get; set; }
}

public interface IGraphicsMesh : IGraphicsEntityContainer
{
    /// <summary>
    /// colorCount is passed with the array, so fewer colors than the array length can be used.
    /// </summary>
    void SetMesh(NMesh mesh, Color[] colors, int colorCount);
    void SetMesh(NMesh mesh);
    /// <summary>
    /// The start indices give where the appended vertices, faces and normals begin; they default to
    /// 0.
    /// </summary>
    void AppendMesh(NMesh mesh, Color[] colors, int colorCount, int vtxStartIdx = 0, int faceStartIdx = 0, int normalStartIdx = 0);
    void UpdateColors(NMesh meshData, Color[] colors, int colorCount);
    bool EnableLighting { get; set; }
    /// <summary>
    /// Write-only property here and on IGraphicsCADModel; there is no getter to read it back.
    /// </summary>
    bool OverrideColorRGB { set; }
    bool UseBackFaceColor { get; set; }
    Color BackFaceColor { get; set; }
    SpecularType Specular { get; set; }
    bool ShowEdges { get; set; }
}

/// <summary>
/// Radii goes with Points and Colors gives one color per segment; none of these lists has a setter.
/// </summary>
public interface IGraphicsPolyCylinder : IGraphicsSurfaceGeometry
{
    List<NVector3> Points { get; }  // loc(0), loc(1), ..., loc(N)
    List<double> Radii { get; }
    IList<Color> Colors { get; }    // color of each segment
    bool EnableLighting { get; set; }
}

public interface IGraphicsCylinder : IGraphicsSurfaceGeometry
{
    double Length { get; set; }
    double Radius { get; set; }
    /// <summary>
    /// The two end centres and end radii, for a cylinder placed by its ends rather than by Frame
    /// and Length (as a perimeter's edges are).
    /// </summary>
    NVector3 EndPointA { get; set; }
    NVector3 EndPointB { get; set; }
    double EndRadiusA { get; set; }
    double EndRadiusB { get; set; }
    /// <summary>
    /// Whether a pick can land on the cylinder: the entity's HitTestable under the name the
    /// translators use.
    /// </summary>
    bool Pickable { get => HitTestable; set => HitTestable = value; }
    /// <summary>
    /// Where several entities lie under one pick, the one with the higher priority wins.
    /// </summary>
    int PickingPriority { get; set; }
}

public interface IGraphicsCone : IGraphicsSurfaceGeometry
{
    double Length { get; set; }
    double Angle { get; set; }      // full angle
    double ThetaStart { get; set; }
    double ThetaSpan { get; set; }
    double WallThickness { get; set; }
}

public interface IGraphicsParaboloid : IGraphicsSurfaceGeometry
{
    double Length { get; set; }
    double K { get; set; }
    double ThetaStart { get; set; }
    double ThetaSpan { get; set; }
    double WallThickness { get; set; }
}

public interface IGraphicsCADModel : IGraphicsEntityContainer
{
    CADModel CADModel { get; set; } // must be set when this IGraphicsCADModel is created since we need it to populate the scene and because we need it later when we need to reference the cad model in an extract operation
    bool SuppressEdges { get; set; } // check all scene objects after load render their edges.  Pass true if you dont want edges rendered.
    /// <summary>
    /// Paths identify entities inside the CAD model; passing both sets replaces the selection and
    /// highlight state together.
    /// </summary>
    void SetSelectedAndHighlightedEntities(HashSet<string> selectedEntityPaths, HashSet<string> highlightedEntityPaths);
    bool OverrideColorRGB { set; }
    bool UseBackFaceColor { get; set; }
    Color BackFaceColor { get; set; }
    IList<Plane> ClippingPlanes { get; set; }
    bool ShowPMI { get; set; }
}

/// <summary>
/// EntityInModel is a surface or an edge entity, so check its runtime type before use.
/// </summary>
public interface IGraphicsCADModelEntity : IGraphicsEntity  // unlike the IGraphicsCADModel which can only be a container and is never actually rendered, this is rendered
{
    CADModelEntity EntityInModel { get; set; }   // can be either a CADSurfaceEntity or a CADEdgeEntity, for use with the zeus conversion utility methods to create derived entities to manipulate and return to the user
}

public interface IGraphicsSphere : IGraphicsSurfaceGeometry
{
    double Radius { get; set; }
}

public interface IGraphicsSlot : IGraphicsWireGeometry
{
    SlotShape Shape { get; set; }
    double Length { get; set; }
    double Width { get; set; }
}

public interface IGraphicsText: IGraphicsWireGeometry
{
    string Text { get; set; }
    string Font { get; set; }
    double Size { get; set; }
    TextSizeUnits SizeUnits { get; set; }
    TextAlignmentType Alignment { get; set; }
    bool Background { get; set; }
    Color BackgroundColor { get; set; }
    /// <summary>
    /// Used for text that sits on a callout leader line.
    /// </summary>
    bool RoundedBackground { get; set; } // Set to "True" for text called out in a Leader Line
}

public interface IGraphicsCalloutLeaderLine : IGraphicsWireGeometry
{
    /// <summary>
    /// Attach point is in window units, unlike the world Frame used by other entities.
    /// </summary>
    WindowPos WindowAttachPoint { get; set; }
}

public interface IGraphicsTexturedQuad : IGraphicsGeom
{
    double SizeInWorld { get; set; }
    string TexturePath { get; set; }
}

public interface IGraphicsTorus : IGraphicsSurfaceGeometry
{
    double MajorRadius { get; set; }
    double MinorRadius { get; set; }
}
