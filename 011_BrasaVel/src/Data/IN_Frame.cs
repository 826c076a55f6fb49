#region Using Directives

using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using UI.BusinessLogic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

#endregion //Using Directives

namespace BrasaVel.Data
{
   /// <summary>
   /// Provides scripting support for Frames.
   /// </summary>
   [ExposeToScripting( "Reference Frame Actual/Nominal object" )]
   public class IN_Frame : IN_PhysicalToy<FrameToyViewModel>
   {
      #region Ctor(s)

      /// <summary>
      /// Default constructor
      /// </summary>
      public IN_Frame()
      {
      }

      /// <summary>
      /// Constructs a frame with an associated FrameToyViewModel.
      /// </summary>
      /// <param name="toyVm">the FrameToyViewModel to associate with this script object.</param>
      public IN_Frame( FrameToyViewModel toyVm ) : base( toyVm )
      {
      }
      

      /// <summary>
      /// Constructs a IN_Frame with an associated frame name.
      /// </summary>
      /// <param name="frameName">the name of the frame to associate with this script object.</param>
      public IN_Frame(string frameName) : base( frameName )
      {
      }

      /// <summary>
      /// Constructs a IN_Frame with an associated facade and frame name.
      /// </summary>
      /// <param name="facade">the facade holding the frame.</param>
      /// <param name="frameName">the name of the frame to associate with this script object.</param>
      public IN_Frame(IFacade facade, string frameName) : base( facade, frameName )
      {
      }
      #endregion //Ctor(s)
   }
}
