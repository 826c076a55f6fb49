/*
 * Finds noise points in a set of clouds without deleting them. The noise indices of each cloud are
 * computed, and the matching points go to an optional preview callback; an empty list means no
 * result. The command is not undoable and can be cancelled. The cancellation token is handed to
 * the progress listener, which also supplies the progress callback for the noise computation.
 * Before any work, every cloud must allow point deletion and be connected, or an error toast is
 * shown and nothing runs. A flag, set when this command's facade is about to die, stops clouds
 * that have not finished.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Data;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.Commands.Clouds
{
    public class IdentifyCloudNoiseCommand : CommandBase
    {
        private readonly List<Cloud> _cloudsToClean;
        private readonly double     _parameter;
        private bool                _abort;

        private readonly ReshaperListener _reshaperListener;
        
        /// <summary>
        /// Receives each cloud with its noise points, and may be called from several worker threads
        /// at once.
        /// </summary>
        private readonly Func<Cloud,List<NVector3>,bool> _previewCallback;
        public override Exception CanExecuteException
        {
            get
            {
                // Execution is blocked only when some cloud is locked while the SPC control node
                // is active; a locked cloud alone does not block it.
                if (!_cloudsToClean.Any(cld => cld.Locked && Facade.SPCManager.ControlNodeIsActive))
                {
                    return null;
                }
                else
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
            }
        }

        public override IUpdateProgressViewModel ProgressUpdater => _reshaperListener;
        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        protected override bool Undoable => false;

        public IdentifyCloudNoiseCommand(IFacade facade, List<Cloud> clouds, double parameter ,
            Func<Cloud,List<NVector3>,bool> previewCallback = null)
            : base(facade)
        {
            _reshaperListener = new ReshaperListener();
            _cloudsToClean = clouds;
            _parameter = parameter;
            _previewCallback = previewCallback;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            _reshaperListener.NoiseCancelToken = cancelToken;
            if (CanExecuteException is not null)
                throw CanExecuteException;
            foreach (var cld in _cloudsToClean)
            {
                // The first cloud that fails this check stops the whole command, so no cloud is
                // processed.
                if (!cld.CanPointsBeDeleted(Facade.Building, out var reason) || cld.IsDisconnected())
                {
                    var toastPayload =
                        new ShowToastPayload(CommandStrings.CommandCannotBeExecutedDueToAnObjectThisObjectDependsOn,
                            ToastSeverity.Error);
                    GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(toastPayload);
                    CanUndo = false;
                    return;
                }
            }

            // If an abort or cancel is already seen here, every cloud still gets an empty list, so
            // each preview receives a reply.
            if (_abort || cancelToken.IsCancellationRequested)
            {
                foreach (var cld in _cloudsToClean)
                {
                    SendBackNothing(cld);
                }

                return;
            }

            // This registration lasts only for the parallel run and is disposed after it.
            var abortIfFacadeDies = GarsaliaLightVmBase.Notifier
                                                  .RegisterAppEvent(AppProjectEvent.FacadeWillDie,
                                                      OnFacadeWillDieEvent);

            Parallel.ForEach(_cloudsToClean,cld =>
                {
                    // On every path the read lock of each cloud is released before the callback
                    // runs, so the callback never runs while the lock is held.
                    cld.AcquireReadLock();
                    if (_abort)
                    {
                        cld.ReleaseReadLock();
                        SendBackNothing(cld);
                        return;
                    }
                    var indicesOfNoise =
                        ProviderStubHub.CloudOperations.CloudNoiseReduction((uint)_parameter,
                            cld.GetAllPointsInCloudFrameAsReference(),
                            _reshaperListener.NoiseProgressCallback);
                    if (_abort || indicesOfNoise is null)
                    {
                        cld.ReleaseReadLock();
                        SendBackNothing(cld);
                        return;
                    }
                    var actualNoisePoints = cld.GetPointsInCloudFrame(indicesOfNoise);
                    cld.ReleaseReadLock();
                    _previewCallback?.Invoke(cld,actualNoisePoints);
                    return;
                }
                );
            abortIfFacadeDies.Dispose();
            return;
        }

        private void SendBackNothing(Cloud cld)
        {
            _previewCallback?.Invoke(cld,new List<NVector3>());
        }

        private async Task OnFacadeWillDieEvent(object param)
        {
            // Events for other facades are ignored.
            if (param != Facade)
            {
                return;
            }
            _abort = true;
        }

        public override string Description
        {
            get { return UI.Localization.Strings.DeleteCloudNoise; }
            set { }
        }
    }
}
