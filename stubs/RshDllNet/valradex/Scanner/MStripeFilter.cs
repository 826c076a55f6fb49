// Stand-in for RshDllNet: the kernel's stripe filter. Its settings are kept; filtering needs the
// native kernel.
using RshDllNet;

namespace valradex.Scanner
{
    public class MStripeFilter : Wrapper, IMStripeFilter
    {
        private double[] _settings;
        private bool? _forceHoleSize;

        public void Init(double iHoleSize, uint iMinNumberOfConsecutivePoints, double iAngleSlopeChange, double iAngleScanDir, double iHalfLifeLength, double iDeviation, double iMaxDist, uint iOptionMask, double iMinLen = 0.0, double iSmallRadius = 0.0, bool? applyMaxPointSpacingOnStripeBounds = null)
        {
            _settings = [iHoleSize, iMinNumberOfConsecutivePoints, iAngleSlopeChange, iAngleScanDir, iHalfLifeLength, iDeviation, iMaxDist, iOptionMask, iMinLen, iSmallRadius];
            _forceHoleSize = applyMaxPointSpacingOnStripeBounds;
        }

        /// <summary>
        /// FilterStripe throws from Kernel.Missing instead of filtering, so the settings that Init
        /// records are never applied in this stub.
        /// </summary>
        public short FilterStripe(IMStripeData InputStripe, IMStripeData OutputStripe) => throw Kernel.Missing();

        #region Kernel calls (no native kernel here)
        public bool ShootingLaserPointOptionGet() => throw Kernel.Missing();
        public void ShootingLaserPointOptionSet(bool ShootingLaserPointOption) => throw Kernel.Missing();
        #endregion
    }
}
