/*
 * Turns each remote procedure into a typed C# method on top of GeoComBase, and keeps no state of
 * its own. Each method copies its inputs into an _arg object when there are several, calls one
 * RpcCall overload on the inherited m_ConnectionInterface with the RpcId for that procedure, and
 * copies a _res object into out parameters when several values come back. It then returns
 * RpcCall's int code unchanged. All methods share that one inherited connection, so it has to be
 * ready before the first call. A few overloads only fill fixed defaults and forward to the full
 * method.
 */
namespace GeoComClient
{
    using System.Runtime.CompilerServices;
    public class GeoCom : GeoComBase
    {
        /// <summary>
        /// Adds nothing to construction, so any state an instance has comes from the base class.
        /// Every method below dereferences the inherited m_ConnectionInterface, so it must be
        /// non-null by the first call or a NullReferenceException is thrown. The NoInlining
        /// attribute, here and on every method in the class, stops the JIT from inlining the body
        /// into callers, so each remote call keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GeoCom()
        {
        }

        /// <summary>
        /// Uses the receive-only pattern: the RpcCall overload with an out argument sends nothing
        /// but the RpcId and fills eState from the reply. eState is assigned whatever RpcCall
        /// wrote, whatever the returned code is, so callers check the code before trusting eState.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUS_GetUserAtrState(out GeoComTypes.ON_OFF_TYPE eState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUS_GETUSERATRSTATE, out eState);
            return returnValue;
        }

        /// <summary>
        /// Has the same receive-only shape as AUS_GetUserAtrState; only the RpcId differs, so that
        /// identifier alone decides which setting is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUS_GetUserLockState(out GeoComTypes.ON_OFF_TYPE eState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUS_GETUSERLOCKSTATE, out eState);
            return returnValue;
        }

        /// <summary>
        /// Uses the send-only pattern: the enum goes out as the single payload and only the int
        /// code comes back. Reading the value back takes a separate AUS_GetUserAtrState call with
        /// its own RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUS_SetUserAtrState(GeoComTypes.ON_OFF_TYPE eNewState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUS_SETUSERATRSTATE, eNewState);
            return returnValue;
        }

        /// <summary>
        /// Writes the setting that AUS_GetUserLockState reads. The enum passes through with no
        /// range check here, so an ON_OFF_TYPE cast from an arbitrary int reaches the connection
        /// exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUS_SetUserLockState(GeoComTypes.ON_OFF_TYPE eNewState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUS_SETUSERLOCKSTATE, eNewState);
            return returnValue;
        }

        /// <summary>
        /// Uses the parameterless pattern: only the RpcId is sent, through the non-generic RpcCall
        /// overload, and the int code is the whole result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_AbortJob()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.AUT_ABORTJOB);
            return returnValue;
        }

        /// <summary>
        /// Packs the three inputs into one AUT_CAM_PositToPixelCoord_arg because every RpcCall use
        /// in this class passes at most one outgoing value. All fields are set before the call, so
        /// the order of the assignments has no effect on what is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_CAM_PositToPixelCoord(GeoComTypes.CAM_ID_TYPE eCamID, double dXCoord, double dYCoord)
        {
            AUT_CAM_PositToPixelCoord_arg args = new AUT_CAM_PositToPixelCoord_arg();
            args.eCamID = eCamID;
            args.dXCoord = dXCoord;
            args.dYCoord = dYCoord;
            // The single-type-argument overload with a non-out value is the send-only form, so no
            // reply data is read back beyond the code.
            int returnValue = m_ConnectionInterface.RpcCall<AUT_CAM_PositToPixelCoord_arg>(RpcId.AUT_CAM_POSITTOPIXELCOORD, args);
            return returnValue;
        }

        /// <summary>
        /// Uses the same pack-then-send shape with three fields. bEnableERO is copied as a plain
        /// bool, and nothing but the code comes back, so the outcome of the request is visible only
        /// through that int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_ChangeFace4(GeoComTypes.AUT_POSMODE eMode, GeoComTypes.AUT_ATRMODE eATRMode, bool bEnableERO)
        {
            AUT_ChangeFace4_arg args = new AUT_ChangeFace4_arg();
            args.eMode = eMode;
            args.eATRMode = eATRMode;
            args.bEnableERO = bEnableERO;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_ChangeFace4_arg>(RpcId.AUT_CHANGEFACE4, args);
            return returnValue;
        }

        /// <summary>
        /// Copies dHz, dV, dAccuracy and eATRMode into the arg object and sends them. No unit
        /// conversion or bounds check is applied here, so the doubles reach the connection bit for
        /// bit as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_FastPositioning(double dHz, double dV, double dAccuracy, GeoComTypes.AUT_ATRMODE eATRMode)
        {
            AUT_FastPositioning_arg args = new AUT_FastPositioning_arg();
            args.dHz = dHz;
            args.dV = dV;
            args.dAccuracy = dAccuracy;
            args.eATRMode = eATRMode;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_FastPositioning_arg>(RpcId.AUT_FASTPOSITIONING, args);
            return returnValue;
        }

        /// <summary>
        /// Packs dSrchHz, dSrchV and bEnableERO into AUT_FineAdjust3_arg. AUT_StartFineAdjust takes
        /// the same two doubles but no bool, and it goes through a different RpcId and arg type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_FineAdjust3(double dSrchHz, double dSrchV, bool bEnableERO)
        {
            AUT_FineAdjust3_arg args = new AUT_FineAdjust3_arg();
            args.dSrchHz = dSrchHz;
            args.dSrchV = dSrchV;
            args.bEnableERO = bEnableERO;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_FineAdjust3_arg>(RpcId.AUT_FINEADJUST3, args);
            return returnValue;
        }

        /// <summary>
        /// Reads the value that AUT_SetATRStatus writes, using the receive-only overload with
        /// ON_OFF_TYPE as the reply type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetATRStatus(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_GETATRSTATUS, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Reads an AUT_ADJMODE value that has the same type AUT_SetFineAdjustMode sends, so a
        /// value read here can be written back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetFineAdjustMode(out GeoComTypes.AUT_ADJMODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_ADJMODE>(RpcId.AUT_GETFINEADJUSTMODE, out eMode);
            return returnValue;
        }

        /// <summary>
        /// Receives a short, so the progress value can only be in the range −32768 to 32767.
        /// Whatever the reply holds beyond that is decided by the connection's decoding, not by
        /// this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetJobProgress(out short rnProgress)
        {
            int returnValue = m_ConnectionInterface.RpcCall<short>(RpcId.AUT_GETJOBPROGRESS, out rnProgress);
            return returnValue;
        }

        /// <summary>
        /// Reads the value that AUT_SetLockFlyMode writes, with the receive-only ON_OFF_TYPE
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetLockFlyMode(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_GETLOCKFLYMODE, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Reads the value that AUT_SetLockStatus writes. It has a different RpcId from
        /// AUS_GetUserLockState even though both return ON_OFF_TYPE.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetLockStatus(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_GETLOCKSTATUS, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Receives an AUT_MOVESTATUS enum. Nothing here maps or validates it, so an out-of-range
        /// number from the reply would surface as an undefined enum value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetMoveStatus(out GeoComTypes.AUT_MOVESTATUS eMoveStatus)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_MOVESTATUS>(RpcId.AUT_GETMOVESTATUS, out eMoveStatus);
            return returnValue;
        }

        /// <summary>
        /// Receives the whole AUT_SEARCH_AREA struct in one value. AUT_SetSearchArea sends the same
        /// type, so a read-modify-write takes one call each way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetSearchArea(out GeoComTypes.AUT_SEARCH_AREA Area)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_SEARCH_AREA>(RpcId.AUT_GETSEARCHAREA, out Area);
            return returnValue;
        }

        /// <summary>
        /// Receives an AUT_SEARCH_SPIRAL struct, the same type that AUT_SetUserSpiral sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_GetUserSpiral(out GeoComTypes.AUT_SEARCH_SPIRAL SpiraDim)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_SEARCH_SPIRAL>(RpcId.AUT_GETUSERSPIRAL, out SpiraDim);
            return returnValue;
        }

        /// <summary>
        /// Is a parameterless call whose only result is the code; AUT_LockOut is its counterpart
        /// with a different RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_LockIn()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.AUT_LOCKIN);
            return returnValue;
        }

        /// <summary>
        /// Is parameterless like AUT_LockIn, and reports through the int code alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_LockOut()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.AUT_LOCKOUT);
            return returnValue;
        }

        /// <summary>
        /// Packs five inputs, two angles, two mode enums and a bool, into AUT_MakePositioning4_arg.
        /// AUT_StartMakePositioning sends the same first four without bEnableERO, under its own
        /// RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_MakePositioning4(double dHz, double dV, GeoComTypes.AUT_POSMODE ePOSMode, GeoComTypes.AUT_ATRMODE eATRMode, bool bEnableERO)
        {
            AUT_MakePositioning4_arg args = new AUT_MakePositioning4_arg();
            args.dHz = dHz;
            args.dV = dV;
            args.ePOSMode = ePOSMode;
            args.eATRMode = eATRMode;
            args.bEnableERO = bEnableERO;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_MakePositioning4_arg>(RpcId.AUT_MAKEPOSITIONING4, args);
            return returnValue;
        }

        /// <summary>
        /// Uses the send-and-receive pattern: seven inputs go out in one arg object and a single
        /// uint comes back directly as ulNumberExcludeRegion, with no _res object because there is
        /// only one output.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_AddExclusionRegion(double dHz, double dV, double dDistance, double dHzTolerance, double dVTolerance, double dDistanceTolerance, string szDescription, out uint ulNumberExcludeRegion)
        {
            AUT_PS_AddExclusionRegion_arg args = new AUT_PS_AddExclusionRegion_arg();
            args.dHz = dHz;
            args.dV = dV;
            args.dDistance = dDistance;
            args.dHzTolerance = dHzTolerance;
            args.dVTolerance = dVTolerance;
            args.dDistanceTolerance = dDistanceTolerance;
            // The string reference is stored as given, with no null or length check here, so how
            // an empty or null description is encoded depends on the connection's serializer.
            args.szDescription = szDescription;
            // The two-type-argument overload sends args and fills the uint out parameter from the
            // reply in the same call.
            int returnValue = m_ConnectionInterface.RpcCall<AUT_PS_AddExclusionRegion_arg, uint>(RpcId.AUT_PS_ADDEXCLUSIONREGION, args, out ulNumberExcludeRegion);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId. Nothing here tracks the regions added through
        /// AUT_PS_AddExclusionRegion, so no local state needs to be cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_DeleteExclusionRegions()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.AUT_PS_DELETEEXCLUSIONREGIONS);
            return returnValue;
        }

        /// <summary>
        /// Sends one AUT_PS_APPLY_EXCLUDE_REGIONS enum value as the payload, despite the ui prefix
        /// on the parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_EnableExclusionRegions(GeoComTypes.AUT_PS_APPLY_EXCLUDE_REGIONS uiEnableExclusionRegions)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_PS_APPLY_EXCLUDE_REGIONS>(RpcId.AUT_PS_ENABLEEXCLUSIONREGIONS, uiEnableExclusionRegions);
            return returnValue;
        }

        /// <summary>
        /// Sends a single bool; the range limits themselves go through AUT_PS_SetRange.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_EnableRange(bool bEnabled)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.AUT_PS_ENABLERANGE, bEnabled);
            return returnValue;
        }

        /// <summary>
        /// Mirrors AUT_PS_AddExclusionRegion: a uint of the type Add hands back is sent, and the
        /// same seven fields that Add sends come back, unpacked from one _res object into seven out
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_GetExclusionRegion(uint ulNumberExcludeRegion, out double dHz, out double dV, out double dDistance, out double dHzTolerance, out double dVTolerance, out double dDistanceTolerance, out string szDescription)
        {
            // res is left unassigned because RpcCall's out argument must assign it. The seven
            // copies below run only when RpcCall returns normally, and they run whatever code it
            // returns.
            AUT_PS_GetExclusionRegion_res res;
            int returnValue = m_ConnectionInterface.RpcCall<uint, AUT_PS_GetExclusionRegion_res>(RpcId.AUT_PS_GETEXCLUSIONREGION, ulNumberExcludeRegion, out res);
            dHz = res.dHz;
            dV = res.dV;
            dDistance = res.dDistance;
            dHzTolerance = res.dHzTolerance;
            dVTolerance = res.dVTolerance;
            dDistanceTolerance = res.dDistanceTolerance;
            // szDescription receives the same string reference held in res, so no new string is
            // built here.
            szDescription = res.szDescription;
            return returnValue;
        }

        /// <summary>
        /// Packs an int direction and a bool into one arg object. lDirection is a signed int and is
        /// not checked, so any value, negative included, is sent as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_SearchNext(int lDirection, bool bSwing)
        {
            AUT_PS_SearchNext_arg args = new AUT_PS_SearchNext_arg();
            args.lDirection = lDirection;
            args.bSwing = bSwing;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_PS_SearchNext_arg>(RpcId.AUT_PS_SEARCHNEXT, args);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and reports through the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_SearchWindow()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.AUT_PS_SEARCHWINDOW);
            return returnValue;
        }

        /// <summary>
        /// Packs lMinDist and lMaxDist as two ints. Nothing here enforces lMinDist ≤ lMaxDist, so a
        /// pair such as (100, 50) is sent exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_PS_SetRange(int lMinDist, int lMaxDist)
        {
            AUT_PS_SetRange_arg args = new AUT_PS_SetRange_arg();
            args.lMinDist = lMinDist;
            args.lMaxDist = lMaxDist;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_PS_SetRange_arg>(RpcId.AUT_PS_SETRANGE, args);
            return returnValue;
        }

        /// <summary>
        /// Receives an AUT_TIMEOUT struct, the type AUT_SetTimeout sends, so read and write use one
        /// shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_ReadTimeout(out GeoComTypes.AUT_TIMEOUT rTimeoutPar)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_TIMEOUT>(RpcId.AUT_READTIMEOUT, out rTimeoutPar);
            return returnValue;
        }

        /// <summary>
        /// Receives an AUT_POSTOL struct, the type that AUT_SetTol sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_ReadTol(out GeoComTypes.AUT_POSTOL TolPar)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_POSTOL>(RpcId.AUT_READTOL, out TolPar);
            return returnValue;
        }

        /// <summary>
        /// Packs two area doubles and bEnableERO. AUT_StartSearch sends the same two doubles
        /// without the bool, under a different RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_Search2(double dHz_Area, double dV_Area, bool bEnableERO)
        {
            AUT_Search2_arg args = new AUT_Search2_arg();
            args.dHz_Area = dHz_Area;
            args.dV_Area = dV_Area;
            args.bEnableERO = bEnableERO;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_Search2_arg>(RpcId.AUT_SEARCH2, args);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that AUT_GetATRStatus reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetATRStatus(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_SETATRSTATUS, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends the AUT_ADJMODE value that AUT_GetFineAdjustMode returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetFineAdjustMode(GeoComTypes.AUT_ADJMODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_ADJMODE>(RpcId.AUT_SETFINEADJUSTMODE, eMode);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that AUT_GetLockFlyMode reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetLockFlyMode(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_SETLOCKFLYMODE, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that AUT_GetLockStatus reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetLockStatus(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.AUT_SETLOCKSTATUS, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends a whole AUT_SEARCH_AREA as the single payload, so every field in it is written at
        /// once and none can be skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetSearchArea(GeoComTypes.AUT_SEARCH_AREA Area)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_SEARCH_AREA>(RpcId.AUT_SETSEARCHAREA, Area);
            return returnValue;
        }

        /// <summary>
        /// Sends the AUT_TIMEOUT struct that AUT_ReadTimeout returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetTimeout(GeoComTypes.AUT_TIMEOUT TimeoutPar)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_TIMEOUT>(RpcId.AUT_SETTIMEOUT, TimeoutPar);
            return returnValue;
        }

        /// <summary>
        /// Sends the AUT_POSTOL struct that AUT_ReadTol returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetTol(GeoComTypes.AUT_POSTOL TolPar)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_POSTOL>(RpcId.AUT_SETTOL, TolPar);
            return returnValue;
        }

        /// <summary>
        /// Sends the AUT_SEARCH_SPIRAL struct that AUT_GetUserSpiral returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_SetUserSpiral(GeoComTypes.AUT_SEARCH_SPIRAL SpiraDim)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.AUT_SEARCH_SPIRAL>(RpcId.AUT_SETUSERSPIRAL, SpiraDim);
            return returnValue;
        }

        /// <summary>
        /// Packs two mode enums into AUT_StartChangeFace_arg. Unlike AUT_ChangeFace4 it has no
        /// bEnableERO field, and it uses its own RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_StartChangeFace(GeoComTypes.AUT_POSMODE ePOSMode, GeoComTypes.AUT_ATRMODE eATRMode)
        {
            AUT_StartChangeFace_arg args = new AUT_StartChangeFace_arg();
            args.ePOSMode = ePOSMode;
            args.eATRMode = eATRMode;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_StartChangeFace_arg>(RpcId.AUT_STARTCHANGEFACE, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the two search doubles into AUT_StartFineAdjust_arg and returns only the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_StartFineAdjust(double dSrchHz, double dSrchV)
        {
            AUT_StartFineAdjust_arg args = new AUT_StartFineAdjust_arg();
            args.dSrchHz = dSrchHz;
            args.dSrchV = dSrchV;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_StartFineAdjust_arg>(RpcId.AUT_STARTFINEADJUST, args);
            return returnValue;
        }

        /// <summary>
        /// Has the same four inputs as AUT_MakePositioning4 minus bEnableERO, packed into a
        /// separate arg type under a separate RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_StartMakePositioning(double dHz, double dV, GeoComTypes.AUT_POSMODE ePOSMode, GeoComTypes.AUT_ATRMODE eATRMode)
        {
            AUT_StartMakePositioning_arg args = new AUT_StartMakePositioning_arg();
            args.dHz = dHz;
            args.dV = dV;
            args.ePOSMode = ePOSMode;
            args.eATRMode = eATRMode;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_StartMakePositioning_arg>(RpcId.AUT_STARTMAKEPOSITIONING, args);
            return returnValue;
        }

        /// <summary>
        /// Packs dHz_Area and dV_Area into AUT_StartSearch_arg and sends them; only the code comes
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_StartSearch(double dHz_Area, double dV_Area)
        {
            AUT_StartSearch_arg args = new AUT_StartSearch_arg();
            args.dHz_Area = dHz_Area;
            args.dV_Area = dV_Area;
            int returnValue = m_ConnectionInterface.RpcCall<AUT_StartSearch_arg>(RpcId.AUT_STARTSEARCH, args);
            return returnValue;
        }

        /// <summary>
        /// Sends lTimeout_ms as a single int, and the code is the whole result. This method does no
        /// waiting or timing of its own, so how long the call takes depends on RpcCall and the
        /// reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AUT_WaitForJobResult(int lTimeout_ms)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.AUT_WAITFORJOBRESULT, lTimeout_ms);
            return returnValue;
        }

        /// <summary>
        /// Receives an ON_OFF_TYPE whose out parameter is named reRedFov, the same name
        /// BAP_GetRedATRFov uses, although the two go through different RpcIds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetATRPrecise(out GeoComTypes.ON_OFF_TYPE reRedFov)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.BAP_GETATRPRECISE, out reRedFov);
            return returnValue;
        }

        /// <summary>
        /// Receives a BAP_ATRSETTING enum, the same type BAP_SetATRSetting sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetATRSetting(out GeoComTypes.BAP_ATRSETTING reATRSetting)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_ATRSETTING>(RpcId.BAP_GETATRSETTING, out reATRSetting);
            return returnValue;
        }

        /// <summary>
        /// Receives a BAP_USER_MEASPRG, the same type that BAP_SetMeasPrg sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetMeasPrg(out GeoComTypes.BAP_USER_MEASPRG eMeasPrg)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_USER_MEASPRG>(RpcId.BAP_GETMEASPRG, out eMeasPrg);
            return returnValue;
        }

        /// <summary>
        /// Uses the send-and-receive pattern with no packing: the BAP_PRISMTYPE enum is sent
        /// directly and a BAP_PRISMDEF struct is filled from the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetPrismDef(GeoComTypes.BAP_PRISMTYPE ePrismType, out GeoComTypes.BAP_PRISMDEF PrismDef)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_PRISMTYPE, GeoComTypes.BAP_PRISMDEF>(RpcId.BAP_GETPRISMDEF, ePrismType, out PrismDef);
            return returnValue;
        }

        /// <summary>
        /// Receives the single BAP_PRISMTYPE. BAP_GetPrismType2 also returns a name, under a
        /// different RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetPrismType(out GeoComTypes.BAP_PRISMTYPE Prism)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_PRISMTYPE>(RpcId.BAP_GETPRISMTYPE, out Prism);
            return returnValue;
        }

        /// <summary>
        /// Receives one BAP_GetPrismType2_res and splits it into the enum and the name string,
        /// copied after the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetPrismType2(out GeoComTypes.BAP_PRISMTYPE rePrismType, out string szPrismName)
        {
            BAP_GetPrismType2_res res;
            int returnValue = m_ConnectionInterface.RpcCall<BAP_GetPrismType2_res>(RpcId.BAP_GETPRISMTYPE2, out res);
            rePrismType = res.rePrismType;
            szPrismName = res.szPrismName;
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that BAP_SetRedATRFov sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetRedATRFov(out GeoComTypes.ON_OFF_TYPE reRedFov)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.BAP_GETREDATRFOV, out reRedFov);
            return returnValue;
        }

        /// <summary>
        /// Receives the BAP_TARGET_TYPE that BAP_SetTargetType sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetTargetType(out GeoComTypes.BAP_TARGET_TYPE eTargetType)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_TARGET_TYPE>(RpcId.BAP_GETTARGETTYPE, out eTargetType);
            return returnValue;
        }

        /// <summary>
        /// Sends the prism name string as the single input and unpacks three outputs from one _res
        /// object. The same three fields, plus the name, are what BAP_SetUserPrismDef sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_GetUserPrismDef(string szPrismName, out double rdAddConst, out GeoComTypes.BAP_REFLTYPE reReflType, out string szCreator)
        {
            BAP_GetUserPrismDef_res res;
            int returnValue = m_ConnectionInterface.RpcCall<string, BAP_GetUserPrismDef_res>(RpcId.BAP_GETUSERPRISMDEF, szPrismName, out res);
            rdAddConst = res.rdAddConst;
            reReflType = res.reReflType;
            szCreator = res.szCreator;
            return returnValue;
        }

        /// <summary>
        /// DistMode is a ref parameter: its current value is sent, and afterwards it is replaced by
        /// the DistMode field of the reply. The measured dHz, dV and dDist come back in the same
        /// _res object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_MeasDistanceAngle(out double dHz, out double dV, out double dDist, ref GeoComTypes.BAP_MEASURE_PRG DistMode)
        {
            BAP_MeasDistanceAngle_res res;
            // The caller's DistMode is passed by value into RpcCall here, so the reply cannot
            // change it until the explicit copy below.
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_MEASURE_PRG, BAP_MeasDistanceAngle_res>(RpcId.BAP_MEASDISTANCEANGLE, DistMode, out res);
            dHz = res.dHz;
            dV = res.dV;
            dDist = res.dDist;
            // Overwrites the caller's variable, so after the call it holds what came back, not
            // what was sent. If the reply's field is the same value, the caller sees no change.
            DistMode = res.DistMode;
            return returnValue;
        }

        /// <summary>
        /// Sends bReserved as a single bool; the value is passed through without interpretation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SearchTarget(bool bReserved)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.BAP_SEARCHTARGET, bReserved);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that BAP_GetATRPrecise reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetATRPrecise(GeoComTypes.ON_OFF_TYPE eAtrPrecise)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.BAP_SETATRPRECISE, eAtrPrecise);
            return returnValue;
        }

        /// <summary>
        /// Sends the BAP_ATRSETTING enum that BAP_GetATRSetting returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetATRSetting(GeoComTypes.BAP_ATRSETTING eATRSetting)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_ATRSETTING>(RpcId.BAP_SETATRSETTING, eATRSetting);
            return returnValue;
        }

        /// <summary>
        /// Sends the BAP_USER_MEASPRG enum that BAP_GetMeasPrg returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetMeasPrg(GeoComTypes.BAP_USER_MEASPRG eMeasPrg)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_USER_MEASPRG>(RpcId.BAP_SETMEASPRG, eMeasPrg);
            return returnValue;
        }

        /// <summary>
        /// Sends only the enum. BAP_SetPrismType2 also sends a name, under its own RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetPrismType(GeoComTypes.BAP_PRISMTYPE Prism)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_PRISMTYPE>(RpcId.BAP_SETPRISMTYPE, Prism);
            return returnValue;
        }

        /// <summary>
        /// Packs the enum and the name string into BAP_SetPrismType2_arg, the same two values
        /// BAP_GetPrismType2 returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetPrismType2(GeoComTypes.BAP_PRISMTYPE ePrismType, string szPrismName)
        {
            BAP_SetPrismType2_arg args = new BAP_SetPrismType2_arg();
            args.ePrismType = ePrismType;
            args.szPrismName = szPrismName;
            int returnValue = m_ConnectionInterface.RpcCall<BAP_SetPrismType2_arg>(RpcId.BAP_SETPRISMTYPE2, args);
            return returnValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetRedATRFov(GeoComTypes.ON_OFF_TYPE eRedFov)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.BAP_SETREDATRFOV, eRedFov);
            return returnValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetTargetType(GeoComTypes.BAP_TARGET_TYPE eTargetType)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.BAP_TARGET_TYPE>(RpcId.BAP_SETTARGETTYPE, eTargetType);
            return returnValue;
        }

        /// <summary>
        /// Packs four inputs, two strings, a double and an enum, into one arg object. These are the
        /// same fields BAP_GetUserPrismDef returns for a given name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BAP_SetUserPrismDef(string szPrismName, double dAddConst, GeoComTypes.BAP_REFLTYPE eReflType, string szCreator)
        {
            BAP_SetUserPrismDef_arg args = new BAP_SetUserPrismDef_arg();
            args.szPrismName = szPrismName;
            args.dAddConst = dAddConst;
            args.eReflType = eReflType;
            args.szCreator = szCreator;
            int returnValue = m_ConnectionInterface.RpcCall<BAP_SetUserPrismDef_arg>(RpcId.BAP_SETUSERPRISMDEF, args);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId; BMM_BeepNormal has the same shape with a different id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BMM_BeepAlarm()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.BMM_BEEPALARM);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BMM_BeepNormal()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.BMM_BEEPNORMAL);
            return returnValue;
        }

        /// <summary>
        /// Sends a single bool, bStart, as the payload. The same RpcId is used whether the value is
        /// true or false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_ContinuousAutofocus(bool bStart)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.CAM_AF_CONTINUOUSAUTOFOCUS, bStart);
            return returnValue;
        }

        /// <summary>
        /// Sends nSteps as a short, so the value sent can only be in the range −32768 to 32767.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_FocusByContrastAroundCurrent(short nSteps)
        {
            int returnValue = m_ConnectionInterface.RpcCall<short>(RpcId.CAM_AF_FOCUSBYCONTRASTAROUNDCURRENT, nSteps);
            return returnValue;
        }

        /// <summary>
        /// Receives an int position, the same type CAM_AF_SetMotorPosition sends, so a read value
        /// can be written back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_GetMotorPosition(out int lMotorPosition)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.CAM_AF_GETMOTORPOSITION, out lMotorPosition);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId; no position value travels either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_PositFocusMotorToInfinity()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.CAM_AF_POSITFOCUSMOTORTOINFINITY);
            return returnValue;
        }

        /// <summary>
        /// Sends the int position that CAM_AF_GetMotorPosition reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_SetMotorPosition(int lMotorPosition)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.CAM_AF_SETMOTORPOSITION, lMotorPosition);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId. CAM_AF_ContinuousAutofocus is the variant that takes a start/stop
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_AF_SingleShotAutofocus()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.CAM_AF_SINGLESHOTAUTOFOCUS);
            return returnValue;
        }

        /// <summary>
        /// Sends the CAM_ID_TYPE directly and fills a CAM_3D_COORD_TYPE struct from the reply, in
        /// one send-and-receive call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetCamPos(GeoComTypes.CAM_ID_TYPE CamID, out GeoComTypes.CAM_3D_COORD_TYPE rCameraPosition)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE, GeoComTypes.CAM_3D_COORD_TYPE>(RpcId.CAM_GETCAMPOS, CamID, out rCameraPosition);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id and dDistance into an arg object. The single CAM_3D_COORD_TYPE
        /// output comes straight back through the out parameter, so no _res object is needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetCamViewingDir(GeoComTypes.CAM_ID_TYPE CamID, double dDistance, out GeoComTypes.CAM_3D_COORD_TYPE rCameraDirection)
        {
            CAM_GetCamViewingDir_arg args = new CAM_GetCamViewingDir_arg();
            args.CamID = CamID;
            args.dDistance = dDistance;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_GetCamViewingDir_arg, GeoComTypes.CAM_3D_COORD_TYPE>(RpcId.CAM_GETCAMVIEWINGDIR, args, out rCameraDirection);
            return returnValue;
        }

        /// <summary>
        /// Uses both packing steps: two inputs go out in one arg object, and two doubles come back
        /// in one _res object that is unpacked after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetCameraFoV(GeoComTypes.CAM_ID_TYPE CamID, GeoComTypes.CAM_ZOOM_FACTOR_TYPE eZoomFactor, out double rFoVHz, out double rFoVV)
        {
            CAM_GetCameraFoV_arg args = new CAM_GetCameraFoV_arg();
            // res is declared before args is filled; only RpcCall's out argument assigns it.
            CAM_GetCameraFoV_res res;
            args.CamID = CamID;
            args.eZoomFactor = eZoomFactor;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_GetCameraFoV_arg, CAM_GetCameraFoV_res>(RpcId.CAM_GETCAMERAFOV, args, out res);
            rFoVHz = res.rFoVHz;
            rFoVV = res.rFoVV;
            return returnValue;
        }

        /// <summary>
        /// Sends the camera id and receives the ON_OFF_TYPE that CAM_SetCameraPowerSwitch writes
        /// for that id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetCameraPowerSwitch(GeoComTypes.CAM_ID_TYPE CamID, out GeoComTypes.ON_OFF_TYPE reSwitch)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE, GeoComTypes.ON_OFF_TYPE>(RpcId.CAM_GETCAMERAPOWERSWITCH, CamID, out reSwitch);
            return returnValue;
        }

        /// <summary>
        /// Sends a camera id and receives a CAM_2D_COORD_TYPE struct directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetChipWindowSize(GeoComTypes.CAM_ID_TYPE CamID, out GeoComTypes.CAM_2D_COORD_TYPE rChipWindowSize)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE, GeoComTypes.CAM_2D_COORD_TYPE>(RpcId.CAM_GETCHIPWINDOWSIZE, CamID, out rChipWindowSize);
            return returnValue;
        }

        /// <summary>
        /// Sends the camera id and receives the CAM_ZOOM_FACTOR_TYPE that CAM_SetZoomFactor writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_GetZoomFactor(GeoComTypes.CAM_ID_TYPE CamID, out GeoComTypes.CAM_ZOOM_FACTOR_TYPE rZoomFactor)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE, GeoComTypes.CAM_ZOOM_FACTOR_TYPE>(RpcId.CAM_GETZOOMFACTOR, CamID, out rZoomFactor);
            return returnValue;
        }

        /// <summary>
        /// Sends only the camera id; readiness is reported through the int code alone, with no out
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_IsCameraReady(GeoComTypes.CAM_ID_TYPE CamID)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE>(RpcId.CAM_ISCAMERAREADY, CamID);
            return returnValue;
        }

        /// <summary>
        /// Receives a CAM_2D_COORD_TYPE without sending any input besides the RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_OAC_GetCrossHairPos(out GeoComTypes.CAM_2D_COORD_TYPE roCrossHairPos)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_2D_COORD_TYPE>(RpcId.CAM_OAC_GETCROSSHAIRPOS, out roCrossHairPos);
            return returnValue;
        }

        /// <summary>
        /// Receives two doubles in one _res object and copies them into separate out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_OVC_GetActCameraCentre(out double rdXCentre, out double rdYCentre)
        {
            CAM_OVC_GetActCameraCentre_res res;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_OVC_GetActCameraCentre_res>(RpcId.CAM_OVC_GETACTCAMERACENTRE, out res);
            rdXCentre = res.rdXCentre;
            rdYCentre = res.rdYCentre;
            return returnValue;
        }

        /// <summary>
        /// Packs a distance double and a bool into one arg object; only the code comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_OVC_SetActDistance(double dDist, bool bFace1)
        {
            CAM_OVC_SetActDistance_arg args = new CAM_OVC_SetActDistance_arg();
            args.dDist = dDist;
            args.bFace1 = bFace1;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_OVC_SetActDistance_arg>(RpcId.CAM_OVC_SETACTDISTANCE, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id, a name string and an int number. The string goes into the arg
        /// object as given, with no null or empty check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_SetActualImageName(GeoComTypes.CAM_ID_TYPE CamID, string szName, int lNumber)
        {
            CAM_SetActualImageName_arg args = new CAM_SetActualImageName_arg();
            args.CamID = CamID;
            args.szName = szName;
            args.lNumber = lNumber;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_SetActualImageName_arg>(RpcId.CAM_SETACTUALIMAGENAME, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id and the ON_OFF_TYPE; CAM_GetCameraPowerSwitch reads the same value
        /// back by id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_SetCameraPowerSwitch(GeoComTypes.CAM_ID_TYPE CamID, GeoComTypes.ON_OFF_TYPE eSwitch)
        {
            CAM_SetCameraPowerSwitch_arg args = new CAM_SetCameraPowerSwitch_arg();
            args.CamID = CamID;
            args.eSwitch = eSwitch;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_SetCameraPowerSwitch_arg>(RpcId.CAM_SETCAMERAPOWERSWITCH, args);
            return returnValue;
        }

        /// <summary>
        /// Packs four enums into one arg object, so all of them are sent together and none can be
        /// left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_SetCameraProperties(GeoComTypes.CAM_ID_TYPE CamID, GeoComTypes.CAM_RESOLUTION_TYPE CamResolution, GeoComTypes.CAM_COMPRESSION_TYPE CamCompression, GeoComTypes.CAM_JPEG_COMPR_QUALITY_TYPE JpegComprQuality)
        {
            CAM_SetCameraProperties_arg args = new CAM_SetCameraProperties_arg();
            args.CamID = CamID;
            args.CamResolution = CamResolution;
            args.CamCompression = CamCompression;
            args.JpegComprQuality = JpegComprQuality;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_SetCameraProperties_arg>(RpcId.CAM_SETCAMERAPROPERTIES, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id and the white balance enum into CAM_SetWhiteBalanceMode_arg.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_SetWhiteBalanceMode(GeoComTypes.CAM_ID_TYPE CamID, GeoComTypes.CAM_WHITE_BALANCE_TYPE eWhiteBalanceMode)
        {
            CAM_SetWhiteBalanceMode_arg args = new CAM_SetWhiteBalanceMode_arg();
            args.CamID = CamID;
            args.eWhiteBalanceMode = eWhiteBalanceMode;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_SetWhiteBalanceMode_arg>(RpcId.CAM_SETWHITEBALANCEMODE, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id and the zoom enum; CAM_GetZoomFactor returns the same enum type for
        /// an id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_SetZoomFactor(GeoComTypes.CAM_ID_TYPE CamID, GeoComTypes.CAM_ZOOM_FACTOR_TYPE ZoomFactor)
        {
            CAM_SetZoomFactor_arg args = new CAM_SetZoomFactor_arg();
            args.CamID = CamID;
            args.ZoomFactor = ZoomFactor;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_SetZoomFactor_arg>(RpcId.CAM_SETZOOMFACTOR, args);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id with two shorts. Each short limits nFrameRate and nBitRate to −32768
        /// to 32767 before anything is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_StartRemoteVideo(GeoComTypes.CAM_ID_TYPE eCamId, short nFrameRate, short nBitRate)
        {
            CAM_StartRemoteVideo_arg args = new CAM_StartRemoteVideo_arg();
            args.eCamId = eCamId;
            args.nFrameRate = nFrameRate;
            args.nBitRate = nBitRate;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_StartRemoteVideo_arg>(RpcId.CAM_STARTREMOTEVIDEO, args);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and takes no camera id, unlike CAM_StartRemoteVideo.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_StopRemoteVideo()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.CAM_STOPREMOTEVIDEO);
            return returnValue;
        }

        /// <summary>
        /// Sends only the camera id and returns the code. No image data comes back through this
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_TakeImage(GeoComTypes.CAM_ID_TYPE CamID)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CAM_ID_TYPE>(RpcId.CAM_TAKEIMAGE, CamID);
            return returnValue;
        }

        /// <summary>
        /// Packs the camera id with a uint ulTimeout, ranging from 0 to 4294967295. This method
        /// does not wait itself, so any wait happens within RpcCall.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CAM_WaitForCameraReady(GeoComTypes.CAM_ID_TYPE CamID, uint ulTimeout)
        {
            CAM_WaitForCameraReady_arg args = new CAM_WaitForCameraReady_arg();
            args.CamID = CamID;
            args.ulTimeout = ulTimeout;
            int returnValue = m_ConnectionInterface.RpcCall<CAM_WaitForCameraReady_arg>(RpcId.CAM_WAITFORCAMERAREADY, args);
            return returnValue;
        }

        /// <summary>
        /// Packs four COM_ enums into one arg object and returns only the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_ForceTypeGeneration(GeoComTypes.COM_PORT ports, GeoComTypes.COM_FORMAT format, GeoComTypes.COM_BAUD_RATE baudRate, GeoComTypes.COM_TPS_STATUS tpsStatus)
        {
            COM_ForceTypeGeneration_arg args = new COM_ForceTypeGeneration_arg();
            args.ports = ports;
            args.format = format;
            args.baudRate = baudRate;
            args.tpsStatus = tpsStatus;
            int returnValue = m_ConnectionInterface.RpcCall<COM_ForceTypeGeneration_arg>(RpcId.COM_FORCETYPEGENERATION, args);
            return returnValue;
        }

        /// <summary>
        /// Receives a bool, the same type COM_SetBinaryAvailable sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_GetBinaryAvailable(out bool bAvailable)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.COM_GETBINARYAVAILABLE, out bAvailable);
            return returnValue;
        }

        /// <summary>
        /// Receives three shorts in one COM_GetSWVersion_res object. CSV_GetSWVersion2 has the
        /// identical out signature but a different RpcId and result type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_GetSWVersion(out short nRelease, out short nVersion, out short nSubVersion)
        {
            COM_GetSWVersion_res res;
            int returnValue = m_ConnectionInterface.RpcCall<COM_GetSWVersion_res>(RpcId.COM_GETSWVERSION, out res);
            nRelease = res.nRelease;
            nVersion = res.nVersion;
            nSubVersion = res.nSubVersion;
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and reads nothing back, so the int code is the only thing it
        /// yields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_NullProc()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.COM_NULLPROC);
            return returnValue;
        }

        /// <summary>
        /// Sends the bool that COM_GetBinaryAvailable reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_SetBinaryAvailable(bool bAvailable)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.COM_SETBINARYAVAILABLE, bAvailable);
            return returnValue;
        }

        /// <summary>
        /// Sends a single COM_TPS_STOP_MODE enum. COM_SwitchOnTPS takes a different enum type under
        /// another RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_SwitchOffTPS(GeoComTypes.COM_TPS_STOP_MODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.COM_TPS_STOP_MODE>(RpcId.COM_SWITCHOFFTPS, eMode);
            return returnValue;
        }

        /// <summary>
        /// Sends a single COM_TPS_STARTUP_MODE enum and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int COM_SwitchOnTPS(GeoComTypes.COM_TPS_STARTUP_MODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.COM_TPS_STARTUP_MODE>(RpcId.COM_SWITCHONTPS, eMode);
            return returnValue;
        }

        /// <summary>
        /// Packs the key string and the int lSessionId into one arg object and returns only the
        /// code. This class keeps no copy of either value after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_Authenticate(string szAuthenticationKey, int lSessionId)
        {
            CSV_Authenticate_arg args = new CSV_Authenticate_arg();
            args.szAuthenticationKey = szAuthenticationKey;
            args.lSessionId = lSessionId;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_Authenticate_arg>(RpcId.CSV_AUTHENTICATE, args);
            return returnValue;
        }

        /// <summary>
        /// Receives three values in one CSV_CheckPower_res: a ushort capacity from 0 to 65535 and
        /// two CSV_POWER_PATH enums.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_CheckPower(out ushort unCapacity, out GeoComTypes.CSV_POWER_PATH eActivePower, out GeoComTypes.CSV_POWER_PATH ePowerSuggest)
        {
            CSV_CheckPower_res res;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_CheckPower_res>(RpcId.CSV_CHECKPOWER, out res);
            unCapacity = res.unCapacity;
            eActivePower = res.eActivePower;
            ePowerSuggest = res.ePowerSuggest;
            return returnValue;
        }

        /// <summary>
        /// Sends a single uint. Any bit meaning in ulFeaturesToClear is left to the receiving side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_ClearAuthentication(uint ulFeaturesToClear)
        {
            int returnValue = m_ConnectionInterface.RpcCall<uint>(RpcId.CSV_CLEARAUTHENTICATION, ulFeaturesToClear);
            return returnValue;
        }

        /// <summary>
        /// Packs the source and destination CSV_PORT values. Nothing here rejects the same port for
        /// both, so that pair is sent as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_ForwardPort(GeoComTypes.CSV_PORT eSrcPort, GeoComTypes.CSV_PORT eDstPort)
        {
            CSV_ForwardPort_arg args = new CSV_ForwardPort_arg();
            args.eSrcPort = eSrcPort;
            args.eDstPort = eDstPort;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_ForwardPort_arg>(RpcId.CSV_FORWARDPORT, args);
            return returnValue;
        }

        /// <summary>
        /// Receives an int session id of the same type that CSV_Authenticate sends as lSessionId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetAuthenticationParam(out int rlSessionId)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.CSV_GETAUTHENTICATIONPARAM, out rlSessionId);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that CSV_SetCharging sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetCharging(out GeoComTypes.ON_OFF_TYPE rbOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_GETCHARGING, out rbOn);
            return returnValue;
        }

        /// <summary>
        /// Receives a whole DATIME struct, the same type that CSV_SetDateTime sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetDateTime(out GeoComTypes.DATIME Datime)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.DATIME>(RpcId.CSV_GETDATETIME, out Datime);
            return returnValue;
        }

        /// <summary>
        /// Receives seven shorts in one _res object and copies each into its own out parameter.
        /// CSV_GetDateTime returns its date through a DATIME struct instead, under another RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetDateTimeCentiSec(out short nYear, out short nMonth, out short nDay, out short nHour, out short nMinute, out short nSecond, out short nCentiSec)
        {
            CSV_GetDateTimeCentiSec_res res;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_GetDateTimeCentiSec_res>(RpcId.CSV_GETDATETIMECENTISEC, out res);
            nYear = res.nYear;
            nMonth = res.nMonth;
            nDay = res.nDay;
            nHour = res.nHour;
            nMinute = res.nMinute;
            nSecond = res.nSecond;
            nCentiSec = res.nCentiSec;
            return returnValue;
        }

        /// <summary>
        /// Receives a TPS_DEVICE struct directly through the receive-only overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetDeviceConfig(out GeoComTypes.TPS_DEVICE Device)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TPS_DEVICE>(RpcId.CSV_GETDEVICECONFIG, out Device);
            return returnValue;
        }

        /// <summary>
        /// Receives a string through a different RpcId from CSV_GetUserInstrumentName, even though
        /// both take out string szName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetInstrumentName(out string szName)
        {
            int returnValue = m_ConnectionInterface.RpcCall<string>(RpcId.CSV_GETINSTRUMENTNAME, out szName);
            return returnValue;
        }

        /// <summary>
        /// Receives an int, so the value returned is limited to the signed 32-bit range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetInstrumentNo(out int lSerialNo)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.CSV_GETINSTRUMENTNO, out lSerialNo);
            return returnValue;
        }

        /// <summary>
        /// Receives a double; CSV_GetTemp also takes a ushort sensor id and uses a different RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetIntTemp(out double dTemperature)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.CSV_GETINTTEMP, out dTemperature);
            return returnValue;
        }

        /// <summary>
        /// Receives a short, the type that CSV_SetLaserlotIntens sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetLaserlotIntens(out short nIntens)
        {
            int returnValue = m_ConnectionInterface.RpcCall<short>(RpcId.CSV_GETLASERLOTINTENS, out nIntens);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that CSV_SwitchLaserlot sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetLaserlotStatus(out GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_GETLASERLOTSTATUS, out eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends the CSV_DEVICE enum and receives an ON_OFF_TYPE for it. CSV_SetPowerState writes
        /// the same pair, packed in an arg object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetPowerState(GeoComTypes.CSV_DEVICE eDevice, out GeoComTypes.ON_OFF_TYPE ePowerState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CSV_DEVICE, GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_GETPOWERSTATE, eDevice, out ePowerState);
            return returnValue;
        }

        /// <summary>
        /// Receives the CSV_BATTERY enum that CSV_SetPreferredPowerSource sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetPreferredPowerSource(out GeoComTypes.CSV_BATTERY reBattery)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CSV_BATTERY>(RpcId.CSV_GETPREFERREDPOWERSOURCE, out reBattery);
            return returnValue;
        }

        /// <summary>
        /// Receives a TPS_REFLESS_CLASS enum directly; no input is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetReflectorlessClass(out GeoComTypes.TPS_REFLESS_CLASS reRefLessClass)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TPS_REFLESS_CLASS>(RpcId.CSV_GETREFLECTORLESSCLASS, out reRefLessClass);
            return returnValue;
        }

        /// <summary>
        /// Has the same three short outputs as COM_GetSWVersion, read from CSV_GetSWVersion2_res
        /// under a separate RpcId, so the two can return different numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetSWVersion2(out short nRelease, out short nVersion, out short nSubVersion)
        {
            CSV_GetSWVersion2_res res;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_GetSWVersion2_res>(RpcId.CSV_GETSWVERSION2, out res);
            nRelease = res.nRelease;
            nVersion = res.nVersion;
            nSubVersion = res.nSubVersion;
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that CSV_SetStartUpMessageMode sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetStartUpMessageMode(out GeoComTypes.ON_OFF_TYPE rbOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_GETSTARTUPMESSAGEMODE, out rbOn);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort sensor id from 0 to 65535 and receives one double for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetTemp(ushort unSensorID, out double dTemperature)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort, double>(RpcId.CSV_GETTEMP, unSensorID, out dTemperature);
            return returnValue;
        }

        /// <summary>
        /// Receives the string that CSV_SetUserInstrumentName writes, under an RpcId separate from
        /// CSV_GetInstrumentName.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetUserInstrumentName(out string szName)
        {
            int returnValue = m_ConnectionInterface.RpcCall<string>(RpcId.CSV_GETUSERINSTRUMENTNAME, out szName);
            return returnValue;
        }

        /// <summary>
        /// Receives a ushort, so the returned value lies between 0 and 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_GetVoltage(out ushort milliVolt)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort>(RpcId.CSV_GETVOLTAGE, out milliVolt);
            return returnValue;
        }

        /// <summary>
        /// Sends the CSV_EEPROM enum and receives a string. CSV_WriteTraceIdent writes a string for
        /// the same enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_ReadTraceIdent(GeoComTypes.CSV_EEPROM eEeprom, out string szTraceIdent)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CSV_EEPROM, string>(RpcId.CSV_READTRACEIDENT, eEeprom, out szTraceIdent);
            return returnValue;
        }

        /// <summary>
        /// Packs a CSV_PORT and an int into one arg object; only the code is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_RemoveInterface(GeoComTypes.CSV_PORT ePort, int lInterface)
        {
            CSV_RemoveInterface_arg args = new CSV_RemoveInterface_arg();
            args.ePort = ePort;
            args.lInterface = lInterface;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_RemoveInterface_arg>(RpcId.CSV_REMOVEINTERFACE, args);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that CSV_GetCharging reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetCharging(GeoComTypes.ON_OFF_TYPE bOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_SETCHARGING, bOn);
            return returnValue;
        }

        /// <summary>
        /// Sends a whole DATIME struct, the type returned by CSV_GetDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetDateTime(GeoComTypes.DATIME Datime)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.DATIME>(RpcId.CSV_SETDATETIME, Datime);
            return returnValue;
        }

        /// <summary>
        /// Sends a short, the same type that CSV_GetLaserlotIntens returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetLaserlotIntens(short nIntens)
        {
            int returnValue = m_ConnectionInterface.RpcCall<short>(RpcId.CSV_SETLASERLOTINTENS, nIntens);
            return returnValue;
        }

        /// <summary>
        /// Packs the device enum with the ON_OFF_TYPE; CSV_GetPowerState reads the same value back
        /// for that device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetPowerState(GeoComTypes.CSV_DEVICE eDevice, GeoComTypes.ON_OFF_TYPE ePowerState)
        {
            CSV_SetPowerState_arg args = new CSV_SetPowerState_arg();
            args.eDevice = eDevice;
            args.ePowerState = ePowerState;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_SetPowerState_arg>(RpcId.CSV_SETPOWERSTATE, args);
            return returnValue;
        }

        /// <summary>
        /// Sends the CSV_BATTERY enum returned by CSV_GetPreferredPowerSource.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetPreferredPowerSource(GeoComTypes.CSV_BATTERY eBattery)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.CSV_BATTERY>(RpcId.CSV_SETPREFERREDPOWERSOURCE, eBattery);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE returned by CSV_GetStartUpMessageMode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetStartUpMessageMode(GeoComTypes.ON_OFF_TYPE bOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_SETSTARTUPMESSAGEMODE, bOn);
            return returnValue;
        }

        /// <summary>
        /// Sends the string directly as the payload, with no length or null check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SetUserInstrumentName(string szName)
        {
            int returnValue = m_ConnectionInterface.RpcCall<string>(RpcId.CSV_SETUSERINSTRUMENTNAME, szName);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that CSV_GetLaserlotStatus reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_SwitchLaserlot(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.CSV_SWITCHLASERLOT, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Packs the CSV_EEPROM enum with the string to write; CSV_ReadTraceIdent reads a string
        /// for the same enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CSV_WriteTraceIdent(GeoComTypes.CSV_EEPROM eEeprom, string szTraceIdent)
        {
            CSV_WriteTraceIdent_arg args = new CSV_WriteTraceIdent_arg();
            args.eEeprom = eEeprom;
            args.szTraceIdent = szTraceIdent;
            int returnValue = m_ConnectionInterface.RpcCall<CSV_WriteTraceIdent_arg>(RpcId.CSV_WRITETRACEIDENT, args);
            return returnValue;
        }

        /// <summary>
        /// Receives two shorts in one CTL_GetUpCounter_res object and splits them into nPowerOn and
        /// nSleepMode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CTL_GetUpCounter(out short nPowerOn, out short nSleepMode)
        {
            CTL_GetUpCounter_res res;
            int returnValue = m_ConnectionInterface.RpcCall<CTL_GetUpCounter_res>(RpcId.CTL_GETUPCOUNTER, out res);
            nPowerOn = res.nPowerOn;
            nSleepMode = res.nSleepMode;
            return returnValue;
        }

        /// <summary>
        /// Receives one double and sends no input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_GetDLOperatingTime(out double dTimeDL)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.EDM_GETDLOPERATINGTIME, out dTimeDL);
            return returnValue;
        }

        /// <summary>
        /// Puts the out parameter first and the input unState second, but RpcCall is still called
        /// with unState as the sent value and eIntensity as the reply. Reordering the parameters
        /// here would change every caller, not the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_GetEglIntensity(out GeoComTypes.EDM_EGLINTENSITY_TYPE eIntensity, ushort unState)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort, GeoComTypes.EDM_EGLINTENSITY_TYPE>(RpcId.EDM_GETEGLINTENSITY, unState, out eIntensity);
            return returnValue;
        }

        /// <summary>
        /// Sends 0 for unState by forwarding to the two-parameter overload. For example,
        /// EDM_GetEglIntensity(out x) becomes EDM_GetEglIntensity(out x, 0), and its result is
        /// returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_GetEglIntensity(out GeoComTypes.EDM_EGLINTENSITY_TYPE eIntensity)
        {
            return EDM_GetEglIntensity(out eIntensity, 0);
        }

        /// <summary>
        /// Sends the measurement type enum and receives a bool for it in one send-and-receive call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_IsContMeasActive(GeoComTypes.EDM_MEASUREMENT_TYPE eMeasType, out bool rbActive)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.EDM_MEASUREMENT_TYPE, bool>(RpcId.EDM_ISCONTMEASACTIVE, eMeasType, out rbActive);
            return returnValue;
        }

        /// <summary>
        /// Sends a single ON_OFF_TYPE. EDM_Laserpointer has the same signature but its own RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_LaserOnOff(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.EDM_LASERONOFF, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends one ON_OFF_TYPE; only the code comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_Laserpointer(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.EDM_LASERPOINTER, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends one ON_OFF_TYPE under its own RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_SetBoomerangFilter(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.EDM_SETBOOMERANGFILTER, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends a byte, so the intensity value can only be in the range 0 to 255.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_SetDLIntens(byte ucIntensity)
        {
            int returnValue = m_ConnectionInterface.RpcCall<byte>(RpcId.EDM_SETDLINTENS, ucIntensity);
            return returnValue;
        }

        /// <summary>
        /// Sends the EDM_EGLINTENSITY_TYPE enum, the type both EDM_GetEglIntensity overloads
        /// return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int EDM_SetEglIntensity(GeoComTypes.EDM_EGLINTENSITY_TYPE eIntensity)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.EDM_EGLINTENSITY_TYPE>(RpcId.EDM_SETEGLINTENSITY, eIntensity);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId. No local download state exists in this class, so nothing besides
        /// this call is reset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_AbortDownload()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.FTR_ABORTDOWNLOAD);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId, the parameterless counterpart on the listing side.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_AbortList()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.FTR_ABORTLIST);
            return returnValue;
        }

        /// <summary>
        /// Packs device type, file type, an FTR_MODDATE struct and a file name. The count of
        /// deleted files comes back as a ushort, so it can only be in the range 0 to 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_Delete(GeoComTypes.FTR_DEVICETYPE eDeviceType, GeoComTypes.FTR_FILETYPE eFileType, GeoComTypes.FTR_MODDATE DelDate, string szFileName, out ushort runNumFilesDeleted)
        {
            FTR_Delete_arg args = new FTR_Delete_arg();
            args.eDeviceType = eDeviceType;
            args.eFileType = eFileType;
            args.DelDate = DelDate;
            args.szFileName = szFileName;
            int returnValue = m_ConnectionInterface.RpcCall<FTR_Delete_arg, ushort>(RpcId.FTR_DELETE, args, out runNumFilesDeleted);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort block number from 0 to 65535 and receives one FTR_BLOCK struct.
        /// FTR_DownloadXL is the variant with a uint number and a large block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_Download(ushort unBlockNumber, out GeoComTypes.FTR_BLOCK rBlock)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort, GeoComTypes.FTR_BLOCK>(RpcId.FTR_DOWNLOAD, unBlockNumber, out rBlock);
            return returnValue;
        }

        /// <summary>
        /// Sends a uint block number, widening the range to 4294967295, and receives an
        /// FTR_BLOCK_LARGE.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_DownloadXL(uint ulBlockNumber, out GeoComTypes.FTR_BLOCK_LARGE rBlock)
        {
            int returnValue = m_ConnectionInterface.RpcCall<uint, GeoComTypes.FTR_BLOCK_LARGE>(RpcId.FTR_DOWNLOADXL, ulBlockNumber, out rBlock);
            return returnValue;
        }

        /// <summary>
        /// Sends bNext as one bool and unpacks two results, an end flag and an FTR_DIRINFO struct,
        /// from one _res object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_List(bool bNext, out bool rbLast, out GeoComTypes.FTR_DIRINFO rDirInfo)
        {
            FTR_List_res res;
            int returnValue = m_ConnectionInterface.RpcCall<bool, FTR_List_res>(RpcId.FTR_LIST, bNext, out res);
            rbLast = res.rbLast;
            rDirInfo = res.rDirInfo;
            return returnValue;
        }

        /// <summary>
        /// Packs device type, file type, source name and a ushort block size. The block count comes
        /// back as a ushort, the same type FTR_Download takes as its block number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_SetupDownload(GeoComTypes.FTR_DEVICETYPE eDeviceType, GeoComTypes.FTR_FILETYPE eFileType, string szFileNameSrc, ushort unBlockSize, out ushort runNumOfBlocks)
        {
            FTR_SetupDownload_arg args = new FTR_SetupDownload_arg();
            args.eDeviceType = eDeviceType;
            args.eFileType = eFileType;
            args.szFileNameSrc = szFileNameSrc;
            args.unBlockSize = unBlockSize;
            int returnValue = m_ConnectionInterface.RpcCall<FTR_SetupDownload_arg, ushort>(RpcId.FTR_SETUPDOWNLOAD, args, out runNumOfBlocks);
            return returnValue;
        }

        /// <summary>
        /// Has the same four inputs as FTR_SetupDownload, but the count comes back as a uint,
        /// matching the uint block number that FTR_DownloadXL takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_SetupDownloadLarge(GeoComTypes.FTR_DEVICETYPE eDeviceType, GeoComTypes.FTR_FILETYPE eFileType, string szFileNameSrc, ushort unBlockSize, out uint rulNumOfBlocks)
        {
            FTR_SetupDownloadLarge_arg args = new FTR_SetupDownloadLarge_arg();
            args.eDeviceType = eDeviceType;
            args.eFileType = eFileType;
            args.szFileNameSrc = szFileNameSrc;
            args.unBlockSize = unBlockSize;
            int returnValue = m_ConnectionInterface.RpcCall<FTR_SetupDownloadLarge_arg, uint>(RpcId.FTR_SETUPDOWNLOADLARGE, args, out rulNumOfBlocks);
            return returnValue;
        }

        /// <summary>
        /// Packs device type, file type and a search path string; the entries themselves come back
        /// through FTR_List.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_SetupList(GeoComTypes.FTR_DEVICETYPE eDeviceType, GeoComTypes.FTR_FILETYPE eFileType, string szSearchPath)
        {
            FTR_SetupList_arg args = new FTR_SetupList_arg();
            args.eDeviceType = eDeviceType;
            args.eFileType = eFileType;
            args.szSearchPath = szSearchPath;
            int returnValue = m_ConnectionInterface.RpcCall<FTR_SetupList_arg>(RpcId.FTR_SETUPLIST, args);
            return returnValue;
        }

        /// <summary>
        /// Packs a uint block number together with the FTR_BLOCK_LARGE to send, the same block type
        /// FTR_DownloadXL receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FTR_UploadXL(uint ulBlockNumber, GeoComTypes.FTR_BLOCK_LARGE Block)
        {
            FTR_UploadXL_arg args = new FTR_UploadXL_arg();
            args.ulBlockNumber = ulBlockNumber;
            args.Block = Block;
            int returnValue = m_ConnectionInterface.RpcCall<FTR_UploadXL_arg>(RpcId.FTR_UPLOADXL, args);
            return returnValue;
        }

        /// <summary>
        /// Receives a ushort week and a uint time value in one _res object and splits them into two
        /// out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GPS_GetGpsTime(out ushort gpsWeek, out uint timeOfWeekMs)
        {
            GPS_GetGpsTime_res res;
            int returnValue = m_ConnectionInterface.RpcCall<GPS_GetGpsTime_res>(RpcId.GPS_GETGPSTIME, out res);
            gpsWeek = res.gpsWeek;
            timeOfWeekMs = res.timeOfWeekMs;
            return returnValue;
        }

        /// <summary>
        /// Packs six inputs, a file name, three bools and two ushorts, so both counts are limited
        /// to 0 to 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GPS_StartLb2Recording(string strFileName, bool append_to_existing_file, bool low_level, bool log_out_going, ushort uiFileLengthHours, ushort uiMaxFileCount)
        {
            GPS_StartLb2Recording_arg args = new GPS_StartLb2Recording_arg();
            args.strFileName = strFileName;
            args.append_to_existing_file = append_to_existing_file;
            args.low_level = low_level;
            args.log_out_going = log_out_going;
            args.uiFileLengthHours = uiFileLengthHours;
            args.uiMaxFileCount = uiMaxFileCount;
            int returnValue = m_ConnectionInterface.RpcCall<GPS_StartLb2Recording_arg>(RpcId.GPS_STARTLB2RECORDING, args);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and takes no file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GPS_StopLb2Recording()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.GPS_STOPLB2RECORDING);
            return returnValue;
        }

        /// <summary>
        /// Sends the IMG_MEM_TYPE and receives the IMG_TCC_CONFIG for it; IMG_SetTccConfig writes
        /// the same pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IMG_GetTccConfig(GeoComTypes.IMG_MEM_TYPE eMemoryType, out GeoComTypes.IMG_TCC_CONFIG rParameters)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.IMG_MEM_TYPE, GeoComTypes.IMG_TCC_CONFIG>(RpcId.IMG_GETTCCCONFIG, eMemoryType, out rParameters);
            return returnValue;
        }

        /// <summary>
        /// Packs the memory type with a whole IMG_TCC_CONFIG struct, the type IMG_GetTccConfig
        /// returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IMG_SetTccConfig(GeoComTypes.IMG_MEM_TYPE eMemoryType, GeoComTypes.IMG_TCC_CONFIG Parameters)
        {
            IMG_SetTccConfig_arg args = new IMG_SetTccConfig_arg();
            args.eMemoryType = eMemoryType;
            args.Parameters = Parameters;
            int returnValue = m_ConnectionInterface.RpcCall<IMG_SetTccConfig_arg>(RpcId.IMG_SETTCCCONFIG, args);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort exposure time, so the value can only be in the range 0 to 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IMG_SetTccExposureTime(ushort unExposureTime)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort>(RpcId.IMG_SETTCCEXPOSURETIME, unExposureTime);
            return returnValue;
        }

        /// <summary>
        /// Sends the memory type and receives a ushort image number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IMG_TakeTccImage(GeoComTypes.IMG_MEM_TYPE eMemoryType, out ushort runImageNr)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.IMG_MEM_TYPE, ushort>(RpcId.IMG_TAKETCCIMAGE, eMemoryType, out runImageNr);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IOS_BeepOff()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.IOS_BEEPOFF);
            return returnValue;
        }

        /// <summary>
        /// Sends a short nIntens. IOS_BeepOff takes no value and uses another RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IOS_BeepOn(short nIntens)
        {
            int returnValue = m_ConnectionInterface.RpcCall<short>(RpcId.IOS_BEEPON, nIntens);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort test number and receives a ushort result through the two-type-argument
        /// overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IOS_RCTest(ushort unTestNr, out ushort unResult)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort, ushort>(RpcId.IOS_RCTEST, unTestNr, out unResult);
            return returnValue;
        }

        /// <summary>
        /// Receives a bool, the type KDM_SetLcdPower sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int KDM_GetLcdPower(out bool rbIsOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.KDM_GETLCDPOWER, out rbIsOn);
            return returnValue;
        }

        /// <summary>
        /// Sends the bool that KDM_GetLcdPower reads back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int KDM_SetLcdPower(bool bOn)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.KDM_SETLCDPOWER, bOn);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId; MOT_PauseScan has the same shape with its own id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_HaltScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.MOT_HALTSCAN);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_PauseScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.MOT_PAUSESCAN);
            return returnValue;
        }

        /// <summary>
        /// Receives a MOT_LOCK_STATUS enum directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_ReadLockStatus(out GeoComTypes.MOT_LOCK_STATUS reStatus)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.MOT_LOCK_STATUS>(RpcId.MOT_READLOCKSTATUS, out reStatus);
            return returnValue;
        }

        /// <summary>
        /// Packs ten inputs into MOT_ScanInit2_arg and unpacks three outputs from
        /// MOT_ScanInit2_res. The int code is returned after all three out values have been
        /// assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_ScanInit2(double dCenter_Hz, double dCenter_V, double dWindowWidth, double dWindowHeight, uint ulNumberLines, uint ulNumberPoints, double dLineTime, ushort unScanMode, uint ulWfdMode, GeoComTypes.MOT_SC_ANGLE_MODE eAngMode, out double dScanDuration, out uint ulLinesF1, out uint ulLinesF2)
        {
            MOT_ScanInit2_arg args = new MOT_ScanInit2_arg();
            // Declared before args is filled; only RpcCall's out argument assigns res.
            MOT_ScanInit2_res res;
            args.dCenter_Hz = dCenter_Hz;
            args.dCenter_V = dCenter_V;
            args.dWindowWidth = dWindowWidth;
            args.dWindowHeight = dWindowHeight;
            args.ulNumberLines = ulNumberLines;
            args.ulNumberPoints = ulNumberPoints;
            args.dLineTime = dLineTime;
            args.unScanMode = unScanMode;
            args.ulWfdMode = ulWfdMode;
            args.eAngMode = eAngMode;
            int returnValue = m_ConnectionInterface.RpcCall<MOT_ScanInit2_arg, MOT_ScanInit2_res>(RpcId.MOT_SCANINIT2, args, out res);
            dScanDuration = res.dScanDuration;
            ulLinesF1 = res.ulLinesF1;
            ulLinesF2 = res.ulLinesF2;
            return returnValue;
        }

        /// <summary>
        /// Packs six inputs, unpacks three doubles, and returns the code. Only the field sets and
        /// the RpcId tell it apart from MOT_ScanSpeed2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_ScanSpeed(double dWindowWidth, double dWindowHeight, uint ulNumberLines, uint ulNumberPoints, double dMaxLidarSpeed, ushort unScanMode, out double rdLineTime, out double rdTopSpeed, out double rdScanDuration)
        {
            MOT_ScanSpeed_arg args = new MOT_ScanSpeed_arg();
            MOT_ScanSpeed_res res;
            args.dWindowWidth = dWindowWidth;
            args.dWindowHeight = dWindowHeight;
            args.ulNumberLines = ulNumberLines;
            args.ulNumberPoints = ulNumberPoints;
            args.dMaxLidarSpeed = dMaxLidarSpeed;
            args.unScanMode = unScanMode;
            int returnValue = m_ConnectionInterface.RpcCall<MOT_ScanSpeed_arg, MOT_ScanSpeed_res>(RpcId.MOT_SCANSPEED, args, out res);
            rdLineTime = res.rdLineTime;
            rdTopSpeed = res.rdTopSpeed;
            rdScanDuration = res.rdScanDuration;
            return returnValue;
        }

        /// <summary>
        /// Sends the same six inputs as MOT_ScanSpeed plus ulWfdMode. It returns the same three
        /// doubles plus two uint line counts, through separate arg and res types.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_ScanSpeed2(double dWindowWidth, double dWindowHeight, uint ulNumberLines, uint ulNumberPoints, double dMaxLidarSpeed, ushort unScanMode, uint ulWfdMode, out double dLineTime, out double dTopSpeed, out double dScanDuration, out uint ulScanLinesF1, out uint ulScanLinesF2)
        {
            MOT_ScanSpeed2_arg args = new MOT_ScanSpeed2_arg();
            MOT_ScanSpeed2_res res;
            args.dWindowWidth = dWindowWidth;
            args.dWindowHeight = dWindowHeight;
            args.ulNumberLines = ulNumberLines;
            args.ulNumberPoints = ulNumberPoints;
            args.dMaxLidarSpeed = dMaxLidarSpeed;
            args.unScanMode = unScanMode;
            args.ulWfdMode = ulWfdMode;
            int returnValue = m_ConnectionInterface.RpcCall<MOT_ScanSpeed2_arg, MOT_ScanSpeed2_res>(RpcId.MOT_SCANSPEED2, args, out res);
            dLineTime = res.dLineTime;
            dTopSpeed = res.dTopSpeed;
            dScanDuration = res.dScanDuration;
            ulScanLinesF1 = res.ulScanLinesF1;
            ulScanLinesF2 = res.ulScanLinesF2;
            return returnValue;
        }

        /// <summary>
        /// Sends one MOT_COM_PAIR struct as the payload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_SetVelocity(GeoComTypes.MOT_COM_PAIR RefOmega)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.MOT_COM_PAIR>(RpcId.MOT_SETVELOCITY, RefOmega);
            return returnValue;
        }

        /// <summary>
        /// Sends a single MOT_MODE enum; MOT_StopController takes a MOT_STOPMODE instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_StartController(GeoComTypes.MOT_MODE eControlMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.MOT_MODE>(RpcId.MOT_STARTCONTROLLER, eControlMode);
            return returnValue;
        }

        /// <summary>
        /// Sends one MOT_STOPMODE enum and returns only the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int MOT_StopController(GeoComTypes.MOT_STOPMODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.MOT_STOPMODE>(RpcId.MOT_STOPCONTROLLER, eMode);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_AbortScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.SCN_ABORTSCAN);
            return returnValue;
        }

        /// <summary>
        /// Packs two angles and a distance into SCN_AddScanPoint_arg; only the code comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_AddScanPoint(double dPtAngleH, double dPtAngleV, double dPtDistance)
        {
            SCN_AddScanPoint_arg args = new SCN_AddScanPoint_arg();
            args.dPtAngleH = dPtAngleH;
            args.dPtAngleV = dPtAngleV;
            args.dPtDistance = dPtDistance;
            int returnValue = m_ConnectionInterface.RpcCall<SCN_AddScanPoint_arg>(RpcId.SCN_ADDSCANPOINT, args);
            return returnValue;
        }

        /// <summary>
        /// Fills the distance with 0d and forwards. For example, SCN_AddScanPoint(a, b) sends (a,
        /// b, 0.0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_AddScanPoint(double dPtAngleH, double dPtAngleV)
        {
            return SCN_AddScanPoint(dPtAngleH, dPtAngleV, 0d);
        }

        /// <summary>
        /// Packs the scan definition type and the memory type into one arg object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_CreateScan(GeoComTypes.SCN_SCAN_DEF_TYPE eScanType, GeoComTypes.SCN_MEMORY_TYPE eDeviceType)
        {
            SCN_CreateScan_arg args = new SCN_CreateScan_arg();
            args.eScanType = eScanType;
            args.eDeviceType = eDeviceType;
            int returnValue = m_ConnectionInterface.RpcCall<SCN_CreateScan_arg>(RpcId.SCN_CREATESCAN, args);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that SCN_SetArtefactFilter writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetArtefactFilter(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_GETARTEFACTFILTER, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that SCN_SetOutlierFilter writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetOutlierFilter(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_GETOUTLIERFILTER, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Receives a file name string directly and sends no input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetMeltaRioFileName(out string szFileName)
        {
            int returnValue = m_ConnectionInterface.RpcCall<string>(RpcId.SCN_GETMELTARIOFILENAME, out szFileName);
            return returnValue;
        }

        /// <summary>
        /// Receives a double progress value; nothing here clamps it to any range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetScanProgress(out double dProgress)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.SCN_GETSCANPROGRESS, out dProgress);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId. Despite the name, no data comes back here except the int code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetScanResult()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.SCN_GETSCANRESULT);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that SCN_SetStoreSNR writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_GetStoreSNR(out GeoComTypes.ON_OFF_TYPE reOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_GETSTORESNR, out reOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId; SCN_ResumeScan is its counterpart.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_PauseScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.SCN_PAUSESCAN);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_ResumeScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.SCN_RESUMESCAN);
            return returnValue;
        }

        /// <summary>
        /// Packs the horizontal and vertical resolution doubles into one arg object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetAngleResolution(double dAngResH, double dAngResV)
        {
            SCN_SetAngleResolution_arg args = new SCN_SetAngleResolution_arg();
            args.dAngResH = dAngResH;
            args.dAngResV = dAngResV;
            int returnValue = m_ConnectionInterface.RpcCall<SCN_SetAngleResolution_arg>(RpcId.SCN_SETANGLERESOLUTION, args);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that SCN_GetArtefactFilter reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetArtefactFilter(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_SETARTEFACTFILTER, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends one double directly, with no range check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetAvgScanDist(double dDist)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.SCN_SETAVGSCANDIST, dDist);
            return returnValue;
        }

        /// <summary>
        /// Packs dMin and dMax. No check that dMin ≤ dMax is made here, so (10, 5) is sent as
        /// given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetMinMaxDist(double dMin, double dMax)
        {
            SCN_SetMinMaxDist_arg args = new SCN_SetMinMaxDist_arg();
            args.dMin = dMin;
            args.dMax = dMax;
            int returnValue = m_ConnectionInterface.RpcCall<SCN_SetMinMaxDist_arg>(RpcId.SCN_SETMINMAXDIST, args);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that SCN_GetOutlierFilter reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetOutlierFilter(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_SETOUTLIERFILTER, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends one SCN_SCAN_MODE_TYPE enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetScanMode(GeoComTypes.SCN_SCAN_MODE_TYPE eScanMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.SCN_SCAN_MODE_TYPE>(RpcId.SCN_SETSCANMODE, eScanMode);
            return returnValue;
        }

        /// <summary>
        /// Sends one SCN_SCAN_RATE_TYPE enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetScanRate(GeoComTypes.SCN_SCAN_RATE_TYPE eScanRate)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.SCN_SCAN_RATE_TYPE>(RpcId.SCN_SETSCANRATE, eScanRate);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that SCN_GetStoreSNR reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_SetStoreSNR(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SCN_SETSTORESNR, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId. Any setup calls, such as SCN_CreateScan, are separate calls made
        /// by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_StartScan()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.SCN_STARTSCAN);
            return returnValue;
        }

        /// <summary>
        /// Sends lTimeout as one int; the code is the only result, and this method does no timing
        /// of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SCN_WaitForScan(int lTimeout)
        {
            int returnValue = m_ConnectionInterface.RpcCall<int>(RpcId.SCN_WAITFORSCAN, lTimeout);
            return returnValue;
        }

        /// <summary>
        /// Receives three values in one SUP_GetConfig_res, the same three that the full
        /// SUP_SetConfig sends, so a read config can be written back field for field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_GetConfig(out GeoComTypes.ON_OFF_TYPE eLowTempOnOff, out GeoComTypes.SUP_AUTO_POWER eAutoPower, out int Timeout)
        {
            SUP_GetConfig_res res;
            int returnValue = m_ConnectionInterface.RpcCall<SUP_GetConfig_res>(RpcId.SUP_GETCONFIG, out res);
            eLowTempOnOff = res.eLowTempOnOff;
            eAutoPower = res.eAutoPower;
            Timeout = res.Timeout;
            return returnValue;
        }

        /// <summary>
        /// Is the full overload that the three shorter ones forward to. It packs all three values,
        /// including the int Timeout, into one arg object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_SetConfig(GeoComTypes.ON_OFF_TYPE eLowTempOnOff, GeoComTypes.SUP_AUTO_POWER eAutoPower, int Timeout)
        {
            SUP_SetConfig_arg args = new SUP_SetConfig_arg();
            args.eLowTempOnOff = eLowTempOnOff;
            args.eAutoPower = eAutoPower;
            args.Timeout = Timeout;
            int returnValue = m_ConnectionInterface.RpcCall<SUP_SetConfig_arg>(RpcId.SUP_SETCONFIG, args);
            return returnValue;
        }

        /// <summary>
        /// Sends fixed defaults: ON, AUTO_POWER_DISABLED and 900000. A caller therefore overwrites
        /// all three settings even though it passes none.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_SetConfig()
        {
            return SUP_SetConfig(GeoComTypes.ON_OFF_TYPE.ON, GeoComTypes.SUP_AUTO_POWER.AUTO_POWER_DISABLED, 900000);
        }

        /// <summary>
        /// Keeps eLowTempOnOff from the caller and fills AUTO_POWER_DISABLED and 900000. For
        /// example, passing OFF sends (OFF, AUTO_POWER_DISABLED, 900000).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_SetConfig(GeoComTypes.ON_OFF_TYPE eLowTempOnOff)
        {
            return SUP_SetConfig(eLowTempOnOff, GeoComTypes.SUP_AUTO_POWER.AUTO_POWER_DISABLED, 900000);
        }

        /// <summary>
        /// Fills only Timeout with 900000, so any earlier timeout set through the full overload is
        /// replaced by that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_SetConfig(GeoComTypes.ON_OFF_TYPE eLowTempOnOff, GeoComTypes.SUP_AUTO_POWER eAutoPower)
        {
            return SUP_SetConfig(eLowTempOnOff, eAutoPower, 900000);
        }

        /// <summary>
        /// Sends one ON_OFF_TYPE directly, under a RpcId separate from the one SUP_SetConfig uses
        /// for the same flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SUP_SwitchLowTempControl(GeoComTypes.ON_OFF_TYPE eLowTempOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.SUP_SWITCHLOWTEMPCONTROL, eLowTempOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends only the RpcId and returns the code.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_DeactivateOffsetDist()
        {
            int returnValue = m_ConnectionInterface.RpcCall(RpcId.TMC_DEACTIVATEOFFSETDIST);
            return returnValue;
        }

        /// <summary>
        /// Packs the measure program and the incline mode; TMC_DoMeasure2 sends only the first of
        /// these.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_DoMeasure(GeoComTypes.TMC_MEASURE_PRG eCommand, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            TMC_DoMeasure_arg args = new TMC_DoMeasure_arg();
            args.eCommand = eCommand;
            args.eMode = eMode;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_DoMeasure_arg>(RpcId.TMC_DOMEASURE, args);
            return returnValue;
        }

        /// <summary>
        /// Sends only the TMC_MEASURE_PRG enum and has no incline mode field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_DoMeasure2(GeoComTypes.TMC_MEASURE_PRG eCommand)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_MEASURE_PRG>(RpcId.TMC_DOMEASURE2, eCommand);
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_ANG_SWITCH struct, the type TMC_SetAngSwitch sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAngSwitch(out GeoComTypes.TMC_ANG_SWITCH SwCorr)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_ANG_SWITCH>(RpcId.TMC_GETANGSWITCH, out SwCorr);
            return returnValue;
        }

        /// <summary>
        /// Puts the out Angle first and eMode second, yet eMode is the value sent and Angle is
        /// filled from the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAngle1(out GeoComTypes.TMC_ANGLE Angle, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_INCLINE_PRG, GeoComTypes.TMC_ANGLE>(RpcId.TMC_GETANGLE1, eMode, out Angle);
            return returnValue;
        }

        /// <summary>
        /// Fills eMode with TMC_AUTO_INC and forwards, returning the full overload's code
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAngle1(out GeoComTypes.TMC_ANGLE Angle)
        {
            return TMC_GetAngle1(out Angle, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Sends eMode and receives a TMC_HZ_V_ANG struct; the out parameter comes first in the
        /// signature, as in TMC_GetAngle1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAngle5(out GeoComTypes.TMC_HZ_V_ANG OnlyAngle, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_INCLINE_PRG, GeoComTypes.TMC_HZ_V_ANG>(RpcId.TMC_GETANGLE5, eMode, out OnlyAngle);
            return returnValue;
        }

        /// <summary>
        /// Forwards with TMC_AUTO_INC as the incline mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAngle5(out GeoComTypes.TMC_HZ_V_ANG OnlyAngle)
        {
            return TMC_GetAngle5(out OnlyAngle, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Receives a TMC_ATMOS_TEMPERATURE struct, the type TMC_SetAtmCorr sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAtmCorr(out GeoComTypes.TMC_ATMOS_TEMPERATURE AtmTemperature)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_ATMOS_TEMPERATURE>(RpcId.TMC_GETATMCORR, out AtmTemperature);
            return returnValue;
        }

        /// <summary>
        /// Receives the double that TMC_SetAtmPpm sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetAtmPpm(out double dPpmA)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.TMC_GETATMPPM, out dPpmA);
            return returnValue;
        }

        /// <summary>
        /// Packs WaitTime and eMode into one arg object. The single TMC_COORDINATE result comes
        /// straight back, so no res object is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetCoordinate1(int WaitTime, out GeoComTypes.TMC_COORDINATE Coordinate, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            TMC_GetCoordinate1_arg args = new TMC_GetCoordinate1_arg();
            args.WaitTime = WaitTime;
            args.eMode = eMode;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetCoordinate1_arg, GeoComTypes.TMC_COORDINATE>(RpcId.TMC_GETCOORDINATE1, args, out Coordinate);
            return returnValue;
        }

        /// <summary>
        /// Forwards with TMC_AUTO_INC; the caller still supplies WaitTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetCoordinate1(int WaitTime, out GeoComTypes.TMC_COORDINATE Coordinate)
        {
            return TMC_GetCoordinate1(WaitTime, out Coordinate, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetDetFineIncIdxResult(out GeoComTypes.TMC_INCLINE_INDEX IncInd)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_INCLINE_INDEX>(RpcId.TMC_GETDETFINEINCIDXRESULT, out IncInd);
            return returnValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetEdmMode(out GeoComTypes.EDM_MODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.EDM_MODE>(RpcId.TMC_GETEDMMODE, out eMode);
            return returnValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetFace(out GeoComTypes.TMC_FACE eFace)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_FACE>(RpcId.TMC_GETFACE, out eFace);
            return returnValue;
        }

        /// <summary>
        /// arg2 is the last parameter in the signature but the second field of the arg object. Only
        /// arg1 and arg2 are sent; the eight doubles arg3 to arg10 are copied from the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetFullMeas(int arg1, out double arg3, out double arg4, out double arg5, out double arg6, out double arg7, out double arg8, out double arg9, out double arg10, GeoComTypes.TMC_INCLINE_PRG arg2)
        {
            TMC_GetFullMeas_arg args = new TMC_GetFullMeas_arg();
            TMC_GetFullMeas_res res;
            args.arg1 = arg1;
            args.arg2 = arg2;
            // All eight out assignments below follow this call, so they run only if it returns
            // normally.
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetFullMeas_arg, TMC_GetFullMeas_res>(RpcId.TMC_GETFULLMEAS, args, out res);
            arg3 = res.arg3;
            arg4 = res.arg4;
            arg5 = res.arg5;
            arg6 = res.arg6;
            arg7 = res.arg7;
            arg8 = res.arg8;
            arg9 = res.arg9;
            arg10 = res.arg10;
            return returnValue;
        }

        /// <summary>
        /// Fills arg2 with TMC_AUTO_INC and forwards every out parameter straight through.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetFullMeas(int arg1, out double arg3, out double arg4, out double arg5, out double arg6, out double arg7, out double arg8, out double arg9, out double arg10)
        {
            return TMC_GetFullMeas(arg1, out arg3, out arg4, out arg5, out arg6, out arg7, out arg8, out arg9, out arg10, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Receives five values, a ushort flag and four doubles, in one _res object. TMC_SetGeoPpm
        /// sends the same five in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetGeoPpm(out ushort unGeomUseAutomatic, out double dScaleFactorCentralMeridian, out double dOffsetCentralMeridian, out double dHeightReductionPPM, out double dIndividualPPM)
        {
            TMC_GetGeoPpm_res res;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetGeoPpm_res>(RpcId.TMC_GETGEOPPM, out res);
            unGeomUseAutomatic = res.unGeomUseAutomatic;
            dScaleFactorCentralMeridian = res.dScaleFactorCentralMeridian;
            dOffsetCentralMeridian = res.dOffsetCentralMeridian;
            dHeightReductionPPM = res.dHeightReductionPPM;
            dIndividualPPM = res.dIndividualPPM;
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_HEIGHT struct, the type TMC_SetHeight sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetHeight(out GeoComTypes.TMC_HEIGHT Station)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_HEIGHT>(RpcId.TMC_GETHEIGHT, out Station);
            return returnValue;
        }

        /// <summary>
        /// Receives the ON_OFF_TYPE that TMC_SetInclineSwitch sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetInclineSwitch(out GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.TMC_GETINCLINESWITCH, out eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_HZ_V_ANG struct; no input is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetOriAngle(out GeoComTypes.TMC_HZ_V_ANG OriAngle)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_HZ_V_ANG>(RpcId.TMC_GETORIANGLE, out OriAngle);
            return returnValue;
        }

        /// <summary>
        /// Receives the double that TMC_SetPrismCorr sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetPrismCorr(out double dPrismCorr)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.TMC_GETPRISMCORR, out dPrismCorr);
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_HZ_V_ANG struct directly, with no incline mode sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetRawAngle(out GeoComTypes.TMC_HZ_V_ANG RawAngle)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_HZ_V_ANG>(RpcId.TMC_GETRAWANGLE, out RawAngle);
            return returnValue;
        }

        /// <summary>
        /// Receives the TMC_REFRACTION struct that TMC_SetRefractiveCorr sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetRefractiveCorr(out GeoComTypes.TMC_REFRACTION Refractive)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_REFRACTION>(RpcId.TMC_GETREFRACTIVECORR, out Refractive);
            return returnValue;
        }

        /// <summary>
        /// Receives the ushort that TMC_SetRefractiveMethod sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetRefractiveMethod(out ushort unMethod)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort>(RpcId.TMC_GETREFRACTIVEMETHOD, out unMethod);
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_EDM_SIGNAL struct directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSignal(out GeoComTypes.TMC_EDM_SIGNAL Signal)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_EDM_SIGNAL>(RpcId.TMC_GETSIGNAL, out Signal);
            return returnValue;
        }

        /// <summary>
        /// Packs WaitTime and eMode and unpacks three doubles. The second and third are named
        /// cCoordN and cCoordH in both the parameters and the res fields, and copied by those
        /// names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSimpleCoord(int WaitTime, out double dCoordE, out double cCoordN, out double cCoordH, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            TMC_GetSimpleCoord_arg args = new TMC_GetSimpleCoord_arg();
            TMC_GetSimpleCoord_res res;
            args.WaitTime = WaitTime;
            args.eMode = eMode;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetSimpleCoord_arg, TMC_GetSimpleCoord_res>(RpcId.TMC_GETSIMPLECOORD, args, out res);
            dCoordE = res.dCoordE;
            cCoordN = res.cCoordN;
            cCoordH = res.cCoordH;
            return returnValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSimpleCoord(int WaitTime, out double dCoordE, out double cCoordN, out double cCoordH)
        {
            // Forwards with TMC_AUTO_INC, returning the three coordinates unchanged.
            return TMC_GetSimpleCoord(WaitTime, out dCoordE, out cCoordN, out cCoordH, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Packs WaitTime and eMode and unpacks an angle struct plus a slope distance double from
        /// one _res object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSimpleMea(int WaitTime, out GeoComTypes.TMC_HZ_V_ANG OnlyAngle, out double dSlopeDistance, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            TMC_GetSimpleMea_arg args = new TMC_GetSimpleMea_arg();
            TMC_GetSimpleMea_res res;
            args.WaitTime = WaitTime;
            args.eMode = eMode;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetSimpleMea_arg, TMC_GetSimpleMea_res>(RpcId.TMC_GETSIMPLEMEA, args, out res);
            OnlyAngle = res.OnlyAngle;
            dSlopeDistance = res.dSlopeDistance;
            return returnValue;
        }

        /// <summary>
        /// Forwards with TMC_AUTO_INC as the incline mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSimpleMea(int WaitTime, out GeoComTypes.TMC_HZ_V_ANG OnlyAngle, out double dSlopeDistance)
        {
            return TMC_GetSimpleMea(WaitTime, out OnlyAngle, out dSlopeDistance, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Receives two doubles in one _res object. The second, dPrismCorr, has the same name and
        /// type that TMC_GetPrismCorr returns on its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetSlopeDistCorr(out double dPpmCorr, out double dPrismCorr)
        {
            TMC_GetSlopeDistCorr_res res;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_GetSlopeDistCorr_res>(RpcId.TMC_GETSLOPEDISTCORR, out res);
            dPpmCorr = res.dPpmCorr;
            dPrismCorr = res.dPrismCorr;
            return returnValue;
        }

        /// <summary>
        /// Receives a TMC_STATION struct, the type TMC_SetStation sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetStation(out GeoComTypes.TMC_STATION Station)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_STATION>(RpcId.TMC_GETSTATION, out Station);
            return returnValue;
        }

        /// <summary>
        /// Sends a TMC_SCN_INCLINE_PRG, a different enum from the TMC_INCLINE_PRG the other TMC
        /// calls take, and unpacks two doubles from the reply.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_GetTilt(GeoComTypes.TMC_SCN_INCLINE_PRG eTiltPrg, out double dLengthIncl, out double dCrossIncl)
        {
            TMC_GetTilt_res res;
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_SCN_INCLINE_PRG, TMC_GetTilt_res>(RpcId.TMC_GETTILT, eTiltPrg, out res);
            dLengthIncl = res.dLengthIncl;
            dCrossIncl = res.dCrossIncl;
            return returnValue;
        }

        /// <summary>
        /// Receives one bool and sends nothing beyond the RpcId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_IfDataAzeCorrError(out bool bAzeCorrectionError)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.TMC_IFDATAAZECORRERROR, out bAzeCorrectionError);
            return returnValue;
        }

        /// <summary>
        /// Receives one bool under its own RpcId, with the same shape as TMC_IfDataAzeCorrError.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_IfDataIncCorrError(out bool bIncCorrectionError)
        {
            int returnValue = m_ConnectionInterface.RpcCall<bool>(RpcId.TMC_IFDATAINCCORRERROR, out bIncCorrectionError);
            return returnValue;
        }

        /// <summary>
        /// Sends no input and unpacks an angle struct and a slope distance from one _res object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_QuickDist(out GeoComTypes.TMC_HZ_V_ANG Angles, out double dSlopeDistance)
        {
            TMC_QuickDist_res res;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_QuickDist_res>(RpcId.TMC_QUICKDIST, out res);
            Angles = res.Angles;
            dSlopeDistance = res.dSlopeDistance;
            return returnValue;
        }

        /// <summary>
        /// Sends the TMC_ANG_SWITCH struct that TMC_GetAngSwitch returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetAngSwitch(GeoComTypes.TMC_ANG_SWITCH SwCorr)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_ANG_SWITCH>(RpcId.TMC_SETANGSWITCH, SwCorr);
            return returnValue;
        }

        /// <summary>
        /// Sends the TMC_ATMOS_TEMPERATURE struct that TMC_GetAtmCorr returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetAtmCorr(GeoComTypes.TMC_ATMOS_TEMPERATURE AtmTemperature)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_ATMOS_TEMPERATURE>(RpcId.TMC_SETATMCORR, AtmTemperature);
            return returnValue;
        }

        /// <summary>
        /// Sends one double, the type TMC_GetAtmPpm returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetAtmPpm(double dPpmA)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.TMC_SETATMPPM, dPpmA);
            return returnValue;
        }

        /// <summary>
        /// Sends the EDM_MODE enum that TMC_GetEdmMode returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetEdmMode(GeoComTypes.EDM_MODE eMode)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.EDM_MODE>(RpcId.TMC_SETEDMMODE, eMode);
            return returnValue;
        }

        /// <summary>
        /// Packs the same five fields, in the same order, that TMC_GetGeoPpm returns, so values
        /// read there can be sent back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetGeoPpm(ushort unGeomUseAutomatic, double dScaleFactorCentralMeridian, double dOffsetCentralMeridian, double dHeightReductionPPM, double dIndividualPPM)
        {
            TMC_SetGeoPpm_arg args = new TMC_SetGeoPpm_arg();
            args.unGeomUseAutomatic = unGeomUseAutomatic;
            args.dScaleFactorCentralMeridian = dScaleFactorCentralMeridian;
            args.dOffsetCentralMeridian = dOffsetCentralMeridian;
            args.dHeightReductionPPM = dHeightReductionPPM;
            args.dIndividualPPM = dIndividualPPM;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_SetGeoPpm_arg>(RpcId.TMC_SETGEOPPM, args);
            return returnValue;
        }

        /// <summary>
        /// Packs a slope distance, a height offset and the incline mode into one arg object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetHandDist(double dSlopeDistance, double dHgtOffset, GeoComTypes.TMC_INCLINE_PRG eMode)
        {
            TMC_SetHandDist_arg args = new TMC_SetHandDist_arg();
            args.dSlopeDistance = dSlopeDistance;
            args.dHgtOffset = dHgtOffset;
            args.eMode = eMode;
            int returnValue = m_ConnectionInterface.RpcCall<TMC_SetHandDist_arg>(RpcId.TMC_SETHANDDIST, args);
            return returnValue;
        }

        /// <summary>
        /// Forwards with TMC_AUTO_INC, keeping both distances from the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetHandDist(double dSlopeDistance, double dHgtOffset)
        {
            return TMC_SetHandDist(dSlopeDistance, dHgtOffset, GeoComTypes.TMC_INCLINE_PRG.TMC_AUTO_INC);
        }

        /// <summary>
        /// Sends a TMC_HEIGHT struct, the type TMC_GetHeight returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetHeight(GeoComTypes.TMC_HEIGHT Height)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_HEIGHT>(RpcId.TMC_SETHEIGHT, Height);
            return returnValue;
        }

        /// <summary>
        /// Sends the ON_OFF_TYPE that TMC_GetInclineSwitch reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetInclineSwitch(GeoComTypes.ON_OFF_TYPE eOnOff)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.ON_OFF_TYPE>(RpcId.TMC_SETINCLINESWITCH, eOnOff);
            return returnValue;
        }

        /// <summary>
        /// Sends one double as the payload, with no normalisation of the angle here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetOrientation(double dHzOrientation)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.TMC_SETORIENTATION, dHzOrientation);
            return returnValue;
        }

        /// <summary>
        /// Forwards 0d. For example, TMC_SetOrientation() sends exactly what
        /// TMC_SetOrientation(0.0) sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetOrientation()
        {
            return TMC_SetOrientation(0d);
        }

        /// <summary>
        /// Sends the double that TMC_GetPrismCorr returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetPrismCorr(double dPrismCorr)
        {
            int returnValue = m_ConnectionInterface.RpcCall<double>(RpcId.TMC_SETPRISMCORR, dPrismCorr);
            return returnValue;
        }

        /// <summary>
        /// Sends the TMC_REFRACTION struct returned by TMC_GetRefractiveCorr.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetRefractiveCorr(GeoComTypes.TMC_REFRACTION Refractive)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_REFRACTION>(RpcId.TMC_SETREFRACTIVECORR, Refractive);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort, the type TMC_GetRefractiveMethod returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetRefractiveMethod(ushort unMethod)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort>(RpcId.TMC_SETREFRACTIVEMETHOD, unMethod);
            return returnValue;
        }

        /// <summary>
        /// Sends the TMC_STATION struct returned by TMC_GetStation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_SetStation(GeoComTypes.TMC_STATION Station)
        {
            int returnValue = m_ConnectionInterface.RpcCall<GeoComTypes.TMC_STATION>(RpcId.TMC_SETSTATION, Station);
            return returnValue;
        }

        /// <summary>
        /// Sends a ushort count from 0 to 65535; the result is read later through
        /// TMC_GetDetFineIncIdxResult, a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TMC_StartDetFineIncIdx(ushort unNumberOfInclValues)
        {
            int returnValue = m_ConnectionInterface.RpcCall<ushort>(RpcId.TMC_STARTDETFINEINCIDX, unNumberOfInclValues);
            return returnValue;
        }

        /// <summary>
        /// Packs a TST_CAM id and an int pattern into one arg object and receives a single string
        /// directly, with no _res object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int TST_CAM_GetTestCameraCrc(GeoComTypes.TST_CAM cameraId, int testPattern, out string szCheckSum)
        {
            TST_CAM_GetTestCameraCrc_arg args = new TST_CAM_GetTestCameraCrc_arg();
            args.cameraId = cameraId;
            args.testPattern = testPattern;
            int returnValue = m_ConnectionInterface.RpcCall<TST_CAM_GetTestCameraCrc_arg, string>(RpcId.TST_CAM_GETTESTCAMERACRC, args, out szCheckSum);
            return returnValue;
        }
    }
}
