using System;
using System.Runtime.CompilerServices;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    /// <summary>
    /// Identifies any <see cref="GraphicsTranslatorBase"/> class that should be part of the default translator set.
    /// <para /> Note: Keep it public because it's instantiated using <see cref="System.Activator.CreateInstance(Type)"/> which
    /// only finds public classes (<see cref="System.Reflection.BindingFlags.Public"/>).
    /// </summary>
    public class DefaultTranslatorAttribute : Attribute
    {
        /// <summary>
        /// Needs a public parameterless constructor, as the attribute is created through
        /// Activator.CreateInstance.
        /// </summary>
        public DefaultTranslatorAttribute()
        {
        }
    }
}
