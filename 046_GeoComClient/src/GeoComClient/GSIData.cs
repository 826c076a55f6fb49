 /*
  * Declares plain data classes, one per call name, that the suffixes mark as arguments (_arg) or
  * results (_res). None has a constructor, property or method; each holds only public fields, so a
  * new instance holds zeros and enum zero values until a caller fills it. Several classes repeat
  * one layout, so values can move between them field by field.
  */
 using System;

namespace GeoComClient
{
    internal class SUP_GetConfig_res
    {
        public GeoComTypes.ON_OFF_TYPE eLowTempOnOff;
        public GeoComTypes.SUP_AUTO_POWER eAutoPower;
        public int Timeout;
    }

    /// <summary>
    /// Has the same three fields, types and order as SUP_GetConfig_res, so a read configuration can
    /// be copied field by field into this argument.
    /// </summary>
    internal class SUP_SetConfig_arg
    {
        public GeoComTypes.ON_OFF_TYPE eLowTempOnOff;
        public GeoComTypes.SUP_AUTO_POWER eAutoPower;
        public int Timeout;
    }

    internal class TMC_DoMeasure_arg
    {
        public GeoComTypes.TMC_MEASURE_PRG eCommand;
        public GeoComTypes.TMC_INCLINE_PRG eMode;
    }

    internal class TMC_GetCoordinate1_arg
    {
        public int WaitTime;
        public GeoComTypes.TMC_INCLINE_PRG eMode;
    }

    /// <summary>
    /// Holds the same int and TMC_INCLINE_PRG pair as TMC_GetSimpleMea_arg, but under numbered
    /// names.
    /// </summary>
    internal class TMC_GetFullMeas_arg
    {
        public int arg1;
        public GeoComTypes.TMC_INCLINE_PRG arg2;
    }

    /// <summary>
    /// Eight doubles numbered on from arg1 and arg2 of the argument class; nothing here gives any
    /// of them a meaning or unit.
    /// </summary>
    internal class TMC_GetFullMeas_res
    {
        public double arg3;
        public double arg4;
        public double arg5;
        public double arg6;
        public double arg7;
        public double arg8;
        public double arg9;
        public double arg10;
    }
    
    internal class TMC_GetSimpleCoord_arg
    {
        public int WaitTime;
        public GeoComTypes.TMC_INCLINE_PRG eMode;
    }

    internal class TMC_GetSimpleCoord_res
    {
        public double dCoordE;
        public double cCoordN;
        public double cCoordH;
    }

    internal class TMC_GetSimpleMea_arg
    {
        public int WaitTime;
        public GeoComTypes.TMC_INCLINE_PRG eMode;
    }
    
    internal class TMC_GetSimpleMea_res
    {
        public GeoComTypes.TMC_HZ_V_ANG OnlyAngle;
        public double dSlopeDistance;
    } 

    internal class TMC_GetSlopeDistCorr_res
    {
        public double dPpmCorr;
        public double dPrismCorr;
    }

    internal class TMC_GetTilt_res
    {
        public double dLengthIncl;
        public double dCrossIncl;
    } 

    internal class TMC_QuickDist_res
    {
        public GeoComTypes.TMC_HZ_V_ANG Angles;  
        public double dSlopeDistance;
    }

    /// <summary>
    /// The field types and order match TMC_GetGeoPpm_res: one UInt16 followed by four Double
    /// values.
    /// </summary>
    internal class TMC_SetGeoPpm_arg
    {
        public UInt16 unGeomUseAutomatic;
        public Double dScaleFactorCentralMeridian;
        public Double dOffsetCentralMeridian;
        public Double dHeightReductionPPM;
        public Double dIndividualPPM;
    }

    internal class TMC_SetHandDist_arg
    {
        public double dSlopeDistance;
        public double dHgtOffset;
        public GeoComTypes.TMC_INCLINE_PRG eMode;
    }

    internal class TST_CAM_GetTestCameraCrc_arg
    {
        public GeoComTypes.TST_CAM cameraId;
        public Int32 testPattern;
    }
}
