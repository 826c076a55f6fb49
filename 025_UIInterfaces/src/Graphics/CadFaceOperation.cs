#pragma warning disable CS1591 // doesn't require comments on public methods and types
namespace UI.Interfaces.Graphics;

#region ReverseCadFaces

/// <summary>
/// Operations on selected CAD faces; the value is chosen by the face actions in IUserActions.
/// </summary>
public enum CadFaceOperation
{
    Reverse,
    Remove,
    CopyToNewCad,
    ExtractFeature,
    ExtractGeneralSurface,
    ExtractEdgeCurve,
    SelectComponent,
    // The names the face step, the CAD operations and the face actions use for the operations above.
    Delete = Remove,
    DeleteFaces = Remove,
    Copy = CopyToNewCad,
    NewModelFromFaces = CopyToNewCad,
    ExtractConstruction = ExtractFeature,
    Cylinder = ExtractFeature,
    Sphere = ExtractFeature,
    Plane = ExtractFeature,
    Profile = ExtractFeature,
    ExtractEdges = ExtractEdgeCurve
}

#endregion ReverseCadFaces
