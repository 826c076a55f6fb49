/*
 * Exposes an ellipse feature's radii, diameters and fit-geometry normal direction to scripts as
 * parameters that can be read and set. Getters read the axis values from the toy's ellipse
 * geometry through the view model and convert them from building to display lengths. Setters
 * convert the other way, wrap the change in a SetPropertyOrFieldCommand with a localized
 * description, run it synchronously and then wait for the resulting changes. The normal-reversal
 * flag works differently: it reads and writes the planar settings of the geometry construction
 * that builds the ellipse, not the ellipse geometry itself.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Data
{
   /// <summary>
   /// Represents an ellipse feature.
   /// </summary>
   [ExposeToScripting("Ellipse feature", false)]
   public class IN_Ellipse : IN_PhysicalToy<EllipseToyViewModel>
   {
      /// <summary>
      /// Default constructor
      /// </summary>
      public IN_Ellipse()
      {
      }

      /// <summary>
      /// A constructor to instantiate a matching data object from view model data.
      /// </summary>
      /// <param name="item">the view model data object</param>
      public IN_Ellipse( EllipseToyViewModel item )
         : base( item )
      {

      }

      /// <summary>
      /// A constructor to instantiate from the string name of an item.
      /// </summary>
      /// <param name="item">the name of the item to find and instantiate from</param>
      public IN_Ellipse( string item )
         : base( item )
      {

      }

      #region Parameters / Return Values
      /// <summary>
      /// Ellipse Minor Radius
      /// </summary>
      [Parameter( "Minor Radius", false )]
      public double MinorRadius
      {
         get
         {
            // An invalid feature reports NaN instead of touching the view model's toy.
            if( !Valid ) return double.NaN;
            return ConvertFromBuildingToDisplayLength( ViewModel.Toy.EllipseGeom.MinorAxis );
         }

         set
         {
            // Assignments to a toy that cannot be modified are dropped silently, and no command is
            // created.
            if( !CanBeModified( ViewModel.Toy ) ) return;

            // The target member is named by the string "MinorAxis", so this setter depends on that
            // name in the geometry. The value is converted to building units first, so it is
            // stored in the same units the getter converts back from.
            var cmd = new SetPropertyOrFieldCommand( ViewModel.Facade, ViewModel.Toy.EllipseGeom, "MinorAxis", ConvertToBuildingLength( value ), ViewModel.Toy )
                      {
                         Description = $"{Strings.Set} {PropertyStrings.Minor_Radius}"
                      };
            RunSync( cmd );
            // The setter does not return until the changes from the command have been waited on.
            WaitForChanges();
         }
      }

      /// <summary>
      /// Ellipse Major Radius
      /// </summary>
      [Parameter( "Major Radius", false)]
      public double MajorRadius
      {
         get
         {
            if( !Valid ) return double.NaN;
            return ConvertFromBuildingToDisplayLength( ViewModel.Toy.EllipseGeom.MajorAxis );
         }

         set
         {
            if( !CanBeModified( ViewModel.Toy ) ) return;

            var cmd = new SetPropertyOrFieldCommand( ViewModel.Facade, ViewModel.Toy.EllipseGeom, "MajorAxis", ConvertToBuildingLength( value ), ViewModel.Toy )
                      {
                         Description = $"{Strings.Set} {PropertyStrings.Major_Radius}"
                      };
            RunSync( cmd );
            WaitForChanges();
         }
      }

      /// <summary>
      /// Ellipse Minor Diameter
      /// </summary>
      [Parameter( "Minor Diameter", false )]
      public double MinorDiameter
      {
         get
         {
            if( !Valid ) return double.NaN;
            // The stored axis is a semi-axis, so the diameter is twice it. For example, a
            // MinorAxis of 5 building units is reported as 10 before unit conversion.
            return ConvertFromBuildingToDisplayLength( ViewModel.Toy.EllipseGeom.MinorAxis * 2 );
         }

         set
         {
            if( !CanBeModified( ViewModel.Toy ) ) return;

            // The value is halved before conversion so that the semi-axis is stored. For example,
            // setting a diameter of 10 writes MinorAxis as the converted value of 5.
            var cmd = new SetPropertyOrFieldCommand( ViewModel.Facade, ViewModel.Toy.EllipseGeom, "MinorAxis", ConvertToBuildingLength( value / 2 ), ViewModel.Toy )
            {
               Description = $"{Strings.Set} {PropertyStrings.Minor_Diameter}"
            };
            RunSync( cmd );
            WaitForChanges();
         }
      }

      /// <summary>
      /// Ellipse Major Diameter
      /// </summary>
      [Parameter( "Major Diameter", false )]
      public double MajorDiameter
      {
         get
         {
            if( !Valid ) return double.NaN;
            return ConvertFromBuildingToDisplayLength( ViewModel.Toy.EllipseGeom.MajorAxis * 2 );
         }

         set
         {
            if( !CanBeModified( ViewModel.Toy ) ) return;

            var cmd = new SetPropertyOrFieldCommand( ViewModel.Facade, ViewModel.Toy.EllipseGeom, "MajorAxis", ConvertToBuildingLength( value / 2 ), ViewModel.Toy )
            {
               Description = $"{Strings.Set} {PropertyStrings.Major_Diameter}"
            };
            RunSync( cmd );
            WaitForChanges();
         }
      }


      /// <summary>
      /// True/false if the ellipse fit geometry normal is reversed.
      /// Null if the ellipse has no geometry construction.
      /// </summary>
      [Parameter( "True/false if circle fit geometry normal is reversed.", false )]
      public bool? IsFitGeometryNormalReversed
      {
         get
         {
            // If there is no geometry construction, or its view model is not a
            // GeometryConstructionToyViewModel, the null-conditional chain makes the property
            // return null.
            var geom = GetMyGeometryConstruction( ViewModel.Toy );
            var geomVm = geom?.GetViewModel( CurrentFacade ) as GeometryConstructionToyViewModel;
            return geomVm?.PlanarSettings.ReverseDirection;
         }

         set
         {
            // A null value is ignored, so the flag cannot be cleared through this setter.
            if( !value.HasValue ) return;

            var geom = GetMyGeometryConstruction( ViewModel.Toy );
            if( geom?.GetViewModel( CurrentFacade ) is GeometryConstructionToyViewModel construction )
            {
               // This requires the construction's behavior settings to be
               // EllipseBehaviorSettingsViewModel, or the cast throws. The command is given the
               // construction toy rather than the ellipse.
               var cmd = new SetPropertyOrFieldCommand( ViewModel.Facade, ( (EllipseBehaviorSettingsViewModel)construction.ConstructionBehaviorViewModel.Settings ).PlanarSettings, "ReverseDirection", value, geom ) 
                        { Description = $"{Strings.Set} {Strings.Reverse_Normal}"}; 
               RunSync( cmd );
            }
         }
      }

      #endregion Parameters / Return Values
   }
}
