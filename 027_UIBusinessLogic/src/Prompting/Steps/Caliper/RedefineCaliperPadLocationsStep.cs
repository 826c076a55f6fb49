/*
 * Restarts caliper pad definition. On begin it collects every child of the caliper's four pad
 * buckets, the reference and actual buckets of both pads. It deletes them all in one command and
 * waits for it. It then completes with a single first-pad nominal location step, so the pads are
 * picked again from scratch.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;

using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Prompting.Steps.Caliper
{
    public class RedefineCaliperPadLocationsStep:PromptStepBase
    {
        private ToyHolder<CaliperFeatureToy> _caliperHolder;

        public RedefineCaliperPadLocationsStep( IFacade facade, ToyHolder<CaliperFeatureToy> caliperHolder)
            :base(facade)
        {
            _caliperHolder = caliperHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new RedefineCaliperPadLocationsStep(this.Facade, this._caliperHolder);
        }

        protected override void OnBegin()
        {
            //first delete the contents of all 4 buckets
            var toysToDelete = _caliperHolder.Toy.GetFirstPadReferenceBucket().Children.ToList();
            toysToDelete.AddRange(_caliperHolder.Toy.GetFirstPadActualBucket().Children);
            toysToDelete.AddRange(_caliperHolder.Toy.GetSecondPadReferenceBucket().Children);
            toysToDelete.AddRange(_caliperHolder.Toy.GetSecondPadActualBucket().Children);

            var deleteCommand = new DeleteCommand(this.Facade, toysToDelete);
            deleteCommand.Run().Wait();

            //start again
            StepComplete(new List<IPromptStep>() { new AddCaliperNominalLocationStep(this.Facade, _caliperHolder, true) });
        }
    }
}
