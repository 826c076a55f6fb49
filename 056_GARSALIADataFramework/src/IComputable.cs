using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// This is a toy that is able to compute values based on a set of given inputs. 
    /// </summary>
    public interface IComputable : IDirtManagement
    {
        /// <summary>
        /// Returns an empty string if no error, otherwise it returns a reason that the computable is not performed.
        /// </summary>
        string InvalidComputationReason { get; set; }

        /// <summary>
        /// Perform my compute in the thread that I'm in.
        /// </summary>
        /// <returns> null if OK or as error string if failed for some reason.</returns>
        string Compute(ComputeInformation computeInfo);

        /// <summary>
        /// When true I do not have to compute ever again, as I stopped being dirty.
        /// </summary>
        bool IsFrozen { get; set; }

        /// <summary>
        /// Get a list of the toy prescriptions for the inputs we expect. This list can be empty if 
        /// this toy has no inputs, or will return null if no prescriptions exist.
        /// This is a read-only copy of the set and will be computable thread safe.
        /// </summary>
        IReadOnlyList<PrescribedChild> GetPrescribedInputs();


        /// <summary>
        /// Get a list of the toy prescriptions for the outputs we expect. This list can be empty if
        /// this toy has no outputs, or will return null if it there are no prescriptions.
        /// This is a read-only copy of the set and will be computable thread safe.
        /// </summary>
        IReadOnlyList<PrescribedChild> GetPrescribedOutputs();
        
        /// <summary>
        /// Get the <see cref="Toy"/> object using this toy's preferred method for looking up prescribed children. This is computable thread safe.
        /// </summary>
        Toy? GetPrescribedChildsToy(PrescribedChild pc);

        /// <summary>
        /// Utility to see which child is a prescribed child based on a PrescribedChild value.
        /// This should be computable thread safe.
        /// </summary>
        /// <returns>null if not found or the <see cref="Cubby"/> for the prescription</returns>
        Cubby? GetPrescribedChild(PrescribedChild pc);

        /// <summary>
        /// Get a set of all my outputs. First attempt to obtain by prescribed outputs, otherwise derived classes override.
        /// Return null if none.
        /// </summary>
        HashSet<Toy>? GetOutputs();

        /// <summary>
        /// Get a set of all my inputs.
        /// First attempt to obtain by prescribed outputs, otherwise derived classes override.
        /// Return null if none.
        /// </summary>
        HashSet<Toy>? GetInputs();

    }

}
