/*
 * Declares plain argument (_arg) and result (_res) holder classes for instrument requests, grouped
 * by the COM, CAM and CSV prefixes. They have public fields and a constructor, and no other
 * methods. Enum and helper types come from the statically imported GeoComTypes, so they appear
 * here unqualified. Argument classes preset every field, so a caller needs to change only the
 * values that differ. Result classes start with zeroed fields until someone assigns values read
 * back.
 */
using static GeoComClient.GeoComTypes;

namespace GeoComClient
{
    ////////////////////////////////////////////////////////////////////////////////////
    // COM

    internal class COM_ForceTypeGeneration_arg
    {
        public COM_PORT ports;
        public COM_FORMAT format;
        public COM_BAUD_RATE baudRate;
        public COM_TPS_STATUS tpsStatus;

        public COM_ForceTypeGeneration_arg()
        {
            // `default` yields the enum's zero value. That is whichever member is defined as 0, or
            // an unnamed 0 if none is.
            ports = default;
            format = COM_FORMAT.COM_ASCII;
            baudRate = COM_BAUD_RATE.COM_BAUD_115200;
            tpsStatus = COM_TPS_STATUS.COM_TPS_UNKNOWN;
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////
    // COM

    internal class COM_GetSWVersion_res
    {
        /// <summary>
        /// The constructor is empty, so C# leaves these three shorts at 0 until they are assigned.
        /// </summary>
        public short nRelease;
        public short nVersion;
        public short nSubVersion;

        public COM_GetSWVersion_res()
        {
        }
    }


    ////////////////////////////////////////////////////////////////////////////////////
    // CAM

    internal class CAM_SetCameraProperties_arg
    {
        public CAM_ID_TYPE CamID;
        public CAM_RESOLUTION_TYPE CamResolution;
        public CAM_COMPRESSION_TYPE CamCompression;
        public CAM_JPEG_COMPR_QUALITY_TYPE JpegComprQuality;

        public CAM_SetCameraProperties_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            // The resolution starts at the enum's zero value, unlike the other three fields, which
            // name an explicit member.
            CamResolution = default;
            CamCompression = CAM_COMPRESSION_TYPE.CAM_COMP_JPEG;
            JpegComprQuality = CAM_JPEG_COMPR_QUALITY_TYPE.CAM_JPGQ_BEST;
        }
    }


    internal class CAM_WaitForCameraReady_arg
    {
        public CAM_ID_TYPE CamID;
        /// <summary>
        /// The timeout is unsigned, so it cannot go negative. It starts at 60 in whatever unit the
        /// receiving call uses.
        /// </summary>
        public uint ulTimeout;

        public CAM_WaitForCameraReady_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            ulTimeout = 60;
        }
    }


    internal class CAM_StartRemoteVideo_arg
    {
        public CAM_ID_TYPE eCamId;
        public short nFrameRate;
        public short nBitRate;

        public CAM_StartRemoteVideo_arg()
        {
            eCamId = CAM_ID_TYPE.CAM_ID_OVC;
            // The frame rate starts at 0 while the bit rate starts at 128, so only the bit rate is
            // preset to a non-zero value.
            nFrameRate = 0;
            nBitRate = 128;
        }
    }

    internal class CAM_SetZoomFactor_arg
    {
        public CAM_ID_TYPE CamID;
        public CAM_ZOOM_FACTOR_TYPE ZoomFactor;

        public CAM_SetZoomFactor_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            ZoomFactor = CAM_ZOOM_FACTOR_TYPE.CAM_ZOOM_1X;
        }
    }

    internal class CAM_SetWhiteBalanceMode_arg
    {
        public CAM_ID_TYPE CamID;
        public CAM_WHITE_BALANCE_TYPE eWhiteBalanceMode;

        public CAM_SetWhiteBalanceMode_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            eWhiteBalanceMode = CAM_WHITE_BALANCE_TYPE.CAM_WB_AUTO;
        }
    }

    internal class CSV_SetPowerState_arg
    {
        public CSV_DEVICE eDevice;
        public ON_OFF_TYPE ePowerState;

        public CSV_SetPowerState_arg()
        {
            // The device starts at the CSV_DEVICE zero value, and the power state starts at ON.
            eDevice = default;
            ePowerState = ON_OFF_TYPE.ON;
        }

    }


    internal class CAM_SetCameraPowerSwitch_arg
    {
        public CAM_ID_TYPE CamID;
        public ON_OFF_TYPE eSwitch;

        public CAM_SetCameraPowerSwitch_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            eSwitch = ON_OFF_TYPE.ON;
        }
    }

    internal class CAM_SetActualImageName_arg
    {
        public CAM_ID_TYPE CamID;
        /// <summary>
        /// The name and number are separate fields. The defaults give "Image" with number 0.
        /// </summary>
        public string szName;
        public int lNumber;

        public CAM_SetActualImageName_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            szName = "Image";
            lNumber = 0;
        }
    }


    internal class CSV_GetDateTimeCentiSec_res
    {
        /// <summary>
        /// All seven date and time parts are shorts left at 0 by the empty constructor, so an
        /// unfilled result reads as year 0, month 0, day 0.
        /// </summary>
        public short nYear;
        public short nMonth;
        public short nDay;
        public short nHour;
        public short nMinute;
        public short nSecond;
        public short nCentiSec;

        public CSV_GetDateTimeCentiSec_res()
        {

        }
    }


    ////////////////////////////////////////////////////////////////////////////////////
    // CSV

    internal class CSV_Authenticate_arg
    {
        public string szAuthenticationKey;
        /// <summary>
        /// The session id starts at 0, alongside the preset key string above.
        /// </summary>
        public int lSessionId;

        public CSV_Authenticate_arg()
        {
            szAuthenticationKey = "<AUTHENTICATION_KEY>";
            lSessionId = 0;
        }
    }


    internal class CSV_ForwardPort_arg
    {
        public CSV_PORT eSrcPort;
        public CSV_PORT eDstPort;

        public CSV_ForwardPort_arg()
        {
            // Both ports start at the same CSV_PORT zero value. Source and destination are
            // therefore equal until a caller sets at least one of them.
            eSrcPort = default;
            eDstPort = default;
        }
    }


    internal class CAM_GetCameraFoV_arg
    {
        public CAM_ID_TYPE CamID;
        public CAM_ZOOM_FACTOR_TYPE eZoomFactor;

        public CAM_GetCameraFoV_arg()
        {
            CamID = CAM_ID_TYPE.CAM_ID_OVC;
            eZoomFactor = CAM_ZOOM_FACTOR_TYPE.CAM_ZOOM_1X;
        }
    }


    internal class CAM_GetCameraFoV_res
    {
        public double rFoVHz;
        public double rFoVV;

        public CAM_GetCameraFoV_res()
        {
            // These explicit 0.0 assignments match what C# would give the doubles anyway.
            rFoVHz = 0.0;
            rFoVV = 0.0;
        }
    }

    internal class CSV_GetSWVersion2_res
    {
        /// <summary>
        /// This has the same three version shorts as COM_GetSWVersion_res. Here they are zeroed
        /// explicitly, so both classes start with identical values.
        /// </summary>
        public short nRelease;
        public short nVersion;
        public short nSubVersion;

        public CSV_GetSWVersion2_res()
        {
            nRelease = 0;
            nVersion = 0;
            nSubVersion = 0;
        }
    }

    internal class CSV_RemoveInterface_arg
    {
        public CSV_PORT ePort;
        public int lInterface;

        public CSV_RemoveInterface_arg()
        {
            ePort = default;
            // The port starts at the enum zero value, and the interface number is preset to 7.
            lInterface = 7;
        }
    }

    internal class CAM_OVC_GetActCameraCentre_res
    {
        public double rdXCentre;
        public double rdYCentre;

        public CAM_OVC_GetActCameraCentre_res()
        {
            rdXCentre = 0.0;
            rdYCentre = 0.0;
        }
    }

    internal class CSV_CheckPower_res
    {
        /// <summary>
        /// As a ushort, the capacity holds 0 to 65535 and cannot be negative.
        /// </summary>
        public ushort unCapacity;
        public CSV_POWER_PATH eActivePower;
        public CSV_POWER_PATH ePowerSuggest;

        public CSV_CheckPower_res()
        {
            unCapacity = 0;
            // The active and suggested power paths both start as CSV_CURRENT_POWER. An unfilled
            // result therefore shows no difference between them.
            eActivePower = CSV_POWER_PATH.CSV_CURRENT_POWER;
            ePowerSuggest = CSV_POWER_PATH.CSV_CURRENT_POWER;
        }
    }
    internal class CAM_OVC_SetActDistance_arg
    {
        public double dDist;
        public bool bFace1;

        public CAM_OVC_SetActDistance_arg()
        {
            // The distance starts at 0.0 and the face flag at true. A caller changes the flag only
            // for the other face.
            dDist = 0.0;
            bFace1 = true;
        }
    }
}
