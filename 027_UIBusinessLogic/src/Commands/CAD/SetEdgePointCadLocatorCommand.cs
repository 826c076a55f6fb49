/*
 * Points edge-point constructions at a location picked on a CAD component. It first deletes every
 * CAD cubby found under the constructions' input buckets. Then, for each construction, it puts a
 * point at the selection point into the input bucket, either by adding a new cubby or by swapping
 * the existing plain point. It also copies the selected CAD's holder into that bucket. Each change
 * goes through nested commands or undo records, and one dirt sweep is requested at the end.
 */
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Thing;
using UI.Interfaces.Data;
using static GARSALIA.Core.IEnumerableExtensions;
using static GARSALIA.Core.IDisposableExtensions;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Framework;
using UI.Localization;

namespace UI.BusinessLogic.Commands.CAD
{
  public class SetEdgePointCadLocatorCommand : CommandWithCubbyResultsBase
  {
    private readonly CadComponentSelection _cadComponentSelection;

    public override System.Exception CanExecuteException
    {
      get
      {
        // If any edge-point construction is locked, the whole command is blocked.
        if (!EdgePointFeatures.Any(t => t.Locked))
          return null;
        return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
      }
    }

    public System.Collections.Generic.HashSet<Construction> EdgePointFeatures { get; set; }


    public SetEdgePointCadLocatorCommand(IFacade facade, System.Collections.Generic.HashSet<Construction> edgeFeatures, CadComponentSelection cadComponentSelection)
      : base(facade)
    {
      EdgePointFeatures = edgeFeatures;
      this._cadComponentSelection = cadComponentSelection;
    }

    public override void Do(System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
    {
      if (CanExecuteException != null)
        throw CanExecuteException;

      // This list is built before the loop, so the CAD copied in below is not deleted again. A
      // bucket with no CAD adds nothing here.
      var currentCAD = EdgePointFeatures
        .SelectMany(ep => ep.GetInputBucket().GetSpecificDescendentCubbyToyPairs<CADToy>().Select(ctp => ctp.cubby))
        .ToList();


      if (currentCAD.Any())
        DoNestedCommand(new DeleteCommand(Facade, currentCAD, DeletionMode.DeleteInstance), cancelToken);

      foreach (var ep in EdgePointFeatures)
      {
        var inputBucket = ep.GetInputBucket();

        var workingTarget = new PointToyBase
        {
          Point = _cadComponentSelection.ComponentInfo.SelectionPoint,
          Name = Strings.CAD_Point
        };
        workingTarget.WasExtractedFromCad = true;

        // The exact-type check skips subclasses of PointToyBase, so only a plain point is swapped.
        PointToyBase existingPoint = inputBucket.GetChildToysOfTypeAndDrillContainers<PointToyBase>().FirstOrDefault(p=>p.GetType() == typeof(PointToyBase));
        if (existingPoint == null)
        {
          Cubby newCubby = Building.AddCubby(inputBucket, workingTarget);
          AddToUndo(newCubby, cancelToken, DeletionMode.DeleteInstance);
          // The point is hidden once its view model exists, as CreateEdgePointConstructionCommand
          // hides it, and this waits for that wrapping.
          Facade.ViewModelManager.WaitForToyToBeWrapped(workingTarget).VisibilityState =
            Interfaces.Data.VisibilityState.Unhideable;
          // The new point is marked dirty so that the final RequestDirtSweep recomputes it.
          Building.ComputeEngine.MarkDirty(workingTarget, false);
        }
        else
        {
          DoNestedCommand(new SwapToyCommand(Facade, existingPoint, workingTarget), cancelToken);

        }

        //Collapse cad
        DoNestedCommand(new CopyCommand(Facade, _cadComponentSelection.Toy.GetFirstHolderOfMe().Yield(), inputBucket), cancelToken);
      }
      // The sweep is requested once, after every construction has been updated.
      RequestDirtSweep();
    }

    public override string Description { get => Strings.SelectNewEdgePoint; set { } }
  }
}
