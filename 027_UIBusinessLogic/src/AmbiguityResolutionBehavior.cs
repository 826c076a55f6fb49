using System;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Flags can be combined; None, which is zero, blocks the script when a name is ambiguous.
    /// </summary>
    [Flags]
    public enum AmbiguityResolutionBehavior
    {
        /// <summary>
        /// Each flag after None is a separate bit so any of them can be combined.
        /// </summary>
        None                                            = 0,                     // Don't resolve ambiguity - block the script from executing
        AssumeConstructions                             = 1 << 0,               // Assume construction if another operation also references name
        [AdvancedPrompting]    // If enabled, make the caller promise they want us to infer in this way. Reduces possibility of accidental state destruction.
        ProvideConstructionAndOutputsAsOptions          = 1 << 1,
        [AdvancedPrompting]    // If enabled, make the caller promise they want us to infer in this way. Reduces possibility of accidental state destruction.
        ProvideConstructionOutputsOnlyAsOptions         = 1 << 2,
        AssumeConstructionActual                        = 1 << 3,               // Assume actual construction if ambiguity exists
        AssumeConstructionNominal                       = 1 << 4,               // Assume nominal construction if ambiguity exists
        AssumePointGroup                                = 1 << 5,               // Assume the point group
        ProvidePointGroupAndPointsAsOptions             = 1 << 6,
        [AdvancedPrompting]    // If enabled, make the caller promise they want us to infer in this way. Reduces possibility of accidental state destruction.
        AssumeMeshMaker                              = 1 << 7,               // Assume the mesh maker
        [AdvancedPrompting]    // If enabled, make the caller promise they want us to infer in this way. Reduces possibility of accidental state destruction.
        ProvideMeshMakerAndMeshAsOptions             = 1 << 8,
        AssumeOutputMeshFromMeshMaker                   = 1 << 9,               // Assume output mesh from mesh maker
        RelaxedTransforms                               = 1 << 10,
        RelaxedHolder                                   = 1 << 11,
    }
}
