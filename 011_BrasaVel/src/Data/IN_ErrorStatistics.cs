using GARSALIA.Fitting;
using System;
using UI.BusinessLogic.Scripting;
using UI.Localization;
using GARSALIA.Data.Metrology;
using Common = BrasaVel.Data.Base;

namespace BrasaVel.Data
{
   /// <summary>
   /// Represents the data associated with the error statistics.
   /// </summary>
   [ExposeToScripting( null, false, Description = "Error Statistics" )]
   public class IN_ErrorStatistics : Common.IN_Data
   {
      /// <summary>
      /// Both fields stay null after the default constructor; Name and every statistic then throw.
      /// </summary>
      private ErrorStatistics _errorStatistics;
      private Construction _construction;

      /// <summary>
      /// Default constructor.
      /// </summary>
      public IN_ErrorStatistics()
      {

      }

      /// <summary>
      /// Constructor to initiate the object with the specified construction.
      /// </summary>
      /// <param name="construction"></param>
      public IN_ErrorStatistics( Construction construction )
      {
         // Holds the construction's statistics object as it was at construction time.
         _errorStatistics = construction.ErrorStatistics;
         _construction = construction;
      }

      /// <summary>
      /// Name of the error statistics.  It's the construction name with the tag "Fit Errors".  Can't be set.
      /// </summary>
      public override string Name
      {
         get
         {
            // The name comes from the construction, so renaming the construction changes this
            // name.
            return _construction.Name + " " + PropertyStrings.Fit_Errors;
         }
         set
         {
            throw new InvalidOperationException( "'Name' property cannot be set for Fit Results." );
         }
      }

      /// <summary>
      /// Returns the RMS value of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output("Rms")]
      public double? Rms
      {
         get
         {
            // A null statistic means there is no value since the last build; it is passed on as
            // null, not converted to NaN.
            return _errorStatistics.Rms == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.Rms );
         }
      }

      /// <summary>
      /// Returns the maximum (absolute) error of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Max (Abs) Error" )]
      public double? MaxAbs
      {
         get
         {
            return _errorStatistics.MaxAbs == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.MaxAbs );
         }
      }

      /// <summary>
      /// Returns the maximum error of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Max Error" )]
      public double? Max
      {
         get
         {
            return _errorStatistics.Max == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.Max );
         }
      }

      /// <summary>
      /// Returns the min error of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Min Error" )]
      public double? Min
      {
         get
         {
            return _errorStatistics.Min == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.Min );
         }
      }

      /// <summary>
      /// Returns the maxminDeviation of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Max/Min Deviation" )]
      public double? MaxMinDeviation
      {
         get
         {
            return _errorStatistics.MaxMinDeviation == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.MaxMinDeviation );
         }
      }

      /// <summary>
      /// Returns the average of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Average (Abs)" )]
      public double? Avg
      {
         get
         {
            // Reads AvgAbs, the average of absolute errors, even though the property is named Avg.
            return _errorStatistics.AvgAbs == null ? null : ConvertFromBuildingToDisplayLength( (double)_errorStatistics.AvgAbs );
         }
      }

      /// <summary>
      /// Returns the count of the fit.  Can be NULL if toy has not been built since last being set.
      /// </summary>
      [Output( "Count" )]
      public uint? Count
      {
         get
         {
            // Count is a point count with no unit, so it is returned without conversion.
            return _errorStatistics.Count;
         }
      }
   }
}
