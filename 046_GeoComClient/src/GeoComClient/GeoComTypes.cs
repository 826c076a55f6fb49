namespace GeoComClient
{
/// <summary>
/// Shared constants, return codes, data classes and enums exchanged with the instrument. Nested
/// classes and enums are reached as GeoComTypes.X from outside this class.
/// </summary>
public class GeoComTypes{
/// <summary> String buffer size for masked string (e.g. 0x2409). </summary>
public const int COM_STRING_BUFFER_SIZE=1024;
/// <summary> Return Code: No error. </summary>
public const short GRC_TPS=0;
/// <summary> Return Code: No error. </summary>
public const short GRC_SUP=0;
/// <summary>
/// Module base codes. Each module owns one 0x100-wide block, so a module's own codes are written as
/// base plus offset, e.g. GRC_AUT+6 = 0x2200+6 = 8710.
/// </summary>
public const short GRC_ANG=(0x0100);
public const short GRC_ATA=(0x0200);
public const short GRC_EDM=(0x0300);
public const short GRC_GMF=(0x0400);
public const short GRC_TMC=(0x0500);
public const short GRC_MEM=(0x0600);
public const short GRC_MOT=(0x0700);
public const short GRC_LDR=(0x0800);
public const short GRC_BMM=(0x0900);
public const short GRC_TXT=(0x0A00);
public const short GRC_MMI=(0x0B00);
/// <summary>
/// GRC_COM is 0x0C00, which is 3072. The GRC_COM_* codes below are written as literals from 3072
/// upward and must stay aligned with this base.
/// </summary>
public const short GRC_COM=(0x0C00);
/// <summary> Return Code: Return codes of database manager. </summary>
public const short GRC_DBM=(0x0D00);
public const short GRC_DEL=(0x0E00);
public const short GRC_FIL=(0x0F00);
/// <summary> Return Code: Return coder of the communication driver. </summary>
public const short GRC_CSV=(0x1000);
public const short GRC_CTL=(0x1100);
public const short GRC_STP=(0x1200);
public const short GRC_DPL=(0x1300);
public const short GRC_WIR=(0x1400);
/// <summary>
/// The module bases are not contiguous. Values between 0x1400 and 0x2000, and between 0x2900 and
/// 0x2C00, have no base defined here.
/// </summary>
public const short GRC_USR=(0x2000);
public const short GRC_ALT=(0x2100);
public const short GRC_AUT=(0x2200);
public const short GRC_AUS=(0x2300);
public const short GRC_BAP=(0x2400);
public const short GRC_SAP=(0x2500);
public const short GRC_COD=(0x2600);
public const short GRC_BAS=(0x2700);
public const short GRC_IOS=(0x2800);
public const short GRC_CNF=(0x2900);
public const short GRC_CSX=(0x2C00);
public const short GRC_RCS=(0x2D00);
public const short GRC_XIT=(0x2E00);
public const short GRC_DNA=(0x2F00);
public const short GRC_ICD=(0x3000);
public const short GRC_KDM=(0x3100);
public const short GRC_LOD=(0x3200);
public const short GRC_FTR=(0x3300);
public const short GRC_TRK=(0x3400);
public const short GRC_IMG=(0x3500);
public const short GRC_CAM=(0x3600);
public const short GRC_SCN=(0x3700);
public const short GRC_VNF=(0x3F00);
public const short GRC_GPS=(0x4000);
public const short GRC_TST=(0x4100);
public const short GRC_PTF=(0x4F00);
public const short GRC_APP=(0x5000);
/// <summary>
/// 0x7000 = 28672 is the largest base and still fits in a signed short. A base of 0x8000 or above
/// would not compile as short.
/// </summary>
public const short GRC_RES=(0x7000);
/// <summary> Return Code: Ok, no error. </summary>
public const short GRC_OK=0;
/// <summary> Return Code: Unspecified error. </summary>
public const short GRC_UNDEFINED=1;
/// <summary> Return Code: Error in input parameter list. </summary>
public const short GRC_IVPARAM=2;
/// <summary> Return Code: Response data are not valid. </summary>
public const short GRC_IVRESULT=3;
/// <summary> Return Code: Fatal error occurred, system halted. </summary>
public const short GRC_FATAL=4;
/// <summary> Return Code: Not implemented in the current Software version. </summary>
public const short GRC_NOT_IMPL=5;
/// <summary> Return Code: Measuring aborted due time out. </summary>
public const short GRC_TIME_OUT=6;
/// <summary> Return Code: Settings incomplete. Set the mandatory keys. </summary>
public const short GRC_SET_INCOMPL=7;
/// <summary> Return Code: Break detected. </summary>
public const short GRC_ABORT=8;
/// <summary> Return Code: Internal memory allocation failed. </summary>
public const short GRC_NOMEMORY=9;
/// <summary> Return Code: Instrument was not initialized. </summary>
public const short GRC_NOTINIT=10;
/// <summary> Return Code: The instrument is currently down due main battery failure. </summary>
public const short GRC_SHUT_DOWN=12;
/// <summary> Return Code: System busy/already in use of another process. </summary>
public const short GRC_SYSBUSY=13;
/// <summary> Return Code: Hardware error. </summary>
public const short GRC_HWFAILURE=14;
/// <summary> Return Code: The requested begin application (ATM, COM) has been aborted. </summary>
public const short GRC_ABORT_APPL=15;
/// <summary> Return Code: A measurement function has detected too low laser power. </summary>
public const short GRC_LOW_POWER=16;
/// <summary> Return Code: Driver version not matching current firmware revision. </summary>
public const short GRC_IVVERSION=17;
/// <summary> Return Code: Battery empty. </summary>
public const short GRC_BATT_EMPTY=18;
/// <summary> Return Code: No event came. </summary>
public const short GRC_NO_EVENT=20;
/// <summary> Return Code: Instrument is out of temperature range. User-Display, keypad and level are disabled. </summary>
public const short GRC_OUT_OF_TEMP=21;
/// <summary> Return Code: Instrument tilts out of range. User-Display, keypad and level are disabled. </summary>
public const short GRC_INSTRUMENT_TILT=22;
/// <summary> Return Code: Communication setup of TPS1200 and TCA disturbed. </summary>
public const short GRC_COM_SETTING=23;
/// <summary> Return Code: Not used ??? </summary>
public const short GRC_NO_ACTION=24;
/// <summary> Return Code: Measuring syst. is in sleep mode but still useable for communication. </summary>
public const short GRC_SLEEP_MODE=25;
/// <summary> Return Code: Unspecified error. </summary>
public const short GRC_NOTOK=26;
/// <summary> Return Code: Not available. </summary>
public const short GRC_NA=27;
/// <summary> Return Code: Overflow error. </summary>
public const short GRC_OVERFLOW=28;
/// <summary> Return Code: System and motorization driver out of sync. Recycle STATE through OFF. </summary>
public const short GRC_STOPPED=29;
/// <summary>
/// Highest value in the generic range above. Codes with no module base stay at or below this value.
/// </summary>
public const short GRC_LAST_ERR=33;
/// <summary> Return Code: Communikation error: ERO telegram. </summary>
public const short GRC_COM_ERO=3072;
/// <summary> Return Code: Communikation error: can not encode arguments. </summary>
public const short GRC_COM_CANT_ENCODE=3073;
/// <summary> Return Code: Communikation error: can not decode results. </summary>
public const short GRC_COM_CANT_DECODE=3074;
/// <summary> Return Code: Communikation error: the server can not send the reply. </summary>
public const short GRC_COM_CANT_SEND=3075;
/// <summary> Return Code: Communikation error: the client can not receive the reply. </summary>
public const short GRC_COM_CANT_RECV=3076;
/// <summary> Return Code: Communikation error: server did not reply within a certain timeout. </summary>
public const short GRC_COM_TIMEDOUT=3077;
/// <summary> Return Code: Communikation error: cannot authenticate with servers. </summary>
public const short GRC_COM_WRONG_FORMAT=3078;
/// <summary> Return Code: Communikation error: version mismatch. </summary>
public const short GRC_COM_VER_MISMATCH=3079;
/// <summary> Return Code: Communikation error: the server can not decode the request. </summary>
public const short GRC_COM_CANT_DECODE_REQ=3080;
/// <summary> Return Code: Communikation error: called procedure is not existing. </summary>
public const short GRC_COM_PROC_UNAVAIL=3081;
/// <summary> Return Code: Communikation error: the server can not encode the reply. </summary>
public const short GRC_COM_CANT_ENCODE_REP=3082;
/// <summary> Return Code: Communikation error: system error. </summary>
public const short GRC_COM_SYSTEM_ERR=3083;
/// <summary> Return Code: Communikation error: unknown RPC error. </summary>
public const short GRC_COM_FAILED=3085;
/// <summary> Return Code: Communikation error: server does not support binary protocol. </summary>
public const short GRC_COM_NO_BINARY=3086;
/// <summary> Return Code: Communikation error: call has been interrupted. </summary>
public const short GRC_COM_INTR=3087;
/// <summary> Return Code: Communikation error: protocol needs 8bit encoded characters. </summary>
public const short GRC_COM_REQUIRES_8DBITS=3090;
/// <summary> Return Code: Communikation error: transaction ID is not equal in all action phases. </summary>
public const short GRC_COM_TR_ID_MISMATCH=3093;
/// <summary> Return Code: Communikation error: client is trying a call to the server, but haven't identified itself as GeoCOM client (missing MS_LOGIN call). </summary>
public const short GRC_COM_NOT_GEOCOM=3094;
/// <summary> Return Code: Communikation error: server received a request from unregistered port number. </summary>
public const short GRC_COM_UNKNOWN_PORT=3095;
/// <summary> Return Code: Communikation error: ERO END telegram. </summary>
public const short GRC_COM_ERO_END=3099;
/// <summary> Return Code: Communikation error: internal buffer overrun. </summary>
public const short GRC_COM_OVERRUN=3100;
/// <summary> Return Code: Communikation error: the checksum of received data is wrong (tcp layer). </summary>
public const short GRC_COM_SRVR_RX_CHECKSUM_ERROR=3101;
/// <summary> Return Code: Communikation error: the checksum of received data is wrong (tcp layer). </summary>
public const short GRC_COM_CLNT_RX_CHECKSUM_ERROR=3102;
/// <summary> Return Code: Communikation error: port is not available, cannot be opened. </summary>
public const short GRC_COM_PORT_NOT_AVAILABLE=3103;
/// <summary> Return Code: Communikation error: port has not been opened. </summary>
public const short GRC_COM_PORT_NOT_OPEN=3104;
/// <summary> Return Code: Communikation error: no partner on TCP level found (CSWin does not run/does not listen on corresponding PORT). </summary>
public const short GRC_COM_NO_PARTNER=3105;
/// <summary> Return Code: Communikation error: ERO telegram transfer has not been started. </summary>
public const short GRC_COM_ERO_NOT_STARTED=3106;
/// <summary> Return Code: Communikation error: the server wants to talk with you. </summary>
public const short GRC_COM_CONS_REQ=3107;
/// <summary> Return Code: Communikation error: the server is in Sleep Mode. Send something over the interface to wake up the server. </summary>
public const short GRC_COM_SRVR_IS_SLEEPING=3108;
/// <summary> Return Code: Communikation error: the server is OFF. Send something over the interface to startup the server. </summary>
public const short GRC_COM_SRVR_IS_OFF=3109;
/// <summary> Return Code: Communikation error: the server has been started with CHECKSUM = OFF, switch the client to no checksum as well (see COM_SetClientChecksum). </summary>
public const short GRC_COM_NO_CHECKSUM=3110;
/// <summary> Return Code: Error from CCP module. </summary>
public const short GRC_CSV_CCP_EXPIRED=4096;
/// <summary> Search area radius: 42'</summary>
public const double AUT_SEARCH_DEF=0.04;
/// <summary> The direction of search is clockwise. </summary>
public const int AUT_CLOCKWISE=1;
/// <summary> The direction of search is calculated to be fastest to reach the target. </summary>
public const int AUT_CALCDIRECTION=0;
/// <summary> The direction of search is anticlockwise. </summary>
public const int AUT_ANTICLOCKWISE=-1;
/// <summary> Return code: Timeout. </summary>
public const short GRC_AUT_TIMEOUT=(GRC_AUT+0);
/// <summary> Return code: Unable to reach a defined detent position. </summary>
public const short GRC_AUT_DETENT_ERROR=(GRC_AUT+1);
/// <summary> Return code: Angle measurement error. </summary>
public const short GRC_AUT_ANGLE_ERROR=(GRC_AUT+2);
/// <summary> Return code: Motorisation error. </summary>
public const short GRC_AUT_MOTOR_ERROR=(GRC_AUT+3);
/// <summary> Return code: Position not exactly reached. </summary>
public const short GRC_AUT_INCACC=(GRC_AUT+4);
/// <summary> Return code: Deviation measurement error. </summary>
public const short GRC_AUT_DEV_ERROR=(GRC_AUT+5);
/// <summary> Return code: No target detected. </summary>
public const short GRC_AUT_NO_TARGET=(GRC_AUT+6);
/// <summary> Return code: Multiple target detected. </summary>
public const short GRC_AUT_MULTIPLE_TARGETS=(GRC_AUT+7);
/// <summary> Return code: Bad environment conditions. </summary>
public const short GRC_AUT_BAD_ENVIRONMENT=(GRC_AUT+8);
/// <summary> Return code: Error in target acquisition. </summary>
public const short GRC_AUT_DETECTOR_ERROR=(GRC_AUT+9);
/// <summary> Return code: Target acquisition feature not enabled. </summary>
public const short GRC_AUT_NOT_ENABLED=(GRC_AUT+10);
/// <summary> Return code: Calibration accuracy to high. </summary>
public const short GRC_AUT_CALACC=(GRC_AUT+11);
/// <summary> Return code: Position accuracy to high. </summary>
public const short GRC_AUT_ACCURACY=(GRC_AUT+12);
/// <summary> Return code: Distance measurement interferes with ATR measurement. </summary>
public const short GRC_AUT_DIST_STARTED=(GRC_AUT+13);
/// <summary> Return code: Voltage for power search too high. </summary>
public const short GRC_AUT_SUPPLY_TOO_HIGH=(GRC_AUT+14);
/// <summary> Return code: Voltage for power search too low. </summary>
public const short GRC_AUT_SUPPLY_TOO_LOW=(GRC_AUT+15);
/// <summary> Return code: No working area. </summary>
public const short GRC_AUT_NO_WORKING_AREA=(GRC_AUT+16);
/// <summary> Return code: Array full. </summary>
public const short GRC_AUT_ARRAY_FULL=(GRC_AUT+17);
/// <summary> Return code: No Data requested in measurement process. </summary>
public const short GRC_AUT_NO_DATA=(GRC_AUT+18);
/// <summary> Return code: Remove side cover. </summary>
public const short GRC_AUT_SIDECOVER_ERR=(GRC_AUT+19);
/// <summary> Return code: Out of sync. </summary>
public const short GRC_AUT_OUT_OF_SYNC=(GRC_AUT+20);
/// <summary> Return code: Target still locked. </summary>
public const short GRC_AUT_NO_LOCK=(GRC_AUT+21);
/// <summary> Return code: Should send result results distance ones. </summary>
public const short GRC_BAP_CHANGE_ALL_TO_DIST=(GRC_BAP+1);
/// <summary> Max. # possible target types. </summary>
public const short BAP_NO_TARGET_TYPES=2;
/// <summary> Maximal number of prism types in the database. </summary>
public const short BAP_NO_PRISMTYPES=8;
/// <summary> Max. length for a prism name. </summary>
public const short BAP_PRISMNAME_LEN=16;
/// <summary> Return code: Camera not ready. </summary>
public const short GRC_CAM_NOT_READY=GRC_CAM;
/// <summary> Return code: Camera was not initialised. </summary>
public const short GRC_CAM_NOT_INIT=(GRC_CAM+1);
/// <summary> Return code: Requested image not available. </summary>
public const short GRC_CAM_IMG_NOT_AVAILABLE=(GRC_CAM+2);
/// <summary> Return code: Saving of Image failed. </summary>
public const short GRC_CAM_IMAGE_SAVING_ERROR=(GRC_CAM+4);
/// <summary> Return code: Bitdepth not equal 8. </summary>
public const short GRC_CAM_BIT_DEPTH_ERROR=(GRC_CAM+10);
/// <summary> Return code: Not enough memory to convert image. </summary>
public const short GRC_CAM_OUT_OF_MEMORY=(GRC_CAM+11);
/// <summary> Return code: Spot is not available in the list. </summary>
public const short GRC_CAM_SPOT_NOT_AVAIL=(GRC_CAM+12);
/// <summary> Return code: The list of spots is not available. </summary>
public const short GRC_CAM_NO_SPOTS_INLIST=(GRC_CAM+13);
/// <summary> Return code: No target found. </summary>
public const short GRC_CAM_NO_TARGET=(GRC_CAM+14);
/// <summary> Return code: Target was not found. </summary>
public const short GRC_CAM_TARGET_NOT_FOUND=(GRC_CAM+15);
/// <summary>
/// Offsets in the camera block skip values: 0..4, 10..15, 20..21, 30 and 40. Gaps are not reserved
/// codes.
/// </summary>
public const short GRC_CAM_NO_CALIB_INPUT_DATA=(GRC_CAM+20);
/// <summary> Return code: Cross-Hair Meas. Ax / Ix not accurate. </summary>
public const short GRC_CAM_MEAS_NOT_ACCURATE=(GRC_CAM+21);
/// <summary> Return code: Lens cap is set. </summary>
public const short GRC_CAM_DIRTY=(GRC_CAM+30);
/// <summary> Return code: AF focussing failed. </summary>
public const short GRC_AF_FAILED=(GRC_CAM+40);
/// <summary> Get all single state informations. </summary>
public const ushort EDM_CURRENT_STATE=0;
/// <summary> Get the last error stored in the driver. </summary>
public const ushort EDM_LAST_STATE=1;
/// <summary> Return code: Undefined error. </summary>
public const short GRC_EDM_SYSTEM_ERR=(GRC_EDM+1);
/// <summary> Return code: Invalid short command. </summary>
public const short GRC_EDM_INVALID_COMMAND=(GRC_EDM+2);
/// <summary> Return code: Boomerror. </summary>
public const short GRC_EDM_BOOM_ERR=(GRC_EDM+3);
/// <summary> Return code: Received signal to low. </summary>
public const short GRC_EDM_SIGN_LOW_ERR=(GRC_EDM+4);
/// <summary> Return code: Invalid distance. </summary>
public const short GRC_EDM_DIL_ERR=(GRC_EDM+5);
/// <summary> Return code: Received signal to high. </summary>
public const short GRC_EDM_SIGN_HIGH_ERR=(GRC_EDM+6);
/// <summary> Return code: Timeout. </summary>
public const short GRC_EDM_TIMEOUT=(GRC_EDM+7);
/// <summary> Return code: Frequency fluctuation. </summary>
public const short GRC_EDM_FLUKT_ERR=(GRC_EDM+8);
/// <summary> Return code: EDM motor error. </summary>
public const short GRC_EDM_FMOT_ERR=(GRC_EDM+9);
/// <summary> Return code: EDM not installed. </summary>
public const short GRC_EDM_DEV_NOT_INSTALLED=(GRC_EDM+10);
/// <summary> Return code: SBB05_FIFO_OV received. </summary>
public const short GRC_EDM_NOT_FOUND=(GRC_EDM+11);
/// <summary> Return code: SBB06_STOP_CPU received. </summary>
public const short GRC_EDM_ERROR_RECEIVED=(GRC_EDM+12);
/// <summary> Return code: Service module defect. (INTERNAL_DEVELOP_ERR). </summary>
public const short GRC_EDM_MISSING_SRVPWD=(GRC_EDM+13);
/// <summary> Return code: SBB09_ALT_PAIR_INFO received. </summary>
public const short GRC_EDM_INVALID_ANSWER=(GRC_EDM+14);
/// <summary> Return code: SBB10_CODE_PAGE received. </summary>
public const short GRC_EDM_SEND_ERR=(GRC_EDM+15);
/// <summary> Return code: SBB11_SET_DEF_PARAM received. </summary>
public const short GRC_EDM_RECEIVE_ERR=(GRC_EDM+16);
/// <summary> Return code: SBB12_TRK_MEAS received. </summary>
public const short GRC_EDM_INTERNAL_ERR=(GRC_EDM+17);
/// <summary> Return code: SBB13_TDC_STOP received. </summary>
public const short GRC_EDM_BUSY=(GRC_EDM+18);
/// <summary> Return code: SBB14_WATCH_DOG received. </summary>
public const short GRC_EDM_NO_MEASACTIVITY=(GRC_EDM+19);
/// <summary> Return code: SBB15_COMMUNICATION received. </summary>
public const short GRC_EDM_CHKSUM_ERR=(GRC_EDM+20);
/// <summary> Return code: SBB16_KILL_TASK received. </summary>
public const short GRC_EDM_INIT_OR_STOP_ERR=(GRC_EDM+21);
/// <summary> Return code: SBB17_NEWCPU received. </summary>
public const short GRC_EDM_SRL_NOT_AVAILABLE=(GRC_EDM+22);
/// <summary> Return code: SBB18_BUFOVERFLOW received. </summary>
public const short GRC_EDM_MEAS_ABORTED=(GRC_EDM+23);
/// <summary> Return code: SBB19_HALT_RCVED received. </summary>
public const short GRC_EDM_NOT_IN_NADIR_POS=(GRC_EDM+24);
/// <summary> Return code: ES01 - SBB29_TX_COUNT_SLDR received. </summary>
public const short GRC_EDM_SLDR_TRANSFER_PENDING=(GRC_EDM+30);
/// <summary> Return code: ES02 - SBB30_STATE_TRANS received. </summary>
public const short GRC_EDM_SLDR_TRANSFER_ILLEGAL=(GRC_EDM+31);
/// <summary> Return code: ES03 - SBB32_LINE_INV received. </summary>
public const short GRC_EDM_SLDR_DATA_ERROR=(GRC_EDM+32);
/// <summary> Return code: ES04 - SBB33_CHK_SUM received. </summary>
public const short GRC_EDM_SLDR_CHK_SUM_ERROR=(GRC_EDM+33);
/// <summary> Return code: ES05 - SBB34_ADDRESS received. </summary>
public const short GRC_EDM_SLDR_ADDR_ERROR=(GRC_EDM+34);
/// <summary> Return code: ES06 - SBB35_NO_LOADFILE received. </summary>
public const short GRC_EDM_SLDR_INV_LOADFILE=(GRC_EDM+35);
/// <summary> Return code: ES07 - EGL_INTEGR_OPTION_MISSING received. </summary>
public const short GRC_EDM_SLDR_UNSUPPORTED=(GRC_EDM+36);
/// <summary> Return code: SBB42_UNKNOWN received. </summary>
public const short GRC_EDM_UNKNOW_ERR=(GRC_EDM+40);
/// <summary> Return code: ED_4103M received. </summary>
public const short GRC_EDM_DISTRANGE_ERR=(GRC_EDM+50);
/// <summary> Return code: ED_4105M received. </summary>
public const short GRC_EDM_SIGNTONOISE_ERR=(GRC_EDM+51);
/// <summary> Return code: ED_4106M received. </summary>
public const short GRC_EDM_NOISEHIGH_ERR=(GRC_EDM+52);
/// <summary> Return code: SBB37_SER_TIMEOUT received. </summary>
public const short GRC_EDM_PWD_NOTSET=(GRC_EDM+53);
/// <summary> Return code: SBB38_NO_CLIENT_BUFF received. </summary>
public const short GRC_EDM_ACTION_NO_MORE_VALID=(GRC_EDM+54);
/// <summary> Return code: SBB40_COM_SCALE received. </summary>
public const short GRC_EDM_MULTRG_ERR=(GRC_EDM+55);
/// <summary> Return code: SBB43_INIT_SHUTDOWN_ERR received. </summary>
public const short GRC_EDM_MISSING_EE_CONSTS=(GRC_EDM+56);
/// <summary> Return code: ED_4115I received. </summary>
public const short GRC_EDM_NOPRECISE=(GRC_EDM+57);
/// <summary> Return code: SBB44_MEAS_DIST_NOT_ALLOWED received. </summary>
public const short GRC_EDM_MEAS_DIST_NOT_ALLOWED=(GRC_EDM+58);
/// <summary> Return code: SBB45_NOT_EXECUTED received. </summary>
public const short GRC_EDM_NOT_EXECUTED=(GRC_EDM+59);
/// <summary> Return code: ED not possible with power supply noise. </summary>
public const short GRC_EDM_SIG_FORM_ERR=(GRC_EDM+60);
/// <summary> Return code: While in WaveForm: shortest distance reached: (13) SBB51_DIST_TOO_SHORT. </summary>
public const short GRC_EDM_DIST_TOO_SHORT=(GRC_EDM+61);
/// <summary> Return code: SBB46_PTDM_SYNTH_ERR received. </summary>
public const short GRC_EDM_SYNTH_ERR=(GRC_EDM+62);
/// <summary> Return code: SBB47_PHASE_AMPL_REL_ERR. </summary>
public const short GRC_EDM_AMPL_RELATION_ERR=(GRC_EDM+63);
/// <summary> Return code: SBB48_DIV_BY_ZERO received. </summary>
public const short GRC_EDM_DIVISION_BY_ZERO=(GRC_EDM+64);
/// <summary> Max. blocksize = 20 INT16. </summary>
public const ushort FTR_MAX_BLOCKSIZE=(20*20+50);
/// <summary> Max. blocksize for  larg block operations (since 2012-03-26): 90 INT16. s. </summary>
public const ushort FTR_MAX_BLOCKSIZE_LARGE=(90*20);
/// <summary> Return code: can't read or write a file Missing setup data for current^operation. </summary>
public const short GRC_FTR_FILEACCESS=GRC_FTR;
/// <summary> Return code: i16 block number out of order. </summary>
public const short GRC_FTR_WRONGFILEBLOCKNUMBER=(GRC_FTR+1);
/// <summary> Return code: no space for file. </summary>
public const short GRC_FTR_NOTENOUGHSPACE=(GRC_FTR+2);
/// <summary> Return code: function called with wrong input parameter. </summary>
public const short GRC_FTR_INVALIDINPUT=(GRC_FTR+3);
/// <summary> Return code: Missing setup data for current operation. </summary>
public const short GRC_FTR_MISSINGSETUP=(GRC_FTR+4);
/// <summary> max. file name prefix length. </summary>
public const short IMG_MAX_FILE_PREFIX_LEN=(20);
/// <summary> Number angle axes. </summary>
public const short nMOT_AXES=2;
/// <summary> Number base adjust modes. </summary>
public const short nMOT_NUM_BASE=8;
/// <summary> Number supply modes. </summary>
public const short nMOT_NUM_SUP_MODE=4;
/// <summary> Return code: ? motorization error, system not in drive/busy status. </summary>
public const short GRC_MOT_UNREADY=(GRC_MOT+0);
/// <summary> Return code: ? task status error. </summary>
public const short GRC_MOT_BUSY=(GRC_MOT+1);
/// <summary> Return code: ? llegal LockOutConstant (s. MOT_SetTolerance). </summary>
public const short GRC_MOT_NOT_OCONST=(GRC_MOT+2);
/// <summary> Return code: ? LockIn not configured. </summary>
public const short GRC_MOT_NOT_CONFIG=(GRC_MOT+3);
/// <summary> Return code: ? not in posit mode. </summary>
public const short GRC_MOT_NOT_POSIT=(GRC_MOT+4);
/// <summary> Return code: ? not in manual servomode. </summary>
public const short GRC_MOT_NOT_SERVICE=(GRC_MOT+5);
/// <summary> Return code: ? no measurement program running. </summary>
public const short GRC_MOT_NOT_BUSY=(GRC_MOT+6);
/// <summary> Return code: ? not locked in. </summary>
public const short GRC_MOT_NOT_LOCK=(GRC_MOT+7);
/// <summary> Return code: ? searchmode spiral not started. </summary>
public const short GRC_MOT_NOT_SPIRAL=(GRC_MOT+8);
/// <summary> Return code: ? check of vertical circle failed. </summary>
public const short GRC_MOT_V_ENCODER=(GRC_MOT+9);
/// <summary> Return code: ? check of horizontal circle failed. </summary>
public const short GRC_MOT_HZ_ENCODER=(GRC_MOT+10);
/// <summary> Return code: ? check of hz and vertical circle failed. </summary>
public const short GRC_MOT_HZ_V_ENCODER=(GRC_MOT+11);
/// <summary> Return code: ? horizontal motorisation error. </summary>
public const short GRC_MOT_HZ_MOTOR_ERROR=(GRC_MOT+12);
/// <summary> Return code: ? vertical motorisation error. </summary>
public const short GRC_MOT_V_MOTOR_ERROR=(GRC_MOT+13);
/// <summary> Return code: ? timeout  error. </summary>
public const short GRC_MOT_TIMEOUT=(GRC_MOT+14);
/// <summary> Return code: ? horizontal timeout error. </summary>
public const short GRC_MOT_HZ_TIMEOUT=(GRC_MOT+15);
/// <summary> Return code: ? verical timeout error. </summary>
public const short GRC_MOT_V_TIMEOUT=(GRC_MOT+16);
/// <summary> Return code: ? QUIT message received. </summary>
public const short GRC_MOT_SCAN_STOPPED=(GRC_MOT+17);
/// <summary> Return code: ? change of backup state. </summary>
public const short GRC_MOT_SUPPLY_CHANGED=(GRC_MOT+18);
/// <summary> Return code: ? scanner head touched end stop. </summary>
public const short GRC_MOT_SCANNER_TOUCHED=(GRC_MOT+19);
/// <summary> Return code: Measurement is already started. </summary>
public const short GRC_SCN_ALREADYSTARTED=GRC_SCN;
/// <summary> Return code: File can't be opened or written. </summary>
public const short GRC_SCN_FILE_ACCESS_FAIL=(GRC_SCN+2);
/// <summary> Return code: Invalid scan region definition. </summary>
public const short GRC_SCN_INVALID_SCAN_DEF=(GRC_SCN+3);
/// <summary> Return code: No RAM extension memory (SIMM) available. </summary>
public const short GRC_SCN_NOT_RAM_MEM=(GRC_SCN+6);
/// <summary> Return code: Warning: no full corrections. </summary>
public const short GRC_TMC_NO_FULL_CORRECTION=(GRC_TMC+3);
/// <summary> Return code: Warning: accuracy can not be guarantee. </summary>
public const short GRC_TMC_ACCURACY_GUARANTEE=(GRC_TMC+4);
/// <summary> Return code: Warning: only angle measurement valid. </summary>
public const short GRC_TMC_ANGLE_OK=(GRC_TMC+5);
/// <summary> Return code: Warning: only angle measurement valid but without full correction. </summary>
public const short GRC_TMC_ANGLE_NOT_FULL_CORR=(GRC_TMC+8);
/// <summary> Return code: Warning: only angle measurement valid but accuracy can not be guaranteed. </summary>
public const short GRC_TMC_ANGLE_NO_ACC_GUARANTY=(GRC_TMC+9);
/// <summary> Return code: Error: no angle measurement. </summary>
public const short GRC_TMC_ANGLE_ERROR=(GRC_TMC+10);
/// <summary> Return code: Warning: only distance measurement valid. </summary>
public const short GRC_TMC_DIST_PPM=(GRC_TMC+11);
/// <summary> Return code: Error: no distance measurement. </summary>
public const short GRC_TMC_DIST_ERROR=(GRC_TMC+12);
/// <summary> Return code: Error: already measuring, application only. </summary>
public const short GRC_TMC_BUSY=(GRC_TMC+13);
/// <summary> Return code: Error: no signal on EDM(only in signal mode). </summary>
public const short GRC_TMC_SIGNAL_ERROR=(GRC_TMC+14);
/// <summary> Return code: Incline out of date. </summary>
public const short GRC_TMC_OLD_PLANE=(GRC_TMC+100);
/// <summary> Return code: No valid incline data available. </summary>
public const short GRC_TMC_NO_PLANE=(GRC_TMC+101);
/// <summary> Return code: Incline measurement error. </summary>
public const short GRC_TMC_INC_ERROR=(GRC_TMC+102);
/// <summary> Return code: Accuracy of incline measurements not reached. </summary>
public const short GRC_TMC_INCLINE_ACC=(GRC_TMC+103);

/// <summary>
/// Search window for target search. The centre and range fields are passed through unchanged. The
/// parameterless constructor leaves all of them at 0 and bEnabled false.
/// </summary>
public class AUT_SEARCH_AREA
{
public AUT_SEARCH_AREA()
{
}
public AUT_SEARCH_AREA(double dCenterHz,double dCenterV,double dRangeHz,double dRangeV,bool bEnabled)
{
this.dCenterHz = dCenterHz;
this.dCenterV = dCenterV;
this.dRangeHz = dRangeHz;
this.dRangeV = dRangeV;
this.bEnabled = bEnabled;
}
public double dCenterHz;
public double dCenterV;
public double dRangeHz;
public double dRangeV;
public bool bEnabled;
}

/// <summary>
/// Spiral search extent. There is no constructor, so both ranges stay 0 until set.
/// </summary>
public class AUT_SEARCH_SPIRAL
{
public double dRangeHz;
public double dRangeV;
}

/// <summary>
/// Positioning timeouts, one value per axis.
/// </summary>
public class AUT_TIMEOUT
{
public readonly double[] adPosTimeout;
public AUT_TIMEOUT(double[] adPosTimeout)
{
// The copy always holds exactly two entries. A null argument throws, and an argument longer than
// two throws ArgumentException from CopyTo. A shorter argument leaves the remaining entries at 0.
this.adPosTimeout=new double[2];
adPosTimeout.CopyTo(this.adPosTimeout,0);
}
}

/// <summary>
/// Positioning tolerances. The array has no constructor or initialiser, so it is null unless set
/// through reflection or a serializer.
/// </summary>
public class AUT_POSTOL
{
public readonly double[] adPosTol;
}

/// <summary>
/// Prism definition. The name is held in a fixed 17-element buffer, which leaves room for
/// BAP_PRISMNAME_LEN (16) characters plus a terminator.
/// </summary>
public class BAP_PRISMDEF
{
public BAP_PRISMDEF(char[] szName,double dAddConst,BAP_REFLTYPE eReflType)
{
// The buffer is always 17 chars. A longer name throws from CopyTo, and a shorter one leaves
// trailing '\0' chars.
this.szName=new char[17];
szName.CopyTo(this.szName,0);
this.dAddConst = dAddConst;
this.eReflType = eReflType;
}
public readonly char[] szName;
public double dAddConst;
public BAP_REFLTYPE eReflType;
}

/// <summary>
/// Camera-space point with three axes. All fields default to 0.
/// </summary>
public class CAM_3D_COORD_TYPE
{
public CAM_3D_COORD_TYPE()
{
}
public CAM_3D_COORD_TYPE(double dX,double dY,double dZ)
{
this.dX = dX;
this.dY = dY;
this.dZ = dZ;
}
public double dX;
public double dY;
public double dZ;
}

/// <summary>
/// Image-plane point with two axes. All fields default to 0.
/// </summary>
public class CAM_2D_COORD_TYPE
{
public CAM_2D_COORD_TYPE()
{
}
public CAM_2D_COORD_TYPE(double dX,double dY)
{
this.dX = dX;
this.dY = dY;
}
public double dX;
public double dY;
}

/// <summary>
/// Calendar date. The parameterless constructor leaves Year, Month and Day at 0, which is not a
/// valid date.
/// </summary>
public class DATE_TYPE
{
public DATE_TYPE()
{
}
public DATE_TYPE(short Year,byte Month,byte Day)
{
this.Year = Year;
this.Month = Month;
this.Day = Day;
}
public short Year;
public byte Month;
public byte Day;
}

/// <summary>
/// Time of day. It has no constructor, so every field starts at 0.
/// </summary>
public class TIME_TYPE
{
public byte Hour;
public byte Minute;
public byte Second;
}

/// <summary>
/// Date and time pair. The parameterless constructor leaves both parts null.
/// </summary>
public class DATIME
{
public DATIME()
{
}
public DATIME(DATE_TYPE Date,TIME_TYPE Time)
{
this.Date = Date;
this.Time = Time;
}
public DATE_TYPE Date;
public TIME_TYPE Time;
}

/// <summary>
/// File modification date. The year is a single byte, so it can only hold 0..255.
/// </summary>
public class FTR_MODDATE
{
public FTR_MODDATE()
{
}
public FTR_MODDATE(byte ucDay,byte ucMonth,byte ucYear)
{
this.ucDay = ucDay;
this.ucMonth = ucMonth;
this.ucYear = ucYear;
}
public byte ucDay;
public byte ucMonth;
public byte ucYear;
}

/// <summary>
/// Standard file-transfer block. The buffer always holds FTR_MAX_BLOCKSIZE bytes. FTR_BLOCK_len
/// gives how many of those bytes are valid.
/// </summary>
public class FTR_BLOCK
{
public FTR_BLOCK()
{
// FTR_MAX_BLOCKSIZE = 20*20+50 = 450.
FTR_BLOCK_val =new byte[ GeoComTypes.FTR_MAX_BLOCKSIZE]; //450
}
/// <summary>
/// FieldLengthName links this array to the named length field. The name string must match that
/// field exactly.
/// </summary>
[FieldLengthName("FTR_BLOCK_len")]
public readonly byte[] FTR_BLOCK_val;
public ushort FTR_BLOCK_len;
}

/// <summary>
/// Large file-transfer block. The buffer is 90*20 = 1800 bytes, and FTR_BLOCK_LARGE_len gives how
/// many of those bytes are valid.
/// </summary>
public class FTR_BLOCK_LARGE
{
public FTR_BLOCK_LARGE(byte[] FTR_BLOCK_LARGE_val,ushort FTR_BLOCK_LARGE_len)
{
this.FTR_BLOCK_LARGE_val=new byte[ GeoComTypes.FTR_MAX_BLOCKSIZE_LARGE]; //1800
// The source array must be no longer than 1800, or CopyTo throws. The length is stored as given
// and is not checked against the data.
FTR_BLOCK_LARGE_val.CopyTo(this.FTR_BLOCK_LARGE_val,0);
this.FTR_BLOCK_LARGE_len = FTR_BLOCK_LARGE_len;
}
[FieldLengthName("FTR_BLOCK_LARGE_len")]
public readonly byte[] FTR_BLOCK_LARGE_val;
public ushort FTR_BLOCK_LARGE_len;
}

/// <summary>
/// File modification time, with centisecond resolution. Every field starts at 0.
/// </summary>
public class FTR_MODTIME
{
public byte ucHour;
public byte ucMinute;
public byte ucSecond;
public byte ucCentisecond;
}

/// <summary>
/// Directory entry. The file name is held in a fixed 81-char buffer.
/// </summary>
public class FTR_DIRINFO
{
public FTR_DIRINFO()
{
szFileName=new char[81];
// ModTime is left null here while ModDate is given zeros, so callers must check ModTime before
// using it.
ModDate=new FTR_MODDATE(0,0,0);
}
public FTR_DIRINFO(char[] szFileName,uint ulFileSize,FTR_MODTIME ModTime,FTR_MODDATE ModDate)
{
this.szFileName=new char[81];
// A name longer than 81 chars throws. A null name throws before ModTime and ModDate are assigned.
szFileName.CopyTo(this.szFileName,0);
this.ulFileSize = ulFileSize;
this.ModTime = ModTime;
this.ModDate = ModDate;
}
public readonly char[] szFileName;
public uint ulFileSize;
public FTR_MODTIME ModTime;
public FTR_MODDATE ModDate;
}

/// <summary>
/// Image capture settings. The prefix buffer is IMG_MAX_FILE_PREFIX_LEN (20) chars and holds no
/// separate slot for a terminator.
/// </summary>
public class IMG_TCC_CONFIG
{
public IMG_TCC_CONFIG()
{
szFileNamePrefix = new char[IMG_MAX_FILE_PREFIX_LEN]; //20
ulImageNumber = 0;
ulQuality = 0;
ulSubFunctNumber = 0;
}
public IMG_TCC_CONFIG(uint ulImageNumber,uint ulQuality,uint ulSubFunctNumber,char[] szFileNamePrefix)
{
this.szFileNamePrefix = new char[IMG_MAX_FILE_PREFIX_LEN]; //20
// A prefix longer than 20 chars throws from CopyTo. A shorter one is padded with '\0'.
szFileNamePrefix.CopyTo(this.szFileNamePrefix,0);
this.ulImageNumber = ulImageNumber;
this.ulQuality = ulQuality;
this.ulSubFunctNumber = ulSubFunctNumber;
}
public uint ulImageNumber;
public uint ulQuality;
public uint ulSubFunctNumber;
public readonly char[] szFileNamePrefix;
}

/// <summary>
/// The array has no initialiser, so it is null until assigned.
/// </summary>
public class MOT_COM_PAIR
{
public readonly double[] adValue;	/* 2 values from different processes	    */
}

/// <summary>
/// Angle correction switches. All four default to OFF.
/// </summary>
public class TMC_ANG_SWITCH
{
public TMC_ANG_SWITCH()
{
eInclineCorr=GeoComTypes.ON_OFF_TYPE.OFF;
eStandAxisCorr=GeoComTypes.ON_OFF_TYPE.OFF;
eCollimationCorr=GeoComTypes.ON_OFF_TYPE.OFF;
eTiltAxisCorr=GeoComTypes.ON_OFF_TYPE.OFF;
}
public GeoComTypes.ON_OFF_TYPE eInclineCorr;
public GeoComTypes.ON_OFF_TYPE eStandAxisCorr;
public GeoComTypes.ON_OFF_TYPE eCollimationCorr;
public GeoComTypes.ON_OFF_TYPE eTiltAxisCorr;
}

/// <summary>
/// Incline reading. InclineTime of -1 in the parameterless constructor marks a reading that has not
/// been filled in.
/// </summary>
public class TMC_INCLINE
{
public TMC_INCLINE()
{
dCrossIncline=0.0;
dLengthIncline=0.0;
dAccuracyIncline=0.0;
InclineTime=-1;
}
public TMC_INCLINE(double dCrossIncline,double dLengthIncline,double dAccuracyIncline,int InclineTime)
{
this.dCrossIncline = dCrossIncline;
this.dLengthIncline = dLengthIncline;
this.dAccuracyIncline = dAccuracyIncline;
this.InclineTime = InclineTime;
}
public double dCrossIncline;
public double dLengthIncline;
public double dAccuracyIncline;
public int InclineTime;
}

/// <summary>
/// Angle reading with a nested incline. AngleTime of -1 marks a reading that has not been filled
/// in. Incline is always allocated, so it is never null after this constructor.
/// </summary>
public class TMC_ANGLE
{
public TMC_ANGLE()
{
dHz=0.0;
dV=0.0;
dAngleAccuracy=0.0;
AngleTime=-1;
Incline=new TMC_INCLINE();
eFace=GeoComTypes.TMC_FACE.TMC_FACE_1;
}
public double dHz;
public double dV;
public double dAngleAccuracy;
public int AngleTime;
public TMC_INCLINE Incline;
public GeoComTypes.TMC_FACE eFace;
}

/// <summary>
/// Horizontal and vertical angle pair. Both default to 0.
/// </summary>
public class TMC_HZ_V_ANG
{
public TMC_HZ_V_ANG()
{
}
public TMC_HZ_V_ANG(double dHz,double dV)
{
this.dHz = dHz;
this.dV = dV;
}
public double dHz;
public double dV;
}

/// <summary>
/// Atmospheric parameters. All four fields start at 0.0.
/// </summary>
public class TMC_ATMOS_TEMPERATURE
{
public TMC_ATMOS_TEMPERATURE()
{
dLambda=0.0;
dPressure=0.0;
dDryTemperature=0.0;
dWetTemperature=0.0;
}
public double dLambda;
public double dPressure;
public double dDryTemperature;
public double dWetTemperature;
}

/// <summary>
/// Coordinate set holding one position and a second _Cont position. Each position has its own time
/// field, and -1 in either time field means not filled in.
/// </summary>
public class TMC_COORDINATE
{
public TMC_COORDINATE()
{
dE=0.0;
dN=0.0;
dH=0.0;
CoordTime=-1;
dE_Cont=0.0;
dN_Cont=0.0;
dH_Cont=0.0;
CoordContTime=-1;
}
public TMC_COORDINATE(double dE,double dN,double dH,int CoordTime,double dE_Cont,double dN_Cont,double dH_Cont,int CoordContTime)
{
this.dE = dE;
this.dN = dN;
this.dH = dH;
this.CoordTime = CoordTime;
this.dE_Cont = dE_Cont;
this.dN_Cont = dN_Cont;
this.dH_Cont = dH_Cont;
this.CoordContTime = CoordContTime;
}
public double dE;
public double dN;
public double dH;
public int CoordTime;
public double dE_Cont;
public double dN_Cont;
public double dH_Cont;
public int CoordContTime;
}

public class TMC_INCLINE_INDEX
{
public TMC_INCLINE_INDEX()
{
dL_Index=0.0;
dQ_Index=0.0;
}
public TMC_INCLINE_INDEX(double dL_Index,double dQ_Index)
{
this.dL_Index = dL_Index;
this.dQ_Index = dQ_Index;
}
public double dL_Index;
public double dQ_Index;
}

/// <summary>
/// Reflector height. It has no constructor, so it starts at 0.
/// </summary>
public class TMC_HEIGHT
{
public double dHr;
}

/// <summary>
/// Refraction settings. The parameterless constructor sets only eRefOn to OFF and leaves the radius
/// and scale at 0.
/// </summary>
public class TMC_REFRACTION
{
public TMC_REFRACTION()
{
eRefOn=GeoComTypes.ON_OFF_TYPE.OFF;
}
public TMC_REFRACTION(GeoComTypes.ON_OFF_TYPE eRefOn,double dEarthRadius,double dRefractiveScale)
{
this.eRefOn = eRefOn;
this.dEarthRadius = dEarthRadius;
this.dRefractiveScale = dRefractiveScale;
}
public GeoComTypes.ON_OFF_TYPE eRefOn;
public double dEarthRadius;
public double dRefractiveScale;
}

/// <summary>
/// EDM signal reading. Time of -1 means not filled in.
/// </summary>
public class TMC_EDM_SIGNAL
{
public TMC_EDM_SIGNAL()
{
dSignalIntensity=0.0;
Time=-1;
}
public TMC_EDM_SIGNAL(double dSignalIntensity,int Time)
{
this.dSignalIntensity = dSignalIntensity;
this.Time = Time;
}
public double dSignalIntensity;
public int Time;
}

/// <summary>
/// Station coordinates and instrument height. All four start at 0.
/// </summary>
public class TMC_STATION
{
public TMC_STATION()
{
dE0=0.0;
dN0=0.0;
dH0=0.0;
dHi=0.0;
}
public double dE0;
public double dN0;
public double dH0;
public double dHi;
}

/// <summary>
/// Device identity. The parameterless constructor uses the UNDEFINED members (9999 and 65535)
/// instead of 0, because 0 is a real class (TPS_CLASS_1100) and a real type (TPS_DEVICE_T).
/// </summary>
public class TPS_DEVICE
{
public TPS_DEVICE()
{
eClass = TPS_DEVICE_CLASS.TPS_CLASS_UNDEFINED;
Type = TPS_DEVICE_TYPE.TPS_DEVICE_UNDEFINED;
}
public TPS_DEVICE(TPS_DEVICE_CLASS eClass,TPS_DEVICE_TYPE Type)
{
this.eClass = eClass;
this.Type = Type;
}
public TPS_DEVICE_CLASS eClass;
public TPS_DEVICE_TYPE Type;
}

#region Enumerations

public enum AUT_ADJMODE : int
{
AUT_NORM_MODE = 0,
AUT_POINT_MODE = 1,
AUT_DEFINE_MODE = 2,
}

public enum AUT_ATRMODE : int
{
AUT_POSITION = 0,
AUT_TARGET = 1,
}

public enum AUT_MOVESTATUS : int
{
AUT_MOVE_READY = 0,
AUT_MOVE_BUSY = 1,
AUT_MOVE_TIMEOUT = 2,
AUT_MOVE_ERROR = 3,
}

public enum AUT_POSMODE : int
{
AUT_NORMAL = 0,
AUT_PRECISE = 1,
AUT_FAST = 2,
AUT_FAST_EL = 3,
}

public enum AUT_PS_APPLY_EXCLUDE_REGIONS : int
{
AUT_PS_APPLY_EXCLUDE_REGIONS_NONE = 0,
AUT_PS_APPLY_EXCLUDE_REGIONS_POWERSEARCH = 1,
}

public enum BAP_ATRSETTING : int
{
BAP_ATRSET_NORMAL = 0,
BAP_ATRSET_LOWVIS_ON = 1,
BAP_ATRSET_LOWVIS_AON = 2,
BAP_ATRSET_SRANGE_ON = 3,
BAP_ATRSET_SRANGE_AON = 4,
}

public enum BAP_MEASURE_PRG : int
{
BAP_NO_MEAS = 0,
BAP_NO_DIST = 1,
BAP_DEF_DIST = 2,
BAP_TRK_DIST = 3,
BAP_RTRK_DIST = 4,
BAP_CLEAR_DIST = 5,
BAP_STOP_TRK = 6,
BAP_RED_TRK_DIST = 7,
}

public enum BAP_PRISMTYPE : int
{
BAP_PRISM_ROUND = 0,
BAP_PRISM_MINI = 1,
BAP_PRISM_TAPE = 2,
BAP_PRISM_360 = 3,
BAP_PRISM_USER1 = 4,
BAP_PRISM_USER2 = 5,
BAP_PRISM_USER3 = 6,
BAP_PRISM_360_MINI = 7,
BAP_PRISM_MINI_ZERO = 8,
BAP_PRISM_USER = 9,
BAP_PRISM_HDS_TAPE = 10,
BAP_PRISM_GRZ121_ROUND = 11,
BAP_PRISM_MA_MPR122 = 12,
}

public enum BAP_REFLTYPE : int
{
BAP_REFL_UNDEF = 0,
BAP_REFL_PRISM = 1,
BAP_REFL_TAPE = 2,
}

public enum BAP_TARGET_TYPE : int
{
BAP_REFL_USE = 0,
BAP_REFL_LESS = 1,
}

public enum BAP_USER_MEASPRG : int
{
BAP_SINGLE_REF_STANDARD = 0,
BAP_SINGLE_REF_FAST = 1,
BAP_SINGLE_REF_VISIBLE = 2,
BAP_SINGLE_RLESS_VISIBLE = 3,
BAP_CONT_REF_STANDARD = 4,
BAP_CONT_REF_FAST = 5,
BAP_CONT_RLESS_VISIBLE = 6,
BAP_AVG_REF_STANDARD = 7,
BAP_AVG_REF_VISIBLE = 8,
BAP_AVG_RLESS_VISIBLE = 9,
BAP_CONT_REF_SYNCHRO = 10,
BAP_SINGLE_REF_PRECISE = 11,
}

public enum CAM_COMPRESSION_TYPE : int
{
CAM_COMP_JPEG = 0,
CAM_COMP_RAW = 1,
}

public enum CAM_ID_TYPE : int
{
CAM_ID_OVC = 0,
CAM_ID_OAC = 1,
}

public enum CAM_JPEG_COMPR_QUALITY_TYPE : int
{
CAM_JPGQ_STANDARD = 0,
CAM_JPGQ_BEST = 1,
CAM_JPGQ_IGNORE = 2,
}

public enum CAM_RESOLUTION_TYPE : int
{
CAM_RES_2560x1920 = 0,
CAM_RES_2048x1536 = 1,
CAM_RES_1600x1200 = 2,
CAM_RES_1280x960 = 3,
CAM_RES_640x480 = 4,
CAM_RES_320x240 = 5,
}

public enum CAM_WHITE_BALANCE_TYPE : int
{
CAM_WB_AUTO = 0,
CAM_WB_INDOOR = 1,
CAM_WB_OUTDOOR = 2,
}

public enum CAM_ZOOM_FACTOR_TYPE : int
{
CAM_ZOOM_INVALID = 0,
CAM_ZOOM_1X = 1,
CAM_ZOOM_2X = 2,
CAM_ZOOM_3X = 3,
CAM_ZOOM_4X = 4,
CAM_ZOOM_8X = 8,
}

public enum COM_BAUD_RATE : int
{
COM_BAUD_38400 = 0,
COM_BAUD_19200 = 1,
COM_BAUD_9600 = 2,
COM_BAUD_4800 = 3,
COM_BAUD_2400 = 4,
/// <summary> Only valid for CSV-Device binary codes. </summary>
COM_BAUD_115200 = 5,
/// <summary> Only valid for CSV-Device binary codes. </summary>
COM_BAUD_57600 = 6,
}

public enum COM_FORMAT : int
{
COM_ASCII = 0,
COM_BINARY = 1,
}

public enum COM_PORT : int
{
COM_1 = 0,
COM_2 = 1,
COM_3 = 2,
COM_4 = 3,
COM_5 = 4,
COM_6 = 5,
COM_7 = 6,
COM_8 = 7,
COM_9 = 8,
COM_10 = 9,
COM_11 = 10,
COM_12 = 11,
COM_13 = 12,
COM_14 = 13,
COM_15 = 14,
COM_16 = 15,
COM_17 = 16,
COM_18 = 17,
COM_19 = 18,
COM_20 = 19,
COM_21 = 20,
COM_22 = 21,
COM_23 = 22,
COM_24 = 23,
COM_USB = 24,
COM_TCP = 25,
COM_LOCAL = 26,
COM_TCP_1_CS = 27,
COM_TCP_2_GS = 28,
COM_TCP_3_TS = 29,
COM_TCP_4 = 30,
COM_TCP_USER = 31,
COM_SWX = 32,
COM_TCP_WLAN = 33,
COM_TCP_COMGATE_USB = 34,
COM_TCP_COMGATE_COM = 35,
COM_TCP_VIRTUAL = 36,
COM_BT_CS = 37,
COM_BT_GS = 38,
COM_BT_TS = 39,
COM_USB_LS = 40,
/// <summary>
/// COM_LAST aliases the highest port and works as an upper bound. Adding a port after COM_USB_LS
/// requires moving this alias.
/// </summary>
COM_LAST=COM_USB_LS,
}

public enum COM_TPS_STARTUP_MODE : int
{
COM_TPS_STARTUP_LOCAL = 0,
COM_TPS_STARTUP_REMOTE = 1,
COM_TPS_STARTUP_GUI = 2,
}

public enum COM_TPS_STATUS : int
{
COM_TPS_OFF = 0,
COM_TPS_SLEEPING = 1,
COM_TPS_ONLINE = 2,
COM_TPS_LOCAL = 3,
COM_TPS_UNKNOWN = 4,
}

public enum COM_TPS_STOP_MODE : int
{
COM_TPS_STOP_SHUT_DOWN = 0,
COM_TPS_STOP_SLEEP = 1,
COM_TPS_STOP_REBOOT = 2,
COM_TPS_STOP_APPL_ONLY = 3,
COM_TPS_STOP_GUI_ONLY = 4,
}

public enum CSV_BATTERY : int
{
CSV_BATTERY_EXTERNAL_1 = 0,
CSV_BATTERY_EXTERNAL_2 = 1,
CSV_BATTERY_INTERNAL_1 = 2,
CSV_BATTERY_INTERNAL_2 = 3,
CSV_BATTERY_NONE = 4,
CSV_BATTERY_EXTERNAL_3 = 5,
}

public enum CSV_DEVICE : int
{
CSV_DEVICE_SI_CAM0 = 0,
CSV_DEVICE_SI_CAM1 = 1,
CSV_DEVICE_SI_CAM2 = 2,
CSV_DEVICE_VIS_CAM0 = 3,
CSV_DEVICE_VIS_CAM1 = 4,
CSV_DEVICE_VIS_CAM2 = 5,
CSV_DEVICE_VIS_CAM3 = 6,
CSV_DEVICE_VIS_CAM4 = 7,
CSV_DEVICE_PERIPHERIE = 8,
}

public enum CSV_EEPROM : int
{
CSV_EEPROM_SI_CAM0 = 0,
CSV_EEPROM_SI_CAM1 = 1,
CSV_EEPROM_SI_CAM2 = 2,
CSV_EEPROM_VIS_CAM0 = 3,
CSV_EEPROM_VIS_CAM1 = 4,
CSV_EEPROM_VIS_CAM2 = 5,
CSV_EEPROM_VIS_CAM3 = 6,
CSV_EEPROM_VIS_CAM4 = 7,
}

public enum CSV_PORT : int
{
CSV_PORT_0 = 0,
CSV_PORT_1 = 1,
CSV_PORT_2 = 2,
CSV_PORT_3 = 3,
CSV_PORT_4 = 4,
CSV_PORT_5 = 5,
CSV_PORT_6 = 6,
CSV_PORT_7 = 7,
CSV_PORT_8 = 8,
CSV_PORT_9 = 9,
/// <summary>
/// Values 10 to 14 are not defined. Casting those ints yields unnamed enum values.
/// </summary>
CSV_PORT_15 = 15,
}

public enum CSV_POWER_PATH : int
{
CSV_CURRENT_POWER = 0,
CSV_EXTERNAL_POWER = 1,
CSV_INTERNAL_POWER = 2,
CSV_EXTERNAL_POWER_2 = 3,
CSV_EXTERNAL_POWER_3 = 4,
CSV_EXTERNAL_POWER_4 = 5,
}

public enum EDM_EGLINTENSITY_TYPE : int
{
EDM_EGLINTEN_OFF = 0,
EDM_EGLINTEN_LOW = 1,
EDM_EGLINTEN_MID = 2,
EDM_EGLINTEN_HIGH = 3,
}

public enum EDM_MEASUREMENT_TYPE : int
{
EDM_SIGNAL_MEASUREMENT = 1,
EDM_FREQ_MEASUREMENT = 2,
EDM_DIST_MEASUREMENT = 4,
/// <summary>
/// These values are single bits, so they can be combined. Any new value should be the next power of
/// two.
/// </summary>
EDM_ANY_MEASUREMENT = 8,
}

public enum EDM_MODE : int
{
EDM_MODE_NOT_USED = 0,
EDM_SINGLE_TAPE = 1,
EDM_SINGLE_STANDARD = 2,
EDM_SINGLE_FAST = 3,
EDM_SINGLE_LRANGE = 4,
EDM_SINGLE_SRANGE = 5,
EDM_CONT_STANDARD = 6,
EDM_CONT_DYNAMIC = 7,
EDM_CONT_REFLESS = 8,
EDM_CONT_FAST = 9,
EDM_AVERAGE_IR = 10,
EDM_AVERAGE_SR = 11,
EDM_AVERAGE_LR = 12,
EDM_PRECISE_IR = 13,
EDM_PRECISE_TAPE = 14,
EDM_SCAN_LR = 15,
EDM_SCAN_CONT = 16,
EDM_SCAN_SINGLE = 17,
EDM_FOCUS_DIST_RL = 18,
EDM_FOCUS_DIST_IR = 19,
EDM_FOCUS_CONT_RL = 20,
EDM_MODE_UNKNOWN = 21,
}

public enum FTR_DEVICETYPE : int
{
/// <summary>
/// INTERNAL and LOCALMEMORY share the value 0. Enum.ToString on 0 may return either name.
/// </summary>
FTR_DEVICE_INTERNAL = 0,
FTR_DEVICE_LOCALMEMORY = 0,
FTR_DEVICE_PCPARD = 1,
FTR_DEVICE_SYSTEMMEMORY = 2,
FTR_DEVICE_APPLICATIONMEMORY = 3,
FTR_DEVICE_SDCARD = 4,
FTR_DEVICE_USB_MEMORY = 5,
FTR_DEVICE_VOLATILERAM = 6,
}

public enum FTR_FILETYPE : int
{
 /* Type of the file.
    General files */
FTR_FILE_CONFIGSET = 100,
/// <summary>
/// Most general file types run from 100 upward. The EXT variants use 54 and 61, which lie outside
/// every block here.
/// </summary>
FTR_FILE_ANTENNAINFORMATION = 101,
FTR_FILE_GEOID = 102,
FTR_FILE_POINTRELATEDDB = 103,
FTR_FILE_OBSRELATEDDB = 104,
FTR_FILE_OBSRELATEDDBEXT = 54,
FTR_FILE_ADDJOBS = 105,
FTR_FILE_COORDSYSTEM = 106,
FTR_FILE_CODELIST = 107,
FTR_FILE_GSI = 109,
FTR_FILE_USERASCII = 110,
FTR_FILE_RINGBUFFER = 111,
FTR_FILE_RINGBUFFEREXT = 61,
FTR_FILE_CSCS = 113,
FTR_FILE_MODEMGSMSTATIONLIST = 115,
FTR_FILE_CFCLOGMASK = 116,
FTR_FILE_FIRMWARE = 118,
FTR_FILE_APPLICATION = 119,
FTR_FILE_KEY = 120,
FTR_FILE_LANGUAGE = 121,
FTR_FILE_TERMINAL_FW = 122,
FTR_FILE_FORMATFILE = 123,
FTR_FILE_RADAR2_CONF = 124,
FTR_FILE_PZ90TRAFO = 125,
FTR_FILE_RINEXLOG = 126,
FTR_FILE_RINEXLOGEXT = 127,
FTR_FILE_RINEXLOGRB = 128,
FTR_FILE_RINEXLOGRBEXT = 129,
FTR_FILE_IPHOSTLIST = 130,
FTR_FILE_RINEXLOGZIP = 131,
FTR_FILE_FTPCLIENT = 132,

 /* Folder related files */
FTR_FILE_POINTIDTEMPLATE = 150,
FTR_FILE_SYSTEMCONFIG = 151,
FTR_FILE_CONFIGSETTEMP = 152,
FTR_FILE_SYSTEMCONFIGTEMP = 153,
FTR_FILE_CONFIGSETDEF = 154,
FTR_FILE_COORDSYSTEMTEMP = 155,
FTR_FILE_ALMANAC = 156,
FTR_FILE_APPLOGFILE = 157,
FTR_FILE_OWICONFIG = 158,
FTR_FILE_RADAR2CONFIG = 159,

 /* Special files */
FTR_FILE_IMAGES = 170,
FTR_FILE_IMAGES_OVC_JPG = 171,
FTR_FILE_IMAGES_OVC_BMP = 172,
FTR_FILE_IMAGES_OAC_JPG = 173,
FTR_FILE_IMAGES_OAC_BMP = 174,
FTR_FILE_SCANS = 175,

 /* Used by event handling */
FTR_FILE_UNKNOWN = 200,
 /* Used to initialize min and max*/
FTR_FILE_LAST = 201,
}

/// <summary>
/// Value 2 here matches SCN_SD_CARD in SCN_MEMORY_TYPE. Value 1 is not defined in the scan enum.
/// </summary>
public enum IMG_MEM_TYPE : int
{
IMG_INTERNAL_MEMORY = 0,
IMG_PC_CARD = 1,
IMG_SD_CARD = 2,
}

public enum MOT_LOCK_STATUS : int
{
MOT_LOCKED_OUT = 0,
MOT_LOCKED_IN = 1,
MOT_PREDICTION = 2,
}

public enum MOT_MODE : int
{
MOT_POSIT = 0,
MOT_OCONST = 1,
MOT_MANUPOS = 2,
MOT_LOCK = 3,
MOT_BREAK = 4,
MOT_SERVICE = 5,
MOT_SEARCH = 6,
MOT_NONE = 7,
MOT_PATH = 8,
MOT_OSCPATH = 9,
MOT_DOME = 10,
MOT_STOPNGO = 11,
/// <summary>
/// Scan modes jump to 101 and 102, so these values cannot be used as dense array indices.
/// </summary>
MOT_OSCSCAN = 101,
MOT_DOMESCAN = 102,
}

public enum MOT_SC_ANGLE_MODE : int
{
CORRECTED = 0,
ORI = 1,
RAW = 2,
}

public enum MOT_STOPMODE : int
{
MOT_NORMAL = 0,
MOT_SHUTDOWN = 1,
}

public enum ON_OFF_TYPE : int
{
OFF = 0,
ON = 1,
}

public enum SCN_MEMORY_TYPE : int
{
SCN_INTERNAL_MEMORY = 0,
SCN_SD_CARD = 2,
}

public enum SCN_SCAN_DEF_TYPE : int
{
SCN_RECTANGULAR = 0,
SCN_DOME = 1,
SCN_POLYGON = 2,
SCN_POINTLIST = 3,
SCN_LINE = 4,
}

public enum SCN_SCAN_MODE_TYPE : int
{
SCN_CONT = 0,
SCN_STOP_N_GO = 1,
}

public enum SCN_SCAN_RATE_TYPE : int
{
SCN_RATE_FULL = 0,
SCN_RATE_MIDDLE = 1,
SCN_RATE_LOW = 2,
SCN_RATE_ADAPTIVE = 3,
}

public enum SUP_AUTO_POWER : int
{
AUTO_POWER_DISABLED = 0,
AUTO_POWER_SLEEP = 1,
AUTO_POWER_OFF = 2,
}

public enum TMC_FACE : int
{
TMC_FACE_1 = 0,
TMC_FACE_2 = 1,
}

public enum TMC_INCLINE_PRG : int
{
TMC_MEA_INC = 0,
TMC_AUTO_INC = 1,
TMC_PLANE_INC = 2,
TMC_APRIORI_INC = 3,
TMC_ADJ_INC = 4,
TMC_REQUIRE_INC = 5,
}

public enum TMC_MEASURE_PRG : int
{
TMC_STOP = 0,
TMC_DEF_DIST = 1,
TMC_TRK_DIST = 2,
TMC_CLEAR = 3,
TMC_SIGNAL = 4,
TMC_IDLE_TASK = 5,
TMC_DO_MEASURE = 6,
TMC_WORK_TIME = 7,
TMC_RTRK_DIST = 8,
TMC_MEAS_INCL = 9,
TMC_RED_TRK_DIST = 10,
TMC_FREQUENCY = 11,
TMC_SUSPEND_DIST_PRG = 12,
TMC_RESUME_DIST_PRG = 13,
TMC_NEXT_DEF_DIST = 14,
TMC_DYNAMIC_TRK_DIST = 15,
TMC_SCAN_CONT = 16,
TMC_SCAN_SINGLE = 17,
TMC_SCAN_LR = 18,
TMC_SINGLE_IR_FOCUS = 19,
TMC_SINGLE_RL_FOCUS = 20,
TMC_CONT_IR_FOCUS = 21,
TMC_CONT_RL_FOCUS = 22,
TMC_SINGLE_TAPE_FOCUS = 23,
TMC_LAST_PRG = 24,
}

public enum TMC_SCN_INCLINE_PRG : int
{
TILT_MODE_RAW = 0,
TILT_MODE_ORI = 1,
TILT_MODE_ORI_AZ0 = 2,
TILT_MODE_INST = 3,
TILT_MODE_PLANE = 4,
TILT_MODE_AUTO = 5,
TILT_MODE_CAL = 6,
}

public enum TPS_DEVICE_CLASS : int
{
TPS_CLASS_1100 = 0,
TPS_CLASS_1700 = 1,
TPS_CLASS_1800 = 2,
TPS_CLASS_5000 = 3,
TPS_CLASS_6000 = 4,
TPS_CLASS_1500 = 5,
TPS_CLASS_2003 = 6,
TPS_CLASS_5005 = 7,
TPS_CLASS_5100 = 8,
/// <summary>
/// Class values are grouped in hundreds per family. The values are sparse, so they cannot index
/// arrays.
/// </summary>
TPS_CLASS_1102 = 100,
TPS_CLASS_1103 = 101,
TPS_CLASS_1105 = 102,
TPS_CLASS_1101 = 103,
TPS_CLASS_1202 = 200,
TPS_CLASS_1203 = 201,
TPS_CLASS_1205 = 202,
TPS_CLASS_1201 = 203,
TPS_CLASS_Tx30 = 300,
TPS_CLASS_Tx31 = 301,
TPS_CLASS_TDRA = 350,
TPS_CLASS_1202_LITE = 400,
TPS_CLASS_1203_LITE = 401,
TPS_CLASS_1205_LITE = 402,
TPS_CLASS_1201_LITE = 403,
TPS_CLASS_TS01 = 500,
TPS_CLASS_TS02 = 501,
TPS_CLASS_TS03 = 502,
TPS_CLASS_TS05 = 503,
TPS_CLASS_TS06 = 504,
TPS_CLASS_TS07 = 505,
TPS_CLASS_TS10 = 506,
TPS_CLASS_GEOMAX02 = 550,
TPS_CLASS_GEOMAX03 = 551,
TPS_CLASS_GEOMAX05 = 552,
TPS_CLASS_GEOMAX07 = 553,
TPS_CLASS_STONEX02 = 570,
TPS_CLASS_STONEX05 = 571,
TPS_CLASS_TS1X_1 = 600,
TPS_CLASS_TS1X_2 = 601,
TPS_CLASS_TS1X_3 = 602,
TPS_CLASS_TS1X_4 = 603,
TPS_CLASS_TS1X_5 = 604,
TPS_CLASS_TS1X_7 = 605,
TPS_CLASS_TX50_0_5 = 650,
TPS_CLASS_TX50_1 = 651,
TPS_CLASS_ICx61 = 670,
TPS_CLASS_ICx62 = 671,
TPS_CLASS_ICx63 = 672,
TPS_CLASS_ICx65 = 673,
TPS_CLASS_ICx69 = 674,
TPS_CLASS_TS12_2 = 702,
TPS_CLASS_TS12_3 = 703,
/// <summary>
/// The numbering is irregular: TS12 uses 702/703/705/707 and TS1X_7 uses 605. Values must be
/// matched exactly, not derived from the names.
/// </summary>
TPS_CLASS_TS12_5 = 705,
TPS_CLASS_TS12_7 = 707,
TPS_CLASS_R9_2 = 802,
TPS_CLASS_R9_3 = 803,
TPS_CLASS_ZOOM80 = 810,
TPS_CLASS_ZOOM90 = 811,
TPS_CLASS_TS16 = 900,
TPS_CLASS_TX60 = 910,
TPS_CLASS_VOYAGER_TS10 = 920,
TPS_CLASS_VOYAGER_TS05 = 930,
TPS_CLASS_UNDEFINED = 9999,
}

public enum TPS_DEVICE_TYPE : int
{
/// <summary>
/// Mostly bit flags, so capabilities can be OR-combined. TC1/TC and TC2/TCR are aliases with the
/// values 1 and 2.
/// </summary>
TPS_DEVICE_T = 0,
TPS_DEVICE_MOT = 4,
TPS_DEVICE_ATR = 8,
TPS_DEVICE_EGL = 16,
TPS_DEVICE_DB = 32,
TPS_DEVICE_DL = 64,
TPS_DEVICE_LP = 128,
TPS_DEVICE_TC1 = 1,
TPS_DEVICE_TC2 = 2,
TPS_DEVICE_TC = 1,
TPS_DEVICE_TCR = 2,
TPS_DEVICE_ATC = 256,
TPS_DEVICE_LPNT = 512,
TPS_DEVICE_RL_EXT = 1024,
TPS_DEVICE_PS = 2048,
TPS_DEVICE_SIM = 16384,
/// <summary>
/// 65535 has all 16 low bits set. An AND test against UNDEFINED is true for every flag, so compare
/// it with ==.
/// </summary>
TPS_DEVICE_UNDEFINED = 65535,
}

public enum TPS_REFLESS_CLASS : int
{
TPS_REFLESS_NONE = 0,
TPS_REFLESS_R100 = 1,
TPS_REFLESS_R300 = 2,
TPS_REFLESS_R400 = 3,
TPS_REFLESS_R1000 = 4,
TPS_REFLESS_R30 = 5,
TPS_REFLESS_WFD = 6,
TPS_REFLESS_R500 = 7,
}

public enum TST_CAM : int
{
TST_CAM_SI0 = 0,
TST_CAM_SI1 = 1,
TST_CAM_SI2 = 2,
TST_CAM_VIS0 = 3,
TST_CAM_VIS1 = 4,
TST_CAM_VIS2 = 5,
TST_CAM_VIS3 = 6,
TST_CAM_VIS4 = 7,
}
#endregion
} // eof public class GeoComTypes
}
