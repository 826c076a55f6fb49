/*
 * Extends a component selection with the CAD pick data, exposing the picked point and surface
 * normal read straight from the stored info.
 */
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.GraphicsPanes;
using GARSALIA.Core;
using UI.Interfaces.Data;
using GARSALIA.CAD;

namespace UI.BusinessLogic
{
    public class CadComponentSelection : ComponentSelection, ICadComponentSelection
    {
        public SelectedObCADModelInfo ComponentInfo { get; set; }

        public CadComponentSelection(Toy toy, List<Ray> selectionRays, SelectedObCADModelInfo info) : base(toy, selectionRays)
        {
            ComponentInfo = info;
        }


        /// <summary>
        /// Equal only when the base comparison passes, the other is also a CAD selection, and both
        /// picked sub-entities resolve to the same entity; both infos need a sub-entity.
        /// </summary>
        public override bool IsEqual(IComponentSelection compareTo)
        {
            return base.IsEqual(compareTo) &&
                   compareTo is CadComponentSelection other && other.ComponentInfo.SubEntity.Entity.IsSameEntity(ComponentInfo.SubEntity.Entity);
        }

        public NVector3 SelectedPoint => ComponentInfo.SelectedPointOnModel;
        public NVector3 SelectedPointNormal => ComponentInfo.SelectedNormalOnModel;
    }
}
