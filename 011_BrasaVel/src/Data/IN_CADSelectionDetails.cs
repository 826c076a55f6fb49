/*
 * Describes a picked point on a CAD model for scripts: the point, the normal, the entity details,
 * an index and the owning object's path. It converts back to an ICadComponentSelection. Two
 * constructors take script-side values and derive the object path from the entity's owner. The
 * third unpacks a SelectedObCADModelInfo and keeps the point and normal only when they are valid.
 * Convert reverses this: a null point or normal becomes NVector3.Invalid, the point is converted
 * to building coordinates, the owner is looked up again from ObjectPath, and a single ray built
 * from the point and normal is passed along with the rebuilt info.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic;
using UI.Interfaces.Data;

namespace BrasaVel.Data;

/// <summary>
/// CAD model entity details.
/// </summary>
public class IN_CADSelectionDetails : IN_Data, IMultiLineOutput
{

    public IN_CADSelectionDetails(IN_NVector point, IN_UnitVector normal, IN_CADModelEntityWrapper modelEntity)
    {
        Initialize();
        SelectedPoint = point;
        SelectedNormal = normal;
        ModelEntity = modelEntity;
        // DetailsEntity and ModelEntity.Entity refer to the same object here, as they do in the
        // other constructors.
        DetailsEntity = modelEntity.Entity;
        ObjectPath = modelEntity.Entity?.DataOwner?.Object?.GetToy().GetPath();
    }

    public IN_CADSelectionDetails(IN_NVector point, IN_UnitVector normal, IN_CADEntityDetails entity)
    {
        Initialize();
        SelectedPoint = point;
        SelectedNormal = normal;
        DetailsEntity = entity;
        // A bare details object is wrapped as neither highlighted nor selected.
        ModelEntity = new IN_CADModelEntityWrapper(false, false, entity);
        ObjectPath = entity.DataOwner?.Object?.GetToy().GetPath();
    }

    public IN_CADSelectionDetails(SelectedObCADModelInfo info)
    {

        // When Ob is not a toy view model, every property keeps its default, including a null
        // SelectedPoint, which Convert then maps to the invalid vector.
        if (info.Ob is IToyViewModel cad)
        {
            SelectedPoint = info.SelectedPointOnModel.IsValid() ? new IN_NVector(info.SelectedPointOnModel) : null;
            SelectedNormal = info.SelectedNormalOnModel.IsValid() ? new IN_UnitVector(info.SelectedNormalOnModel) : null;
            ModelEntity = new IN_CADModelEntityWrapper(false, false, new IN_CADEntityDetails(cad.Facade, info.SubEntity.Entity));
            DetailsEntity = ModelEntity.Entity;
            Index = info.Index;
            ObjectPath = cad.GetToy().GetPath();
        }
    }

    public IN_NVector SelectedPoint { get; set; }

    public IN_UnitVector SelectedNormal { get; set; }

    public IN_CADEntityDetails DetailsEntity { get; set; }

    public IN_CADModelEntityWrapper ModelEntity { get; set; }

    public int Index { get; set; }

    public string ObjectPath { get; set; }

    public ICadComponentSelection Convert(IFacade facade)
    {
        // Only the point is converted to building coordinates; the normal is passed on as stored.
        var selectedPoint = SelectedPoint != null ? ConvertToBuildingCoordinate(SelectedPoint.GetVector()) : GARSALIA.Core.NVector3.Invalid;
        var cadToy = new IN_Data(ObjectPath)?.Object?.GetToy();

        var returnInfo = new SelectedObCADModelInfo();
        returnInfo.Index = Index;
        // Ob is looked up again from ObjectPath in the given facade, not carried over from
        // construction.
        returnInfo.Ob = facade.ViewModelManager.ViewModelForToy(ScriptableObject.FindCubbyForFacade(facade, ObjectPath)?.GetToy());
        returnInfo.SelectedNormalOnModel = SelectedNormal?.UnitVector ?? GARSALIA.Core.NVector3.Invalid;
        returnInfo.SelectedPointOnModel = selectedPoint;
        // ModelEntity must be non-null, because it is converted without a check.
        returnInfo.SubEntity = ModelEntity.Convert();

        // The ray starts at the converted building-coordinate point, not at SelectedPoint as
        // stored.
        return new CadComponentSelection(cadToy, new[] { new IN_Ray(new IN_NVector(selectedPoint), SelectedNormal, 1).Convert() }.ToList(), returnInfo);
    } 
}
