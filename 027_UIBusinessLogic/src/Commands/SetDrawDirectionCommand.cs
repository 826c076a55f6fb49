/*
 * Sets the DrawDirection flag on each toy's directional view model, recording the old flag in Do
 * and writing it back in Undo. Both then report an update for every toy.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Turns the drawing of the direction on or off in the view models of the given toys (a view-only option).
/// </summary>
public class SetDrawDirectionCommand : CommandBase
{
    private readonly List<Toy> _toys;
    private readonly bool _drawDirection;
    /// <summary>
    /// Holds only the toys whose view model was directional when Do ran; Do clears it so a repeated
    /// Do records fresh values.
    /// </summary>
    private readonly Dictionary<Toy, bool> _previousValues = new();

    public SetDrawDirectionCommand(IFacade facade, IEnumerable<Toy> toys, bool drawDirection) : base(facade)
    {
        _toys = toys.ToList();
        _drawDirection = drawDirection;
    }

    public override Exception CanExecuteException =>
        _toys.Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public override string Description
    {
        get => PropertyStrings.DrawDirection;
        set { }
    }

    /// <summary>
    /// Yields null when the wrapped view model is not directional. Do skips such toys, and Undo
    /// looks the view model up again rather than keeping it.
    /// </summary>
    private IDirectionalToyViewModel ViewModelOf(Toy toy) =>
        Facade.ViewModelManager.WaitForToyToBeWrapped(toy) as IDirectionalToyViewModel;

    public override void Do(CancellationToken cancelToken = default)
    {
        _previousValues.Clear();
        foreach (var toy in _toys)
        {
            if (ViewModelOf(toy) is not { } vm) continue;
            _previousValues[toy] = vm.DrawDirection;
            vm.DrawDirection = _drawDirection;
        }
        _toys.ForEach(Building.OnToyUpdate);
    }

    public override void Undo()
    {
        foreach (var (toy, value) in _previousValues)
        {
            ViewModelOf(toy).DrawDirection = value;
        }
        _toys.ForEach(Building.OnToyUpdate);
    }
}
