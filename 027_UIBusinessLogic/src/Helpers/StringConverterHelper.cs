/*
 * Formats a nullable measurement time, and uses the literal "NoMeasurement" when there is no
 * value.
 */
namespace UI.BusinessLogic.Helpers;
using System;

using UI.Localization;

public static class StringConverterHelper
{
    public static string GetMeasurementTime(DateTime? dateTime)
    {
        return dateTime.HasValue ?
               string.Format(Strings._0_M_d_yy__at__1_, dateTime, dateTime.Value.ToShortTimeString()) :
               "NoMeasurement";
    }

}
