/*
 * Sets a group of toys to a requested visibility state when the step begins, without prompting, by
 * running SetVisibilityCommand and waiting for it.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SetVisibilityStep : PromptStepBase
    {
        /// <summary>
        /// This function is called only in OnBegin, so the toy set is resolved when the step runs,
        /// not when it is built. Copies share the same function.
        /// </summary>
        private readonly Func<HashSet<Toy>> _toyFunc;
        private readonly VisibilityState _desiredVis;

        public SetVisibilityStep(IFacade facade, Func<HashSet<Toy>> toyFunc, VisibilityState desiredVis) : base(facade)
        {
            _toyFunc = toyFunc;
            _desiredVis = desiredVis;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SetVisibilityStep(Facade, _toyFunc, _desiredVis);
        }

        protected override void OnBegin()
        {
            var command = new SetVisibilityCommand(Facade, _toyFunc(), _desiredVis);
            command.Run().Wait();
        }
    }
}
