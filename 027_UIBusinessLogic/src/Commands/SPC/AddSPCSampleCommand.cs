/*
 * Adds a new SPC sample node under the building root as one undoable command, then makes it the
 * active context. Do first handles every connected instrument whose measurement target is a
 * Construction with an AutoFeatureBehavior: it waits for that Construction's sweep to finish, then
 * bakes its actual behavior through a nested command. It then creates the node, records it for
 * undo, shows a toast, synchronizes SPC, waits for the building change queue to catch up, and
 * switches context. Undo defers to the base class and then refreshes the SPC manager, the tree and
 * the play toys.
 */
using GARSALIA.Data.Metrology;
using System.Threading;
using System;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.Commands.SPC
{
    public class AddSPCSampleCommand : CommandWithToyResult<SPCSampleNode>
    {
        public override Exception CanExecuteException { get { return null; } }
        public string SampleName { get; }
        public string SampleSerial { get; }
        public SPCSampleNode NewSampleNode { get; private set; }

        private bool _startNewActions;

        public AddSPCSampleCommand(IFacade facade, string sampleName, string sampleSerial, bool startNewActions = false) : base(facade)
        {
            SampleName = sampleName;
            SampleSerial = sampleSerial;
            _startNewActions = startNewActions;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            foreach (var instrument in Facade.InstManager.ConnectedInstruments)
            {
                if (instrument.MeasurementController.MeasurementTarget is Construction c && c.Behavior is AutoFeatureBehavior)
                {
                    // GetActualBehavior is read on the next line, so it must not be read before
                    // the compute engine has finished sweeping this Construction.
                    Facade.Building.ComputeEngine.WaitToFinishSweeping(c);
                    var cmd = new BakeBehaviorCommand(Facade, c, c.Behavior, c.GetActualBehavior());
                    DoNestedCommand(cmd, cancelToken);
                }
            }

            NewSampleNode = new SPCSampleNode();
            // The serial is set before AddToy, so the node already carries it when it joins the
            // building.
            NewSampleNode.SampleSerialNumber = SampleSerial;

            var cubby = Facade.Building.AddToy(Facade.Building.Root, SampleName, NewSampleNode);
            // The cubby returned by AddToy is the object recorded for undo.
            AddToUndo(cubby, cancelToken);

            // Setting ToastID to this command instance ties the toast to this command.
            var shp = new ShowToastPayload(string.Format(CommandStrings.Sample__0__Added, NewSampleNode.Name)) { ToastID = this };
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(shp);

            DoNestedCommand(new SynchronizeSPCCommand(Facade, NewSampleNode, false), cancelToken);

            // The sweep is demanded and then awaited so the change queue has processed the new
            // node before the context switches to it.
            Facade.DemandSweep();
            Facade.WaitForBuildingChangeQueueToCatchUp();

            DoNestedCommand(new ChangeSPCContextCommand(Facade, NewSampleNode), cancelToken);
        }

        public override void Undo()
        {
            // Three processors are refreshed after the base undo so the SPC manager, tree and play
            // toys no longer show the removed sample.
            base.Undo();
            Facade.SPCManager.ProcessorRefresh();
            Facade.TreeViewModel.ProcessorRefresh();
            Facade.PlayToysManager.ProcessorRefresh();
        }

        public override string Description
        {
            get { return Strings.Add_SPC_Sample; }
            set { }
        }
    }
}
