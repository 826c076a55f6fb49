/*
 * Provides the view model for point toys. The contributors display is created lazily under a spin
 * lock so that concurrent readers build it only once. A transform entry and a colour entry are
 * offered, and the colour entry's default option is tied to whether the point belongs to a point
 * group. A rename queues a graphics update for the toy instead of renaming other toys.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;



namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [BlurAttribute("PointToyBaseViewModel", 0)]
    public class PointToyBaseViewModel
        : PhysicalToyViewModel<PointToyBase>,
          IRespondToRename
    {
        private SpinLock _contributorsLock;

        public PointToyBaseViewModel(PointToyBase toy, IFacade facade)
            : base(toy, facade) 
        {
        }


        protected PointToyBaseViewModel(BlurSerializer s)
            : base(s) 
        {
        }


        /// <summary>
        /// Each call replaces the lock; SpinLock is a struct, so the field holds the lock itself
        /// and Enter and Exit have to act on the field, not on a copy.
        /// </summary>
        protected override void CommonInit()
        {
            _contributorsLock = new SpinLock();
        }



        public override CollectionValue<IToyViewModel> ContributorsDisplay
        {
            get
            {
                // Enter requires lockTaken to start false; the null check and the assignment both
                // run inside the lock, so two threads cannot each build a display.
                bool lockTaken = false;
                _contributorsLock.Enter(ref lockTaken);
                _contributorsDisplay ??= GetContributorsDisplay();
                _contributorsLock.Exit();
                return _contributorsDisplay;
            }
        }

        public override string IconResource => "PointIcon";


        [Property(Group.Geometry, true, 5, "ToyTransformTemplate")]
        public TransformValue Transform => GetTransformDisplayProperty(false);


        [Property(
            Group.None,
            true,
            Intersectable = true,
            Order = 10, 
            PreferedTemplate = "ToyColorTemplate"
        )]
        public override ColorBindable ColorBindable
        {
            get
            {
                // The colour entry's condition is true only when the point belongs to no point
                // group.
                _colorBindable ??= GetColorDisplayProperty(
                    false,
                    () => Toy.GetPointGroup() == null,
                    () => PropertyStrings.Use_Default,
                    () => _usingSpecialColor,
                    DisplayPropertyTooltip.UseDefaultColorTooltip
                );
                return _colorBindable;
            }
        }

        public override ICalloutInformation CalloutInfo => _calloutInfo ??= new PointToyCalloutInformation(this);

        public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
        {
            Facade.Building.AddNotificationToQueue(new GraphicsUpdate(Toy, false));
        }
    }
}
