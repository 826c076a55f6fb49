/*
 * Edits the nominal or actual value of criteria as an undoable command. Each CriteriaToBeModified
 * holds the live criterion, a modified copy and the toy to refresh. Do snapshots the live value,
 * then sets it from the copy; Undo sets it back from the snapshot, and Redo sets it from the copy
 * again. After each of these, every entry's toy is passed to the building's update. Commands can
 * be coalesced, which merges their entries in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class CriteriaToBeModified
{
    public CriteriaToBeModified(ICriteriaDouble criteria, ICriteriaDouble modifiedCriteria, IExposeToy toRefresh)
    {
       Criteria = criteria;
       ModifiedCriteria = modifiedCriteria;
       ToRefresh = toRefresh;
    }

    /// <summary>
    /// The live criterion, which Set changes in place.
    /// </summary>
    private ICriteriaDouble Criteria { get; }
    /// <summary>
    /// Holds the target values; it is built from a copy by SetNominal or SetActual and is never
    /// changed by this class.
    /// </summary>
    private ICriteriaDouble ModifiedCriteria { get; }
    private IExposeToy? ToRefresh { get; }
    
    /// <summary>
    /// Written by RecordStartingValue during Do; Undo reads it, so Undo is only meaningful after
    /// Do.
    /// </summary>
    private ICriteriaDouble? PreviousCriteria { get; set; }

    /// <summary>
    /// An entry blocks the whole command when its toy is locked; an entry with no toy never blocks.
    /// </summary>
    public static bool CannotExecute(CriteriaToBeModified c) => c.ToRefresh != null 
                                                      && c.ToRefresh.GetToy().Locked;
    /// <summary>
    /// Uses the criterion's own Equals, so an entry whose copy equals the live value counts as
    /// having nothing to do.
    /// </summary>
    public static bool HasChangesToExecute(CriteriaToBeModified c) => !c.Criteria.Equals(c.ModifiedCriteria);
    
    /// <summary>
    /// The snapshot goes through MakeCopy because ToNewValue changes Criteria in place; storing
    /// Criteria itself would make Undo set the criterion to itself.
    /// </summary>
    public static void RecordStartingValue(CriteriaToBeModified c)=> c.PreviousCriteria = c.Criteria.MakeCopy();
    public static void ToNewValue(CriteriaToBeModified c) => c.Criteria.Set(c.ModifiedCriteria);
    public static void ToPreviousValue(CriteriaToBeModified c) => c.Criteria.Set(c.PreviousCriteria);
    
    public static void UpdateDelta(CriteriaToBeModified c, Action<IExposeToy> refresh)
    {
        refresh(c.ToRefresh!);
    }
}

public class ModifyCriteriaCommand : CommandBase
{
    private readonly List<CriteriaToBeModified> _criteriaToBeModified;

    private ModifyCriteriaCommand(IFacade facade, List<CriteriaToBeModified> criteriaToBeModified) : base(facade)
    {
        _criteriaToBeModified = criteriaToBeModified;
    }

    [CoalescingCostructor]
    public ModifyCriteriaCommand(List<ModifyCriteriaCommand> cmds) : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd._criteriaToBeModified).ToList()) { }
    
    private static ModifyCriteriaCommand Create(IFacade facade, ICriteriaDouble criteria,
        ICriteriaDouble modifiedCriteria, IExposeToy toRefresh)
    {
        var toBeModified = new CriteriaToBeModified(criteria, modifiedCriteria, toRefresh);
        return new ModifyCriteriaCommand(facade, [toBeModified]);
    }
    
    /// <summary>
    /// Example: for a criterion with nominal 10 and newNominal 12, the copy holds 12 while the live
    /// criterion stays at 10 until Do applies it.
    /// </summary>
    public static ModifyCriteriaCommand SetNominal(IFacade facade, ICriteriaDouble criteria, double newNominal, IExposeToy toRefresh)
    {
        var modifiedCriteria = criteria.MakeCopy();
        modifiedCriteria.Nominal = newNominal;
        return Create(facade, criteria, modifiedCriteria, toRefresh);
    }

    public static ModifyCriteriaCommand SetActual(IFacade facade, ICriteriaDouble criteria, double newActual, IExposeToy toRefresh)
    {
        var modifiedCriteria = criteria.MakeCopy();
        modifiedCriteria.Actual = newActual;
        return Create(facade, criteria, modifiedCriteria, toRefresh);
    }

    public override Exception? CanExecuteException =>
        _criteriaToBeModified.Any(CriteriaToBeModified.CannotExecute) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

    public override void Do(CancellationToken cancelToken = new CancellationToken())
    {
        if (CanExecuteException != null)
            throw CanExecuteException;

        // If no entry differs, LastResult is set to false and nothing is snapshotted, set or
        // refreshed; if any entry differs, every entry is set, including unchanged ones.
        if (!_criteriaToBeModified.Any(CriteriaToBeModified.HasChangesToExecute))
        {
            LastResult = false;
            return;
        }

        _criteriaToBeModified.ForEach(CriteriaToBeModified.RecordStartingValue);
        Set(CriteriaToBeModified.ToNewValue);
    }

    public override void Undo()
    {
        Set(CriteriaToBeModified.ToPreviousValue);
    }

    public override void Redo()
    {
        Set(CriteriaToBeModified.ToNewValue);
    }

    /// <summary>
    /// Applies the action to every entry first, and only then refreshes the toys.
    /// </summary>
    private void Set(Action<CriteriaToBeModified> actionToModifyCriteria)
    {
        _criteriaToBeModified.ForEach(actionToModifyCriteria);
        OnChanged();
    }

    private void OnChanged()
    {
        _criteriaToBeModified.ForEach(toBeModified => CriteriaToBeModified.UpdateDelta(toBeModified, Refresh));
    }

    private void Refresh(IExposeToy? exposeToy)
    {
        // Skips refreshing when there is no toy wrapper or GetToy returns null.
        if (exposeToy?.GetToy() is not { } toy)
            return;

        Building.OnToyUpdate(toy);
    }

    public override string Description
    {
        get => CommandStrings.Edit_Criteria;
        set { }
    }
}
