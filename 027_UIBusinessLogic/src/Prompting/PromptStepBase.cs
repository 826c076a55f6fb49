/*
 * Base class for prompt steps that keeps the facade, makes copies tagged with an IsCopy flag, and
 * wraps the caller's completion callback so it runs at most once. Begin installs that wrapper,
 * runs the subclass's OnBegin hook, and then completes the step with null. A subclass that calls
 * StepComplete during OnBegin therefore wins, and the later null call is dropped. Cleanup and Undo
 * just forward to their overridable hooks.
 */
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public abstract class PromptStepBase : GarsaliaLightVmBase, IPromptStep
    {
        protected readonly IFacade Facade;

        public PromptStepBase(IFacade facade)
        {
            Facade = facade;
        }

        protected abstract IPromptStep OnMakeCopy();

        public virtual IPromptStep MakeCopy()
        {
            // OnMakeCopy must return a PromptStepBase subclass, or the cast below throws
            // InvalidCastException.
            IPromptStep result = OnMakeCopy();
            ((PromptStepBase)result).IsCopy = true;

            return result;
        }

        public IPromptStep Duplicate()
        {
            IPromptStep result = MakeCopy();
            ((PromptStepBase)result).IsCopy = this.IsCopy;

            return result;
        }

        public Boolean IsCopy { get; set; }

        protected Action<IEnumerable<IPromptStep>> StepComplete = (_) => { };

        public virtual void Begin(Action<IEnumerable<IPromptStep>> stepComplete)
        {
            logger.Debug($"Beginning step {this}");

            Boolean complete = false;

            // The captured flag lets the wrapper pass only its first call on to stepComplete and
            // ignore every later one.
            StepComplete = async (IEnumerable<IPromptStep> s) =>
            {
                if (complete)
                {
                    return;
                }

                complete = true;

                stepComplete(s);
            };

            OnBegin();

            // Does nothing if OnBegin already completed the step; otherwise the step completes
            // with null.
            StepComplete(null);
        }

        protected virtual void OnBegin()
        {

        }

        public virtual void Cleanup()
        {
            OnCleanup();
        }

        protected virtual void OnCleanup()
        {

        }

        public virtual IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            return null;
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PromptStepBase");

        public void Undo()
        {
            OnUndo();
        }

        protected virtual void OnUndo()
        {

        }
    }
}
