/*
 * Shows the building's working frame as a button labelled with the frame's name. The label becomes
 * a localized invalid text when there is no frame view model or the frame is not valid. Clicking
 * starts a prompt workflow that picks a new working frame. The converter's working-frame changed
 * and validity events each trigger a refresh request, and ProcessorRefresh re-announces the label
 * and validity. Subscriptions follow the Facade: they are removed before it changes and added
 * after, and the button is rebuilt for the new Facade.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
    public class SelectWorkingFrameViewModel : ViewModelBase
    {
        /// <summary>
        /// Fallback label built once, with an empty caption and the localized Invalid string as its
        /// text.
        /// </summary>
        private readonly TextValue _invalidLabel;
        private ButtonValue _selectWorkingFrame;

        public SelectWorkingFrameViewModel() : base(false, true, false, true)
        {
            _invalidLabel = new TextValue(() => Facade, () => string.Empty, DisplayPropertyTooltip.None, true)
            {
                DataSource = () => PropertyStrings.Invalid
            };
        }

        public ITextValue Label
        {
            get
            {
                // Both lookups use ?., so a missing Facade yields null and falls through to the
                // invalid label.
                var workingFrameToyViewModel = Facade?.ViewModelManager.ViewModelForToy(Facade?.Building.Converter.WorkingFrameToy);

                if (workingFrameToyViewModel is null || !((FrameToy)workingFrameToyViewModel.GetToy()).Valid)
                    return _invalidLabel;
                else
                    return workingFrameToyViewModel.Name;
            }
        }

        [Refreshable]
        public ButtonValue SelectWorkingFrame
        {
            get
            {
                // Both text callbacks read Label on each call, so the button follows renames and
                // validity changes after a refresh.
                _selectWorkingFrame ??= new ButtonValue(() => Label.BindableText, () => Label.BindableText, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
                {
                    OnUserClicked = () =>
                    {
                        Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, new SetWorkingFrameStep(Facade), () => Strings.Set_Working_Frame
                            ));
                        // The prompt does the work, so the click returns no command to run.
                        return null;
                    }
                };
                return _selectWorkingFrame;
            }
        }

        /// <summary>
        /// With no Facade the frame counts as valid.
        /// </summary>
        public bool WorkingFrameIsValid => Facade?.Building.Converter.WorkingFrameToy.Valid ?? true;

        public override void ProcessorRefresh()
        {
            RaisePropertyChanged(nameof(Label));
            RaisePropertyChanged(nameof(WorkingFrameIsValid));
            base.ProcessorRefresh();
        }

        protected override void OnDispose()
        {
            _selectWorkingFrame?.Dispose();
            if (Facade != null)
            {
                UnsubscribeFromFacadeEvents();
            }
            base.OnDispose();
        }

        protected override void OnFacadeWillChange()
        {
            _selectWorkingFrame?.Dispose();
            // Cleared so the getter builds a new button bound to the new Facade.
            _selectWorkingFrame = null;
            if (Facade != null)
            {
                UnsubscribeFromFacadeEvents();
            }
            base.OnFacadeWillChange();
        }

        protected override void OnFacadeDidChange()
        {
            if (Facade != null)
            {
                SubscribeToFacadeEvents();
            }
            RaisePropertyChanged(nameof(Label));
            RaisePropertyChanged(nameof(WorkingFrameIsValid));
            RaisePropertyChanged(nameof(SelectWorkingFrame));
            base.OnFacadeDidChange();
        }

        //---------------------------------------------------------------------
        void OnWorkingFrameValidChanged(FrameToy frame)
        {
            // Both handlers only ask the Facade to refresh this view model; their arguments are
            // unused.
            Facade?.RequestRefresh(this);
        }
        //---------------------------------------------------------------------
        void OnWorkingFrameChanged(FrameToy oldFrame, FrameToy _)
        {
            Facade?.RequestRefresh(this);
        }
        //---------------------------------------------------------------------
        private void SubscribeToFacadeEvents()
        {
            Facade.Building.Converter.OnWorkingFrameValidChanged += OnWorkingFrameValidChanged;
            Facade.Building.Converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
        }

        //---------------------------------------------------------------------
        private void UnsubscribeFromFacadeEvents()
        {
            // Must run against the Facade that subscribed, which is why OnFacadeWillChange calls
            // it before the switch.
            Facade.Building.Converter.OnWorkingFrameValidChanged -= OnWorkingFrameValidChanged;
            Facade.Building.Converter.OnWorkingFrameChanged -= OnWorkingFrameChanged;
        }
    }
}
