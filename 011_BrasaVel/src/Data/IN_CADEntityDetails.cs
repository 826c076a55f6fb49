/*
 * Holds a CAD entity's path, its type name and a wrapper for its owning CAD toy in script-friendly
 * form, and converts back to a CADModelEntity. The three constructors find the owner in different
 * ways: by toy name in the current facade, by toy name in a given facade, or by matching the
 * entity's model among the facade's CAD toy view models. Convert parses Type back into an entity
 * type and takes the model from the owner's toy when that toy is a CADToy.
 */
using BrasaVel.Data.Base;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using System;
using System.Linq;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Data;

/// <summary>
/// A CAD model entity.
/// </summary>
public class IN_CADEntityDetails : IN_Data
{
    public IN_CADEntityDetails(string path, string type, string cadToy)
    {
        // Only this constructor calls Initialize; the other two set the properties directly.
        Initialize();
        EntityPath = path;
        Type = type;
        // The null-conditional chain leaves DataOwner null when there is no current facade, no
        // matching cubby or no view model.
        DataOwner = CurrentFacade?.ViewModelManager.ViewModelForToy(ScriptableObject.FindCubbyForFacade(CurrentFacade, cadToy)?.GetToy())?.Wrap();
    }

    public IN_CADEntityDetails(IFacade facade, string path, string type, string cadToy)
    {
        EntityPath = path;
        Type = type;
        // A blank cadToy gives no owner. Otherwise the name must resolve to a cubby, because the
        // result of FindCubbyForFacade is used without a null check.
        DataOwner = string.IsNullOrWhiteSpace(cadToy) ? null : facade.ViewModelManager.ViewModelForToy(ScriptableObject.FindCubbyForFacade(facade, cadToy).GetToy())?.Wrap();
    }

    public IN_CADEntityDetails(IFacade facade, CADModelEntity entity)
    {
        EntityPath = entity.EntityPath;
        Type = entity.TypeOfEntity.ToString();
        // Picks the first CAD toy view model whose model is the entity's owner.
        DataOwner = (facade?.ViewModelManager.AllToyViewModelsOfType<CadToyViewModel>()).FirstOrDefault(t => t.Toy.Model == entity.Owner).Wrap();
    }

    public string EntityPath { get; set; }

    public string Type { get; set; }

    public IN_Data DataOwner { get; set; }

    /// <summary>
    /// Converts the IN_CADEntityDetails to a CADModelEntity;
    /// </summary>
    public CADModelEntity Convert()
    {
        // If Type does not parse, type stays at the enum's default value, because the TryParse
        // result is not checked.
        Enum.TryParse(Type, out CADModelEntity.EntityType type);
        return new CADModelEntity((DataOwner?.Object.GetToy() as CADToy)?.Model, EntityPath, type);
    }
}
