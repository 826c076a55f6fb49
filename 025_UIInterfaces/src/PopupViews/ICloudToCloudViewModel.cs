/*
 * Drives a two-pane cloud-to-cloud alignment. After Initialize takes the alignment toy, picked
 * cloud points are added one at a time, and the last pick can be removed. FinalizeAlignment closes
 * the run, ResultGuidePoints exposes the best-fit points, and GeneratePromptContentForStep gives
 * the text for the current step.
 */
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;

namespace UI.Interfaces.PopupViews;

public interface ICloudToCloudViewModel : IGarsaliaViewModel
{
    bool FirstPaneActive { get; set; }
    IGraphicsPaneViewModel FirstPaneViewModel { get; set; }
    IGraphicsPaneViewModel SecondPaneViewModel { get; set; }

    Cloud FixedCloud { get; }
    Cloud MovingCloud { get; }

    List<ICloudSelection> FixedCloudSelectedPoints { get; }
    List<ICloudSelection> MovingCloudSelectedPoints { get; }

    void Initialize(CloudToCloudAlignmentToy alignmentToy);

    void AddSelectedCloudPoint(ICloudSelection selection);
    void RemoveLastSelectedCloudPoint();
    void FinalizeAlignment();
    string GeneratePromptContentForStep();
    List<BestFitPoint> ResultGuidePoints { get; }
}
