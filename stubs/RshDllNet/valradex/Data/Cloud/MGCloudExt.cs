// Stand-in for RshDllNet: per-point extra values of the kernel's general cloud.
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Cloud
{
    public class MGCloudExt : IMGCloudExt
    {
        private readonly MGCloud _cloud;

        public MGCloudExt(IMGCloud iCloud) => _cloud = (MGCloud)iCloud;

        /// <summary>
        /// Stores each point's index as its extra value.
        /// </summary>
        public short AddCloudPointIndexExtraValue()
        {
            _cloud.PointIndices = Enumerable.Range(0, _cloud.Points.Count).Select(i => (ulong)i).ToList();
            return (short)ExtensionResultCode.EXT_OK;
        }

        public short GetCloudPointIndexExtraValue(List<ulong> oIndices)
        {
            if (_cloud.PointIndices == null)
            {
                return (short)ExtensionResultCode.EXT_BADARG;
            }
            oIndices.AddRange(_cloud.PointIndices);
            return (short)ExtensionResultCode.EXT_OK;
        }

        public MGPointT<double> GetPoint(uint iIndex) => _cloud.Points[(int)iIndex];

        public short AddScoreValue(IList<double> iScores)
        {
            if (iScores == null || iScores.Count != _cloud.Points.Count)
            {
                return (short)ExtensionResultCode.EXT_BADARG;
            }
            _cloud.Scores = iScores.ToList();
            return (short)ExtensionResultCode.EXT_OK;
        }

        /// <summary>
        /// Deviations exist only on a cloud that the kernel has inspected.
        /// </summary>
        public short GetDeviationValPointsAndNormalTri(double[] oDeviations, MGPointT<double>[] oPoints, MGVectorT<double>[] oNormals, ref double oMin, ref double oMax) => throw RshDllNet.Kernel.Missing();
    }
}
