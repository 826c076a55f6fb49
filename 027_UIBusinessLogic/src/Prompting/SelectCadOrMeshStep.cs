/*
 * Asks the user to pick one or more CAD or mesh objects and copies each pick's holder into every
 * input bucket that the supplied function returns. A mesh maker stands for the mesh it generates,
 * both when filtering and when a selection is made. With auto-pick on, OnBegin fills the buckets
 * and ends the step without input if the facade holds exactly one CAD object and no full mesh, or
 * exactly one full mesh and no CAD. Confirming with nothing selected deletes every child of those
 * buckets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
  public class SelectCadOrMeshStep : SelectionStep
  {
    private readonly Func<IEnumerable<InputBucket>> _inputBuckets;
    protected readonly bool _automaticallyPickIfOneCadToy;

    /// <summary>
    /// Creates a new instance of the <see cref="SelectCadOrMeshStep"/> class.
    /// </summary>
    public SelectCadOrMeshStep(IFacade facade, Func<IEnumerable<InputBucket>> inputBuckets, bool automaticallyPickIfOneCadToy) : base(facade, () => PromptingStrings.Select_CAD_or_Mesh_References)
    {
      _inputBuckets = inputBuckets;
      _automaticallyPickIfOneCadToy = automaticallyPickIfOneCadToy;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectCadOrMeshStep(Facade, _inputBuckets, _automaticallyPickIfOneCadToy);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

    public override bool AllowMultipleSelection => true;

    protected override bool IsSelectable(Toy toy)
    {
      // CAD and mesh toys pass through unchanged, and a mesh maker is replaced by its mesh. Any
      // other type gives null and is rejected on the next line.
      Toy t = toy is CADToy || toy is MeshToy ? toy : (toy as MeshMaker)?.GetMesh();
      if (t == null) return false;
      // The bucket function is called on each check, so selectability follows the buckets as they
      // are now.
      return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInAllBuckets(_inputBuckets(), t);
    }

    protected override void OnBegin()
    {
      base.OnBegin();
      if (!_automaticallyPickIfOneCadToy) return;
      Toy toy;
      var info = Facade.FacadeContentInfo;
      // The mesh case is checked only if this CAD case fails. A facade with one CAD object and one
      // full mesh matches neither case and returns early.
      if (info.CadToyCount == 1 && !info.FullMeshExistInFacade)
      {
        //choose the only cad toy
        toy = Facade.Building.DataNode.GetDescendentToysOfType<CADToy>().First();
      }
      else if (info.FullMeshToyCount == 1 && !info.CadExistsInFacade)
      {
        //choose the only mesh toy
        toy = Facade.Building.DataNode.GetDescendentToysOfType<MeshToy>().First();
      }
      else return; // not exactly one of one of types.
      // Order matters: the inputs are copied first, then input is marked as not required, and only
      // then does StepComplete(null) end the step without a user selection.
      ReplaceInputs(toy.Yield());
      RequiresInput = false;
      StepComplete(null);
    }

    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
    {
      // Clears every bucket by deleting all of its child cubbies. Wait blocks until the deletion
      // is done, so the step returns only after the buckets are empty.
      var cmd = new DeleteCommand(Facade, _inputBuckets().SelectMany(ib => ib.GetChildCubbies()), DeletionMode.Default);
      cmd.Run().Wait();
      return null;
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      var toyList = new List<Toy>();
      // Each selected object is cast to IToyViewModel, so any other object type here throws.
      foreach (IToyViewModel selectedObject in selectedObjects)
      {
        var t = selectedObject.GetToy();
        if (t is MeshMaker m) t = m.GetMesh();
        toyList.Add(t);
      }
      ReplaceInputs(toyList);
      return null;
    }

    private void ReplaceInputs(IEnumerable<Toy> toy)
    {
      foreach (var ib in _inputBuckets())
      {
        // Each bucket gets its own copy command holding the holders of all chosen toys. For
        // example, two buckets and three toys give two commands that each copy three holders.
        var cmd = new CopyCommand(Facade, toy.Select(t => t.GetFirstHolderOfMe()), ib, false);
        cmd.Run().Wait();
      }
    }

  }
}
