// Stand-in for RshDllNet: one scanner stripe (scan line). Its points, packets and sensor pose are
// kept here.
using RshDllNet;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;

namespace valradex.Scanner
{
    public class MStripeData : Wrapper, IMStripeData
    {
        private MGPointT<double>[] _points = [];
        private readonly List<(uint Start, uint End)> _packets = new();
        private MGVectorT<double>? _sensorDirection;
        private MGPointT<double>? _sensorPosition;

        public MStripeData()
        {
        }

        public MStripeData(MGVectorT<double>? iSensorDirection, MGPointT<double>? iSensorPosition)
        {
            _sensorDirection = iSensorDirection;
            _sensorPosition = iSensorPosition;
        }

        /// <summary>
        /// Sizes the stripe; the points are split evenly over iNumberOfPackets packets.
        /// </summary>
        public void SetNumberOfPoints(uint iNumberOfPoints, uint iNumberOfPackets = 1)
        {
            _points = new MGPointT<double>[iNumberOfPoints];
            _packets.Clear();
            uint size = iNumberOfPackets == 0 ? 0 : (iNumberOfPoints + iNumberOfPackets - 1) / iNumberOfPackets;
            for (uint start = 0; size > 0 && start < iNumberOfPoints; start += size)
            {
                _packets.Add((start, System.Math.Min(start + size, iNumberOfPoints)));
            }
        }

        public uint GetNumberOfPoints() => (uint)_points.Length;

        public uint GetSize() => (uint)_points.Length;

        public MGPointT<double> GetPoint(uint iPointIndex) => _points[iPointIndex];

        public void SetPoint(uint iPointIndex, MGPointT<double> iPoint) => _points[iPointIndex] = iPoint;

        public uint GetNumberOfPackets() => (uint)_packets.Count;

        public IMSpan<MGPointT<double>> GetPacket(uint iPacketIndex) => new Span(_points, _packets[(int)iPacketIndex].Start, _packets[(int)iPacketIndex].End);

        public IMSpan<MGPointT<double>> GetPoints() => new Span(_points, 0, (uint)_points.Length);

        public void SetSensorDirection(MGVectorT<double>? iNormalizedVectorSensorDir) => _sensorDirection = iNormalizedVectorSensorDir;

        public MGVectorT<double>? GetSensorDirection() => _sensorDirection;

        public void SetSensorPosition(MGPointT<double>? iSensorPosition) => _sensorPosition = iSensorPosition;

        public MGPointT<double>? GetSensorPosition() => _sensorPosition;

        public void Transform(IMMatrix3x4 MatToMult)
        {
            for (int i = 0; i < _points.Length; i++)
            {
                _points[i] = MatToMult.Transform(_points[i]);
            }
        }

        /// <summary>
        /// A view of the points [start, end).
        /// </summary>
        private sealed class Span(MGPointT<double>[] points, uint start, uint end) : IMSpan<MGPointT<double>>
        {
            public MGPointT<double> this[MULongIndex index]
            {
                get => points[start + index];
                set => points[start + index] = value;
            }

            public MULongIndex Count => end - start;
        }

        #region Kernel calls (no native kernel here)
        public void ReSize(uint iNumberOfPointsToStore) => throw Kernel.Missing();
        public uint GetNumberOfEdgePoints() => throw Kernel.Missing();
        /// <summary>
        /// These members throw from Kernel.Missing, SetPacket among them, so packet bounds here
        /// come only from the even split made by SetNumberOfPoints.
        /// </summary>
        public IMSpan<MGPointT<double>> SetPacket(uint iPacketIndex, uint iPacketStart, uint iPacketEnd) => throw Kernel.Missing();
        public void Reduce(double iDistanceBetweenPoints) => throw Kernel.Missing();
        public IMSpan<float> GetInspectionArray() => throw Kernel.Missing();
        public IMSpan<MGPointT<double>> GetEdgePoints() => throw Kernel.Missing();
        public void Clip(Math.Algebra.IMMatrix3x4 iMat, MGVectorT<double> iPlaneVector, MGPointT<double> iPlaneOrigin) => throw Kernel.Missing();
        public int Reverse() => throw Kernel.Missing();
        public void SetSensorDataType(Scanner.MSensorDataTypeEnum iSensorDataType) => throw Kernel.Missing();
        public Scanner.MSensorDataTypeEnum GetSensorDataType() => throw Kernel.Missing();
        public bool GetIsLastBecauseValidate() => throw Kernel.Missing();
        public bool GetIsLastBecauseRelease() => throw Kernel.Missing();
        public void SetDataIndex(uint iDataIndex) => throw Kernel.Missing();
        public uint GetDataIndex() => throw Kernel.Missing();
        #endregion
    }
}
