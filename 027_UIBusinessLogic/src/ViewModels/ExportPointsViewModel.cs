/*
 * Dialog that lets the user choose which optional per-point channels go into a CSV export and
 * trims the shared export data to match. Each Can flag records at construction whether that
 * channel exists in the data, and each Export flag starts false. Apply sets WasCancelled to false
 * and nulls every channel whose Export flag is off, reversing directions first if asked. The
 * caller then reads both the flag and the trimmed data after the window closes.
 */
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels
{
   public class ExportPointsViewModel : ViewBoss
   {
      public ExportPointsViewModel(IFacade facade, ExportedPointsInfo data)
          : base(new WindowParameters(key: null, forOneInstance: true, parent: null, maximizeOnX: true, maximizeOnY: true),
                forOneInstance: true, useInjectionForResolution: true, keepAlive: true, canClose: true, facade: facade)
      {
         Data = data;

         // These flags are fixed at construction, so a channel missing from the data cannot be
         // offered for export.
         CanExportDirections = data.CldDirs != null;
         CanExportIntensities = data.Intensities != null;
         CanExportQualities = data.Qualities != null;
         CanExportErrors = data.Errors != null;
         CanExportBoundaries = data.BoundaryPointFlags != null;
      }

      public ExportedPointsInfo Data { get; }

      /// <summary>
      /// Starts true, so closing by Cancel or any route other than Apply leaves it true.
      /// </summary>
      public bool WasCancelled { get; private set; } = true;

      public override string Title { get; } = Strings.Export_Points_To_Csv;

      public bool CanExportDirections { get; }
      private bool _exportDirections;
      public bool ExportDirections
      {
         get { return _exportDirections; }
         set
         {
            if (value == _exportDirections) return;
            _exportDirections = value;
            RaisePropertyChanged();
         }
      }

      /// <summary>
      /// Used only when ExportDirections is on.
      /// </summary>
      private bool _reverseDirections;
      public bool ReverseDirections
      {
         get { return _reverseDirections; }
         set
         {
            if (value == _reverseDirections) return;
            _reverseDirections = value;
            RaisePropertyChanged();
         }
      }

      public bool CanExportIntensities { get; }
      private bool _exportIntensities;
      public bool ExportIntensities
      {
         get { return _exportIntensities; }
         set
         {
            if (value == _exportIntensities) return;
            _exportIntensities = value;
            RaisePropertyChanged();
         }
      }

      public bool CanExportQualities { get; }
      private bool _exportQualities;
      public bool ExportQualities
      {
         get { return _exportQualities; }
         set
         {
            if (value == _exportQualities) return;
            _exportQualities = value;
            RaisePropertyChanged();
         }
      }

      public bool CanExportErrors { get; }
      private bool _exportErrors;
      public bool ExportErrors
      {
         get { return _exportErrors; }
         set
         {
            if (value == _exportErrors) return;
            _exportErrors = value;
            RaisePropertyChanged();
         }
      }

      public bool CanExportBoundaries { get; }
      private bool _exportBoundaries;
      public bool ExportBoundaries
      {
         get { return _exportBoundaries; }
         set
         {
            if (value == _exportBoundaries) return;
            _exportBoundaries = value;
            RaisePropertyChanged();
         }
      }

      private AsyncDelegateCommand _apply;
      /// <summary>
      /// Changes the passed ExportedPointsInfo in place, so the caller's object loses every
      /// unselected channel. For example, data with intensities and errors but only ExportErrors
      /// ticked ends with Intensities null and Errors kept.
      /// </summary>
      public ICommand Apply => _apply ?? (_apply = new AsyncDelegateCommand(async _ =>
      {
         WasCancelled = false;
         if (!ExportDirections)
         {
            Data.CldDirs = null;
         }
         else if (ReverseDirections)
         {
            // The reversed directions replace the originals, and DirectionsReversed is set so the
            // export can tell they were flipped.
            Data.CldDirs = Data.CldDirs.ReverseDirections();
            Data.DirectionsReversed = true;
         }

         if (!ExportIntensities)
         {
            Data.Intensities = null;
         }

         if (!ExportQualities)
         {
            Data.Qualities = null;
         }

         if (!ExportErrors)
         {
            Data.Errors = null;
         }

         if (!ExportBoundaries)
         {
            Data.BoundaryPointFlags = null;
         }
         ForceClose();
      }));

      /// <summary>
      /// Closes without touching Data, so WasCancelled stays true.
      /// </summary>
      public ICommand Cancel => new Prism.Commands.DelegateCommand(ForceClose);
   }
}
