/*
 * Adapts the CAD-or-mesh selection step to a set of alignments. The base step gets a bucket
 * function that maps each alignment to its nominal input bucket. Because the alignments function
 * is called again each time the buckets are needed, the target buckets always follow the current
 * alignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
  public class SelectCadOrMeshForCloudToCadAlignmentStep : SelectCadOrMeshStep
  {
    /// <summary>
    /// Keeps the caller's alignments function so that OnMakeCopy can rebuild the same bucket
    /// projection, since the base class keeps its derived function private.
    /// </summary>
    private readonly Func<IEnumerable<Alignment>> _alignments;

    /// <summary>
    /// Creates a new instance of the <see cref="SelectCadOrMeshForCloudToCadAlignmentStep"/> class.
    /// </summary>
    public SelectCadOrMeshForCloudToCadAlignmentStep(IFacade facade, Func<IEnumerable<Alignment>> alignments, bool automaticallyPickIfOneCadToy) : base(facade, () => alignments().Select(a => a.GetNominalInputBucket()), automaticallyPickIfOneCadToy)
    {
      _alignments = alignments;
    }

    protected override IPromptStep OnMakeCopy()
    {
      return new SelectCadOrMeshForCloudToCadAlignmentStep(Facade, _alignments, _automaticallyPickIfOneCadToy);
    }
  }
}
