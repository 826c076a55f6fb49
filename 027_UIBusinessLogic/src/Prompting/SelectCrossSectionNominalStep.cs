/*
 * Asks for a single CAD object as the nominal of a cross-section analysis and copies its holder
 * into the analysis's nominal input bucket. The analysis is fetched through the function each time
 * it is used, so the step always targets the current one. Confirming with nothing selected deletes
 * the bucket's current children, which frees them for nominal variations that are not base nominal
 * inputs. When the bucket is already empty, no delete command runs.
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
  public class SelectCrossSectionNominalStep : SelectionStep
  {
    private readonly Func<CrossSectionAnalysis> _crossSectionFunc;
    private readonly bool _automaticallyPickIfOneCadToy;

    public SelectCrossSectionNominalStep(IFacade facade, Func<CrossSectionAnalysis> crossSection, bool automaticallyPickIfOneCadToy) : base(facade, () => PromptingStrings.Select_Cross_Section_Nominal_)
    {
      _crossSectionFunc = crossSection;
      _automaticallyPickIfOneCadToy = automaticallyPickIfOneCadToy;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectCrossSectionNominalStep(Facade, _crossSectionFunc, _automaticallyPickIfOneCadToy);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

    protected override bool IsSelectable(Toy toy)
    {
      if (!(toy is CADToy)) return false;
      // A CAD object that is already in the nominal bucket, directly or as a counterpart, is not
      // offered again.
      return !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_crossSectionFunc().GetNominalInputBucket().Yield(), toy);
    }

    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
    {
      // make available to nominal variations which are not base nominal inputs
      var correctNominalChildren = _crossSectionFunc().GetNominalInputBucket().GetChildCubbies();
      // Skips creating and running a delete command when there is nothing to delete.
      if (correctNominalChildren.Any())
      {
        var cmd = new DeleteCommand(Facade, correctNominalChildren, DeletionMode.Default);
        cmd.Run().Wait();
      }
      return null;
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      // Only the first selected object is used.
      var toy = ((IToyViewModel)selectedObjects[0]).GetToy();
      ReplaceInputs(toy);
      return null;
    }

    private void ReplaceInputs(Toy toy)
    {
      // The holder of the picked toy is copied, not the toy itself, and Wait blocks until the copy
      // finishes.
      var cmd = new CopyCommand(Facade, toy.GetFirstHolderOfMe().Yield(), _crossSectionFunc().GetNominalInputBucket(), true);
      cmd.Run().Wait();
    }

  }
}
