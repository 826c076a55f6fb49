/*
 * Copies the selected and highlighted flags from a CAD model entity wrapper onto the CAD model
 * graphics entity already held in the set, then refreshes that entity. It never creates an entity
 * itself.
 */
using System;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CADModelEntityWrapperTranslator : GraphicsTranslatorBase
  {
    public override Type GetSupportedType() => typeof(CADModelEntityWrapper);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CADModelEntityWrapper gfxWrapper = obj as CADModelEntityWrapper;
      if (gfxWrapper == null) return;
      IGraphicsCADModelEntity entity = gfxSet.GetEntity() as IGraphicsCADModelEntity;
      // With no CAD model entity in the set, the update returns without drawing anything for this
      // wrapper.
      if (entity == null) return;
      entity.Selected = gfxWrapper.Selected;
      entity.Highlighted = gfxWrapper.Highlighted;
      entity.Update();
    }
  }
}
