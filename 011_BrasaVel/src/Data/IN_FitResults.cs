namespace BrasaVel.Data
{
   using GARSALIA.Fitting;
   using UI.BusinessLogic.Scripting;

   /// <summary>
   /// Represents the data associated with the fit results.
   /// </summary>
   [ExposeToScripting( null, false, Description = "Fit Results" )]
   public class IN_FitResults : Base.IN_Data
   {
      /// <summary>
      /// Left null by the default constructor; every getter then throws.
      /// </summary>
      private FitResults _fitResults;

      /// <summary>
      /// Default constructor.
      /// </summary>
      public IN_FitResults()
      {
         
      }

      /// <summary>
      /// Overriden default constructor.  Instantiates a IN_FitResults from the specified FitResults.
      /// </summary>
      /// <param name="fit">the FitResults object to create the IN_FitResults from.</param>
      public IN_FitResults( FitResults fit )
      {
         _fitResults = fit;
      }

      /// <summary>
      /// Returns the RMS value of the fit.
      /// </summary>
      [Output("Rms")]
      public double Rms
      {
         get
         {
            // Fit values are in building length and are converted on every read, so output follows
            // the current display units.
            return ConvertFromBuildingToDisplayLength(_fitResults.Rms);
         }
      }

      /// <summary>
      /// Returns the average value of the fit.
      /// </summary>
      [Output("Average")]
      public double Avg
      {
         get
         {
            return ConvertFromBuildingToDisplayLength(_fitResults.Avg);
         }
      }

      /// <summary>
      /// Returns the maximum value of the fit.
      /// </summary>
      [Output("Maximum value")]
      public double Max
      {
         get
         {
            return ConvertFromBuildingToDisplayLength(_fitResults.Max);
         }
      }

      /// <summary>
      /// Returns the count of points in the fit.
      /// </summary>
      [Output( "Count" )]
      public int Count => _fitResults.Count;

      /// <summary>
      /// This is the conversion of the data to string for display.
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // G15 keeps nearly full double precision in the text, so small fit errors are not rounded
         // away.
         return $"RMS: {Rms:G15}: Avg: {Avg:G15}: Max: {Max:G15}: Count: {Count}";
      }
   }
}
