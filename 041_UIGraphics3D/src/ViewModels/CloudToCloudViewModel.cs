/*
 * Runs a two-pane picking session for a cloud-to-cloud alignment: the first pane shows the fixed
 * cloud, the second the moving cloud, and picks alternate between them through FirstPaneActive.
 * Initialize reads both clouds from the alignment toy, creates the pane view models, registers
 * this view model as a workspace pane and blocks until both panes are created and filtered. Each
 * pick is reduced to its best point as soon as it arrives. FinalizeAlignment pairs the picks by
 * index into BestFitPoint guide points and closes the pane.
 */
using System.Collections.Generic;
using System.Composition;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.PopupViews;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.Graphics3D.ViewModels
{
    [Export(typeof(ICloudToCloudViewModel))]
    public partial class CloudToCloudViewModel : PaneViewModelBase, ICloudToCloudViewModel
    {
        /// <summary>
        /// Parallel lists in which entry i of each forms one guide point pair; picks alternate, so
        /// the fixed list is at most one entry ahead.
        /// </summary>
        public List<ICloudSelection> FixedCloudSelectedPoints { get; set; }
        public List<ICloudSelection> MovingCloudSelectedPoints { get; set; }

        public CloudToCloudViewModel(IFacade facade) 
            : base(facade, false, false, false)
        {
            FixedCloudSelectedPoints = new List<ICloudSelection>();
            MovingCloudSelectedPoints = new List<ICloudSelection>();
        }

        public IGraphicsPaneViewModel FirstPaneViewModel { get; set; }
        public IGraphicsPaneViewModel SecondPaneViewModel { get; set; }

        /// <summary>
        /// True when the next pick goes to the fixed cloud; it starts true and flips on every add
        /// and remove.
        /// </summary>
        public bool FirstPaneActive { get; set; }

        public Cloud FixedCloud { get; set; }
        public Cloud MovingCloud { get; set; }
        public List<BestFitPoint> ResultGuidePoints { get; private set; }

        public void Initialize(CloudToCloudAlignmentToy alignmentToy)
        {
            FixedCloud = alignmentToy.GetFixedCloud();
            MovingCloud = alignmentToy.GetMovingCloud();
            InitializeGraphicsPaneViewModels();
            InitializeGraphicsPanes();
        }

        private void InitializeGraphicsPanes()
        {
            // The tasks are created unstarted and are started only by the pane-created actions, so
            // Task.WaitAll below returns only after both panes exist and are initialized.
            var initGpane1 = new Task(() => InitializeGraphicsPane(FirstPaneViewModel.GraphicsPane, FixedCloud));
            var initGpane2 = new Task(() => InitializeGraphicsPane(SecondPaneViewModel.GraphicsPane, MovingCloud));
            // add in order because we want this pane to be initialized before pushing it onto the workspace.
            Task[] tasks = { initGpane1, initGpane2 };
            FirstPaneViewModel.AddOnPaneCreatedAction(() => initGpane1.Start());
            SecondPaneViewModel.AddOnPaneCreatedAction(() => initGpane2.Start());
            FirstPaneActive = true;
            Injector.GetInstance<IWorkspaceManager>().AddPane(PaneType.CloudToCloud, this);
            Task.WaitAll(tasks);
        }

        /// <summary>
        /// The pane shows only its cloud and this view model (the pick labels), with the camera
        /// fitted to the cloud.
        /// </summary>
        private void InitializeGraphicsPane(GARSALIA.GraphicsPanes.IGraphicsPane graphicsPane, Cloud cloud)
        {
            var cloudVm = Facade.ViewModelManager.ViewModelForToy(cloud);
            graphicsPane.SetObjectFilter(new object[] { cloudVm, this });
            graphicsPane.AutoScale(new List<object> { cloudVm });
        }

        private void InitializeGraphicsPaneViewModels()
        {
            // Each pane gets its own GraphicSettings instance, constructed from the main graphics
            // pane's settings.
            var style = new GraphicSettings((GraphicSettings)Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicSettings);
            FirstPaneViewModel = new GraphicsPaneViewModel(Facade, true,
                                                           GraphicViewRole.CrosshairSelection, style, null);
            style = new GraphicSettings((GraphicSettings)Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicSettings);
            SecondPaneViewModel = new GraphicsPaneViewModel(Facade, true,
                                                            GraphicViewRole.CrosshairSelection, style, null);
        }

        public void AddSelectedCloudPoint(ICloudSelection selection)
        {
            //Refining now, allows us to do the calcs earlier.
            selection.ReduceToBestPoint();

            // The active flag decides which list and pane receive the pick; flipping it afterwards
            // hands the next pick to the other cloud.
            if (FirstPaneActive)
            {
                FixedCloudSelectedPoints.Add(selection);
                FirstPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            }
            else
            {
                MovingCloudSelectedPoints.Add(selection);
                SecondPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            }

            FirstPaneActive = !FirstPaneActive;
            RaisePropertyChanged("FirstPaneActive");
        }

        /// <summary>
        /// Undoes the most recent pick: when FirstPaneActive is true the last pick was on the
        /// moving cloud, otherwise it was on the fixed cloud. Throws when the list to trim is
        /// empty, since RemoveAt(-1) is out of range.
        /// </summary>
        public void RemoveLastSelectedCloudPoint()
        {
            if (FirstPaneActive)
            {
                MovingCloudSelectedPoints.RemoveAt(MovingCloudSelectedPoints.Count - 1);
                SecondPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            }
            else
            {
                FixedCloudSelectedPoints.RemoveAt(FixedCloudSelectedPoints.Count - 1);
                FirstPaneViewModel.GraphicsPane.UpdateGraphicsForObjects(this.Yield());
            }

            FirstPaneActive = !FirstPaneActive;
            RaisePropertyChanged("FirstPaneActive");
        }

        /// <summary>
        /// The moving count equals the number of completed pairs, so that count plus one numbers
        /// both picks of the next pair. For example, after one fixed pick and no moving pick, the
        /// moving prompt gets 1; after that moving pick, the fixed prompt gets 2.
        /// </summary>
        public string GeneratePromptContentForStep()
        {
            return string.Format( FirstPaneActive ? PromptingStrings.PickFixedCloudAlignmentPointNPrompt: PromptingStrings.PickMovingCloudAlignmentPointNPrompt, MovingCloudSelectedPoints.Count + 1);
        }

        public void FinalizeAlignment()
        {
            ResultGuidePoints =  MakGuidePoints();
            Injector.GetInstance<IWorkspaceManager>().CloseTransientPane(this);
        }

        /// <summary>
        /// Pairs entry i of each list, using the first world point each selection holds after
        /// ReduceToBestPoint; the moving list must be at least as long as the fixed one.
        /// </summary>
        private List<BestFitPoint> MakGuidePoints()
        {
            var result = new List<BestFitPoint>();
            for (var index = 0; index < FixedCloudSelectedPoints.Count; index++)
                result.Add(new BestFitPoint(FixedCloudSelectedPoints[index].SelectedPointsInWorld[0],
                                            MovingCloudSelectedPoints[index].SelectedPointsInWorld[0]));
            return result;
        }
    }
}
