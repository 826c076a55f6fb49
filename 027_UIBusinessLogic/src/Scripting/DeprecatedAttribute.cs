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
        public DeprecatedAttribute(DeprecationReason reason, string deprecationDate, DeprecationType deprecationType, string suggestedTarget, string? deprecatedCtor=null)
        {
            ReasonForDeprecation = reason;
            DeprecationType = deprecationType;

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

            SuggestedTarget = suggestedTarget;
            DeprecatedConstructor = deprecatedCtor;
        }

        public DeprecationReason ReasonForDeprecation { get; }
        public DateTime DeprecationDate => _deprecationDateActual;
        public DeprecationType DeprecationType { get; }
        public string? SuggestedTarget { get; }

        public string DeprecationString { get; set; }

        public string DeprecatedConstructor { get; set; }
    }

    public class DeprecatedAttributeInConstructor : DeprecatedAttribute
    {
        /// <summary>
        /// Carries the same data as the base, marking a deprecation that applies to a constructor.
        /// </summary>
        public DeprecatedAttributeInConstructor(DeprecationReason reason, string deprecationDate, DeprecationType deprecationType, string suggestedTarget,  string deprecatedCtor = null)
            : base(reason, deprecationDate, deprecationType, suggestedTarget, deprecatedCtor)
        {
        }
    }
}
