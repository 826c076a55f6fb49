using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// The reference frame command for alignments that all use feature point (RPS) behavior.
/// </summary>
public class SetRpsAlignmentFrameOfReferenceCommand : SetAlignmentFrameOfReferenceCommand
{
    public SetRpsAlignmentFrameOfReferenceCommand(IFacade facade, List<Alignment> alignments, FrameToy frame)
        : base(facade, alignments, frame)
    {
    }
}
