using System;
using GARSALIA.Core;

namespace UI.Scripting.Annotations {
    /// <summary>
    /// Metadata only; marks a method whose parameter named by formatParameterName holds a composite
    /// format string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        public StringFormatMethodAttribute(string formatParameterName)
        {
            // This stores the parameter's name, not its value.
            FormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Marker with no members; only its presence on a parameter matters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    /// <summary>
    /// Allowed on any target. The parameterless constructor means Required is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        public LocalizationRequiredAttribute() : this(true)
        {
        }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        public bool Required { get; private set; }
    }

    /// <summary>
    /// It is applied to itself with typeof(Attribute), so classes it marks are expected to derive
    /// from Attribute. AllowMultiple lets one class require several base types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        public BaseTypeRequiredAttribute([NotNull] Type baseType)
        {
            // NotNull is metadata only; baseType is stored as given without a check.
            BaseType = baseType;
        }

        [NotNull]
        public Type BaseType { get; private set; }
    }

    /// <summary>
    /// Marker for parameters; it has no members and no runtime effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that a method does not make any observable state changes.
    /// </summary>
    /// <example>
    /// <code>
    /// [Pure] int Multiply(int x, int y) { return x * y; }
    /// void M() { Multiply(123, 42); } // Warning: Return value of pure method is not used
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }

    /// <summary>
    /// Assembly-level and repeatable, one instance per location format. The constructor discards
    /// format, but the argument is still kept in the attribute metadata, where readers of custom
    /// attribute data find it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern as the master location format: repeatable, assembly-level, argument kept only
    /// in metadata.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern, for area view locations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern, for master locations outside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern, for partial view locations outside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// Same pattern, for view locations outside areas.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC Master. Use this attribute
    /// for custom wrappers similar to 
    /// <code>MyClasss.set_Master([AspMvcMaster] string value)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC model type. Use this attribute
    /// for custom wrappers similar to 
    /// <code>MyClasss.set_ModelType([AspMvcModelType] string value)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]

    public sealed class AspMvcModelTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute, indicates 
    /// that this parameter is an MVC PartialView. Use this attribute for custom wrappers 
    /// similar to <code>Html.RenderPartial([AspMvcPartialView] string partialViewName)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// Marker for classes and methods; no members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC display template. Use this attribute
    /// for custom wrappers similar to 
    /// <code>Html.DisplayForModel([AspMvcDisplayTemplate] string templateName)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC editor template. Use this attribute
    /// for custom wrappers similar to 
    /// <code>Html.EditorForModel([AspMvcEditorTemplate] string templateName)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC template. 
    /// Use this attribute for custom wrappers similar to 
    /// <code>Html.RenderPartial(string viewName, object model, [AspMvcTemplate] string templateName)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.Net MVC attribute. When applied to a parameter of an attribute,
    /// indicates that this parameter is an MVC view. 
    /// Use this attribute for custom wrappers similar to 
    /// <code>Html.RenderPartial(string viewName, object model, [AspMvcView] string templateName)</code>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// Marker for properties and parameters; no members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marker for methods and parameters, inherited by overrides.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
    }
}
