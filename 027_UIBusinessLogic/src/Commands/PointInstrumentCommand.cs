/*
 * Drives a live instrument to a point given in building coordinates. The point is first mapped
 * into the instrument's own frame and length units, and then handed to the live instrument's
 * DriveToPoint. Do runs the drive on the calling thread and blocks until it returns. Meanwhile a
 * background loop watches the cancellation token and asks the live view model to cancel the drive.
 * When the drive returns, the loop is told to stop, and the building is notified that the
 * instrument changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.Interface;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// A command that causes an instrument to drive to a specific point in the world.
/// </summary>
/// <seealso cref="UI.BusinessLogic.Base.CommandBase" />
public partial class PointInstrumentCommand(IFacade facade, Instrument instrument, NVector3 point) : CommandBase(facade)
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PointInstrumentCommand");

    public override Exception CanExecuteException => null;

    public Instrument Instrument { get; } = instrument;
    public NVector3 Point { get; } = point;
    /// <summary>
    /// Resolved through the wrapped view model on each read. It is null when that view model is not
    /// an IInstrumentToyViewModel or its LiveInstrument is not a LiveInstrumentViewModel.
    /// </summary>
    public LiveInstrumentInterface LiveInstrument => (Facade.ViewModelManager.WaitForToyToBeWrapped(Instrument) as IInstrumentToyViewModel)
        ?.LiveInstrument is LiveInstrumentViewModel liveInst ? liveInst.LiveInstrument : null;

    /// <summary>
    /// Do blocks until the drive call returns, so the progress dialog is set to appear at once.
    /// </summary>
    public override IProgressDialogBehavior ProgressDialogBehavior =>
        base.ProgressDialogBehavior.ShowsDialogImmediately();

    /// <summary>
    /// Cancellation is honoured only through the token polling loop started in Do.
    /// </summary>
    public override bool IsCancelable => true;
    public override string Description { get; set; } = CommandStrings.Point_Instrument;

    protected override bool Undoable => false;

    /// <summary>
    /// Returns the live instrument's DriveToPoint result and logs the point before and after
    /// mapping into instrument space.
    /// </summary>
    public static bool DriveFromWorldPoint(IFacade Facade, Instrument inst, LiveInstrumentInterface liveInstrument, NVector3 driveBlg)
    {
        logger.Debug("Drive to before map: " + driveBlg);
        var driveInst = MapBuildingPointToInstrument(Facade, inst, driveBlg);
        logger.Debug("Drive to After map: " + driveInst);

        return DriveToInstPoint(liveInstrument, driveInst);
    }

    private static bool DriveToInstPoint(LiveInstrumentInterface liveInstrument, NVector3 driveInst) =>
        liveInstrument.DriveToPoint(driveInst);

    /// <summary>
    /// Takes a building point into the instrument's frame, then from building length units into
    /// the live instrument's units when it has a live view model.
    /// </summary>
    private static NVector3 MapBuildingPointToInstrument(IFacade facade, Instrument inst, NVector3 pointInBuilding)
    {
        var local = inst.MapPointToInstrumentCoordinates(pointInBuilding);
        var liveVm = (facade.ViewModelManager.ViewModelForToy(inst) as InstrumentToyViewModel)?.LiveInstrumentVM;
        // Without a live view model, or when the mapped point is invalid, the instrument-frame
        // point is returned with no unit conversion.
        if (liveVm == null || !local.IsValid())
            return local;
        var from = facade.Building.Converter.BuildingUnits.LengthUnits;
        var to = liveVm.InstUnits.LengthUnits;
        // Each axis is converted separately; for example, with building units in millimetres and
        // instrument units in metres, a local x of 1500 becomes 1.5.
        return new NVector3(UnitOfLength.Convert(local.x, from, to), UnitOfLength.Convert(local.y, from, to), UnitOfLength.Convert(local.z, from, to));
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // Signals the polling loop that the drive has finished, so it stops checking for
        // cancellation.
        var allDone = new ManualResetEventSlim();

        // Under unit tests no polling loop is started, so the token is not observed at all.
        if (!Globals.InUnitTest)
        {
            Task.Run(async () =>
            {
                while (!allDone.IsSet)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        // Cancels through the live view model, which is looked up again at this
                        // point, and then leaves the loop.
                        Instrument.GetViewModel<InstrumentToyViewModel>(Facade).LiveInstrumentVM.CancelDriveToPoint();
                        break;
                    }

                    // The token is checked about every 100 ms, so a cancel can take up to roughly
                    // that long to reach the instrument.
                    await Task.Delay(100);
                }
            });
        }

        // Stores the drive's boolean outcome as the command result.
        LastResult = DriveFromWorldPoint(Facade, Instrument, LiveInstrument, Point);

        allDone.Set();
        Building.OnToyUpdate(Instrument);
    }
}
