/*
 * Declares an empty attribute type that carries no data and defines no behaviour of its own.
 */
using System;


namespace UI.Graphics3D.GraphicsTranslators.CrossSectionViewTranslatorSet
{
  public class CrossSectionViewTranslatorAttribute : Attribute
  {
  }
}
