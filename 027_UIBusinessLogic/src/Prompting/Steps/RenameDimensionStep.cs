using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps
{
    /// <summary>
    /// Gives new linear dimensions a name built from their two inputs, unless the user has renamed
    /// them.
    /// </summary>
    public class RenameLinearDimensionStep : PromptStepBase
    {
        private readonly Func<IEnumerable<LinearDimensionFeatureToy>> _dimensions;

        public RenameLinearDimensionStep(IFacade facade, Func<IEnumerable<LinearDimensionFeatureToy>> dimensions) : base(facade)
        {
            _dimensions = dimensions;
        }

        protected override IPromptStep OnMakeCopy() => new RenameLinearDimensionStep(Facade, _dimensions);

        protected override void OnBegin()
        {
            // Re-name dimension to 'point A' - 'point B' (don't do this if user has renamed it.. use 
            // RenameToyCommand, which checks the flag)

            // Only perform this check for newly created... so that we don't perform this check on a copy, 
            // (because the first time we will be checking the names of the child Toys, but the second time
            // we will be checking the dimension feature name itself, which is still the default name, and NameChangedByUser
            // is not updated to consider that in RenameToyCommand... note that I am only performing this check once, because
            // when Escape is used to abort, the created one is returned indefinitely, so checking a copy of that,
            // in any case, for the second+ check, will always result in the same thing).
            foreach (var dim in _dimensions())
            {
                var vm = Facade.ViewModelManager.ViewModelForToy(dim);
                // A missing view model counts as not renamed.
                if (vm?.NameChangedByUser ?? false)
                {
                    continue; // User may have already re-named in live mode
                }
                
                var childToys = dim.GetInputBucket()?.GetDirectChildToys()?.ToList();
                // Only dimensions with exactly two direct inputs are renamed; others keep their
                // name.
                if (childToys?.Count == 2)
                {
                    var child1 = childToys[0];
                    var child2 = childToys[1];
                    // The "-1" suffix marks the first of this name, e.g. inputs P1 and P2 give the
                    // AToB text for P1 and P2 followed by "-1".
                    var newName = string.Format(Strings.AToB, child1.Name, child2.Name) + "-1";
                    // "name-1" should be the root name for this type..
                    var command = new RenameToyCommand(Facade, dim, newName, false);
                    // Runs synchronously, blocking until the rename finishes, so the names are set
                    // before the step continues.
                    command.Run().Wait();
                }
            }
        }
    }

    /// <summary>
    /// Same as the linear step, but with a third input the name also gives the reference of the
    /// angle.
    /// </summary>
    public class RenameAngularDimensionStep : PromptStepBase
    {
        private readonly Func<IEnumerable<AngularDimensionFeatureToy>> _dimensions;

        public RenameAngularDimensionStep(IFacade facade, Func<IEnumerable<AngularDimensionFeatureToy>> dimensions) : base(facade)
        {
            _dimensions = dimensions;
        }

        protected override IPromptStep OnMakeCopy() => new RenameAngularDimensionStep(Facade, _dimensions);

        protected override void OnBegin()
        {
            // Only perform this check for newly created... so that we don't perform this check on a copy, 
            // (because the first time we will be checking the names of the child Toys, but the second time
            // we will be checking the dimension feature name itself, which is still the default name, and NameChangedByUser
            // is not updated to consider that in RenameToyCommand... note that I am only performing this check once, because
            // when Escape is used to abort, the created one is returned indefinitely, so checking a copy of that,
            // in any case, for the second+ check, will always result in the same thing).
            foreach (var dim in _dimensions())
            {
                var vm = Facade.ViewModelManager.ViewModelForToy(dim);
                if (vm?.NameChangedByUser ?? false)
                {
                    continue; // User may have already re-named in live mode
                }
                
                // Unlike the linear step there are no null checks here; a missing input bucket
                // throws.
                var childToys = dim.GetInputBucket().GetDirectChildToys().ToList();
                // This returns rather than skipping, so one dimension with the wrong input count
                // stops the rename of all later ones.
                if (childToys.Count < 2 || childToys.Count > 3) return;
                var child1 = childToys[0];
                var child2 = childToys[1];
                string newName;

                if (childToys.Count == 2)
                {
                    newName = string.Format(Strings.AToB, child1.Name, child2.Name);
                }
                else
                {
                    var child3 = childToys[2];
                    newName = string.Format(PropertyStrings.AToBAngleFromC, child1.Name, child2.Name, child3.Name);
                }

                var command = new RenameToyCommand(Facade, dim, newName, false);
                command.Run().Wait();
            }
        }
    }
}
