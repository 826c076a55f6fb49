/*
 * Guarantees that the alignment has at least one point group. If none exists among its
 * descendants, a group named Additional_Pts is created under the holder of the alignment's actual
 * input bucket, and the step waits for the create command to finish.
 */
using System;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Prompting
{
    public class AddPointGroupStep : PromptStepBase
    {
        private readonly Func<Alignment> _alignment;

        public AddPointGroupStep(IFacade facade, Func<Alignment> alignment) : base(facade)
        {
            _alignment = alignment;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddPointGroupStep(Facade, _alignment);
        }

        protected override void OnBegin()
        {
            // add an extra pts group if needed
            if (_alignment().GetDescendentToysOfType<PointGroupToy>().FirstOrDefault() == null)
            {
                // The alignment function is invoked again here rather than reused. The new group's
                // parent is the holder of the actual input bucket, not the bucket itself.
                var cmd = new CreatePointGroupCommand(Facade, _alignment().GetActualInputBucket(false).GetFirstHolderOfMe(), null, false);
                cmd.Name = UI.Localization.PropertyStrings.Additional_Pts;
                cmd.Run().Wait();
            }
        }
    }
}
