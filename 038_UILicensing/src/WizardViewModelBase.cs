/*
 * Base class for the wizard step view models, sharing the current step and the close request
 * across all instances through static members. Each instance subscribes to the ShowWizardStep
 * aggregator event. Publishing a step then makes only the matching step visible and updates the
 * static step, which raises CurrentStepChanged when the value changes.
 */
using System;
using Prism.Events;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.Licensing
{
    public class ShowWizardStep : PubSubEvent<Step>{}

    public abstract class WizardViewModelBase : ValidationViewModelBase
    {
        public abstract string Title { get; }

        protected abstract Step ThisStep { get; }

        public static event EventHandler CloseMe;

        static WizardViewModelBase()
        {
            // Empty handlers give both events at least one subscriber. The static step starts at
            // the first step before any instance exists, so an initial publish of UserInfo raises
            // no change.
            CloseMe += (e, s) => {};
            CurrentStepChanged += (s, e) => { };
            CurrentStep = Step.UserInfo;
        }

        protected WizardViewModelBase()
        {
            // Passing true keeps a strong reference to each subscriber in the aggregator, so every
            // instance keeps receiving step events.
            Aggregator.GetEvent<ShowWizardStep>().Subscribe(step =>
                                                            {
                                                                IsVisible = ThisStep == step;
                                                                CurrentStep = step;
                                                            }, true);
        }

        protected void AllDone()
        {
            CloseMe?.Invoke(this, null);
        }

        public static event EventHandler CurrentStepChanged;

        private bool _isVisible;
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (value == _isVisible)
                {
                    return;
                }
                _isVisible = value;
                RaisePropChangedSpecial(nameof(IsVisible));
            }
        }

        private static Step _currentStep;

        public static Step CurrentStep
        {
            get => _currentStep;
            protected set
            {
                if (value == CurrentStep)
                {
                    return;
                }
                _currentStep = value;
                CurrentStepChanged?.Invoke(null, null);
            }
        }
    }
}
