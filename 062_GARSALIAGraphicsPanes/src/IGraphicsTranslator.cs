/*
 * Declares the translator contracts. A translator reports the type it handles, fills a provider
 * and entity set for an object at a given update level, and returns the entities used for
 * autoscaling, while the mesh variant also appends meshes. The translator set maps objects to
 * translators and carries nullable highlight, selection and de-emphasis overrides plus a
 * camera-change event.
 */
using GARSALIA.Core;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Translates objects from specific domains to graphical components
    /// </summary>
    public interface IGraphicsTranslator
    {
        Type GetSupportedType();
        void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet);
        IList<IGraphicsEntity> GetEntitiesForAutoscale(object obj, GraphicsEntitySet gfxSet);
    }

    public interface IGraphicsMeshTranslator : IGraphicsTranslator
    {
        void OnMeshAppendRequest(object obj, NMesh toAppend, IGraphicsProvider gPro, GraphicsEntitySet gfxSet);
    }

    /// <summary>
    /// Issue translation requests to translators
    /// </summary>
    public interface IGraphicsTranslatorSet
    {
        IGraphicsTranslator GetTranslatorForObject(object obj);
        void OnSceneUpdate(bool cameraChanged);
        bool? HighlightedOverride { get; set; }
        bool? SelectedOverride { get; set; }
        bool? IsDeemphasizedOverride { get; set; }
        IGraphicsDirectRequests GfxDirect { get; set; }
        IGraphicsPane Pane { get; set; }
        event CameraChangedHandler CameraChanged;
    }
}
