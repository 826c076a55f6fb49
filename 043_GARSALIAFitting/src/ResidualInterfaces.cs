using System.Threading;
using GARSALIA.Core;

namespace GARSALIA.Fitting
{
    /// <summary>
    /// Used in iterative processing to find a fit, where variables are
    /// incrementally modified as they are used to compute the residual
    /// values, that converge the residuals towards zero.
    /// </summary>
    public interface IVariables
    {
        /// <summary>
        /// Must return one value per variable, in the same order as GetXVariables.
        /// </summary>
        double[] GetXVariablePerturbationValues();
        double[] GetXVariables();
        /// <summary>
        /// The array length must equal GetXVariableCount.
        /// </summary>
        void SetFromXVariables(double[] x);
        int GetXVariableCount();
    }
    /// <summary>
    /// Objects that contribute to the measure of the fit.
    /// </summary>
    public interface IResiduals
    {
        double[] GetEResiduals(IResidualsWeights? weights);
        /// <summary>
        /// Applies a change of frame to the contributor so later residuals are computed in the new
        /// frame.
        /// </summary>
        void TransformResidualContributor(NScalingTransform deltaTransform);
    }

    public interface IResidualsWeights
    {
        double GetOverallWeight();
    }
    /// <summary>
    /// Objects that have to be triggered to compute their residuals
    /// that are incrementally used to drive the variables toward
    /// a better fit.
    /// </summary>
    public interface IResidualComputationTrigger
    {
        /// <summary>
        /// Must run before residuals are read; finalEvaluation marks the last pass after
        /// convergence.
        /// </summary>
        void ComputeResiduals(bool finalEvaluation = false, CancellationToken cancelToken = default);
    }
}
