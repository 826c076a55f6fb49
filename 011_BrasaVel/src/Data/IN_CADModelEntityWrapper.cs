/*
 * Pairs IN_CADEntityDetails with highlight and selection flags, and converts to and from the
 * graphics-pane CADModelEntityWrapper.
 */
using GARSALIA.CAD;
using GARSALIA.GraphicsPanes;
using System;
using UI.Interfaces.Data;

namespace BrasaVel.Data;

/// <summary>
/// A CAD model entity wrapper.
/// </summary>
public class IN_CADModelEntityWrapper
{
    public IN_CADModelEntityWrapper(bool highlight, bool selected, IN_CADEntityDetails details)
    {
        Highlighted = highlight;
        Selected = selected;
        Entity = details;
    }

    public IN_CADModelEntityWrapper(IFacade facade, CADModelEntityWrapper info)
    {
        Highlighted = info.Highlighted;
        Selected = info.Selected;
        // The details are built with the facade, so the entity's owner is looked up among that
        // facade's CAD toy view models.
        Entity = new IN_CADEntityDetails(facade, info.Entity);
    }

    public bool Highlighted { get; set; }

    public bool Selected { get; set; }

    public IN_CADEntityDetails Entity { get; set; }

    /// <summary>
    /// Converts the IN_CADModelEntityWrapper to a CADModelEntityWrapper;
    /// </summary>
    public CADModelEntityWrapper Convert()
    {
        var cadEntity = new CADModelEntityWrapper();
        // Entity must be set here; its conversion supplies the model, the path and the type.
        cadEntity.Entity = Entity.Convert();
        cadEntity.Highlighted = Highlighted;
        cadEntity.Selected = Selected;

        return cadEntity;
    }
}
