using GARSALIA.Core;
using GARSALIA.Graphics;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GARSALIA.GraphicsPanes
{
    //mouseover info args

    public class SelectedObCloudPointsInfo : SelectedObInfo
    {
        /// <summary>
        /// Starts empty, never null, and holds each point index at most once, so duplicates
        /// collapse.
        /// </summary>
        public HashSet<int> PointIndices;

        public SelectedObCloudPointsInfo()
            : base()
        {
            PointIndices = new HashSet<int>();
        }
    }

    /// <summary>
    /// Carries the hit location and surface normal under the cursor, plus any sub-entity or edge
    /// point that was hit.
    /// </summary>
    public class SelectedObCADModelInfo : SelectedObInfo
    {
        public NVector3 SelectedPointOnModel { get; set; } //point on model
        public NVector3 SelectedNormalOnModel { get; set; } //normal where cursor indicated
        public CADModelEntityWrapper SubEntity { get; set; }
        public GARSALIA.CAD.CADEdgePoint EdgePoint { get; set; }
    }

    /// <summary>
    /// Reports the nearest vertex by index and position, and the normal computed from the facet
    /// that was hit.
    /// </summary>
    public class SelectedObMeshInfo : SelectedObInfo
    {
        public ulong SelectedVertexIndex { get; set; }
        public NVector3 SelectedVertex { get; set; } //vertex point on model
        public NVector3 SelectedFacetComputedNormal { get; set; } //computed normal on model (exact fit to facet)
    }

    //cad model selection sub entity

    public class CADModelEntityWrapper
    {
        /// <summary>
        /// Highlighted and Selected are separate flags, so a sub-entity can be in either state,
        /// both, or neither.
        /// </summary>
        public bool Highlighted;
        public bool Selected;
        public GARSALIA.CAD.CADModelEntity Entity;
    }
}
