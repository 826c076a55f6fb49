/*
 * Records each alignment's frame in Do, then applies the new frame through Redo; Undo walks the
 * same list by index.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Sets (or, with a null frame, removes) the reference frame of several alignments; undo restores
/// each alignment's earlier frame.
/// </summary>
public class SetAlignmentFrameOfReferenceCommand : CommandBase
{
    private readonly List<Alignment> _alignments;
    private readonly FrameToy _frame;
    private List<FrameToy> _oldFrames;

    /// <summary>
    /// Execution is never blocked; no lock check is made.
    /// </summary>
    public override Exception CanExecuteException => null;

    public SetAlignmentFrameOfReferenceCommand(IFacade facade, List<Alignment> alignments, FrameToy frame) : base(facade)
    {
        _alignments = alignments;
        _frame = frame;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // Old frames are captured at Do time in list order, and Undo pairs them with alignments by
        // index, so the list must stay unchanged between Do and Undo.
        _oldFrames = _alignments.Select(a => a.GetFrameOfReference()).ToList();
        Redo();
    }

    public override void Undo()
    {
        for (int i = 0; i < _alignments.Count; i++)
            _alignments[i].SetFrameOfReference(Facade.Building, _oldFrames[i]);
    }

    /// <summary>
    /// Redo does not capture the old frames again, so a later Undo restores the frames recorded by
    /// the first Do.
    /// </summary>
    public override void Redo() => _alignments.ForEach(a => a.SetFrameOfReference(Facade.Building, _frame));

    public override string Description { get => PropertyStrings.Reference_Frame; set { } }
}
