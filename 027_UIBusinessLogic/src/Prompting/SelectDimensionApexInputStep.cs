/*
 * Asks for an optional apex shared by one or more angular dimension features and copies the picked
 * object's holder into each feature's input bucket. Selectability depends on the state of all
 * those buckets together. A construction is judged by the toy its behavior makes when
 * constructions are allowed. Other toys must be accepted as real things, must lie on the current
 * context toy's path to root, and must be point-reducible. Pressing Enter with nothing selected
 * ends the step and adds no apex.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
  public class SelectDimensionApexInputStep : SelectionStep
  {
    private readonly Func<IEnumerable<AngularDimensionFeatureToy>> _dimensionHolder;

    public SelectDimensionApexInputStep(IFacade facade, Func<IEnumerable<AngularDimensionFeatureToy>> dimensionHolder) : base(facade, () => PromptingStrings.Pick_the_apex__Enter_if_none__)
    {
      _dimensionHolder = dimensionHolder;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectDimensionApexInputStep(Facade, _dimensionHolder);
    }

    public override SelectionManager.SelectionModes AllowedSelectionModes { get { return SelectionManager.SelectionModes.Object; } }

    protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions;
    protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

    protected override bool IsSelectable(Toy toy)
    {
      // The buckets are materialized once because they are used both for the duplicate check and
      // for the state analysis.
      var buckets = _dimensionHolder().Select(c => c.GetInputBucket()).ToList();
      if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(buckets, toy)) return false;
      var states = buckets.Select(DimensionBucketStateHelper.WhatFeaturesAreValid).ToList();
      // Reduces the per-bucket states to the two flags that decide which acceptance path below
      // applies.
      var thereAreAnyBucketsForConstructions = states.Define(state => state.hasValidConstructions, false);
      var thereAreAnyBucketsForOutputs = states.Define(state => state.hasValidRealThings, false);
      if (thereAreAnyBucketsForConstructions)
      {
        // For a construction, the answer from the toy its behavior makes is final. If no bucket
        // takes constructions, a construction falls through to the output checks instead.
        if (toy is Construction con)
        {
          //It doesn't really matter if the plane is instantiated, only that if it passes the plane criteria
          return ValidToyTypes(con.Behavior.MakeToy());
        }
      }
      // Without buckets that accept real things, no non-construction toy can be picked.
      if (!thereAreAnyBucketsForOutputs) return false;
      //Needs to be in the spec's path to root so that tolerances don't break algorithmic necessities
      if (Facade.UIContext is IToyViewModel tvm && !toy.IsToyInPathsToRoot(tvm.GetToy())) return false;
      // This check only applies when the UI context is a toy view model; in any other context, the
      // path-to-root test is skipped.
      return ValidToyTypes(toy);
    }

    private static bool ValidToyTypes(Toy toy)
    {
      // An apex must reduce to a point, so only IPointReducible toys qualify.
      return toy is IPointReducible;
    }

    public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
    {
      // Returns an empty list, so the dimensions simply keep no apex and no buckets are cleared.
      return new List<IPromptStep>();
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
    {
      // The holder is looked up once, and that same holder is copied into every feature's bucket,
      // one command per feature.
      var parent = ((IToyViewModel)selectedObjects[0]).GetToy().GetFirstHolderOfMe();
      foreach (var feature in _dimensionHolder())
      {
        var bucket = feature.GetInputBucket();
        var cmd = new CopyCommand(Facade, parent.Yield(), bucket, false);
        cmd.Run().Wait();
      }
      return new List<IPromptStep>();
    }
  }
}
