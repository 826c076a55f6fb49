using System;
using System.Collections.Generic;
using System.Linq;

using valradex;
using valradex.Math;
using valradex.Point;
using valradex.Math.Algebra;
using valradex.Data.Surface;

namespace belleLix.Algo.Registration.BestFit
{
	/// <summary>
	/// Best-fit options. All six translation and rotation axes are free by default; turning one off
	/// constrains the alignment.
	/// </summary>
	public class Input
	{
		public double ThresholdDistance;     ///< Compensation threshold distante, a larger value means a bigger distance from which to consider samples from respective object outliers.
		public double CompensatedRadius;     ///< Compensation triangle radius, to be consider a triangle as an outlier it must not have any point from the object it is matched to in its sphere.
		public BestFitType Type;   ///< Best fit type working theorm.
		public BestFitSpeed Speed = BestFitSpeed.Medium;  ///< Best fit speed.
		/// <summary>
		/// Defaults to true, so meshes with opposite normals are still aligned.
		/// </summary>
		public bool IgnoreOrientationToAlign = true; ///< If false, orientation matters in computations (2 meshs that has opposite normal will not be aligned) default is true.
		/// <summary>
		/// Each Extract flag controls whether the matching array in Output is filled; the arrays
		/// for disabled flags are left unset.
		/// </summary>
		public bool ExtractSquareAverageDevations = true; ///< If true, each array ath [i] will be filled with matched shape i with the other shape.
		public bool ExtractAverageDeviations = true; ///< If true, each array with [i] will be filled with matched shape i with the other shape.
		public bool AllowTranslationAlongXAxis = true;///< If true, allow translation along X axis default is true.
		public bool AllowTranslationAlongYAxis = true;///< If true, allow translation along Y axis default is true.
		public bool AllowTranslationAlongZAxis = true;///< If true, allow translation along Z axis default is true.
		public bool AllowRotationAroundXAxis = true;///< If true, allow rotation along X axis default is true.
		public bool AllowRotationAroundYAxis = true;///< If true, allow rotation along Y axis default is true.
		public bool AllowRotationAroundZAxis = true;///< If true, allow rotation along Z axis default is true.
		public bool ExtractMaxErrors; ///< If true, each array at [i] will be filled with match between shape i compared to the other shape.
		/// <summary>
		/// FixedPoint and FixedAxis are optional and apply only when they have a value.
		/// </summary>
		public MGPointT<double>? FixedPoint;   ///< Point around which rotation is made.
		public MGVectorT<double>? FixedAxis;   ///< Axis around which rotation is made.
		public bool ExtractPointNumbersHavingWorstError; ///< If true, each array with [i] will be filled with point number that has the worst error of matched shape i with the other shape.
		/// <summary>
		/// Applied to the model before the fit starts.
		/// </summary>
		public IList<IMMatrix3x4> MatrixFromPrealignment;   ///< Prealign transform matrix. It is used to compute an initial transformation that is applied to model before applying best fit algorithm.
		public ProgressDelegate ProgressBar;    ///< Progress thermometer delegate pointer.
	}

	/// <summary>
	/// Each array is indexed by matched shape i, and only arrays whose Extract flag was set are
	/// filled.
	/// </summary>
	public class Output
	{
		public IList<IMMatrix3x4> BestFitMatrices;  ///< Matrices of best fit matches.
		public double[] SquareAverageDeviations; ///< Array of square average deviations.
		public double[] AverageDeviations;  ///< Array of average deviations.
		public double[] MaxErrors;  ///< Array of max errors.
		public double[] PointNumbersHavingWorstError;   ///< Array of point worst error.
	}
}
