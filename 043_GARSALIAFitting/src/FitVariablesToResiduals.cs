/*
 * Combines several independent parameter sets and several residual sources into one solver system.
 * The parameter vector joins each variable set's values in list order. The residual vector joins
 * each contributor's residuals in list order, each scaled by its weight from WeightDictionary and,
 * when enabled, by an equation-count factor. GetSystemSize must run before EvaluateSystem for that
 * factor to use the real average; until then the average term is 1.
 */
namespace GARSALIA.Fitting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using GARSALIA.Core;
    using GARSALIA.Logging;
    using Optimization;

    public class FitVariablesToResiduals : ISolveable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(FitVariablesToResiduals));
        private readonly List<IResiduals> residualContributors;
        private readonly List<IVariables> variables;
        private readonly IResidualComputationTrigger computationTrigger;
        /// <summary>
        /// When this is on, each contributor's residuals are scaled by sqrt(average count) /
        /// sqrt(own count), so a contributor with many equations does not outweigh one with few
        /// just by their number.
        /// </summary>
        public bool NormalizeWeightingByEquationCount { get; set; } = true;
        /// <summary>
        /// EvaluateSystem sets this when any contributor returns null, and
        /// ResidualContributorReturnedNullInLastEvaluation reads it.
        /// </summary>
        private bool residualContributorReturnedNull;
        /// <summary>
        /// The square root of the mean equation count per contributor, computed in GetSystemSize;
        /// it is 1.0 before that call or when the mean is zero.
        /// </summary>
        private double avgEquationCountSqrt = 1.0;

        public IDictionary<IResiduals, IResidualsWeights> WeightDictionary { get; set; }
        public FitVariablesToResiduals(IEnumerable<IVariables> variables, IEnumerable<IResiduals> residualContributors, IResidualComputationTrigger computeTrigger)
        {
            this.residualContributors = residualContributors.ToList();
            this.variables = variables.ToList();
            this.computationTrigger = computeTrigger;
        }

        /// <summary>
        /// Asks every contributor for its residuals to count equations, counting null as zero.
        /// Contributors with 4 and 16 residuals give 20 equations and avgEquationCountSqrt =
        /// sqrt(10) ≈ 3.162.
        /// </summary>
        public void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = this.variables.Sum(varSet => varSet.GetXVariableCount());
            numberOfEquations = 0;
            List<double> equationCounts = new();
            foreach (var contributor in this.residualContributors)
            {
                IResidualsWeights weight = GetWeight(contributor);
                var eResid = contributor.GetEResiduals(weight);
                int contribEquationCount = eResid?.Length ?? 0;
                numberOfEquations += contribEquationCount;
                equationCounts.Add(contribEquationCount);
            }

            avgEquationCountSqrt = Math.Sqrt(equationCounts.Avg());
            if (avgEquationCountSqrt == 0.0)
            {
                avgEquationCountSqrt = 1.0;
            }
        }
        /// <summary>
        /// Unlike GetSystemSize, this leaves out contributors that return null or whose overall
        /// weight is zero, so it counts only the equations that actually constrain the fit.
        /// </summary>
        public int GetActualSystemSize()
        {
            int actualEquationCount = 0;
            foreach (var contributor in this.residualContributors)
            {
                IResidualsWeights weight = GetWeight(contributor);
                var eResid = contributor.GetEResiduals(weight);
                if (eResid is null || weight.GetOverallWeight() == 0.0)
                {
                    continue;
                }
                actualEquationCount += eResid.Length;
            }
            return actualEquationCount;
        }
        public void GetPerturbationValues(double[] dx)
        {
            List<double> retList = new List<double>();
            foreach (double[] perturb in this.variables.Select(variable => variable.GetXVariablePerturbationValues()).Where(
                perturb => perturb != null))
            {
                retList.AddRange(perturb);
            }

            // If the joined length does not match dx, dx is left as it was.
            if (dx.Length != retList.Count)
            {
                return;
            }

            for (int row = 0; row < dx.Length; row++)
            {
                dx[row] = retList[row];
            }
        }

        public void GetXFromObject(double[] x)
        {
            List<double> retList = new List<double>();
            foreach (double[] varSet in this.variables.Select(variable => variable.GetXVariables()).Where(varSet => varSet is not null))
            {
                retList.AddRange(varSet);
            }

            // A length mismatch leaves x as it was.
            if (x.Length != retList.Count)
            {
                return;
            }

            for (int row = 0; row < x.Length; row++)
            {
                x[row] = retList[row];
            }
        }

        /// <summary>
        /// Gives each variable set its own slice of x, in list order and sized by its variable
        /// count, which matches the layout that GetXFromObject builds.
        /// </summary>
        public void SetObjectFromX(double[] x)
        {
            int index = 0;
            foreach (IVariables var in this.variables)
            {
                int len = var.GetXVariableCount();
                double[] subArray = new double[len];
                for (int i = 0; i < len; i++)
                {
                    subArray[i] = x[index++];
                }
                var.SetFromXVariables(subArray);
            }
        }

        public void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            // The residual sources are recomputed first, so that GetEResiduals below returns
            // values for the current parameters.
            this.computationTrigger?.ComputeResiduals(finalEvaluation, cancelToken);

            this.residualContributorReturnedNull = false;
            int equationCounter = 0;
            foreach (var contributor in this.residualContributors)
            {
                IResidualsWeights weight = GetWeight(contributor);
                var eResid = contributor.GetEResiduals(weight);
                // A null contributor writes nothing and does not advance the counter, so the
                // residuals of later contributors move into earlier slots.
                if (eResid == null)
                {
                    this.residualContributorReturnedNull = true;
                    continue;
                }

                double eqCountAdj = 1.0;
                if (NormalizeWeightingByEquationCount)
                {
                    // Continuing the 4 and 16 example, the factors are 3.162/2 ≈ 1.581 and 3.162/4
                    // ≈ 0.791, so each contributor's sum of squares is scaled to about ten
                    // equations' worth.
                    double c = DoubleExtensionMethods.SafeSqrt(eResid.Length);
                    if (c != 0.0)
                    {
                        eqCountAdj = this.avgEquationCountSqrt / c;
                    }
                }

                double overallW = weight.GetOverallWeight();
                for (int i = 0; i < eResid.Length; i++)
                {
                    // Once the output array is full, the whole evaluation stops rather than
                    // writing past its end.
                    if (!rhsResult.HasIndex(equationCounter))
                    {
                        return;
                    }

                    rhsResult[equationCounter] = eResid[i] * eqCountAdj * overallW;
                    equationCounter++;
                }
            }
        }

        public bool ResidualContributorReturnedNullInLastEvaluation()
        {
            return this.residualContributorReturnedNull;
        }

        /// <summary>
        /// A contributor missing from WeightDictionary, or any contributor when there is no
        /// dictionary, gets a default weight of 1.
        /// </summary>
        private IResidualsWeights GetWeight(IResiduals resid)
        {
            IResidualsWeights weight = null;
            if (!(this.WeightDictionary?.TryGetValue(resid, out weight) ?? false))
            {
                weight = new DefaultResidualsWeights();
            }
            return weight;
        }
    }

    public class DefaultResidualsWeights : IResidualsWeights
    {
        public double GetOverallWeight() => 1.0;
    }
}
