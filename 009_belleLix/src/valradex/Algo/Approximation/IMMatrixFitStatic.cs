using System.Collections.Generic;
using valradex.Data;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;
using NativeAlgoApproxInt32 = System.Int32;
using NativeAlgoApproxUInt32 = System.UInt32;
using NativeAlgoApproxDouble = System.Double;
using NativeAlgoApproxIMGCompPtr = System.IntPtr;
using NativeAlgoApproxMGPoint = valradex.Point.MGPointT<System.Double>;

namespace valradex.Algo.Approximation
{
    /// <summary>
    /// Best-fit alignment. A BestFit session is opened with BestFitInitInternal, run with
    /// BestFitCompute and closed with BestFitEndInternal, all on the same component table.
    /// </summary>
    public interface IMMatrixFitStatic
    {
        /// <summary>
        /// The result is written into oMatrix. The constraint mask 0x3f sets the six low bits; the
        /// fixed point and constraint axis are optional.
        /// </summary>
        NativeAlgoApproxInt32 InitBestAlign(IMMatrix3x4 oMatrix, MGPointT<double>[] iTargetPoints, MGPointT<double>[] iSourcePoints, NativeAlgoApproxInt32 iMode,
            NativeAlgoApproxUInt32 iConstraintBitMask = 0x3f, MGPointT<double>? iFixedPoint = null, MGVectorT<double>? iConstraintAxis = null);

        /// <summary>
        /// Fits only a translation between matched target and source points.
        /// </summary>
        NativeAlgoApproxInt32 InitBestTranslate(IMMatrix3x4 oMatrix, MGPointT<double>[] TargetPoints, MGPointT<double>[] SourcePoints);

        /// <summary>
        /// Fits only a rotation about FixPoint.
        /// </summary>
        NativeAlgoApproxInt32 InitBestRotate(IMMatrix3x4 oMatrix, MGPointT<double> [] TargetPoints, MGPointT<double> [] SourcePoints, MGPointT<double> FixPoint);

        /// <summary>
        /// oVoxelSize is an output passed by reference. TheThermo receives progress values.
        /// </summary>
        NativeAlgoApproxInt32 BestFitInitInternal(IList<IMGComp> CompTable, IList<IMMatrix3x4> ResultMatrix, ref NativeAlgoApproxDouble oVoxelSize, NativeAlgoApproxInt32 BestFitType, ProgressDelegate TheThermo);

        /// <summary>
        /// ResultMatrix receives the matrices. FittingError is optional, and the default masks
        /// match those of InitBestAlign.
        /// </summary>
        NativeAlgoApproxInt32 BestFitCompute(IList<IMGComp> CompTable, IList<IMMatrix3x4> ResultMatrix, NativeAlgoApproxDouble ThresDist = 0, NativeAlgoApproxDouble DeltaProbeRadius = 0.0,
            NativeAlgoApproxInt32 BestFitType = 0, NativeAlgoApproxInt32 Speed = 1, ProgressDelegate TheThermo = null, NativeAlgoApproxUInt32 OptBitMask = 1,
            NativeAlgoApproxDouble[] FittingError = null, NativeAlgoApproxUInt32 ConstraintBitMask = 0x3f, MGPointT<double>? FixedPoint = null, MGVectorT<double>? ConstraintAxis = null);


        /// <summary>
        /// Closes the session on the same CompTable that was passed to BestFitInitInternal.
        /// </summary>
        NativeAlgoApproxInt32 BestFitEndInternal(IList<IMGComp> CompTable);

        /// \brief
        /// RC = BestFitInertia(oMatrix, RefComp, CompToAlign, ThermoRoot = null)
        /// DONNEES D'ENTREE:
        /// CompRef    composante devant rester fixe
        /// CompToAlign    composante à aligner
        /// ThermoRoot     Indicateur de progression
        /// DONNEES DE SORTIE
        /// CompToAlign   doit être reassemblée avec la nouvelle matrice de déplacement.
        /// Return: Code d'erreur
        /// <param name="oMatrix"></param>
        /// <param name="RefComp"></param>
        /// <param name="CompToAlign"></param>
        /// <param name="ThermoRoot">ProgressDelegate pour suivre l'avancement de l'opération</param>
        /// <returns></returns>
        short BestFitInertia(IMMatrix3x4 oMatrix, IMGComp RefComp, IMGComp CompToAlign, ProgressDelegate ThermoRoot = null);
    }
}
