/*
 * Activates an alignment when the step begins. The alignment comes from the supplied function, and
 * the step waits for the activation command to finish.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Prompting
{
    public class SetAlignmentActiveStep : PromptStepBase
    {
        private readonly Func<Alignment> _alignment;

        public SetAlignmentActiveStep(IFacade facade, Func<Alignment> holder) : base(facade)
        {
            _alignment = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SetAlignmentActiveStep(Facade, _alignment);
        }

        protected override void OnBegin()
        {
            // The function is evaluated only when the step begins, so it yields the alignment it
            // refers to at that moment.
            var cmd = new SetAlignmentActiveCommand(Facade, _alignment(), true);
            cmd.Run().Wait();
        }
    }
}
