/*
 * Mirrors a set of CAD models across a picked plane or frame axis. When the window is shown, it
 * starts a prompt that asks the user to pick the mirror object. SetCadToys supplies the models and
 * registers for their display-property changes, and it keeps those registrations until they are
 * replaced or the window closes. DoMirror turns the picked object into an origin and a direction
 * and runs a MirrorCadCommand with them. The command is enabled only when an object has been
 * picked and, if any model is locked, a copy is requested.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands.CAD;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.CAD;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.WpfCore.ViewModels
{
    [Export(typeof(IMirrorCadModels))]
    public class MirrorCadModelsViewModel : ViewBoss, IMirrorCadModels
    {
        /// <summary>
        /// Set by SetCadToys, and read by both the mirror command and its can-execute check.
        /// </summary>
        List<CADToy> _cadToys;
        DelegateCommand _doMirror;
        bool _makeCopy;
        /// <summary>
        /// Holds one event registration per CAD model. It is disposed and cleared on every
        /// SetCadToys call and in Closing, so earlier models stop notifying this window.
        /// </summary>
        readonly List<IDisposable> _lockTokens = new List<IDisposable>();

        /// <summary>
        /// Becomes true once the user clicks the pick button and is never reset; it stops the first
        /// prompt's end handler from closing the window.
        /// </summary>
        bool _userInitiatedPickPrompt;
        ButtonValue _selectObjectToMirrorOn;

        Toy _mirrorObject;
        public override string Title => CommandStrings.MirrorCad;

        public MirrorCadModelsViewModel() : base(new WindowParameters(clearErrorsActionOnClose: false))
        {
        }

        private PromptWorkflow GetSelectObjectWorkflow()
        {
            var selectObject = new SelectObjectForCadMirrorStep(Facade, this);
            return new PromptWorkflow(Facade, selectObject, () => UI.Localization.Strings.MirrorObject);
        }
        protected override Action PreviewShow
        {
            get
            {
                return () =>
                    {
                        var selectObjectToMirrorOn = GetSelectObjectWorkflow();
                        selectObjectToMirrorOn.DoWhenEnded(() =>
                            {
                                // The window closes only when the first pick ended with no object
                                // and the user has not since started a pick from the button.
                                if (MirrorObject == null && !_userInitiatedPickPrompt)
                                    ForceClose();
                            });
                        Facade.PromptingManager.BeginPrompt(selectObjectToMirrorOn);
                    };
            }
        }

        public override bool Closing()
        {
            // Cancels a mirror-object pick that is still running so the prompt does not outlive
            // the window; the null-conditionals cover a missing manager or no active prompt.
            var activeStep = Facade.PromptingManager?.ActivePrompt?.CurrentStep;
            if(activeStep is SelectObjectForCadMirrorStep)
                Facade.PromptingManager.CancelPrompt();

            foreach (var lockToken in _lockTokens)
                lockToken.Dispose();

            _lockTokens.Clear();
            return base.Closing();
        }

        public void SetCadToys(IEnumerable<CADToy> cads)
        {
            // Disposes the old registrations before the list is replaced, so a second call leaves
            // no handlers on the previous models.
            foreach (var lockToken in _lockTokens)
                lockToken.Dispose();

            _lockTokens.Clear();

            // ToList takes a snapshot, so later changes to the caller's sequence do not change
            // which models get mirrored.
            _cadToys = cads.ToList();

            foreach (var cad in _cadToys)
            {
                // A change in a toy's display properties can change its locked state, which gates
                // DoMirror, so the command's enabled state is re-evaluated.
                _lockTokens.Add(cad.GetViewModel(Facade).EventManager.Register(ToyVmEvent.DisplayPropertiesChanged, () => DoMirror.RaiseCanExecuteChangedOnUi()));
            }
        }

        public ICommand Cancel => new DelegateCommand(ForceClose);

        public DelegateCommand DoMirror
        {
            get
            {
                // Created once and cached, so RaiseCanExecuteChangedOnUi always reaches the same
                // instance the view is bound to.
                _doMirror ??= new DelegateCommand
                    (
                        async () =>
                        {
                            // Both values stay Invalid when MirrorObject is neither planar nor a
                            // frame, and they are then passed to the command unchanged.
                            NVector3 origin = NVector3.Invalid;
                            NVector3 direction = NVector3.Invalid;
                            // An object that implements IPlanar takes this branch even if it is
                            // also a FrameToy.
                            if (MirrorObject is IPlanar plane)
                            {
                                origin = plane.GetPlane().GetOrigin();
                                direction = plane.GetPlane().GetDirection();
                            }
                            else if (MirrorObject is FrameToy frameToy)
                            {
                                origin = frameToy.Frame.GetTranslation();
                                // For example, with Y selected, the origin is the frame's
                                // translation and the direction is its transform's Y axis.
                                switch (MirrorObjectDirection)
                                {
                                    case MirrorDirection.X:
                                        direction = frameToy.Transform.GetXAxis();
                                        break;

                                    case MirrorDirection.Y:
                                        direction = frameToy.Transform.GetYAxis();
                                        break;

                                    case MirrorDirection.Z:
                                        direction = frameToy.Transform.GetZAxis();
                                        break;
                                }
                            }

                            var command = new MirrorCadCommand(Facade, _cadToys, MakeCopy, origin, direction);
                            await command.Run();

                            // Closes only after the awaited command has finished.
                            ForceClose();
                        }, CanPerformMirrorOperation
                    );

                return _doMirror;
            }
        }

        /// <summary>
        /// Example: with one of three models locked and MakeCopy false this returns false; setting
        /// MakeCopy to true makes it return true.
        /// </summary>
        bool CanPerformMirrorOperation()
        {
            if (MirrorObject == null)
                return false;

            if (_cadToys.Any(t => t.Locked) && !MakeCopy)
                return false;

            return true;
        }

        public bool MakeCopy
        {
            get => _makeCopy;
            set
            {
                if (_makeCopy == value)
                    return;
                _makeCopy = value;
                RaisePropertyChanged(nameof(MakeCopy));
                // MakeCopy feeds CanPerformMirrorOperation, so the command's enabled state is
                // checked again.
                DoMirror.RaiseCanExecuteChangedOnUi();
            }
        }

        public ButtonValue SelectObjectToMirrorOn
        {
            get
            {
                // The label shows the picked object's name, or the Pick text when nothing is
                // picked. A click starts a new pick workflow.
                return _selectObjectToMirrorOn ??= new ButtonValue(
                    () => UI.Localization.Strings.MirrorObject,
                    () => MirrorObject?.Name ?? UI.Localization.Strings.Pick)
                    {
                        OnUserClicked = () =>
                        {
                            _userInitiatedPickPrompt = true;
                            Facade.PromptingManager.BeginPrompt(GetSelectObjectWorkflow());
                            return null;
                        }
                    };
            }
        }
        public Toy MirrorObject
        {
            get => _mirrorObject;
            set
            {
                if (_mirrorObject == value)
                    return;

                _mirrorObject = value;
                // The button text, the axis-choice flag and the command's enabled state all depend
                // on MirrorObject, so all three are refreshed.
                SelectObjectToMirrorOn.ProcessorRefresh();
                RaisePropertyChanged(nameof(NeedDirectionInput));
                DoMirror.RaiseCanExecuteChangedOnUi();
            }
        }

        MirrorDirection _mirrorObjectDirection;

        public MirrorDirection MirrorObjectDirection
        {
            get => _mirrorObjectDirection;
            set
            {
                if (_mirrorObjectDirection == value)
                    return;

                _mirrorObjectDirection = value;
                RaisePropertyChanged(nameof(MirrorObjectDirection));
            }
        }

        /// <summary>
        /// True only for a FrameToy, because only the frame branch of DoMirror reads
        /// MirrorObjectDirection.
        /// </summary>
        public bool NeedDirectionInput => MirrorObject is FrameToy;

        public enum MirrorDirection
        {
            X,
            Y,
            Z
        }
    }
}
