/*
 * Mirrors CAD toys about a plane given by a point and a normal, either in place or on new copies
 * added under each source's parent. Before mirroring in place, each model's state is saved, so
 * Undo restores those states and Redo runs Do again. In copy mode the command keeps the copies it
 * added, so Undo can delete them through a deletion tracker and Redo can bring them back. Both
 * paths end by publishing a warning toast about checking normals after the mirror.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.CAD
{
  public class MirrorCadCommand : SaveRestoreCADStateBase
  {
    #region Private Fields

    private readonly List<CADToy> _cadToys;
    private readonly bool _deepCopyCad;
    private readonly NVector3 _mirrorPoint;
    private readonly NVector3 _mirrorDirection;
    /// <summary>
    /// Undo sets this in copy mode and Redo reads it, so copy-mode Redo relies on an earlier Undo.
    /// </summary>
    private DeletionTracker _undoTracker;

    #endregion

    #region Properties

    public override System.Exception CanExecuteException
    {
      get
      {
        // Locked toys block only in-place mirroring. Copying leaves the sources unchanged, so a
        // locked source is still accepted.
        if (_deepCopyCad || !_cadToys.Any(t => t.Locked))
          return null;
        else
          return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
      }
    }
    private readonly List<CADToy> _deepCopies = [];
    #endregion

    #region Constructors

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="facade">the Facade we have to use to interact with the rest of the application</param>
    /// <param name="cadToys">cad to mirror</param>
    /// <param name="copy">copy the cad or mirror in place</param>
    /// <param name="pt">Mirror point</param>
    /// <param name="direction">Mirror Normal</param>
    public MirrorCadCommand(IFacade facade, List<CADToy> cadToys, bool copy, NVector3 pt, NVector3 direction)
      : base(facade)
    {
      _cadToys = cadToys;
      _deepCopyCad = copy;
      _mirrorPoint = pt;
      _mirrorDirection = direction;
    }
    #endregion

    #region Abstract class implementation

    public override void Do(System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
    {
      if (CanExecuteException != null)
        throw CanExecuteException;

      if (!_deepCopyCad)
      {
        foreach (CADToy cad in _cadToys)
        {
          // The state is saved before the model changes, so RestoreCADStateAllModels in Undo can
          // bring back the unmirrored geometry.
          SaveCADState(cad.Model);
          cad.MirrorCadModel(Building.Converter.BuildingUnits, _mirrorPoint, _mirrorDirection);
        }
        // The graphics for the mirrored toys are rebuilt, and the command waits for that queue to
        // catch up before it continues.
        Facade.GraphicsPaneMgr.RemoveAndUpdateGraphicsForObjects(_cadToys.Select(t => Facade.ViewModelManager.ViewModelForToy(t)));
        Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
      }
      else
      {
        foreach (CADToy source in _cadToys)
        {
          CADToy newCAD = new CADToy(source);
          newCAD.MirrorCadModel(Building.Converter.BuildingUnits, _mirrorPoint, _mirrorDirection);

          Building.AddCADModel(source.GetParent(), Strings.Copy + " - " + source.Name, newCAD);
          // These are kept so that Undo deletes exactly the copies this command added.
          _deepCopies.Add(newCAD);
          Facade.RequestSweep();
          Facade.WaitForBuildingChangeQueueToCatchUp();
        }
      }
      var toast = new ShowToastPayload(CommandStrings.CheckCadNormalsAfterMirrorWarning, ToastSeverity.Warning) { ToastDuration = System.TimeSpan.Zero };
      GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toast);
    }

    public override void Undo()
    {
      if (!_deepCopyCad)
      {
        RestoreCADStateAllModels();
      }
      else
      {
        _undoTracker = Building.PrepareToDelete(new DeletionTrackerSettings(), _deepCopies);
        Building.PerformDeletion(_undoTracker);
        Facade.RequestSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
      }
    }

    public override void Redo()
    {
      if (!_deepCopyCad)
      {
        // In-place Redo repeats the whole mirroring through Do, which also saves each model's
        // state again before changing it.
        Do();
      }
      else
      {
        Building.UndoDeletion(_undoTracker);
        Facade.RequestSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
      }
    }

    public override string Description { get; set; } = UI.Localization.CommandStrings.MirrorCad;

    #endregion
  }
}
