using System;

namespace BrasaVel.Data
{
   using GARSALIA.Data.Framework;
   using GARSALIA.Data.Metrology;
   using UI.BusinessLogic;
   using UI.BusinessLogic.Scripting;
   using UI.Interfaces.Data;
   using UI.Localization;
   using Strings = UI.Localization.Strings;
   using Common = BrasaVel.Data.Base;

   /// <summary>
   /// Represents the data for the Error Item.  ErrorItem is the data structure for the error for an individual point being fit
   /// in either an alignment or construction.
   /// </summary>
   [ExposeToScripting( null, false, Description = "Error Item" )]
   public class IN_ErrorItem : Common.IN_Data
   {
      /// <summary>
      /// Default constructor.
      /// </summary>
      public IN_ErrorItem()
      {
      }

      /// <summary>
      /// Constructor to initiate the object with the specified Error Item.
      /// </summary>
      /// <param name="errorItem"></param>
      public IN_ErrorItem( ErrorItem errorItem )
      {
         // Only vector error items carry deltas; every other kind gets NaN deltas and only a
         // magnitude.
         if( errorItem is ErrorItemVec errorItemVec )
         {
            DeltaX = ConvertFromBuildingToDisplayLength( errorItemVec.Delta.x );
            DeltaY = ConvertFromBuildingToDisplayLength( errorItemVec.Delta.y );
            DeltaZ = ConvertFromBuildingToDisplayLength( errorItemVec.Delta.z );
            // For a vector item the magnitude is the item's stored value, converted like the
            // deltas.
            Magnitude = ConvertFromBuildingToDisplayLength( errorItemVec.Value );
         }
         else
         {
            DeltaX = double.NaN;
            DeltaY = double.NaN;
            DeltaZ = double.NaN;
            Magnitude = ConvertFromBuildingToDisplayLength( errorItem.Value );
         }

      }

      /// <summary>
      /// DeltaX for the magnitude/value if the ErrorItem is a Vector.  For all other ErrorItems this value will be NaN.
      /// </summary>
      [Output( "Delta X value for Alignments.  NaN for feature Error Item." )]
      public double DeltaX
      {
         get;
      }

      /// <summary>
      /// DeltaY for the magnitude/value if the ErrorItem is a Vector.  For all other ErrorItems this value will be NaN.
      /// </summary>
      [Output( "Delta Y value for Alignments.  NaN for feature Error Item." )]
      public double DeltaY
      {
         get;
      }

      /// <summary>
      /// DeltaZ for the magnitude/value if the ErrorItem is a Vector.  For all other ErrorItems this value will be NaN.
      /// </summary>
      [Output( "Delta Z value for Alignments.  NaN for feature Error Item." )]
      public double DeltaZ
      {
         get;
      }

      /// <summary>
      /// Magnitude of the of the error.  If the ErrorItem is a Vector, the Magnitute is the magnitude of the delta
      /// X, Y, Z for the Error item.
      /// </summary>
      [Output( "Magnitude of Error Item value" )]
      public double Magnitude
      {
         get;
      }

      /// <summary>
      /// Name of the ErrorItem
      /// </summary>
      public override string Name
      {
         get
         {
            // Every error item returns the same localized name; the owning name is the key in the
            // error set's dictionary.
            return Strings.Error_Details;
         }
         set
         {
            throw new InvalidOperationException( "'Name' property cannot be set for Error Item." );
         }
      }

      /// <summary>
      /// The text format of this error item.
      /// </summary> 
      /// <returns>the string format of the error item.</returns>
      public override string ToString()
      {
         // Non-finite deltas are left out, so a scalar item prints only its magnitude.
         var dxString = !DeltaX.IsNaNOrInfinity() ? $"dX: {DeltaX:G15}; " : string.Empty;
         var dyString = !DeltaY.IsNaNOrInfinity() ? $"dY: {DeltaY:G15}; " : string.Empty;
         var dzString = !DeltaZ.IsNaNOrInfinity() ? $"dZ: {DeltaZ:G15}; " : string.Empty;
         // When all deltas are omitted, the result starts with a space before "Mag".
         var magString = $"{dxString}{dyString}{dzString} Mag: {Magnitude:G15}";

         return magString;
      }
   }
}
