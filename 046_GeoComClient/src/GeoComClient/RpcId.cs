/*
 * Maps each remote procedure name to an explicit integer code, so callers can send or match a
 * numeric identifier by name. Members are grouped by name prefix, and each prefix has its own
 * numeric band: for example, EDM is in the 1000s, TMC in the 2000s and CSV in the 5000s. Every
 * value is assigned explicitly, so reordering or inserting members never shifts existing codes.
 * Only editing a number changes what a member converts to.
 */
namespace GeoComClient
{
    /// <summary>
    /// The underlying type is the default int, so (int)RpcId.TMC_DOMEASURE yields 2008 and
    /// (RpcId)2008 yields that member back. Casting a number with no member, such as 2015, still
    /// succeeds but produces an unnamed value; its ToString is "2015" and Enum.IsDefined returns
    /// false for it.
    /// </summary>
    public enum RpcId
    {
        /// <summary>
        /// Zero is also default(RpcId), so an RpcId field or array slot that was never assigned
        /// reads as COM_NULLPROC rather than as an invalid value.
        /// </summary>
        COM_NULLPROC = 0,
        COM_GETSWVERSION = 110,
        COM_SWITCHONTPS = 111,
        COM_SWITCHOFFTPS = 112,
        COM_GETBINARYAVAILABLE = 113,
        COM_SETBINARYAVAILABLE = 114,
        COM_FORCETYPEGENERATION = 122,

        /// <summary>
        /// Get and set pairs usually sit on adjacent codes, but not in one fixed order
        /// (EDM_GETEGLINTENSITY is 1058 and its setter 1059), so neither code of a pair can be
        /// computed from the other.
        /// </summary>
        EDM_LASERPOINTER = 1004,
        EDM_GETEGLINTENSITY = 1058,
        EDM_SETEGLINTENSITY = 1059,
        EDM_SETBOOMERANGFILTER = 1061,
        EDM_SETDLINTENS = 1069,
        EDM_ISCONTMEASACTIVE = 1070,
        EDM_GETDLOPERATINGTIME = 1085,
        EDM_LASERONOFF = 1090,

        /// <summary>
        /// TMC codes run from 2003 to 2176.
        /// </summary>
        TMC_GETANGLE1 = 2003,
        TMC_SETINCLINESWITCH = 2006,
        TMC_GETINCLINESWITCH = 2007,
        TMC_DOMEASURE = 2008,
        TMC_GETSTATION = 2009,
        TMC_SETSTATION = 2010,
        TMC_GETHEIGHT = 2011,
        TMC_SETHEIGHT = 2012,
        /// <summary>
        /// The band has gaps: nothing is declared at 2015, between TMC_GETANGSWITCH and
        /// TMC_SETANGSWITCH, so codes cannot be walked by incrementing.
        /// </summary>
        TMC_GETANGSWITCH = 2014,
        TMC_SETANGSWITCH = 2016,
        TMC_SETHANDDIST = 2019,
        /// <summary>
        /// Here the setter has the lower code (2020 against 2021), the reverse of TMC_GETHEIGHT
        /// 2011 and TMC_SETHEIGHT 2012 just above.
        /// </summary>
        TMC_SETEDMMODE = 2020,
        TMC_GETEDMMODE = 2021,
        TMC_GETSIGNAL = 2022,
        TMC_GETPRISMCORR = 2023,
        TMC_SETPRISMCORR = 2024,
        TMC_GETFACE = 2026,
        TMC_SETATMCORR = 2028,
        TMC_GETATMCORR = 2029,
        TMC_SETREFRACTIVECORR = 2030,
        TMC_GETREFRACTIVECORR = 2031,
        TMC_GETCOORDINATE1 = 2082,
        TMC_SETREFRACTIVEMETHOD = 2090,
        TMC_GETREFRACTIVEMETHOD = 2091,
        /// <summary>
        /// A trailing digit, as in TMC_GETANGLE1 and TMC_GETANGLE5, marks a separate member with
        /// its own unrelated code.
        /// </summary>
        TMC_GETANGLE5 = 2107,
        TMC_GETSIMPLEMEA = 2108,
        TMC_SETORIENTATION = 2113,
        TMC_IFDATAAZECORRERROR = 2114,
        TMC_IFDATAINCCORRERROR = 2115,
        TMC_GETSIMPLECOORD = 2116,
        TMC_QUICKDIST = 2117,
        TMC_DEACTIVATEOFFSETDIST = 2125,
        TMC_GETSLOPEDISTCORR = 2126,
        TMC_DOMEASURE2 = 2127,
        TMC_SETATMPPM = 2148,
        TMC_GETATMPPM = 2151,
        TMC_SETGEOPPM = 2153,
        TMC_GETGEOPPM = 2154,
        TMC_GETFULLMEAS = 2167,
        TMC_GETRAWANGLE = 2169,
        TMC_GETORIANGLE = 2170,
        TMC_GETTILT = 2174,
        TMC_STARTDETFINEINCIDX = 2175,
        TMC_GETDETFINEINCIDXRESULT = 2176,

        /// <summary>
        /// CSV codes run from 5003 to 5199, MOT codes follow in the 6000s and AUT codes in the
        /// 9000s.
        /// </summary>
        CSV_GETINSTRUMENTNO = 5003,
        CSV_GETINSTRUMENTNAME = 5004,
        CSV_SETUSERINSTRUMENTNAME = 5005,
        CSV_GETUSERINSTRUMENTNAME = 5006,
        CSV_SETDATETIME = 5007,
        CSV_GETDATETIME = 5008,
        CSV_GETINTTEMP = 5011,
        CSV_GETSWVERSION2 = 5034,
        CSV_GETDEVICECONFIG = 5035,
        CSV_CHECKPOWER = 5039,
        CSV_SETLASERLOTINTENS = 5040,
        CSV_GETLASERLOTINTENS = 5041,
        CSV_GETLASERLOTSTATUS = 5042,
        CSV_SWITCHLASERLOT = 5043,
        CSV_GETREFLECTORLESSCLASS = 5100,
        CSV_GETAUTHENTICATIONPARAM = 5105,
        CSV_AUTHENTICATE = 5106,
        CSV_GETDATETIMECENTISEC = 5117,
        CSV_SETSTARTUPMESSAGEMODE = 5155,
        CSV_GETSTARTUPMESSAGEMODE = 5156,
        CSV_GETTEMP = 5158,
        CSV_SETCHARGING = 5161,
        CSV_GETCHARGING = 5162,
        CSV_SETPREFERREDPOWERSOURCE = 5163,
        CSV_GETPREFERREDPOWERSOURCE = 5164,
        CSV_GETVOLTAGE = 5165,
        CSV_CLEARAUTHENTICATION = 5178,
        CSV_FORWARDPORT = 5192,
        CSV_REMOVEINTERFACE = 5193,
        CSV_WRITETRACEIDENT = 5196,
        CSV_READTRACEIDENT = 5197,
        CSV_SETPOWERSTATE = 5198,
        CSV_GETPOWERSTATE = 5199,

        MOT_STARTCONTROLLER = 6001,
        MOT_STOPCONTROLLER = 6002,
        MOT_SETVELOCITY = 6004,
        MOT_READLOCKSTATUS = 6021,
        MOT_PAUSESCAN = 6053,
        MOT_SCANSPEED = 6059,
        MOT_SCANSPEED2 = 6081,
        MOT_SCANINIT2 = 6082,
        MOT_HALTSCAN = 6085,

        AUT_SETTOL = 9007,
        AUT_READTOL = 9008,
        AUT_SETTIMEOUT = 9011,
        AUT_READTIMEOUT = 9012,
        AUT_LOCKIN = 9013,
        AUT_LOCKOUT = 9014,
        AUT_SETATRSTATUS = 9018,
        AUT_GETATRSTATUS = 9019,
        AUT_SETLOCKSTATUS = 9020,
        AUT_GETLOCKSTATUS = 9021,
        AUT_MAKEPOSITIONING4 = 9027,
        AUT_CHANGEFACE4 = 9028,
        AUT_SEARCH2 = 9029,
        AUT_GETFINEADJUSTMODE = 9030,
        AUT_SETFINEADJUSTMODE = 9031,
        AUT_FINEADJUST3 = 9037,
        AUT_GETUSERSPIRAL = 9040,
        AUT_SETUSERSPIRAL = 9041,
        AUT_GETSEARCHAREA = 9042,
        AUT_SETSEARCHAREA = 9043,
        /// <summary>
        /// AUT_PS_ members (9047 to 9107) are interleaved with other AUT codes rather than given a
        /// band of their own.
        /// </summary>
        AUT_PS_SETRANGE = 9047,
        AUT_PS_ENABLERANGE = 9048,
        AUT_PS_SEARCHNEXT = 9051,
        AUT_PS_SEARCHWINDOW = 9052,
        AUT_FASTPOSITIONING = 9054,
        AUT_GETJOBPROGRESS = 9059,
        AUT_ABORTJOB = 9061,
        AUT_STARTMAKEPOSITIONING = 9073,
        AUT_STARTCHANGEFACE = 9074,
        AUT_STARTSEARCH = 9075,
        AUT_STARTFINEADJUST = 9076,
        AUT_WAITFORJOBRESULT = 9077,
        AUT_CAM_POSITTOPIXELCOORD = 9081,
        AUT_GETMOVESTATUS = 9100,
        AUT_GETLOCKFLYMODE = 9102,
        AUT_SETLOCKFLYMODE = 9103,
        AUT_PS_ADDEXCLUSIONREGION = 9104,
        AUT_PS_ENABLEEXCLUSIONREGIONS = 9105,
        AUT_PS_DELETEEXCLUSIONREGIONS = 9106,
        AUT_PS_GETEXCLUSIONREGION = 9107,

        /// <summary>
        /// Above 10000 the bands step further apart: BMM at 11003, CTL at 12003, SUP at 14001, BAP
        /// at 17008, AUS at 18005 and IOS at 20000.
        /// </summary>
        BMM_BEEPNORMAL = 11003,
        BMM_BEEPALARM = 11004,

        CTL_GETUPCOUNTER = 12003,

        SUP_GETCONFIG = 14001,
        SUP_SETCONFIG = 14002,
        SUP_SWITCHLOWTEMPCONTROL = 14003,

        BAP_SETPRISMTYPE = 17008,
        BAP_GETPRISMTYPE = 17009,
        BAP_MEASDISTANCEANGLE = 17017,
        BAP_GETMEASPRG = 17018,
        BAP_SETMEASPRG = 17019,
        BAP_SEARCHTARGET = 17020,
        BAP_SETTARGETTYPE = 17021,
        BAP_GETTARGETTYPE = 17022,
        BAP_GETPRISMDEF = 17023,
        BAP_SETPRISMTYPE2 = 17030,
        BAP_GETPRISMTYPE2 = 17031,
        BAP_SETUSERPRISMDEF = 17032,
        BAP_GETUSERPRISMDEF = 17033,
        BAP_GETATRSETTING = 17034,
        BAP_SETATRSETTING = 17035,
        BAP_GETREDATRFOV = 17036,
        BAP_SETREDATRFOV = 17037,
        BAP_GETATRPRECISE = 17039,
        BAP_SETATRPRECISE = 17040,

        AUS_SETUSERATRSTATE = 18005,
        AUS_GETUSERATRSTATE = 18006,
        AUS_SETUSERLOCKSTATE = 18007,
        AUS_GETUSERLOCKSTATE = 18008,

        IOS_BEEPOFF = 20000,
        IOS_BEEPON = 20001,
        IOS_RCTEST = 20006,

        /// <summary>
        /// KDM, FTR, IMG, CAM and SCN share the 23000s, each in its own hundred: 231xx, 233xx,
        /// 234xx, 236xx and 238xx.
        /// </summary>
        KDM_SETLCDPOWER = 23107,
        KDM_GETLCDPOWER = 23108,

        FTR_SETUPDOWNLOAD = 23303,
        FTR_DOWNLOAD = 23304,
        FTR_ABORTDOWNLOAD = 23305,
        FTR_SETUPLIST = 23306,
        FTR_LIST = 23307,
        FTR_ABORTLIST = 23308,
        FTR_DELETE = 23309,
        FTR_UPLOADXL = 23312,
        FTR_SETUPDOWNLOADLARGE = 23313,
        FTR_DOWNLOADXL = 23314,

        IMG_GETTCCCONFIG = 23400,
        IMG_SETTCCCONFIG = 23401,
        IMG_TAKETCCIMAGE = 23402,
        IMG_SETTCCEXPOSURETIME = 23403,

        CAM_SETZOOMFACTOR = 23608,
        CAM_GETZOOMFACTOR = 23609,
        CAM_GETCAMPOS = 23611,
        CAM_GETCAMVIEWINGDIR = 23613,
        CAM_GETCAMERAFOV = 23619,
        CAM_SETACTUALIMAGENAME = 23622,
        CAM_TAKEIMAGE = 23623,
        CAM_OVC_GETACTCAMERACENTRE = 23624,
        CAM_OVC_SETACTDISTANCE = 23625,
        CAM_SETWHITEBALANCEMODE = 23626,
        CAM_ISCAMERAREADY = 23627,
        CAM_SETCAMERAPROPERTIES = 23633,
        CAM_GETCAMERAPOWERSWITCH = 23636,
        CAM_SETCAMERAPOWERSWITCH = 23637,
        CAM_WAITFORCAMERAREADY = 23638,
        CAM_AF_GETMOTORPOSITION = 23644,
        CAM_AF_SETMOTORPOSITION = 23645,
        CAM_AF_SINGLESHOTAUTOFOCUS = 23662,
        CAM_AF_FOCUSBYCONTRASTAROUNDCURRENT = 23663,
        CAM_GETCHIPWINDOWSIZE = 23668,
        CAM_AF_CONTINUOUSAUTOFOCUS = 23669,
        CAM_OAC_GETCROSSHAIRPOS = 23671,
        CAM_STARTREMOTEVIDEO = 23675,
        CAM_STOPREMOTEVIDEO = 23676,
        CAM_AF_POSITFOCUSMOTORTOINFINITY = 23677,

        SCN_CREATESCAN = 23808,
        SCN_STARTSCAN = 23809,
        SCN_ADDSCANPOINT = 23810,
        SCN_SETANGLERESOLUTION = 23811,
        SCN_ABORTSCAN = 23812,
        SCN_PAUSESCAN = 23813,
        SCN_RESUMESCAN = 23814,
        SCN_WAITFORSCAN = 23815,
        SCN_GETSCANPROGRESS = 23816,
        SCN_GETMELTARIOFILENAME = 23817,
        SCN_SETSCANRATE = 23819,
        SCN_SETSCANMODE = 23820,
        SCN_SETMINMAXDIST = 23822,
        SCN_SETSTORESNR = 23825,
        SCN_GETSTORESNR = 23826,
        SCN_GETSCANRESULT = 23827,
        SCN_SETARTEFACTFILTER = 23829,
        SCN_GETARTEFACTFILTER = 23830,
        SCN_SETOUTLIERFILTER = 23831,
        SCN_GETOUTLIERFILTER = 23832,
        SCN_SETAVGSCANDIST = 23833,

        /// <summary>
        /// GPS uses the 30000s, and the highest code, 30361, still fits easily in the int
        /// underlying type.
        /// </summary>
        GPS_STOPLB2RECORDING = 30035,
        GPS_STARTLB2RECORDING = 30036,
        GPS_GETGPSTIME = 30037,

        TST_CAM_GETTESTCAMERACRC = 30361
    }
}
