/*
 * When the step begins, with no prompt, points an instrument at the first input that is not valid.
 * It gathers the input bucket and every nested input bucket, then collects the non-bucket toys
 * among their children as view models. If the instrument is currently connected, it runs
 * SetMeasurementTargetCommand on the first invalid one and waits. When every input is valid, the
 * bucket itself becomes the target only if the flag is set.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SetFirstInvalidInputAsMeasurementTarget : PromptStepBase
    {
        private readonly Func<Toy> _inputBucket;
        private readonly bool _setBucketAsMeasurementIsNoInvalids;
        private readonly Func<Instrument> _instrumentToSet;

        public SetFirstInvalidInputAsMeasurementTarget(IFacade facade, 
            Func<Toy> inputBucket, 
            Func<Instrument> instrumentToSet, 
            bool setBucketAsMeasurementIsNoInvalids = false) : base(facade)
        {
            _inputBucket = inputBucket;
            _instrumentToSet = instrumentToSet;
            _setBucketAsMeasurementIsNoInvalids = setBucketAsMeasurementIsNoInvalids;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SetFirstInvalidInputAsMeasurementTarget(Facade, _inputBucket, _instrumentToSet, _setBucketAsMeasurementIsNoInvalids);
        }

        protected override void OnBegin()
        {
            // A null bucket ends the step with no change; the function is called again for each
            // later use, not cached.
            if (_inputBucket() is null)
                return;

            // The outer bucket goes first, so its own children come before those of nested
            // buckets. For example, children A (valid) and B (invalid) plus a nested bucket's C
            // (invalid) give target B.
            var toysToCheck = new List<Toy> { _inputBucket() };
            var subInputBuckets = _inputBucket().GetChildToysOfTypeAndDrillContainers<InputBucket>();
            toysToCheck.AddRange(subInputBuckets);

            var inputs = toysToCheck.SelectMany(bucket => bucket.Children)
                .Select(childThing => childThing.GetToy())
                .Where(t => t is not InputBucket)
                .Select(Facade.ViewModelManager.ViewModelForToy)
                .ToList();

            // If the instrument is not among the connected instruments' toys, the step ends
            // without setting any target.
            var instToys = Facade.InstManager.ConnectedInstruments.Select(instTvm => instTvm.Toy);
            Instrument instToSet = _instrumentToSet();
            if (!instToys.Contains(instToSet))
                return;

            var firstInvalidTVM = inputs.FirstOrDefault(i => !i.IsValid);
            if (firstInvalidTVM is not null)
            {
                SetMeasurementTargetCommand command = new(Facade, instToSet, (firstInvalidTVM.GetToy() as IMeasurementTarget)!, true, false);
                command.Run().Wait();
            }
            else 
            {
                if (_setBucketAsMeasurementIsNoInvalids)
                {
                    SetMeasurementTargetCommand command = new(Facade, instToSet, (_inputBucket() as IMeasurementTarget)!, true, false);
                    command.Run().Wait();
                }
            }
        }
    }
}
