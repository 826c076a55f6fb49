/*
 * Applies a construction method to a fixed set of constructions as soon as the step begins, with
 * no user prompt. After the base begin logic, it runs SetConstructionMethodCommand and blocks
 * until the command finishes.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SetConstructionMethodStep : PromptStepBase
    {
        private readonly List<Construction> _constructions;
        private readonly ConstructionMethod _method;
        public SetConstructionMethodStep(IFacade facade, IEnumerable<Construction> constructions, ConstructionMethod method) : base(facade)
        {
            // The sequence is materialized once so that a lazy sequence is not re-enumerated.
            // Copies share this same list.
            _constructions = constructions.ToList();
            _method = method;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SetConstructionMethodStep(Facade, _constructions, _method);
        }

        protected override void OnBegin()
        {
            base.OnBegin();
            var command = new SetConstructionMethodCommand(Facade, _constructions, _method);
            command.Run().Wait();
        }
    }
}
