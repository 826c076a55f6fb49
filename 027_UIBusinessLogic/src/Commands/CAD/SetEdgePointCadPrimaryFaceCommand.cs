/*
 * Sets the primary CAD face of edge-point constructions to the selected sub-entity's path and
 * makes sure each input bucket holds that face's CAD toy. Do records each construction's previous
 * path before overwriting it. Undo runs the base undo, then writes those paths back and marks each
 * construction dirty.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using static GARSALIA.Core.IEnumerableExtensions;
using UI.BusinessLogic.Commands.Thing;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;

namespace UI.BusinessLogic.Commands.CAD
{
  public class SetEdgePointCadPrimaryFaceCommand : CommandBase
  {
    private readonly CadComponentSelection _cadPrimaryFace;
    /// <summary>
    /// This is rebuilt on each Do and keyed by construction. Undo reads it to restore each
    /// construction's earlier path.
    /// </summary>
    private Dictionary<Construction, string> _primaryFacePreviousValues;

    public override System.Exception CanExecuteException
    {
      get
      {
        if (!EdgePointFeatures.Any(t => t.Locked))
          return null;
        return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
      }
    }

    public List<Construction> EdgePointFeatures { get; set; }


    public SetEdgePointCadPrimaryFaceCommand(IFacade facade, List<Construction> edgeFeatures, CadComponentSelection cadPrimaryFace)
      : base(facade)
    {
      EdgePointFeatures = edgeFeatures;
      this._cadPrimaryFace = cadPrimaryFace;
    }

    public override void Do(System.Threading.CancellationToken cancelToken = new System.Threading.CancellationToken())
    {
      if (CanExecuteException != null)
        throw CanExecuteException;


      _primaryFacePreviousValues = new Dictionary<Construction, string>();

      foreach (var ep in EdgePointFeatures)
      {
        // The cast requires each construction here to have an EdgePointBehavior; any other
        // behavior type throws InvalidCastException.
        var edgeBehavior = (EdgePointBehavior)ep.Behavior;
        _primaryFacePreviousValues[ep] = edgeBehavior.EdgePointBehaviorSettings.CadPrimaryFaceEntityPath;
        edgeBehavior.EdgePointBehaviorSettings.CadPrimaryFaceEntityPath = _cadPrimaryFace.ComponentInfo.SubEntity.Entity.EntityPath;

        var inputBucket = ep.GetInputBucket();

        // Only the first CAD cubby directly under the bucket is considered.
        var cadCubby = inputBucket.GetChildCubbies()
          .FirstOrDefault(c => c.GetToy() is CADToy);

        var existingCAD = cadCubby?.GetToy() as CADToy;


        // If the bucket already holds the selected CAD toy, only the path changes. Otherwise any
        // other CAD cubby is deleted, and then the selected CAD's holder is copied in.
        if (existingCAD != _cadPrimaryFace.Toy)
        {
          if (existingCAD != null)
            DoNestedCommand(new DeleteCommand(Facade, cadCubby.Yield(), DeletionMode.Default), cancelToken);


          //swap CAD
          DoNestedCommand(new CopyCommand(Facade, _cadPrimaryFace.Toy.GetFirstHolderOfMe().Yield(), inputBucket), cancelToken);
        }

        Building.ComputeEngine.MarkDirty(ep, false);

      }
      RequestDirtSweep();
    }

    public override void Undo()
    {
      base.Undo();

      foreach (var ep in EdgePointFeatures)
      {
        (ep.Behavior as EdgePointBehavior).EdgePointBehaviorSettings.CadPrimaryFaceEntityPath = _primaryFacePreviousValues[ep];

        Building.ComputeEngine.MarkDirty(ep, false);
      }
    }

    protected override bool Undoable => true;

    public override string Description { get => Strings.Select_primary_CAD_face; set { } }
  }
}
