/*
 * Removes the temporary CAD markers shown for construction toys that are about to be deleted, and
 * puts them back on Undo. Do maps each toy to its marker in _items and removes each marker's
 * selection from the CAD view. Undo re-adds the same markers to the main graphics pane.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

public class DeletingItemWithCadMarkerCommand : CommandBase
{
    /// <summary>
    /// Toy-to-marker map built by Do and read by Undo to restore each marker.
    /// </summary>
    private Dictionary<Toy, LocationMarker> _items;

    #region Constructors

    public DeletingItemWithCadMarkerCommand(IFacade facade, IEnumerable<IToyViewModel> toysToBeDeleted) : base(facade) => ToysToBeDeleted = toysToBeDeleted;
    #endregion

    public override Exception CanExecuteException => null;

    public override string Description { get; set; }

    public IEnumerable<IToyViewModel> ToysToBeDeleted { get; }

    public override void Do(CancellationToken cancelToken = default)
    {
        var temporaryConstructionMarkers = ToysToBeDeleted
            .OfType<IConstructionToyVmBase>()
            .Where(vm => vm.TemporaryCadMarker != null)
            .Distinct();

        //------Remove graphical representation on cad
        _items = temporaryConstructionMarkers.ToDictionary(c => c.GetToy(), c => c.TemporaryCadMarker);

        foreach (var item in _items)
        {
            Facade.CadHelper.RemoveTarget(item.Value.ComponentSelection);
        }
    }

    public override void Undo()
    {
        foreach (var item in _items)
        {
            Facade.CadHelper.AddTargetToCad(item.Value, Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane);
        }
    }
}
