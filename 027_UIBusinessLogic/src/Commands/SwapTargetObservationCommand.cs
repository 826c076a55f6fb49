/*
 * Replaces the observation on a target toy for undo and redo only. Do changes nothing, Undo puts
 * OldObservation back and Redo puts NewObservation back.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;


    public class SwapTargetObservationCommand : CommandBase
    {
        public override Exception CanExecuteException => null;

        public SwapTargetObservationCommand(IFacade facade, TargetToy tgt, Observation oldOb, Observation newOb) : base(facade) { Target = tgt; OldObservation = oldOb; NewObservation = newOb; }
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
        }
    public override void Undo()
    {
        Swap(OldObservation);
    }
    public override void Redo()
    {
        Swap(NewObservation);
    }

    /// <summary>
    /// Each swap replaces the target's observation, marks the target dirty and requests a sweep;
    /// with no target it does nothing.
    /// </summary>
    void Swap(Observation newOb)
    {
        if (Target == null) return; //oops we're lost
            Target.ReplaceObservation(Facade.Building, newOb, false);
            Building.ComputeEngine.MarkDirty(Target, false);
            RequestDirtSweep();

    }
    public TargetToy Target { get; set; }
    public Observation OldObservation { get; set; }
    public Observation NewObservation { get; set; }

    public override string Description { get; set; } = CommandStrings.Replace_Measurement;
}
