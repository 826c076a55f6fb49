using System;
using System.Globalization;

namespace GARSALIA.Data.Metrology.Import
{
    public abstract class ImportResultBase
    {
        public string Name { get; protected set; }
        public string GroupName { get; protected set; }

        /// <summary>
        /// Sets the parsed value of the given field.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="customCultureInfo"></param>
        /// <param name="field"></param>
        /// <returns>
        /// Derived class method must return <see langword="true"/> if field is handled, otherwise <see langword="false"/>
        /// </returns>
        public abstract bool SetData(string value, CultureInfo customCultureInfo, ImportField field);

        /// <summary>
        /// Generates the preview object for the parsed data.
        /// </summary>
        /// <param name="parseDetails"></param>
        /// <returns></returns>
        public abstract dynamic GeneratePreviewForData(FileParseDetails parseDetails);

        #region ImportParsing_Helper_Methods
        /// <summary>
        /// Float plus AllowThousands accepts signs, exponents and group separators in the given
        /// culture, so "1,234.5" parses as 1234.5 under en-US but not under a culture using comma
        /// decimals.
        /// </summary>
        protected bool TryParseDouble(string value, CultureInfo customCultureInfo, out double doubleResult)
        {
            // On failure doubleResult is 0, and callers rely on the bool to avoid overwriting a
            // previously stored value.
            return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, customCultureInfo, out doubleResult);
        }

        protected bool TryParseDateTime(string value, CultureInfo customCultureInfo, out DateTime dtResult)
        {
            // Times without an offset are taken as local time, and AllowInnerWhite tolerates extra
            // spaces between date parts.
            return DateTime.TryParse(value, customCultureInfo, DateTimeStyles.AssumeLocal | DateTimeStyles.AllowInnerWhite, out dtResult);
        }
        #endregion ImportParsing_Helper_Methods
    }
}
