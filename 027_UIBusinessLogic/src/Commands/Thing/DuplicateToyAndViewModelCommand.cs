/*
 * Duplicates selected toys together with their view models and the play actions that measure them.
 * The menu action is enabled only when every selected toy permits user duplication; it then runs
 * the command on the selected cubbies. The command drops nested selections and lets one
 * DuplicationSerializer supply a target toy per source. It rebuilds each copy's child tree from
 * the source's cubbies, then attaches the copy under a chosen parent with undo and a unique name.
 * Afterwards it wires the activated view models into the colour bar and callout settings and adds
 * play measurement targets for the new toys.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing;

public class DuplicateToyAndViewModelUserAction(IFacade facade) : UserAction(facade), IMenuUserAction
{
    protected override bool CanExecute()
    {
        var toyViewModels = ContextToyViewModels;
        // An empty selection disables the action. Otherwise every selected toy must be a
        // MetrologyBuildingToy whose CanBeDuplicatedByUser is true; a toy of any other type counts
        // as not duplicable.
        if (!toyViewModels.Any())
        {
            return false;
        }

        //can only duplicate toys that allow for it
        return toyViewModels.All(tvm => (tvm.GetToy() as MetrologyBuildingToy)?.CanBeDuplicatedByUser ?? false);
    }

    protected override async Task OnExecute()
    {
        // The command receives cubbies rather than toys because it uses their place in the tree to
        // prune nested selections and to pick each copy's parent.
        DuplicateToyAndViewModelCommand command = new DuplicateToyAndViewModelCommand(Facade, ContextCubbyViewModels.Select(ctvm => ctvm.Cubby));
        await command.Run();
    }

    public override string MenuTitle => GARSALIA.Data.Metrology.Strings.Duplicate;

    public override int Priority => 199;

    public override string InputGestureText => "Ctrl+D";
}

public class DuplicateToyAndViewModelCommand(IFacade facade, IEnumerable<Cubby> itemsToDuplicate) : CommandWithToyResult<MetrologyBuildingToy>(facade), ICreateFeatureThatMightNeedToBeGrouped
{
    public IEnumerable<Cubby> ItemsToDuplicate { get; set; } = itemsToDuplicate;
    

    public override void Do(CancellationToken cancelToken = default)
    {
        // ItemsToDuplicate is settable, so the filter is applied again here. The cast assumes
        // every cubby holds a MetrologyBuildingToy.
        var rawItemsToDuplicate= ItemsToDuplicate.Where(c => ((MetrologyBuildingToy)c.GetToy()).CanBeDuplicatedByUser).ToList();
        var itemsToDuplicate = this.PruneToTopLevelToys(rawItemsToDuplicate);

        // The serializer is given every top-level source toy up front and is disposed when Do
        // ends. PrepareNewDuplicateSet is called before any target toy is requested.
        using var duplicationSerializer = new DuplicationSerializer(Facade, itemsToDuplicate.Select(c => (MetrologyBuildingToy)c.GetToy()).ToList(), new GarsaliaDuplicationUserInfo(), null);

        duplicationSerializer.PrepareNewDuplicateSet();

        foreach (var itemToDup in itemsToDuplicate)
        {
            MetrologyBuildingToy sourceBuilding = (MetrologyBuildingToy)itemToDup.GetToy();

            // The serializer returns its copy of the source. DuplicateChildren then rebuilds the
            // copy's children before the copy is added to the building.
            MetrologyBuildingToy destinationBuilding = duplicationSerializer.GetTargetToyAndPrepareViewModel(sourceBuilding);

            this.DuplicateChildren(sourceBuilding, destinationBuilding, duplicationSerializer);

            var duplicatedCubby = Facade.Building.AddToyThatWasDuplicated(
                DuplicateToyAndViewModelCommand.GetParentForDuplicate(Facade, itemToDup),
                destinationBuilding);
            AddToUndo(duplicatedCubby, cancelToken);
            // need to wait for building changes to drain so GetNextUniqueName can work accurately
            Facade.WaitForBuildingChangeQueueToCatchUp();
            string newName = Building.FindUniqueNameForToy(destinationBuilding);
            // Each copy is added and the change queue drained before the next source is processed.
            // As a result, several copies made in one run are named one after another against an
            // up-to-date building.
            new RenameToyCommand(Facade, destinationBuilding, newName, false).Do(cancelToken);
        }

        var newVms = duplicationSerializer.GetActivatedViewModels();

        AddNewColorbarItemsToMenu(newVms);

        AddCalloutsToGraphicSettings(newVms, duplicationSerializer);
        AddPlayActionsForNewToys(duplicationSerializer.GetActivatedToys(), cancelToken);
    }

    /// <summary>
    /// Rebuilds the destination's child cubbies from the source's, recursively. A source child that
    /// the serializer duplicated is replaced by its copy. A child that was not duplicated is
    /// dropped when this cubby is its first holder; otherwise it is re-referenced as the same toy.
    /// Recursion into a child happens only for first-held children that allow duplication as
    /// children.
    /// </summary>
    void DuplicateChildren(MetrologyBuildingToy sourceToy, MetrologyBuildingToy destinationToy, DuplicationSerializer duplicationSerializer)
    {
        foreach (var sourceToyChildCubby in sourceToy.Children.ToList())
        {
            MetrologyBuildingToy sourceToyChild = (MetrologyBuildingToy)sourceToyChildCubby.GetToy();
            // A cubby that holds no toy is skipped.
            if (sourceToyChild is null)
                continue; //other children are always first holder as well

            MetrologyBuildingToy destinationToyChild;

            if (duplicationSerializer.IsSourceToyDuplicated(sourceToyChild))
            {
                destinationToyChild = duplicationSerializer.GetTargetToyAndPrepareViewModel(sourceToyChild);
            }
            else
            {
                // Example: a child owned by this cubby but left out of the duplicate set is not
                // carried over. A child only referenced here, with its first holder elsewhere, is
                // linked to the same original toy in the copy.
                if (sourceToyChildCubby.AmIFirstHolderOfToy())
                {
                    continue;
                }

                destinationToyChild = sourceToyChild;
            }

            if (sourceToyChild.CanBeDuplicatedAsChild && sourceToyChildCubby.AmIFirstHolderOfToy())
            {
                this.DuplicateChildren(sourceToyChild, destinationToyChild, duplicationSerializer);
            }

            // The new cubby keeps the source ChildTag, so a child filed under a prescribed tag
            // such as Passes stays under the same tag in the copy.
            Cubby destinationToyChildCubby = new(destinationToyChild, sourceToyChildCubby.ChildTag);
            destinationToy.AddChild(destinationToyChildCubby);

            // Cubbies carry child cubbies of their own as well. These grandchildren are added
            // untagged and only when their toy was duplicated; a duplicated grandchild's own
            // children are then rebuilt by recursion.
            foreach (Cubby sourceGrandChildCubby in sourceToyChildCubby.Children)
            {
                MetrologyBuildingToy sourceGrandChild = (MetrologyBuildingToy)sourceGrandChildCubby.GetToy();
                if (!duplicationSerializer.IsSourceToyDuplicated(sourceGrandChild))
                {
                    continue;
                }

                var destinationGrandChild = duplicationSerializer.GetTargetToyAndPrepareViewModel(sourceGrandChild);
                destinationToyChildCubby.AddChild(new Cubby(destinationGrandChild));

                this.DuplicateChildren(sourceGrandChild, destinationGrandChild, duplicationSerializer);
            }
        }
    }

    public override string Description { get => UI.Localization.Strings.Duplicate; set { } }
    public override Exception CanExecuteException { get => null; }

    ///<summary>
    ///Ignore an input if it is a descendant of another input in the list
    ///</summary>
    private List<Cubby> PruneToTopLevelToys(List<Cubby> itemsToPrune)
    {
        // The set holds the candidates still kept. An item is removed as soon as any ancestor,
        // found by walking up until the building root, is itself a candidate. Example: selecting
        // part A and its child B keeps only A, so B is not duplicated a second time at top level.
        // The final Where keeps the input order.
        var itemsToPruneHash = new HashSet<GARSALIA.Data.Framework.Thing>(itemsToPrune);

        foreach (var itemToPrune in itemsToPrune)
        {
            for (var ancestor = itemToPrune.GetNextThingUpTree(); ancestor != Facade.Building.Root; ancestor = ancestor.GetNextThingUpTree())
            {
                if (itemsToPruneHash.Contains(ancestor))
                {
                    itemsToPruneHash.Remove(itemToPrune);
                    break;
                }
            }
        }

        return itemsToPrune.Where(c => itemsToPruneHash.Contains(c)).ToList();
    }

    /// <summary>
    /// Only new toys whose exact runtime type is listed in TypesForMeasurementAction get a play,
    /// because the lookup uses GetType() and subclasses do not match. Toys sitting under a
    /// Passes-tagged parent cubby are handled after all others. Their play can then be placed at
    /// the index of the existing play for the computable they feed.
    /// </summary>
    private void AddPlayActionsForNewToys(List<MetrologyBuildingToy> toys, CancellationToken cancelToken)
    {
        var toysToPlay = toys.Where(t => TypesForMeasurementAction.Contains(t.GetType())).ToList();

        var futureOutputsThatAreStillPasses = new List<MetrologyBuildingToy>();
        foreach (var toyToPlay in toysToPlay)
        {
            // Toys that are outputs of some other computable get no play. An output whose
            // MyComputable is null, or is the toy itself, still gets one.
            if (toyToPlay is ICanBeComputableOutput output && output.MyComputable != toyToPlay && output.MyComputable is not null)
                continue;

            if (toyToPlay is GeometryConstruction construct && construct.TypedBehavior is PointBehavior pb && (
                pb.LastConstructionMethod == ConstructionMethod.ConstructionByPoints ||
                pb.LastConstructionMethod == ConstructionMethod.ConstructionByParabola ||
                pb.LastConstructionMethod == ConstructionMethod.PointByCircle))
                    continue;

            //if future output that is still in pass then place play under it (so play os not duped too), else on top toy for measurement seemlessness
            var parentCubby = (toyToPlay.GetParent() as Toy)?.GetFirstHolderOfMe();
            if (parentCubby is not null && parentCubby.ChildTag == PrescribedChild.Passes)
            {
                futureOutputsThatAreStillPasses.Add(toyToPlay);
            }
            else
            {
                AddPlayMeasurementTargetCommand cmd = new AddPlayMeasurementTargetCommand(Facade, (IMeasurementTarget)toyToPlay);
                DoNestedCommand(cmd, cancelToken);
            }
        }

        foreach (var toyToPlay in futureOutputsThatAreStillPasses)
        {
            // The index stays -1 when the fed computable has no play measurement target. Otherwise
            // it is the position of that play's holding cubby within its parent.
            var index = -1;

            //find toy in source and see if there is an associated play there.  If so, put this play duplicate at same index
            if (toyToPlay.GetFirstComputableForWhichIAmAnInput() is IMeasurementTarget target
                && Facade.PlayToysManager.GetFirstPlayMeasurementTargetForTarget(target) is var playTarget
                && playTarget is not null)
            {
                index = playTarget.GetFirstHolderOfMe().IndexInParent();
            }

            AddPlayMeasurementTargetCommand cmd = new AddPlayMeasurementTargetCommand(Facade, (IMeasurementTarget)toyToPlay, null, index);
            DoNestedCommand(cmd, cancelToken);
        }
    }

    /// <summary>
    /// Each new callout view model is mapped back to its source view model by the serializer. The
    /// new callout is then added, as a single-item sequence, to the source's graphic settings. A
    /// missing source or null GraphicSettings skips that callout.
    /// </summary>
    private void AddCalloutsToGraphicSettings(IEnumerable<IToyViewModel> newVms, DuplicationSerializer dupSerializer)
    {
        foreach (var vm in newVms.OfType<CalloutToyViewModelBase>())
        {
            var source = (CalloutToyViewModelBase)dupSerializer.GetSourceVmFromActivatedTarget(vm);
            if (source is not null)
            {
                source.GraphicSettings?.AddCallouts(vm.Yield());
            }
        }
    }

    /// <summary>
    /// Every new view model that provides a colorizable output has that output registered with
    /// Facade.ColorBarManager.
    /// </summary>
    private void AddNewColorbarItemsToMenu(IEnumerable<IToyViewModel> newVms)
    {
        var newColorizedOutputs = newVms.OfType<IProvideValuesForColorizedOutputVm>().Select(c => c.GetColorizableOutput()).ToList();

        foreach (var ca in newColorizedOutputs)
        {
            Facade.ColorBarManager.AddColorBarProvider(ca);
        }
    }

    /// <summary>
    /// A new set is built on each access, and membership is checked by exact type.
    /// </summary>
    static HashSet<Type> TypesForMeasurementAction => new HashSet<Type>
    {
        typeof(GeometryConstruction),
        typeof(CloudWithInputs),
        typeof(ScaleBarToy)
    };

    /// <summary>
    /// A source whose parent is an IDrillableContainer or a CrossSectionCutToy gets its copy under
    /// that same parent. Any other source is duplicated at the building's top data node.
    /// </summary>
    public static GARSALIA.Data.Framework.Thing GetParentForDuplicate(IFacade facade, Cubby sourceCubby)
    {
        var sourceParent = sourceCubby.Parent;
        if (sourceParent is IDrillableContainer || sourceParent is CrossSectionCutToy)
            return sourceParent; //bugfix duplicating passes self-only and putting copies under main part

        return facade.Building.DataNode;
    }

    /// <summary>
    /// Group type reported through ICreateFeatureThatMightNeedToBeGrouped.
    /// </summary>
    public GroupNodeName GroupType => GroupNodeName.FitAndAnalysisTree;
}
