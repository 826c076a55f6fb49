using valradex;
using valradex.Data.Cloud;

namespace belleLix.Algo.Segmentation.CloudBinarySplit
{
	/// <summary>
	/// Splits a cloud by a property value. Points inside [LowerValue, UpperValue] go to GoodPoints
	/// and all others to BadPoints.
	/// </summary>
	public class Input
	{
		public IMPointCloud Cloud;  ///< [in] Cloud to separate.
		/// <summary>
		/// Use double.NegativeInfinity here, or double.PositiveInfinity for UpperValue, to make a
		/// one-sided split; for example, -inf and 5 keeps every value up to 5.
		/// </summary>
		public double LowerValue;  ///< [in] Lower bound. Can be set to -infinity when specifying Upper bound to split Cloud. Points will be up to the upper value.
		public double UpperValue;  ///< [in] Upper bound. Can be set to +infinity when specifying Lower bound to split Cloud. Points will be below the Lower bound.
		public ProgressDelegate ProgressBar;  ///< [in][opt] Thermometer delegate. Can be NULL.
	}

	public class Output
	{
		public IMPointCloud GoodPoints;  ///< [out] Cloud holding the output points whose property has value between Lower value and Upper value.
		public IMPointCloud BadPoints;   ///< [out] Cloud holding the output points whose property has value lower than the Lower parameter or upper than the Upper parameter.
	}
}
