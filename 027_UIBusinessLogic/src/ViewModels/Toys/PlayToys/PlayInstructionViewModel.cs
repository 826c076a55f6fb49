/*
 * Backs an instruction play toy that produces no command of its own and shows a blocking message
 * in an expanded message group. CommonInit runs from both the normal and the deserializing
 * constructor, so restored instances get the same message state as new ones. Moving the playhead
 * cancels any running timer.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using UI.Interfaces.Data;

using Timer = System.Timers.Timer;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayInstructionViewModel", 0)]
    public class PlayInstructionViewModel : PlayToyViewModel<PlayInstruction>
    {
        #region constructors
        
        public PlayInstructionViewModel(PlayInstruction toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        protected PlayInstructionViewModel(BlurSerializer s)
            : base(s)
        {
            CommonInit();
        }
        
        #endregion

        private void CommonInit()
        {
            _showMessage = true;
            MessageGroup = new ContainerDetail
            {
                IsExpanded = true,
                HeaderString = () => PropertyStrings.Message
            };
        }

        protected override ICommandBase GetPlay() { return null; }

        protected override bool BlockingMessage => true;

        /// <summary>
        /// Any CurrentTimer is stopped and disposed before the move, and the method then always
        /// returns true.
        /// </summary>
        public override bool CanMovePlayhead()
        {
            Timer timer = CurrentTimer;
            if (timer != null)
            {
               timer.Stop();
               timer.Dispose();
            }

            return true;
        }
    }
}
