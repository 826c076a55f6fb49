/*
 * Sets the draw-lines-of-sight flag on a set of instruments. Do records only the instruments whose
 * flag differs from the requested value. For those instruments a flip gives the requested value,
 * so Do, Undo and Redo all use the same flip routine. After each flip, a graphics update is queued
 * for the target of every observation of the changed instruments, and an update is raised for each
 * instrument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A Command that sets the draw lines of sight boolean on a collection of instruments
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public class SetDrawLinesOfSightCommand : CommandBase
{
    private readonly bool _drawLinesOfSight;
    private readonly List<Instrument> _changedInstruments = [];
    public override Exception CanExecuteException => null;
    public List<Instrument> InstrumentsToSet { get; }

    public SetDrawLinesOfSightCommand(IFacade facade, bool drawLinesOfSight, IEnumerable<Instrument> instrumentsToSet) : base(facade)
    {
        // A copy is taken so that later changes to the caller's sequence do not alter the
        // instruments this command acts on.
        InstrumentsToSet = instrumentsToSet.ToList(); //hold this list it may change later
        _drawLinesOfSight = drawLinesOfSight;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        foreach (var inst in InstrumentsToSet)
        {
            // Make sure to only execute the command if necessary
            var instrumentVM = (InstrumentToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(inst);
            // For example, with the request set to true, instrument A at false and instrument B at
            // true, only A is recorded. Do flips A to true, Undo flips it back, and B is never
            // touched.
            if (instrumentVM is not null && instrumentVM.DrawLinesOfSight != _drawLinesOfSight)
            {
                _changedInstruments.Add(inst);
            }
        }

        ToggleDrawLinesOfSight();
    }

    public override void Undo()
    {
        ToggleDrawLinesOfSight();
    }

    public override void Redo()
    {
        ToggleDrawLinesOfSight();
    }

    /// <summary>
    /// Flipping instead of assigning relies on the flags of the recorded instruments being
    /// unchanged between Do, Undo and Redo.
    /// </summary>
    private void ToggleDrawLinesOfSight()
    {
        foreach (var inst in _changedInstruments)
        {
            if (Facade.ViewModelManager.WaitForToyToBeWrapped(inst) is InstrumentToyViewModel instrumentVM)
            {
                instrumentVM.DrawLinesOfSight = !instrumentVM.DrawLinesOfSight;
            }
        }

        // Each observation's target is queued for a graphics update so that its display follows
        // the new flag.
        foreach (var observation in _changedInstruments.SelectMany(inst => inst.GetAllObservations()))
        {
            var target = observation.GetTarget();
            Building.AddNotificationToQueue(new GraphicsUpdate(target, false));
        }

        foreach (var inst in _changedInstruments)
        {
            Building.OnToyUpdate(inst);
        }
    }

    /// <summary>
    /// The command is undoable only when at least one instrument actually changed, so a request
    /// that changes nothing is not undoable.
    /// </summary>
    protected override bool Undoable => _changedInstruments.Any();
    
    public override string Description { get => Strings.DrawLinesOfSight; set { } }
}
