/*
 * Limits an input-bucket prompt step, labelled with the Add_Automeasure string, to
 * AutoMeasurePoints toys that are not locked. A copy shares the same bucket supplier.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class AddToPlayAutoMeasureInputBucket : AddToInputBucketStepBase
    {
        #region Public Methods

        public AddToPlayAutoMeasureInputBucket(IFacade facade, Func<List<Toy>> buckets)
            : base(facade, buckets, () => Strings.Add_Automeasure)
        { }

        #endregion

        #region head callbacks

        protected override IPromptStep OnMakeCopy()
        {
            return new AddToPlayAutoMeasureInputBucket(Facade, _buckets);
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Any toy that is not AutoMeasurePoints, or that is locked, is turned down here. The
            // base class checks run only for toys that pass.
            if(!(toy is AutoMeasurePoints) || toy.Locked)
            {
                return false;
            }
            return base.IsSelectable(toy);
        }

        #endregion
    }
}
