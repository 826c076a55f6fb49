/*
 * Shares refresh and culture handling among tolerance table view models. Each is passed on to
 * every row the subclass exposes through GenericRows, after the table's own base handling. On
 * refresh, the localized table name is re-announced first.
 */
using GARSALIA.Core.Tolerance;

using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;

/// <summary>
/// Tolerance table base
/// </summary>
public abstract class ToleranceTableViewModelBase<TToleranceTable> : RefreshableVmBase, IToleranceTableViewModel
    where TToleranceTable : IToleranceTable
{
    private readonly TToleranceTable _toleranceTable;

    protected abstract List<RefreshableVmBase> GenericRows { get; }

    protected ToleranceTableViewModelBase(TToleranceTable toleranceTable)
    {
        _toleranceTable = toleranceTable;
    }

    public string TableName => EnumHelper.GetLocalizationKey(_toleranceTable.ToleranceType);

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();

        RaisePropertyChanged(nameof(TableName));
        GenericRows.ForEach(rowVm => rowVm.ProcessorRefresh());
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        GenericRows.ForEach(rowVm => rowVm.OnCultureChanged());
    }
}
