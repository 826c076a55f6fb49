/*
 * When the step begins, it applies guide points gathered earlier to a cloud-to-cloud alignment. If
 * the guide point list has entries, they are stored on the creating command when that command is
 * an AddCloudToCloudAlignmentCommand. An AlignCloudToCloudCommand is then run synchronously with
 * them on the alignment toy. A null or empty list leaves everything unchanged.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class AlignCloudToCloudWithGuidePointsStep : PromptStepBase
{
    private readonly Func<CommandWithToyResult<CloudToCloudAlignmentToy>> _createCmd;
    private readonly Func<CloudToCloudAlignmentToy> _alignmentToy;
    private readonly Func<List<BestFitPoint>> _resultGuidePoints;

    public AlignCloudToCloudWithGuidePointsStep(
        IFacade facade,
        Func<CommandWithToyResult<CloudToCloudAlignmentToy>> createToyCmd,
        Func<CloudToCloudAlignmentToy> alignmentToy,
        Func<List<BestFitPoint>> resultGuidePoints)
        : base(facade)
    {
        _createCmd = createToyCmd;
        _alignmentToy = alignmentToy;
        _resultGuidePoints = resultGuidePoints;
    }

    protected override IPromptStep OnMakeCopy()
    {
        return new AlignCloudToCloudWithGuidePointsStep(Facade, _createCmd, _alignmentToy, _resultGuidePoints);
    }
    
    protected override void OnBegin()
    {
        var guidePoints = _resultGuidePoints();
        // The null-conditional comparison is false for both a null list and an empty one.
        if (guidePoints?.Count > 0)
        {
            if (_createCmd() is AddCloudToCloudAlignmentCommand cmd)
            {
                cmd.GuidePoints = guidePoints;
            }

            // The alignment is run with the same list that was stored on the command.
            var xformCmd = new AlignCloudToCloudCommand(Facade, _alignmentToy(), guidePoints);
            xformCmd.Run().Wait();
        }
    }
}
