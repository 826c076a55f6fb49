/*
 * Turns an elapsed TimeSpan into localized "measured ... ago" text for one-way binding. The
 * largest nonzero unit decides the wording, and special cases give singular forms. Any value that
 * is not a TimeSpan, null included, yields an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using UI.Localization;

namespace UI.WpfCore.Controls
{
    public class MinutesToTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeSpan))
                return "";

            var timeSpan = (TimeSpan)value;
            var days = timeSpan.Days;
            var hours = timeSpan.Hours;
            var minutes = timeSpan.Minutes;

            string measuredText = null;
            // Only 366 days or more count as over a year; exactly 365 gives the "days ago" text
            // with 365.
            if (days > 365)
            {
                measuredText = Strings.over_a_year_ago;
            }
            else if (days >= 1)
            {
                if (days == 1)
                    measuredText = Strings.a_day_ago;
                else
                    measuredText = string.Format(Strings._0__days_ago, days);
            }
            else if (hours >= 1)
            {
                if (hours == 1 && minutes == 1)
                    measuredText = Strings.one_hour_one_minute_ago;
                else if (hours == 1)
                    measuredText = string.Format(Strings.one_hour_0___minutes_ago, minutes);
                else if (minutes == 1)
                    measuredText = string.Format(Strings._0__hours_one_minute_ago, hours);
                else
                    measuredText = string.Format(Strings._0__hours___1__minutes_ago, hours, minutes);
            }
            else if (minutes >= 1)
            {
                if (minutes == 1)
                    measuredText = Strings.one_minute_ago;
                else
                    measuredText = string.Format(Strings._0__minute_ago, minutes);
            }
            else
            {
                measuredText = Strings.a_few_seconds_ago;
            }

            return string.Format(Strings.Measured__0_, measuredText);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
