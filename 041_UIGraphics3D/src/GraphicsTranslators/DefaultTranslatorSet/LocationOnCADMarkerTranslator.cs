/*
 * Lists the location marker as a supported type and relies entirely on the base translator's
 * update behaviour.
 */
using System;
using UI.Interfaces.Graphics;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class LocationOnCADMarkerTranslator : GraphicsTranslatorBase
  {
    public override Type GetSupportedType() => typeof(LocationMarker);
  }
}
