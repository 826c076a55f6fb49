/*
 * Turns a clicked toy into one toy view model, letting the user pick from a context menu when
 * several related toys fit. Resolve asks GetOptionsForSelection to build (view model,
 * AdvancedPromptingTarget) options. That list starts with the clicked toy when it is selectable,
 * and the requested behavior flags then grow it in three independent groups: construction, point
 * group and mesh maker. Resolve returns directly on zero or one option. For behaviors marked with
 * AdvancedPromptingAttribute it narrows the options to the application-wide prompting target, then
 * hands what is left to Solve. The remaining helpers test whether a candidate or one of its
 * counterparts is already in a selection, and expand a toy into itself plus its related toys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.SettingsModels;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Core;
using UI.Injection;
using UI.Settings.Base;
using GARSALIA.Data;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using Prism.Events;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Localization;
using MeshToy = GARSALIA.Data.Metrology.MeshToy;
using MeshMaker = GARSALIA.Data.Metrology.MeshMaker;
using System.Reflection;
using Cloud = GARSALIA.Data.Metrology.Physical_Toys.Cloud;

namespace UI.BusinessLogic {
    public static class AmbiguityResolver {
        /// <summary>
        /// A single option is returned before any filtering, so the prompting-target setting only
        /// matters when the selection is ambiguous. For example, clicking the actual of a
        /// construction with ProvideConstructionAndOutputsAsOptions can yield construction, nominal
        /// and actual, which is three options and therefore goes on to filtering or the menu.
        /// </summary>
        public static async Task<IToyViewModel?> Resolve(IFacade facade, IToyViewModel? selectedToyVm, SelectionSource selectionSource, AmbiguityResolutionBehavior ambiguityResolutionBehaviors, Predicate<Toy> isSelectable) {
            List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions = new();
            GetOptionsForSelection(facade, selectedToyVm, ref toyVmOptions, selectionSource, ambiguityResolutionBehaviors, isSelectable);
            if (toyVmOptions.Count == 1)
                return toyVmOptions[0].Item1;
            if (toyVmOptions.Count == 0)
                return null;
            // Only behaviors whose set enum members carry AdvancedPromptingAttribute narrow the
            // options by the AdvancedPromptingTarget setting. Other behaviors always show every
            // option.
            var behaviorHasAdvancedPrompting = BehaviorHasAdvancedPrompting(ambiguityResolutionBehaviors);
            if (behaviorHasAdvancedPrompting) {
                var filteredToyVmOptions = toyVmOptions.Where(t => t.Item2 == OverwriteSettingsProfile<ApplicationSettings>.Instance.AdvancedPromptingTarget).ToList();
                // If the target is Nominal but nothing is tagged Nominal, options tagged
                // ComputedNominal are used instead. For example, options [ComputedNominal, Actual]
                // with target Nominal give an empty first filter, then one option from the
                // fallback, which is returned without a menu.
                if (filteredToyVmOptions.Count == 0 && OverwriteSettingsProfile<ApplicationSettings>.Instance.AdvancedPromptingTarget == AdvancedPromptingTarget.Nominal) {
                    filteredToyVmOptions = toyVmOptions.Where(t => t.Item2 == AdvancedPromptingTarget.ComputedNominal).ToList();
                }

                if (filteredToyVmOptions.Count == 1)
                    return filteredToyVmOptions[0].Item1;
                // When filtering leaves nothing, a warning toast names the translated target and
                // null is returned. The unfiltered options are not offered instead.
                if (filteredToyVmOptions.Count == 0) {
                    var toastPayload = new ShowToastPayload($"{string.Format(Strings._0_selection_not_available, OverwriteSettingsProfile<ApplicationSettings>.Instance.AdvancedPromptingTarget.GetLocalizationKey().Translate())}", ToastSeverity.Warning);
                    IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(toastPayload);
                    return null; // No selection available
                }

                // Two or more options match the target, and only those reach the menu.
                toyVmOptions = filteredToyVmOptions;
            }
            
            return await Solve(toyVmOptions.Select(t => t.Item1));
        }
        /// <summary>
        /// The list is passed by ref because the last step replaces it with a new, deduplicated and
        /// sorted list. Within each of the three groups, only the first matching flag in the
        /// else-if chain applies, so that order sets precedence when several flags of one group are
        /// set.
        /// </summary>
        public static void GetOptionsForSelection(IFacade facade, IToyViewModel? selectedToyVm, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, SelectionSource selectionSource, AmbiguityResolutionBehavior ambiguityResolutionBehaviors, Predicate<Toy> isSelectable) {
            var selectedToy = selectedToyVm?.GetToy();
            // With no toy behind the view model, the caller's list is left exactly as passed,
            // unsorted and not deduplicated.
            if (selectedToy == null)
                return;
            if (isSelectable(selectedToy)) {
                // The clicked item is tagged by kind: computables count as Feature, outputs
                // of a computable as Actual, anything else as Nominal.
                var advancedPromptingTarget = AdvancedPromptingTarget.Nominal;
                if (selectedToy is IComputable)
                    advancedPromptingTarget = AdvancedPromptingTarget.Feature;
                else if (selectedToy is ICanBeComputableOutput { MyComputable: not null })
                    advancedPromptingTarget = AdvancedPromptingTarget.Actual;

                // A clicked toy that is not selectable is left out, but the expansion below still
                // runs, so its related toys can still become options.
                toyVmOptions.Add((selectedToyVm!, advancedPromptingTarget));
            }
            
            // None returns before the final Distinct and sort, so the list keeps its seeded order.
            if (ambiguityResolutionBehaviors == AmbiguityResolutionBehavior.None)
                return;

            if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumeConstructions)) {
                AssumeConstruction(facade, selectedToy, selectionSource, ref toyVmOptions, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions)) {
                ProvideConstructionAndOutputs(facade, selectedToy, selectionSource, ref toyVmOptions, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions)) {
                ProvideConstructionOutputsOnly(facade, selectedToy, selectionSource, ref toyVmOptions, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumeConstructionActual)) {
                // These two branches ignore the caller's predicate and use the view model's
                // IsSelectable instead. A toy without a view model counts as not selectable.
                AssumeConstructionActual(facade, selectedToy, ref toyVmOptions, toy => facade.ViewModelManager.ViewModelForToy(toy)?.IsSelectable??false);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumeConstructionNominal)) {
                AssumeConstructionNominal(facade, selectedToy, ref toyVmOptions, toy => facade.ViewModelManager.ViewModelForToy(toy)?.IsSelectable??false);
            }

            if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumePointGroup)) {
                AssumePointGroup(facade, selectedToy, ref toyVmOptions, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions)) {
                ProvidePointGroupAndPoints(facade, selectedToy, ref toyVmOptions, selectionSource, isSelectable);
            }
            
            if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumeMeshMaker)) {
                AssumeMeshMaker(facade, selectedToy, ref toyVmOptions, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions)) {
                ProvideMeshMakerAndMeshToysAsOptions(facade, selectedToy, ref toyVmOptions, selectionSource, isSelectable);
            } else if (ambiguityResolutionBehaviors.HasFlag(AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker)) {
                AssumeOutputMeshFromMeshMaker(facade, selectedToy, ref toyVmOptions, isSelectable);
            }

            // Distinct compares whole tuples, so the same view model tagged with two different
            // targets stays twice. OrderBy on a bool puts false first, so constructions lead, and
            // because the sort is stable the other options keep their insertion order.
            toyVmOptions = toyVmOptions.Distinct().OrderBy(tvm => tvm.Item1.GetToy() is not Construction).ToList();
        }

        /// <summary>
        /// Returns true when the candidate itself, a counterpart of it, or the construction it is
        /// the nominal or actual of is already in the list. Any candidate that reaches the cast
        /// must be a MetrologyBuildingToy.
        /// </summary>
        public static bool IsCounterpartOrCandidateAlreadyInList(List<Toy> existingSelection, Toy candidate) {
            if (existingSelection.Contains(candidate))
                return true;
            
            if (IsCounterpartAlreadyInList(existingSelection, candidate))
                return true;
            
            var construction = ((MetrologyBuildingToy)candidate).GetConstructionForWhichIAmTheNominalOrActual();
            return construction != null && existingSelection.Contains(construction);
        }

        /// <summary>
        /// Counterparts are: for a construction, its nominal, actual and computed nominal; for a
        /// point group, any point found by drilling into containers; for a point, its point group.
        /// Every other type has none.
        /// </summary>
        private static bool IsCounterpartAlreadyInList(List<Toy> existingSelection, Toy candidate) {
            switch (candidate) {
                case Construction construction:
                {
                    PhysicalToy? nominal = construction.GetNominal();
                    MetrologyBuildingToy? actual = construction.GetActual();
                    PhysicalToy? computedNominal = construction.GetComputedNominal();

                    // Check if any counterpart exists in the selection
                    if (existingSelection.Contains(nominal) ||
                        existingSelection.Contains(actual) ||
                        existingSelection.Contains(computedNominal)
                       ) {
                        return true;
                    }

                    return false;
                }
                case PointGroupToy pgt:
                {
                    var children = pgt.GetChildToysOfTypeAndDrillContainers<PointToy>();
                    if (children.Any(existingSelection.Contains))
                        return true;

                    break;
                }
                case PointToy pt: {
                    var pgt = pt.GetPointGroup();
                    if (pgt != null && existingSelection.Contains(pgt))
                        return true;

                    break;
                }
            }

            return false;
        }
        /// <summary>
        /// A null bucket makes the answer true at once. Otherwise the child toys of every bucket,
        /// drilled through containers, form one flat list that is checked together.
        /// </summary>
        public static bool IsCounterpartOrCandidateAlreadyInBuckets(IEnumerable<Toy> buckets, Toy candidate) {
            var bucketsList = buckets.ToList();
            
            if (bucketsList.Any(b => b == null))
                return true;

            return IsCounterpartOrCandidateAlreadyInList(bucketsList.SelectMany(bucks => bucks.GetChildToysAndDrillContainers()).ToList(), candidate);
        }

        public static bool IsCounterpartOrCandidateAlreadyInAllBuckets(IEnumerable<Toy> buckets, Toy candidate) {
            // Each bucket is checked on its own, so the candidate must clash with every bucket. An
            // empty bucket sequence gives true.
            return buckets.All(b => IsCounterpartOrCandidateAlreadyInBuckets(b.Yield(), candidate));
        }

        /// <summary>
        /// In unit tests the first option is returned with no UI. Otherwise each option becomes a
        /// menu item labeled with its toy's name, and picking an item writes that view model into
        /// the local result. If the menu closes without a pick, the result stays null.
        /// </summary>
        public static async Task<IToyViewModel?> Solve(IEnumerable<IToyViewModel> toyVmOptions, bool supressMenuIfOnlyOneChoice = true) {
            if (Globals.InUnitTest)
                return toyVmOptions.FirstOrDefault();
            
            IToyViewModel? solvedToyVm = null;
            
            var service = IoC.Current.Container.GetInstance<IContextMenuService>();
            service.AltProof = true;
            service.CaptureMouse = true;
            
            var toyViewModels = toyVmOptions.ToList();
            foreach (var toyVm in toyViewModels) {
                await service.AddMenuItems((toyVm.GetToy().Name, () => solvedToyVm = toyVm));
            }
            
            // The non-short-circuit & gives the same result as && here. With exactly one item and
            // suppression on, that option is returned and the menu is never shown.
            if (service.MenuItemsCount == 1 & supressMenuIfOnlyOneChoice) {
                solvedToyVm = toyViewModels.First();
                return solvedToyVm;
            }
            
            // While the menu is open, key-up events are republished as PreviewKeyUp through the
            // event aggregator.
            await service.Show(k => IoC.GetInstance<IEventAggregator>().GetEvent<PreviewKeyUp>().Publish(k));
            
            return solvedToyVm;
        }
        /// <summary>
        /// Every defined enum value is tested with HasFlag, so a combined behavior counts as
        /// advanced when any of its set flags has the attribute.
        /// </summary>
        public static bool BehaviorHasAdvancedPrompting(AmbiguityResolutionBehavior behavior) {
            foreach (Enum value in Enum.GetValues(typeof(AmbiguityResolutionBehavior))) {
                if (behavior.HasFlag(value) && EnumValueHasAdvancedPromptingAttribute(value))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The values come from Enum.GetValues, so ToString yields a member name to look up. Only
        /// the member declared on the enum itself is inspected, and inherited attributes are not
        /// searched.
        /// </summary>
        private static bool EnumValueHasAdvancedPromptingAttribute(Enum value) {
            Type enumType = typeof(AmbiguityResolutionBehavior);
            return enumType
                .GetMember(value.ToString())
                .FirstOrDefault(m => m.DeclaringType == enumType)!
                .GetCustomAttributes(typeof(AdvancedPromptingAttribute), false).Any();
        }
        
        /// <summary>
        /// The candidate always comes first, followed by its related toys. For example, a
        /// construction with a nominal and an actual but no computed nominal gives [construction,
        /// nominal, actual].
        /// </summary>
        public static List<Toy> PreSelectionTransformer(Toy candidateToy) {
            List<Toy> preSelection = new() { candidateToy };
            switch (candidateToy) {
                case Construction construction: {
                    var nominal = construction.GetNominal();
                    if (nominal != null)
                        preSelection.Add(nominal);
                    
                    var computedNominal = construction.GetComputedNominal();
                    if (computedNominal != null)
                        preSelection.Add(computedNominal);

                    var actual = construction.GetActual();
                    if (actual != null)
                        preSelection.Add(actual);
                    break;
                }
                case MeshMaker meshMaker: {
                    var mesh = meshMaker.GetMesh();
                    if (mesh != null)
                        preSelection.Add(mesh);
                    break;
                }
                // A cloud without a computable does not match this case and falls to the default
                // branch.
                case Cloud cloud1 when cloud1.MyComputable != null: {
                    preSelection.Add((Toy)cloud1.MyComputable);
                    
                    break;
                }
                default: {
                    // In the default branch the candidate must be a MetrologyBuildingToy, and its
                    // owning construction is added when one exists.
                    var construction = ((MetrologyBuildingToy)candidateToy).GetConstructionForWhichIAmTheNominalOrActual();
                    if (construction != null)
                        preSelection.Add(construction);
                    break;
                }
            }

            return preSelection;
        }

        /// <summary>
        /// Swaps the mesh for its maker, tagged Feature. If the mesh was never added because it was
        /// not selectable, FirstOrDefault yields a default tuple and Remove simply finds nothing.
        /// </summary>
        private static void AssumeMeshMaker(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is MeshToy meshToy && meshToy.MyComputable is MeshMaker meshMaker && isSelectable(meshMaker)) {
                toyVmOptions.Remove(toyVmOptions.FirstOrDefault(t => t.Item1.GetToy() == selectedToy));
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(meshMaker)!, AdvancedPromptingTarget.Feature));
            }
        }
        /// <summary>
        /// A mesh click keeps the mesh and adds its maker, except for expansive selections. A maker
        /// click adds its mesh tagged Actual, whatever the source.
        /// </summary>
        private static void ProvideMeshMakerAndMeshToysAsOptions(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, SelectionSource selectionSource, Predicate<Toy> isSelectable) {
            if (selectedToy is MeshToy meshToy) {
                if (selectionSource == SelectionSource.Expansive)
                    return;

                if (meshToy.MyComputable is MeshMaker { } meshMaker && isSelectable(meshMaker)) {
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(meshMaker)!, AdvancedPromptingTarget.Feature));
                }

                return;
            }
            
            if (selectedToy is MeshMaker meshMaker1 && isSelectable(meshMaker1.GetMesh()))
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(meshMaker1.GetMesh())!, AdvancedPromptingTarget.Actual));
        }

        /// <summary>
        /// The mesh is added next to the maker, and the maker's own entry stays in the list.
        /// </summary>
        private static void AssumeOutputMeshFromMeshMaker(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is MeshMaker meshMaker) {
                var mesh = meshMaker.GetMesh();
                if (isSelectable(mesh))
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(mesh)!, AdvancedPromptingTarget.Actual));
            }
        }

        /// <summary>
        /// Adds the point's group, tagged Feature, beside the point itself. Expansive selections
        /// add nothing.
        /// </summary>
        private static void ProvidePointGroupAndPoints(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, SelectionSource selectionSource, Predicate<Toy> isSelectable) {
            if (selectedToy is not PointToy pointToy)
                return;

            if (selectionSource == SelectionSource.Expansive)
                return;

            var pointGroupToy = pointToy.GetPointGroup();
            if (isSelectable(pointGroupToy))
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(pointGroupToy)!, AdvancedPromptingTarget.Feature));
        }
        
        /// <summary>
        /// Unlike the option variant, this replaces the point with its group whatever the selection
        /// source, but only when the group is selectable.
        /// </summary>
        private static void AssumePointGroup(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is not PointToy pointToy)
                return;
            var pgt = pointToy.GetPointGroup();
            if (isSelectable(pgt)) {
                toyVmOptions.Remove(toyVmOptions.FirstOrDefault(t => t.Item1.GetToy() == selectedToy));
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(pgt)!, AdvancedPromptingTarget.Feature));
            }
        }
        private static void ProvideConstructionOutputsOnly(IFacade facade, Toy selectedToy, SelectionSource selectionSource, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            ProvideConstructionAndOutputs(facade, selectedToy, selectionSource, ref toyVmOptions, isSelectable);
            // Strips every construction, including the clicked toy itself when it was a
            // construction seeded by the caller.
            toyVmOptions.RemoveAll(tvm => tvm.Item1.GetToy() is Construction);
        }
        /// <summary>
        /// Clicking a construction adds its selectable outputs. Clicking an output outside an
        /// expansive selection removes it, then adds the owning construction's outputs (which
        /// re-adds the clicked toy if selectable) and the construction. For example, clicking the
        /// actual of C gives nominal, actual and C, and C is later sorted first.
        /// </summary>
        private static void ProvideConstructionAndOutputs(IFacade facade, Toy selectedToy, SelectionSource selectionSource, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is Construction construction) {
                AddSelectableNominalsActualsAndComputedNominals(facade, construction, ref toyVmOptions, isSelectable);
                return;
            }
            
            if (selectionSource == SelectionSource.Expansive) {
                return;
            }
            // A non-construction selection reaching this cast must be a MetrologyBuildingToy.
            if (((MetrologyBuildingToy)selectedToy).GetConstructionForWhichIAmTheNominalOrActual() is { } construction1) {
                toyVmOptions.Remove(toyVmOptions.FirstOrDefault(t => t.Item1.GetToy() == selectedToy));
                AddSelectableNominalsActualsAndComputedNominals(facade, construction1, ref toyVmOptions, isSelectable);
                if (isSelectable(construction1))
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(construction1)!, AdvancedPromptingTarget.Feature));
            }
        }

        /// <summary>
        /// For a construction that was already seeded, the construction alone stands. An unseeded
        /// one is replaced by its selectable outputs.
        /// </summary>
        private static void AssumeConstruction(IFacade facade, Toy selectedToy, SelectionSource selectionSource, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is Construction construction) {
                if (toyVmOptions.Any(t => t.Item1.GetToy() == selectedToy))
                    return;
                
                AddSelectableNominalsActualsAndComputedNominals(facade, construction, ref toyVmOptions, isSelectable);
                return;
            }
            
            // An expansive selection of a selectable toy keeps the toy as it is, with no
            // construction substituted.
            if (selectionSource == SelectionSource.Expansive && isSelectable(selectedToy))
                return;
                
            // The output is swapped for its construction when that is selectable, otherwise for
            // the construction's selectable outputs. For example, clicking the nominal of a
            // non-selectable construction with a selectable nominal and actual yields both, so the
            // menu opens.
            if ((selectedToy as MetrologyBuildingToy)!.GetConstructionForWhichIAmTheNominalOrActual() is { } construction1) {
                toyVmOptions.Remove(toyVmOptions.FirstOrDefault(t => t.Item1.GetToy() == selectedToy));
                
                if (isSelectable(construction1)) {
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(construction1)!, AdvancedPromptingTarget.Feature));
                } else {
                    AddSelectableNominalsActualsAndComputedNominals(facade, construction1, ref toyVmOptions, isSelectable);
                }
            }
        }

        /// <summary>
        /// Acts only on constructions and adds the actual tagged Actual. A seeded construction
        /// stays in the list beside it.
        /// </summary>
        private static void AssumeConstructionActual(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is Construction construction) {
                var actual = construction.GetActual();
                if (isSelectable(actual))
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(actual)!, AdvancedPromptingTarget.Actual));
            }
        }

        /// <summary>
        /// The nominal, or the computed nominal when there is none, is preferred. Only when it is
        /// not selectable is the actual tried instead.
        /// </summary>
        private static void AssumeConstructionNominal(IFacade facade, Toy selectedToy, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            if (selectedToy is Construction construction) {
                var nominal = construction.GetNominalOrComputedNominal();
                if (isSelectable(nominal)) {
                    toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(nominal)!, AdvancedPromptingTarget.Nominal));
                }
                else {
                    AssumeConstructionActual(facade, selectedToy, ref toyVmOptions, isSelectable);
                }
            }
        }
        
        /// <summary>
        /// Adds in a fixed order (nominal, actual, computed nominal), each only when selectable.
        /// Because the final sort is stable, this order is also the menu order among
        /// non-construction options.
        /// </summary>
        private static void AddSelectableNominalsActualsAndComputedNominals(IFacade facade, Construction construction, ref List<(IToyViewModel, AdvancedPromptingTarget)> toyVmOptions, Predicate<Toy> isSelectable) {
            var nominal = construction.GetNominal();
            if (isSelectable(nominal)) {
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(nominal)!, AdvancedPromptingTarget.Nominal));
            }
            
            var actual = construction.GetActual();
            if (isSelectable(actual)) {
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(actual)!, AdvancedPromptingTarget.Actual));
            }
            
            var computedNominal = construction.GetComputedNominal();
            if (isSelectable(computedNominal)) {
                toyVmOptions.Add((facade.ViewModelManager.ViewModelForToy(computedNominal)!, AdvancedPromptingTarget.ComputedNominal));
            }
        }
    }
}
