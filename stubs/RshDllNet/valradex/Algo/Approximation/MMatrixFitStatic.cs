// Stand-in for RshDllNet: the kernel's best-fit functions (they need the native kernel).
using RshDllNet;
using valradex.Point;
using valradex.Math;

namespace valradex.Algo.Approximation
{
    public class MMatrixFitStatic : IMMatrixFitStatic
    {
        #region Kernel calls (no native kernel here)
        /// <summary>
        /// In this stub every method of this class ignores its arguments and throws the
        /// DllNotFoundException built by Kernel.Missing, so no matrix is filled and no result code
        /// comes back; the real class runs these fits in the native kernel.
        /// </summary>
        public int InitBestAlign(Math.Algebra.IMMatrix3x4 oMatrix, MGPointT<double>[] iTargetPoints, MGPointT<double>[] iSourcePoints, int iMode, uint iConstraintBitMask = 63, MGPointT<double>? iFixedPoint = default, MGVectorT<double>? iConstraintAxis = default) => throw Kernel.Missing();
        public int InitBestTranslate(Math.Algebra.IMMatrix3x4 oMatrix, MGPointT<double>[] TargetPoints, MGPointT<double>[] SourcePoints) => throw Kernel.Missing();
        public int InitBestRotate(Math.Algebra.IMMatrix3x4 oMatrix, MGPointT<double>[] TargetPoints, MGPointT<double>[] SourcePoints, MGPointT<double> FixPoint) => throw Kernel.Missing();
        public int BestFitInitInternal(IList<Data.IMGComp> CompTable, IList<Math.Algebra.IMMatrix3x4> ResultMatrix, ref double oVoxelSize, int BestFitType, ProgressDelegate TheThermo) => throw Kernel.Missing();
        public int BestFitCompute(IList<Data.IMGComp> CompTable, IList<Math.Algebra.IMMatrix3x4> ResultMatrix, double ThresDist = 0.0, double DeltaProbeRadius = 0.0, int BestFitType = 0, int Speed = 1, ProgressDelegate TheThermo = default, uint OptBitMask = 1, double[] FittingError = default, uint ConstraintBitMask = 63, MGPointT<double>? FixedPoint = default, MGVectorT<double>? ConstraintAxis = default) => throw Kernel.Missing();
        public int BestFitEndInternal(IList<Data.IMGComp> CompTable) => throw Kernel.Missing();
        public short BestFitInertia(Math.Algebra.IMMatrix3x4 oMatrix, Data.IMGComp RefComp, Data.IMGComp CompToAlign, ProgressDelegate ThermoRoot = default) => throw Kernel.Missing();
        #endregion
    }
}
