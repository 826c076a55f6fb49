/*
 * Prompt step that, as soon as it begins, deletes every child of one or more input buckets through
 * a single delete command and waits for it to finish. The single-bucket constructor wraps its
 * bucket in a one-item sequence, so both forms share the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Prompting;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
	public class ClearInputBucketStep : PromptStepBase
    {
        readonly Func<IEnumerable<InputBucket>> _buckets;
		DeleteCommand _clearInputs;

		public ClearInputBucketStep(IFacade facade, Func<InputBucket> bucket) : this(facade, () => bucket().Yield())
		{
		}

        public ClearInputBucketStep(IFacade facade, Func<IEnumerable<InputBucket>> buckets) : base(facade)
        {
            _buckets = buckets;
		}

		protected override IPromptStep OnMakeCopy()
		{
			return new ClearInputBucketStep(Facade, _buckets);
		}

        protected override void OnBegin()
		{
			// Buckets are fetched when the step begins, not when it is built, and null buckets are
			// skipped.
			var cubbies = _buckets().Where(t => t != null).SelectMany(t => t.Children);
            _clearInputs = new DeleteCommand(this.Facade, cubbies);
			_clearInputs.Run().Wait();
		}
	}
}
