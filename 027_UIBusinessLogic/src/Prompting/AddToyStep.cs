/*
 * Generic step that, when it begins, builds a command with the supplied factory, runs it to
 * completion and stores the new toy in the shared holder so other steps can read it.
 */
using System;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Prompting
{
    public class AddToyStep<TType> : PromptStepBase where TType : Toy
    {
        private readonly Func<CommandWithToyResult<TType>> _createToyCmd;
        private readonly ToyHolder<TType> _holder;

        public AddToyStep(IFacade facade, Func<CommandWithToyResult<TType>> createToyCmd, ToyHolder<TType> holder) : base(facade)
        {
            _createToyCmd = createToyCmd;
            _holder = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddToyStep<TType>(Facade, _createToyCmd, _holder);
        }

        protected override void OnBegin()
        {
            // The factory runs on every begin, so each copy of the step gets a fresh command. All
            // copies share one holder, so the last run's toy is the one kept.
            var cmd = _createToyCmd();
            cmd.Run().Wait();

            _holder.Toy = cmd.NewToy;
        }
    }
}
