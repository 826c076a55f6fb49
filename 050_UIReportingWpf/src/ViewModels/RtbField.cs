/*
 * Defines rich-text document fields whose shown text comes from a delegate: page numbers, dates,
 * times, units, project info and user-defined values. The abstract base builds the code fragment
 * as "{TypeName}" and the result fragment from ValueFunc. It stores that value in FieldProperty so
 * it is also written as the field argument. Refresh briefly registers the live instance with
 * CodeBasedFieldFactory under its type name while the editor updates the field, then restores the
 * generic instance. Each subclass supplies the type name, a localized description and its own
 * property definition, and most also supply a cloning CreateInstance.
 */
using GARSALIA.Data.Metrology;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Model.Fields;
using Telerik.Windows.Documents.Model.Fields.CodeExpressions;
using Telerik.Windows.Documents.Model.Styles;
using Telerik.Windows.Documents.Model.Styles.Enums;
using Telerik.Windows.Controls;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Reporting.Wpf.Helpers;
using Element = Telerik.Windows.Documents.Model.Element;
using Paragraph = Telerik.Windows.Documents.Model.Paragraph;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Telerik.Windows.Documents.Model.Structures;

namespace UI.Reporting.Wpf.ViewModels
{
    /// <summary>
    /// Localizable, serializable CodeBasedField with a data reliant description and value.
    /// </summary>
    public abstract class RtbField : CodeBasedField, INotifyPropertyChanged
    {
        /// <summary>
        /// Property holding the field's value.
        /// </summary>
        public FieldProperty FieldProperty;

        /// <summary>
        /// Localizable description of the field as it appears in a "Fields" menu.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Generic instance of the field, registered with the field factory.
        /// </summary>
        protected abstract RtbField GenericInstance { get; }

        /// <summary>
        /// Function which updates the value the field will show on next document refresh.
        /// </summary>
        public Func<string> ValueFunc;

        /// <summary>
        /// Style that will be pasted, retroactively, onto the saved field. If null, uses the first letter style pattern (default).
        /// </summary>
        public StyleDefinition PreUpdateStyle { get; set; }

        /// <summary>
        /// Base factory behaviour returns a new generic instance per call, with none of this
        /// field's state copied. Subclasses that override this method clone instead.
        /// </summary>
        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            return GenericInstance;
        }

        /// <summary>
        /// Refreshes the field with a new value.
        /// </summary>
        /// <param name="parser">Editor control.</param>
        /// <param name="valueFunc">Function which updates the value the field will show on next document refresh.</param>
        public void Refresh(Telerik.Windows.Documents.Model.RadDocumentEditor parser, Func<string> valueFunc)
        {
            // The style at the field start is captured first, so the regenerated result keeps the
            // surrounding text formatting. If this is null, the style is read from FieldStart when
            // the result is built.
            PreUpdateStyle = GetCurrentStyle(FieldStart);
            ValueFunc = valueFunc;

            // While UpdateField runs, the factory for this type name hands out this instance
            // itself, so the result is generated with this ValueFunc and PreUpdateStyle rather
            // than a placeholder.
            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this;
            });

            parser.UpdateField(this.FieldStart);

            // Afterwards the registration goes back to the generic instance, so fields of this
            // type created later do not share this object.
            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this.GenericInstance;
            });
        }

        /// <summary>
        /// Refreshes the field with a new value.
        /// </summary>
        /// <param name="parser">Editor control.</param>
        public void Refresh(Telerik.Windows.Documents.Model.RadDocumentEditor parser)
        {
            // Same sequence as the overload above, but the current ValueFunc is kept.
            PreUpdateStyle = GetCurrentStyle(FieldStart);

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this;
            });

            parser.UpdateField(this.FieldStart);

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this.GenericInstance;
            });
        }

        /// <summary>
        /// Refreshes the field with a new value.
        /// </summary>
        /// <param name="parser">Editor control.</param>
        /// <param name="valueFunc">Function which updates the value the field will show on next document refresh.</param>
        public void Refresh(Telerik.Windows.Controls.RadRichTextBox parser, Func<string> valueFunc)
        {
            PreUpdateStyle = GetCurrentStyle(FieldStart);
            ValueFunc = valueFunc;

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this;
            });

            parser.UpdateField(this.FieldStart);

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this.GenericInstance;
            });

            // Cleared after the update, so later result or code fragments take their style from
            // FieldStart again; the RadDocumentEditor overloads leave it set.
            PreUpdateStyle = null;
        }

        /// <summary>
        /// Refreshes the field with a new value.
        /// </summary>
        /// <param name="parser">Editor control.</param>
        public void Refresh(Telerik.Windows.Controls.RadRichTextBox parser)
        {
            // Keeps the current ValueFunc; otherwise the steps match the overload above.
            PreUpdateStyle = GetCurrentStyle(FieldStart);

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this;
            });

            parser.UpdateField(this.FieldStart);

            CodeBasedFieldFactory.RegisterFieldType(FieldTypeName, () =>
            {
                return this.GenericInstance;
            });

            PreUpdateStyle = null;
        }

        /// <summary>
        /// For FieldTypeName "Page" this yields "{Page}", the text used for the code fragment.
        /// </summary>
        public string DisplayKey => "{" + FieldTypeName + "}";

        /// <summary>
        /// Evaluated on each read; null when no ValueFunc is set.
        /// </summary>
        public string DisplayValue => ValueFunc?.Invoke();

        /// <summary>
        /// Child implementations need to override this method correctly
        /// as a copy method by calling the base implementation and copying over
        /// all child properties.
        /// </summary>
        protected override void CopyPropertiesFromCodeExpression(FieldCodeExpression fieldCodeExpression)
        {
            base.CopyPropertiesFromCodeExpression(fieldCodeExpression);

            // Reads the field's argument back into FieldProperty. The cast requires an expression
            // that carries an argument node; any other kind raises InvalidCastException.
            FieldProperty.SetValue(((FieldNodeWithArgumentBase)fieldCodeExpression).FieldArgumentNode);
        }

        protected override void BuildCodeOverride()
        {
            base.BuildCodeOverride();
            // Writes FieldProperty out as the field argument, the counterpart of
            // CopyPropertiesFromCodeExpression.
            this.CodeBuilder.SetFieldArgument(FieldProperty);
        }

        /// <summary>
        /// Child implementations need to override this method correctly
        /// as a copy method by calling the base implementation and copying over
        /// all child properties.
        /// </summary>
        public override void CopyPropertiesFrom(Field fromField)
        {
            base.CopyPropertiesFrom(fromField);

            // The source must be an RtbField. The delegate reference is copied, so the copy
            // evaluates the same function as the source.
            var fromDateField = (RtbField)fromField;
            this.PreUpdateStyle = fromDateField.PreUpdateStyle;
            this.ValueFunc = fromDateField.ValueFunc;
            FieldProperty.CopyPropertiesFrom(fromDateField.FieldProperty);
        }

        protected override DocumentFragment GetResultFragment()
        {
            // The value is stored in FieldProperty before it is shown, so the serialized argument
            // matches the displayed text. ValueFunc must be set at this point.
            FieldProperty.SetValue(ValueFunc());

            var result = new Telerik.Windows.Documents.Model.Span(ValueFunc());
            // Style precedence is PreUpdateStyle first, then FieldStart's current default span
            // style; otherwise the span keeps its own defaults.
            if (PreUpdateStyle != null)
            {
                result.CopyPropertiesFromStyle(PreUpdateStyle);
            }
            else if (FieldStart != null)
            {
                result.CopyPropertiesFromStyle(GetCurrentStyle(FieldStart));
            }
            return Telerik.Windows.Documents.Model.DocumentFragment.CreateFromInline(result);
        }

        public static StyleDefinition GetCurrentStyle(FieldRangeStart fs)
        {
            // DefaultSpanStyle is not public, so it is read by reflection. The method returns null
            // when fs is null, the property is absent or its value is not a StyleDefinition.
            return fs?.GetType().GetProperty("DefaultSpanStyle",
                               BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
                               ?.GetValue(fs) as StyleDefinition;
        }

        protected override DocumentFragment GetCodeFragment()
        {
            // Same style precedence as the result fragment, applied to the "{TypeName}" text.
            var result = new Telerik.Windows.Documents.Model.Span(DisplayKey);
            if (PreUpdateStyle != null)
            {
                result.CopyPropertiesFromStyle(PreUpdateStyle);
            }
            else if (FieldStart != null)
            {
                result.CopyPropertiesFromStyle(GetCurrentStyle(FieldStart));
            }
            return Telerik.Windows.Documents.Model.DocumentFragment.CreateFromInline(result);
        }

        public void OnCultureChanged()
        {
            // Raising the change for Description lets bindings re-read the localized text after a
            // culture switch.
            OnPropertyChanged(nameof(Description));
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The property name defaults to the calling member's name.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// Page (of total) field.
    /// </summary>
    public class RtbPageField : RtbField
    {
        /// <summary>
        /// Placeholder instance that shows "#" until a real page function is supplied.
        /// </summary>
        protected override RtbField GenericInstance => new RtbPageField(() => "#");

        public RtbPageField(Func<string> pageFunc)
        {
            ValueFunc = pageFunc;
            FieldProperty = new FieldProperty(this, PageProperty);
            // ValueFunc is evaluated once here to seed FieldProperty, so the function must be
            // callable during construction; every subclass constructor repeats this step.
            FieldProperty.SetValue(pageFunc());
        }

        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            // The clone keeps the same ValueFunc and then receives style, value and property state
            // through CopyPropertiesFrom.
            var clone = new RtbPageField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        /// <summary>
        /// Each subclass has its own definition object, though every one is named "FieldProperty".
        /// </summary>
        public static readonly FieldPropertyDefinition PageProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => Localization.PropertyStrings.Page_Number;

        public override string FieldTypeName => "Page";
    }

    /// <summary>
    /// Total page count field.
    /// </summary>
    public class RtbPageTotalField : RtbField
    {
        /// <summary>
        /// Placeholder showing "#", as for the page field.
        /// </summary>
        protected override RtbField GenericInstance => new RtbPageTotalField(() => "#");

        public RtbPageTotalField(Func<string> pageNumberFunc)
        {
            ValueFunc = pageNumberFunc;
            FieldProperty = new FieldProperty(this, PageTotalProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbPageTotalField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition PageTotalProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => Localization.PropertyStrings.Page_Total;

        public override string FieldTypeName => "PageTotal";
    }

    /// <summary>
    /// Date field.
    /// </summary>
    public class RtbDateField : RtbField, IRtbCultureDependentField
    {
        /// <summary>
        /// Date, time and username fields have no cloning CreateInstance, so the base returns a
        /// fresh instance from GenericInstance.
        /// </summary>
        protected override RtbField GenericInstance => new RtbDateField();

        public RtbDateField()
        {
            // Formats with the current culture's short date pattern at each evaluation, for
            // example M/d/yyyy under en-US, so a refresh after a culture change uses the new
            // pattern.
            ValueFunc = () => DateTime.Now.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
            FieldProperty = new FieldProperty(this, DateProperty);
            FieldProperty.SetValue(ValueFunc());
        }
        
        public static readonly FieldPropertyDefinition DateProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => Strings.Date;

        public override string FieldTypeName => "Date";
    }

    public class RtbTimeField : RtbField, IRtbCultureDependentField
    {
        protected override RtbField GenericInstance => new RtbTimeField();

        public RtbTimeField()
        {
            // Uses the current culture's short time pattern, read at each evaluation.
            ValueFunc = () => DateTime.Now.ToString("t", System.Globalization.CultureInfo.CurrentCulture);
            FieldProperty = new FieldProperty(this, TimeProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public static readonly FieldPropertyDefinition TimeProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => Strings.Time;

        public override string FieldTypeName => "Time";
    }

    public class RtbUsernameField : RtbField, IRtbProjectInfoField
    {
        /// <summary>
        /// The generic instance reuses this field's ValueFunc rather than a placeholder, so it
        /// shows the same live value; the job, part, serial and unit fields follow the same
        /// pattern.
        /// </summary>
        protected override RtbField GenericInstance => new RtbUsernameField(ValueFunc);

        public RtbUsernameField(Func<string> userNameFunc)
        {
            ValueFunc = userNameFunc;
            FieldProperty = new FieldProperty(this, UserNameProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public static readonly FieldPropertyDefinition UserNameProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => PropertyStrings.User_Name;

        public override string FieldTypeName => "Username";
    }

    public class RtbJobNameField  : RtbField, IRtbProjectInfoField
    {
        public RtbJobNameField(Func<string> jobNameFunc)
        {
            ValueFunc = jobNameFunc;
            FieldProperty = new FieldProperty(this, JobNameProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbJobNameField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition JobNameProperty = new FieldPropertyDefinition("FieldProperty");

        public override string FieldTypeName => "JobName";

        public override string Description => PropertyStrings.Job_Name;

        protected override RtbField GenericInstance => new RtbJobNameField(ValueFunc);
    }

    public class RtbPartNumberField : RtbField, IRtbProjectInfoField
    {
        public RtbPartNumberField(Func<string> partNumberFunc)
        {
            ValueFunc = partNumberFunc;
            FieldProperty = new FieldProperty(this, PartNumberProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbPartNumberField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition PartNumberProperty = new FieldPropertyDefinition("FieldProperty");

        public override string FieldTypeName => "PartNumber";
        public override string Description => PropertyStrings.Part_Number;
        protected override RtbField GenericInstance => new RtbPartNumberField(ValueFunc);
    }

    public class RtbSerialNumberField : RtbField, IRtbProjectInfoField
    {
        public RtbSerialNumberField(Func<string> serialNumberFunc)
        {
            ValueFunc = serialNumberFunc;
            FieldProperty = new FieldProperty(this, SerialNumberProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbSerialNumberField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition SerialNumberProperty = new FieldPropertyDefinition("FieldProperty");

        public override string FieldTypeName => "SerialNumber";
        public override string Description => PropertyStrings.Serial_Number;
        protected override RtbField GenericInstance => new RtbSerialNumberField(ValueFunc);
    }

    public class RtbLengthUnitsField : RtbField , IRtbUnitsField
    {
        protected override RtbField GenericInstance => new RtbLengthUnitsField(ValueFunc);

        public RtbLengthUnitsField(Func<string> lengthUnitsFunc)
        {
            ValueFunc = lengthUnitsFunc;
            FieldProperty = new FieldProperty(this, LengthUnitsProperty);
            FieldProperty.SetValue(ValueFunc());
        }
        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbLengthUnitsField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition LengthUnitsProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => PropertyStrings.Length_Units;

        public override string FieldTypeName => "LengthUnits";

    }
    public class RtbAngleUnitsField : RtbField , IRtbUnitsField
    {
        protected override RtbField GenericInstance => new RtbAngleUnitsField(ValueFunc);

        public RtbAngleUnitsField(Func<string> angleUnitsFunc)
        {
            ValueFunc = angleUnitsFunc;
            FieldProperty = new FieldProperty(this, AngleUnitsProperty);
            FieldProperty.SetValue(ValueFunc());
        }


        public override Telerik.Windows.Documents.Model.Field CreateInstance()
        {
            var clone = new RtbAngleUnitsField(ValueFunc);
            clone.CopyPropertiesFrom(this);
            return clone;
        }

        public static readonly FieldPropertyDefinition AngleUnitsProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => PropertyStrings.Angle_Units;

        public override string FieldTypeName => "AngleUnits";
    }

    /// <summary>
    /// User-defined field whose type name and description come from user data instead of being
    /// fixed per class.
    /// </summary>
    public class RtbCustomUserField : RtbField
    {
        protected override RtbField GenericInstance => new RtbCustomUserField();

        /// <summary>
        /// Defaults apply until user data is supplied. FieldKey also serves as FieldTypeName, so
        /// Refresh registers the factory under the user's key.
        /// </summary>
        public string FieldDescription = "Description";
        public string FieldKey = "Key";

        public RtbCustomUserField()
        {
            // The lambda reads FieldValue at each call, so a later change to Value shows on the
            // next refresh.
            ValueFunc = () => FieldValue;
            FieldProperty = new FieldProperty(this, CustomValueProperty);
            FieldProperty.SetValue(ValueFunc());
        }

        public RtbCustomUserField(ISerializableRtbCustomField info) : this()
        {
            // this() runs first, so FieldProperty is seeded from the default description while
            // Value is still null; the user data below then overwrites the fields.
            FieldDescription = info.Description;
            FieldKey = info.Key;
            Value = info.Val;
        }

        public override void CopyPropertiesFrom(Telerik.Windows.Documents.Model.Field fromField)
        {
            base.CopyPropertiesFrom(fromField);
            // The source must be an RtbCustomUserField. Key, description and value are copied on
            // top of the base copy.
            var fromCustomField = (RtbCustomUserField)fromField;
            this.FieldDescription = fromCustomField.FieldDescription;
            this.FieldKey = fromCustomField.FieldKey;
            this.Value = fromCustomField.Value;
            FieldProperty.CopyPropertiesFrom(fromCustomField.FieldProperty);
        }

        public static readonly FieldPropertyDefinition CustomValueProperty = new FieldPropertyDefinition("FieldProperty");

        public override string Description => FieldDescription;

        /// <summary>
        /// FieldTypeName follows FieldKey, so the default display key is "{Key}".
        /// </summary>
        public override string FieldTypeName => FieldKey;

        /// <summary>
        /// The value of the field.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// The value of the field or the description if no value is set.
        /// </summary>
        public string FieldValue => Value??Description;

        /// <summary>
        /// Builds a new DataFieldToy on each read from the current description, key and value.
        /// Value may be null here, unlike FieldValue, which falls back to the description.
        /// </summary>
        public DataFieldToy GetDataFieldToy => new DataFieldToy(Description, FieldTypeName, Value);
    }
}
