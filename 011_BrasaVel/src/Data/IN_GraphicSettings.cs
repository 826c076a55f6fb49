namespace BrasaVel.Data
{
   using GARSALIA.Graphics;
   using UI.Interfaces.Graphics;

   /// <summary>
   /// Represents a subset of graphic setting data.
   /// </summary>
   public class IN_GraphicSettings : Base.IN_Data
   {
      /// <summary>
      /// Construct for IN_GraphicSettings
      /// </summary>
      public IN_GraphicSettings()
      {
         // Fills the properties from the live settings, so a script starts from what is shown.
         LoadDefaults();
      }

      /// <summary>
      /// The Active Graphic Settings
      /// </summary>
      [Input( "The Graphic Settings that will be updated" )]
      public IGraphicSettings GraphicSettings { get; set; }

      /// <summary>
      /// True to enable eye dome lighting, false to disable
      /// </summary>
      [Input( "Enable Eye Dome Lighting in Graphics" )]
      public bool EyeDomeLighting { get; set; }

      /// <summary>
      /// True to enable show probes, false to disable
      /// </summary>
      [Input( "Show Instrument Probes in Graphics" )]
      public bool ShowProbes { get; set; }

      /// <summary>
      /// True to show FPS meter, false to hide FPS meter
      /// </summary>
      [Input( "Show Frames per Second (FPS) Meter in Graphics" )]
      public bool ShowFpsMeter { get; set; }

      /// <summary>
      /// True to show callouts, false to hide callouts
      /// </summary>
      [Input( "Show or Hide Callouts" )]
      public bool ShowCallouts { get; set; }

      /// <summary>
      /// True to show normals, false to hide normals
      /// </summary>
      [Input( "Draw Normals in Graphics" )]
      public bool DrawNormals { get; set; }

      /// <summary>
      /// True to show point labels, false to hide point labels
      /// </summary>
      [Input( "Draw Point Labels in Graphics" )]
      public bool DrawPointLabels { get; set; }

      /// <summary>
      /// True to set camera perspective relative to working frame, false to set camera perspective relative to current view alignment frame
      /// </summary>
      [Input( "Set Camera View Relative to Working Frame" )]
      public bool RelativeToWorkingFrame { get; set; }

      /// <summary>
      /// True to show cartesian nav wad, false to hide cartesian nav wad
      /// </summary>
      [Input( "Show XYZ Navigation Triad in Graphics" )]
      public bool NavAxisVisible { get; set; }

      /// <summary>
      /// The graphics display mode
      /// </summary>
      [Input( "The current Graphic Dislay Mode" )]
      public DisplayMode GraphicDisplayMode { get; set; }

      /// <summary>
      /// The graphics projection mode
      /// </summary>
      [Input( "The current Graphic Projection Mode" )]
      public Projection GraphicProjectionMode { get; set; }

      /// <summary>
      /// Loads the current application values for display
      /// </summary>
      private void LoadDefaults()
      {
         // Keeps a reference to the main settings object instead of a copy.
         GraphicSettings = CurrentFacade.MainGraphicSettings;
         // With no main settings, every flag keeps its type default (false, or the first enum
         // value).
         if( GraphicSettings == null ) return;

         //Set the graphic setting settings
         EyeDomeLighting = GraphicSettings.EyeDomeLightingEnabled;
         ShowProbes = GraphicSettings.ShowProbes;
         ShowFpsMeter = GraphicSettings.ShowFpsMeter;
         ShowCallouts = GraphicSettings.ShowCallouts;
         DrawNormals = GraphicSettings.DrawNormals;
         DrawPointLabels = GraphicSettings.DrawPointLabels;
         RelativeToWorkingFrame = GraphicSettings.RelativeToWorkingFrame;
         // The script name NavAxisVisible reads the ShowNavAxis setting.
         NavAxisVisible = GraphicSettings.ShowNavAxis;
         GraphicDisplayMode = GraphicSettings.DisplayMode;
         GraphicProjectionMode = GraphicSettings.ProjectionMode;
      }
   }
}
