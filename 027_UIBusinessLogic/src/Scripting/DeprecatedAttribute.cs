using System;
using System.Globalization;

namespace UI.BusinessLogic.Scripting
{
    /// <summary>
    /// This attribute is provided to allow any type or method to indicate that it is
    /// being deprecated or is to be renamed, with the date of deprecation and a suggested alternative.
    /// </summary>
    public class DeprecatedAttribute: Attribute
    {
        private readonly DateTime _deprecationDateActual;
        
        /// <summary>
        /// Given reason for deprecation, the date in "mm/dd/yyyy" string format,
        /// an enum describing the type of deprecation,
        /// and a suggested alternative, create an attribute describing an element to be phased out.
        /// </summary>
        /// <param name="reason"></param>
        /// <param name="deprecationDate"></param>
        /// <param name="deprecationType"></param>
        /// <param name="suggestedTarget"></param>
        /// <param name="replacementCommand">Another name for suggestedTarget that names a command; the deprecation then applies to a command.</param>
        public DeprecatedAttribute(DeprecationReason reason, string deprecationDate, DeprecationType deprecationType = DeprecationType.Property, string suggestedTarget = null, string? deprecatedCtor=null, string replacementCommand = null)
        {
            ReasonForDeprecation = reason;
            DeprecationType = replacementCommand == null ? deprecationType : DeprecationType.Command;

            // Stays at default(DateTime) when the string does not match the en-US short date
            // pattern, so a bad date never throws.
            _deprecationDateActual = default;
            // A fixed en-US culture makes parsing the same on every machine; for example
            // "3/15/2021" parses, while "15/03/2021" leaves the default date.
            var enUsCulture = new CultureInfo("en-US");
            if (DateTime.TryParseExact(deprecationDate, enUsCulture.DateTimeFormat.ShortDatePattern,
                enUsCulture, DateTimeStyles.None, out var date))
            {
                _deprecationDateActual = date;
            }

            SuggestedTarget = suggestedTarget ?? replacementCommand;
            DeprecatedConstructor = deprecatedCtor;
        }

        /// <summary>
        /// The date first; the deprecation applies to a property.
        /// </summary>
        public DeprecatedAttribute(string deprecationDate, DeprecationReason reason) : this(reason, deprecationDate)
        {
        }

        /// <summary>
        /// A command deprecated since the given date in favour of the fallback command.
        /// </summary>
        public DeprecatedAttribute(DeprecationReason type, string since, string fallback) : this(type, since, DeprecationType.Command, fallback)
        {
        }

        public DeprecationReason ReasonForDeprecation { get; }
        public DateTime DeprecationDate => _deprecationDateActual;
        public DeprecationType DeprecationType { get; set; }
        public string? SuggestedTarget { get; set; }

        /// <summary>Same as <see cref="DeprecationType"/>.</summary>
        public DeprecationType Type { get => DeprecationType; set => DeprecationType = value; }

        /// <summary>The command that replaces a deprecated command.</summary>
        public string ReplacementTypeName
        {
            get => SuggestedTarget;
            set
            {
                SuggestedTarget = value;
                DeprecationType = DeprecationType.Command;
            }
        }

        public string DeprecationString { get; set; }

        public string DeprecatedConstructor { get; set; }
    }

    public class DeprecatedAttributeInConstructor : DeprecatedAttribute
    {
        /// <summary>
        /// Carries the same data as the base, marking a deprecation that applies to a constructor.
        /// </summary>
        public DeprecatedAttributeInConstructor(DeprecationReason reason, string deprecationDate, DeprecationType deprecationType = DeprecationType.Constructor, string suggestedTarget = null,  string deprecatedCtor = null)
            : base(reason, deprecationDate, deprecationType, suggestedTarget, deprecatedCtor)
        {
        }
    }
}
