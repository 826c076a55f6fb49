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
    Copy,
    Cylinder,
    Delete,
    DeleteFaces,
    ExtractConstruction,
    ExtractEdges,
    NewModelFromFaces,
    Plane,
    Profile,
    Sphere,
    SelectComponent
}

#endregion ReverseCadFaces
