using System;
using System.Linq;
using static GeoComClient.GeoComTypes;

namespace GeoComClient
{
	/*******************/
	/* Class CSV_API */
	/*******************/

	// CSV_WriteTraceIdent - Arguments
	internal class CSV_WriteTraceIdent_arg
	{
		public CSV_EEPROM eEeprom;
		public string szTraceIdent;
	};


	/*******************/
	/* Class CTL_API */
	/*******************/

	internal class CTL_GetUpCounter_res
	{
		/// <summary>
		/// Both counters are signed 16-bit values, so they top out at 32,767.
		/// </summary>
		public short nPowerOn;    // power on counter
		public short nSleepMode;  // sleep mode counter
	};


	/*******************/
	/* Class FTR_API */
	/****************/

	internal class FTR_Delete_arg
	{
		public FTR_DEVICETYPE eDeviceType;
		public FTR_FILETYPE eFileType;
		public FTR_MODDATE DelDate;
		public string szFileName;
	};

	internal class FTR_List_res
	{
		public Boolean rbLast;  // indicator for last element of list
		public FTR_DIRINFO rDirInfo;
	};

	// Input parameters for function "DownloadStart".
	internal class FTR_SetupDownload_arg
	{
		public FTR_DEVICETYPE eDeviceType;
		public FTR_FILETYPE eFileType;
		public string szFileNameSrc;
		/// <summary>
		/// A ushort caps the requested block size at 65,535.
		/// </summary>
		public ushort unBlockSize;
	};

	// Input parameters for function "DownloadStartLarge".
	internal class FTR_SetupDownloadLarge_arg
	{
		public FTR_DEVICETYPE eDeviceType;
		public FTR_FILETYPE eFileType;
		public string szFileNameSrc;
		/// <summary>
		/// This block size has the same ushort cap of 65,535 as the standard download.
		/// </summary>
		public ushort unBlockSize;
	};

	// Input parameters for function "ListStart".
	internal class FTR_SetupList_arg
	{
		public FTR_DEVICETYPE eDeviceType;
		public FTR_FILETYPE eFileType;
		public string szSearchPath;
	};

	// Input parameters for function "UploadXLarge".
	internal class FTR_UploadXL_arg
	{
		/// <summary>
		/// Each UploadXLarge call carries one block together with its block number.
		/// </summary>
		public uint ulBlockNumber;
		public FTR_BLOCK_LARGE Block;
	};


	/*******************/
	/* Class GPS_API */
	/*******************/

	// Structure representing the response structure of the GPS_GetGpsTime RPC
	internal class GPS_GetGpsTime_res
	{
		/// <summary>
		/// A ushort holds weeks 0 to 65,535, with no sign and no room for negative values.
		/// </summary>
		public ushort gpsWeek;          // GPS week
		/// <summary>
		/// Milliseconds within one week, so the value stays below 7 × 86,400 × 1,000 = 604,800,000,
		/// well inside the uint range of about 4.29 billion.
		/// </summary>
		public uint timeOfWeekMs;     // Time of week in millisec
	};

	// gps_start_lb2_recording:  Input parameter structure for function executing lb2 logging Value
	internal class GPS_StartLb2Recording_arg
	{
		public string strFileName;
		public Boolean append_to_existing_file;
		public Boolean low_level;
		public Boolean log_out_going;
		/// <summary>
		/// Both limits are ushort values, so they range from 0 to 65,535.
		/// </summary>
		public ushort uiFileLengthHours;
		public ushort uiMaxFileCount;
	};


	/*******************/
	/* Class IMG_API */
	/*******************/

	// Structure used to pass options to the TCC function in the IMG_SetTccConfig RPC call
	internal class IMG_SetTccConfig_arg
	{
		public IMG_MEM_TYPE eMemoryType;
		public IMG_TCC_CONFIG Parameters;
	};

	/*******************/
	/* Class MOT_API */
	/*******************/

	// MOT_ScanInit2, Arguments
	internal class MOT_ScanInit2_arg
	{
		public Double dCenter_Hz;
		public Double dCenter_V;
		public Double dWindowWidth;
		public Double dWindowHeight;
		/// <summary>
		/// Lines and points are unsigned, so negative counts cannot be expressed here.
		/// </summary>
		public uint ulNumberLines;
		public uint ulNumberPoints;
		public Double dLineTime;
		public ushort unScanMode;
		public uint ulWfdMode;
		public MOT_SC_ANGLE_MODE eAngMode;
	};

	// Values read out from GeoCom
	internal class MOT_ScanInit2_res
	{
		public Double dScanDuration;
		/// <summary>
		/// The line counts are returned separately for F1 and F2.
		/// </summary>
		public uint ulLinesF1;
		public uint ulLinesF2;
	};

	// MOT_ScanSpeed, Arguments
	internal class MOT_ScanSpeed_arg
	{
		public Double dWindowWidth;
		public Double dWindowHeight;
		public uint ulNumberLines;
		public uint ulNumberPoints;
		public Double dMaxLidarSpeed;
		public ushort unScanMode;
	};

	// MOT_ScanSpeed, Results
	internal class MOT_ScanSpeed_res
	{
		public Double rdLineTime;
		public Double rdTopSpeed;
		public Double rdScanDuration;
	};

	// MOT_ScanSpeed2, Arguments
	internal class MOT_ScanSpeed2_arg
	{
		public Double dWindowWidth;
		public Double dWindowHeight;
		public uint ulNumberLines;
		public uint ulNumberPoints;
		public Double dMaxLidarSpeed;
		public ushort unScanMode;
		public uint ulWfdMode;
	};

	// MOT_ScanSpeed2, Results
	internal class MOT_ScanSpeed2_res
	{
		public Double dLineTime;
		public Double dTopSpeed;
		public Double dScanDuration;
		public uint ulScanLinesF1;
		public uint ulScanLinesF2;
	};


	/*******************/
	/* Class SCN_API */
	/*******************/

	// Input parameter (declaration must be available for serialization)
	// SCN_AddScanPoint, Arguments
	internal class SCN_AddScanPoint_arg
	{
		public Double dPtAngleH;
		public Double dPtAngleV;
		public Double dPtDistance;
	};

	// SCN_CreateScan, Arguments
	internal class SCN_CreateScan_arg
	{
		public SCN_SCAN_DEF_TYPE eScanType;
		public SCN_MEMORY_TYPE eDeviceType;
	};

	// IN  set via methods Set[Angle|Distance]Resolution
	internal class SCN_SetAngleResolution_arg
	{
		/// <summary>
		/// Horizontal and vertical resolutions are passed as a separate pair.
		/// </summary>
		public Double dAngResH;
		public Double dAngResV;
	};

	// IN  set via method SCN_SetMinMaxDist
	internal class SCN_SetMinMaxDist_arg
	{
		/// <summary>
		/// The minimum and maximum distance are sent together in one call.
		/// </summary>
		public Double dMin;
		public Double dMax;
	};
}
