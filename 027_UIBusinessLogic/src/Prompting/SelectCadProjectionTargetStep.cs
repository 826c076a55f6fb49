/*
 * Narrows the projection-target picking of SelectIProjectionTargetStep to CAD toys and allows
 * several of them to be picked at once. It also reports RepeatAfterSelection as false where the
 * parent reports true, and chosen targets still go into the parent's shared _holder list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class SelectCadProjectionTargetStep : SelectIProjectionTargetStep
    {
        public SelectCadProjectionTargetStep(IFacade facade, List<IProjectionTarget> holder, Func<string> promptText) : base(facade, holder, promptText)
        {
        }

        public override bool AllowMultipleSelection => true;

        protected override bool RepeatAfterSelection => false;

        protected override bool IsSelectable(Toy toy)
        {
            // A toy is refused when AmbiguityResolver finds it, or its counterpart or candidate,
            // already in _holder.
            return (toy is CADToy) &&
                !AmbiguityResolver.IsCounterpartOrCandidateAlreadyInList(_holder.Cast<Toy>().ToList(), toy);
        }

    }
}
