/*
 * Stamps a date and time as a K-field under characteristic number 0. It is formatted with the
 * invariant culture as two-digit day and month, a four-digit year, a slash, then 24-hour time with
 * seconds.
 */
using JetBrains.Annotations;
using System;
using System.Globalization;

namespace UI.BusinessLogic.Models.QDAS
{
    public sealed class DateTimeKField : CharacteristicKField
    {
        public DateTimeKField(DateTime dateTime) : base(0, KField.DateTime, dateTime.ToString(QDAS_DateTimeFormat, CultureInfo.InvariantCulture))
        { }
        #region String Format constant
        private static string QDAS_DateTimeFormat => "dd.MM.yyyy/HH:mm:ss";

        #endregion String Format constant
    }
}
