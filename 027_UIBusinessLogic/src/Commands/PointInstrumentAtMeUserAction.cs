#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// This is a user action that represents pointing an instrument at a target. It's also known as target navigation.
/// It works on any object that implements IPointReducible and has a valid point.
/// This will only work for targets, not for things like scan points.<br/>
///  For pointing an instrument without using a target, see PointInstrumentUserAction.<br/>
/// This is for driving to a target, not point selection.
/// </summary>
public class PointInstrumentAtMeUserAction : PointInstrumentUserActionBase
{
    public PointInstrumentAtMeUserAction(IFacade facade) : base(facade) { }

    #region public user action methods

    /// <summary>
    /// Offered only for exactly one toy that is a pointable physical toy, or a construction whose
    /// actual behavior makes a pointable toy.
    /// </summary>
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
    {
        // If we're not operating on exactly one one thing, we know this can't be a target. Don't add us.
        if (toys.Count != 1) return;

        var toy = toys[0];
        var isPhysicalPointable = toy is PhysicalToy && toy is IPointReducible;
        var isConstructionPointable = toy is Construction { } cons && cons.GetActualBehavior().MakeToy() is IPointReducible;
        if (isPhysicalPointable || isConstructionPointable)
        {
            actionList.Add(new PointInstrumentAtMeUserAction(facade));
        }
    }
    protected override bool CanExecute()
    {
        // Needs both a pointable target in context and at least one instrument anywhere that can
        // be pointed.
        if (GetPointableToyFromContext() != null)
            return Facade.ViewModelManager.AllToyViewModels.Any(vm => GetPointableInstrumentViewModel(vm) != null);
        return false;
    }
    protected override async Task OnExecute()
    {
        //Get the point from the target
        var toy = GetPointableToyFromContext()!;
        // Waits for the view model wrapper so the ambiguity resolver has one to work with.
        var target = Facade.ViewModelManager.WaitForToyToBeWrapped(toy);

        // We need to figure out what target the user wants to point at.
        var ourTarget = await AmbiguityResolver.Resolve(Facade, target, default(SelectionSource),
            AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions, CanBePointedAt);
        // Null means the operator cancelled or no option passed CanBePointedAt; nothing is
        // prompted then.
        if (ourTarget == null) return;

        //Prompt the user to select an instrument to point.
        var instrumentHolder = new ToyHolder<Instrument>();

        // Order matters: the instrument must be chosen before the pointing step reads the holder,
        // which is why the holder is read through a lambda.
        var steps = new List<IPromptStep>
        {
            new SelectInstrumentStep(
                Facade,
                instrumentHolder,
                toy => Facade.ViewModelManager.ViewModelForToy(toy) is InstrumentToyViewModel { LiveInstrumentVM.LiveInstrument.CanDriveToPoint: true }),

            new PointInstrumentAtStep(
                Facade,
                () => instrumentHolder.Toy!,
                ((IPointReducible)ourTarget.GetToy()).GetReduciblePoint())
        };

        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => MenuTitle));
    }

    /// <summary>
    /// Invalid physical toys have no usable point, so they are excluded as options.
    /// </summary>
    private static bool CanBePointedAt(Toy toy) => toy is PhysicalToy { Valid: true } phys &&
                                                   phys is IPointReducible;
    #endregion public user action methods

    #region private methods
    /// <summary>
    /// If there is exactly one pointable toy in context, return it. Else, return null.
    /// </summary>
    private Toy? GetPointableToyFromContext()
    {
        var toys = ContextToys;
        if (toys.Count != 1) return null;

        // A construction qualifies if any of its actual, nominal or computed nominal is valid and
        // pointable, checked in that order; the construction itself is returned, not the inner
        // toy.
        switch (toys[0])
        {
            case Construction construction:
            {
                var actual = construction.GetActualPhysicalToy();
                if (actual is { Valid: true } and IPointReducible)
                    return construction;
                var nominal = construction.GetNominal();
                if (nominal is { Valid: true } and IPointReducible)
                    return construction;
                var computedNominal = construction.GetComputedNominal();
                if (computedNominal is { Valid: true } and IPointReducible)
                    return construction;
                break;
            }
            case IPointReducible:
                return toys[0];
        }

        return null;
    }
    #endregion private methods
}
