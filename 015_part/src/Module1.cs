internal partial class Module1
{
    /// <summary>
    /// Returns the constant false; the U1 marshalling attribute makes the result cross to native
    /// callers as a single byte.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool dlb()
    {
        return false;
    }

    internal static long dlc()
    {
        // Returns long.MaxValue (2^63 − 1), the largest value a signed 64-bit integer can hold.
        return 9223372036854775807;
    }

    internal static double dld()
    {
        // Builds the result by reinterpreting a fixed 64-bit pattern as an IEEE 754 double rather
        // than by arithmetic, so the exact bit pattern is preserved.
        return System.BitConverter.Int64BitsToDouble(9221120237041090560L);
    }

    internal static unsafe void dlo(std.exception_ptr* a)
    {
        // Hands the exception pointer to __ExceptionPtrDestroy; a is not used again here, so the
        // caller must not use it afterwards either.
        __ExceptionPtrDestroy(a);
        return;
    }

    /// <summary>
    /// Assignment-style operator that copies nothing and returns a as it was; A_0 is ignored, so a
    /// call leaves the target unchanged.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.eb* dlu(std.eb* a, std.eb* A_0)
    {
        return a;
    }

    internal static unsafe void* dlw(ulong _Bytes)
    {
        // Forwards the byte count straight to @new and returns its block as an untyped pointer, so
        // sizing is entirely the caller's job.
        return @new(_Bytes);
    }

    /// <summary>
    /// The body is empty, so this call leaves the container untouched.
    /// </summary>
    internal static unsafe void dly(std._Container_base0* a)
    {
    }

    /// <summary>
    /// The body is empty, so neither container is read or changed.
    /// </summary>
    internal static unsafe void dlz(std._Container_base0* a, std._Container_base0* A_0)
    {
    }

    /// <summary>
    /// The body is empty; neither the container nor the allocator argument is used.
    /// </summary>
    internal static unsafe void dma(std._Container_base0* a, std._Fake_allocator* A_0)
    {
    }

    internal static unsafe std._Iterator_base12* dmc(std._Iterator_base12* a, std._Iterator_base12* _Right)
    {
        *((long*)(a)) = *((long*)(_Right));
        // Copies only the first 8 bytes of _Right (a single pointer-sized slot) into a, then
        // returns a so calls can be chained like an assignment.
        return a;
    }

    internal static unsafe std._Fake_proxy_ptr_impl* dmd(std._Fake_proxy_ptr_impl* a, std._Fake_allocator* A_0, std._Container_base0* A_1)
    {
        // Returns a without storing the allocator or container, so the proxy object is left
        // exactly as the caller passed it.
        return a;
    }

    internal static unsafe void dme(std._Fake_proxy_ptr_impl* a)
    {
    }

    /// <summary>
    /// The body is empty, so no value of _Order is checked or rejected.
    /// </summary>
    internal static void _Check_memory_order(uint _Order)
    {
    }

    internal static unsafe void* dmp(ulong iSize)
    {
        // Allocation goes through fsf; blocks from here are later released through fse by dmq or
        // dmr.
        return fsf(iSize);
    }

    internal static unsafe void dmq(void* ipAddress)
    {
        // Releases ipAddress through fse, the counterpart of the fsf allocation in dmp.
        fse(ipAddress);
    }

    internal static unsafe void dmr(void* ipAddress)
    {
        // Releases through fse exactly as dmq does; both routes free memory in the same way.
        fse(ipAddress);
    }

    internal static unsafe void* dna(valradex.Collection.TableCluster.Iterator* a)
    {
        // The iterator's first 8 bytes hold the current element's address; this reads that slot
        // and returns it untyped.
        return (void*)(*((long*)(a)));
    }

    internal static unsafe valradex.Collection.TableCluster.Iterator* dnf(valradex.Collection.TableCluster* a, valradex.Collection.TableCluster.Iterator* b)
    {
        // Fills the caller-supplied iterator b through dmx with the table a and a starting value
        // of 0, then returns b, so the caller owns the iterator storage.
        dmx(b, a, 0);
        return b;
    }

    internal static unsafe eastl.in_place_tag* dnh(eastl.in_place_tag* a, eastl.Internal.in_place_tag A_0)
    {
        // Returns a unchanged; the tag argument carries no data and is not read.
        return a;
    }

    internal static unsafe eastl.in_place_tag* dni(eastl.in_place_tag* a)
    {
        // Returns a unchanged; nothing is written.
        return a;
    }

    internal static unsafe eastl.in_place_tag* dnj(eastl.in_place_tag* a, eastl.Internal.in_place_tag A_0)
    {
        // Returns a unchanged, like dnh.
        return a;
    }

    /// <summary>
    /// Copy-assignment for a stop token: the first 8 bytes of _Other hold a pointer to shared stop
    /// state, which is copied into a before the null check below.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.stop_token* doh(std.stop_token* a, std.stop_token* _Other)
    {
        std._Stop_state* _Tmp0;
        long _Tmp1;
        _Tmp1 = *((long*)(_Other));
        *((long*)(a)) = _Tmp1;
        _Tmp0 = (std._Stop_state*)(_Tmp1);
        // A null state pointer skips the fqb call, so copying an empty token reaches no shared
        // state at all.
        if((_Tmp0 != null))
        {
            // Calls fqb on the shared state with arguments 1 and 0 after the pointer has been
            // stored, so a already refers to the state when fqb runs.
            fqb(((std.eu*)(_Tmp0)), 1, 0);
        }

        return a;
    }

    /// <summary>
    /// The body is empty; the memory-order tag passed in is not used.
    /// </summary>
    internal static void doj(eastl.@internal.memory_order_acquire_s A_0)
    {
    }

    internal static unsafe std.type_index* dop(std.type_index* a, type_info* _Tinfo)
    {
        *((long*)(a)) = (long)(_Tinfo);
        // Stores the type_info address itself in the first slot of a; the type_info is not copied,
        // so it must outlive a.
        return a;
    }

    internal static unsafe valradex.Data.Primitive.ColorValue* dor(valradex.Data.ExtraData.InspectionExtraData* a)
    {
        // Returns the extra-data object's own address viewed as a ColorValue, so writes through
        // the result change the first bytes of a; nothing is copied.
        return ((valradex.Data.Primitive.ColorValue*)(a));
    }

    internal static unsafe double* dou(valradex.Math.Algebra.GPointDouble* a)
    {
        // Returns the point's address as a pointer to its first double, so the point's leading
        // coordinate can be read or written in place.
        return ((double*)(a));
    }

    internal static unsafe double* doz(valradex.Math.Algebra.GVector3* a)
    {
        // Same cast as dpc: the vector's first double is reached at the vector's own address.
        return ((double*)(a));
    }

    internal static unsafe double* dpc(valradex.Math.Algebra.GVector3* a)
    {
        // Same cast as doz; both give a pointer to the first double of the vector.
        return ((double*)(a));
    }

    internal static unsafe valradex.Math.Algebra.Matrix3x3* dpk(valradex.Math.Algebra.Matrix3x4* a)
    {
        // Views the 3x4 matrix's memory as a 3x3 matrix starting at the same address; no elements
        // are copied or rearranged.
        return ((valradex.Math.Algebra.Matrix3x3*)(a));
    }

    internal static unsafe uint dpp(valradex.Data.Cloud.GCloud* a, int iPID)
    {
        // Delegates to frx with the caller's iPID and a fixed false flag; egt makes the same call
        // but takes its id from efr and its flag from the caller.
        return frx(a, iPID, false);
    }

    /// <summary>
    /// Returns true whatever range attribute is passed; a is never read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool dpr(valradex.Data.Cloud.Attribute.RangeAttribute* a)
    {
        return true;
    }

    internal static unsafe void dpz(valradex.Data.Cloud.Attribute.RangeAttributeData* a)
    {
        // Passes the attribute data to eml, viewed as the container type that eml takes.
        eml(((eastl.bv*)(a)));
    }

    internal static unsafe int dqd(valradex.Data.Cloud.Attribute.CloudPatch* a)
    {
        // Ignores a and returns the value from efp; dqf and dqi follow the same pattern with efr
        // and efs.
        return efp();
    }

    internal static unsafe int dqf(valradex.Data.Cloud.Attribute.CloudStripe* a)
    {
        // Ignores a and returns the value from efr, the same id source egt uses.
        return efr();
    }

    internal static unsafe int dqi(valradex.Data.Cloud.Attribute.CloudTile* a)
    {
        // Ignores a and returns the value from efs.
        return efs();
    }

    internal static unsafe valradex.Data.Cloud.GCloud* dqm(valradex.Data.Cloud.fb* a)
    {
        // The cursor's first 8 bytes hold the cloud pointer; this reads that slot back as a GCloud
        // pointer.
        return (valradex.Data.Cloud.GCloud*)(*((long*)(a)));
    }

    internal static unsafe valradex.Data.Cloud.fh* dqv(valradex.Data.Cloud.fh* a, valradex.Data.Cloud.GCloud* iCloud, ulong iIndex)
    {
        // Builds the fh cursor through dqo on its fb view, so fh starts with the fb fields, which
        // is why dqw reads the cloud from the same slot as dqm.
        dqo(((valradex.Data.Cloud.fb*)(a)), iCloud, iIndex);
        return a;
    }

    internal static unsafe valradex.Data.Cloud.fh* dqv(valradex.Data.Cloud.fh* a, valradex.Data.Cloud.GCloud* iCloud, ulong iIndex, uint iSubsetIndex)
    {
        // Same as the two-index overload, but also passes iSubsetIndex on to dqo.
        dqo(((valradex.Data.Cloud.fb*)(a)), iCloud, iIndex, iSubsetIndex);
        return a;
    }

    internal static unsafe valradex.Data.Cloud.GCloud* dqw(valradex.Data.Cloud.fh* a)
    {
        // Reads the cloud pointer from the first slot, the slot that dqv fills through dqo.
        return (valradex.Data.Cloud.GCloud*)(*((long*)(a)));
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* dre(valradex.Data.ExtraData.ProjPointExtraData* a, valradex.Math.Algebra.GPointDouble* b)
    {
        // Fills the caller-supplied point b from the extra data viewed as a GPointSimple, then
        // returns b for chaining.
        dot(b, ((valradex.Math.Algebra.GPointSimple*)(a)));
        return b;
    }

    internal static unsafe void drh(eastl.fi* a)
    {
        // Passes the object on to dzv; duy makes the same call without the cast.
        dzv(((eastl.@internal.hk*)(a)));
    }

    internal static double drk(double iAngleInDeg)
    {
        // Multiplies by π/180 to turn degrees into radians, for example 180 gives about 3.14159
        // and 90 about 1.5708; out-of-range or negative angles are converted the same way.
        return (iAngleInDeg * 0.017453292519943295);
    }

    internal static unsafe void dro(valradex.Collection.ge* a)
    {
        // Forwards to frq on the TableSimple view; dwp and eay use the same call for other table
        // types.
        frq(((valradex.Collection.TableSimple*)(a)));
    }

    internal static unsafe void dsb(valradex.Data.Cloud.GARSALIACloudPointIndexExtraData* a)
    {
        // Passes the object to fbc as an ExtraDataBase; dsc does the same for another extra-data
        // type.
        fbc(((valradex.Data.ExtraData.ExtraDataBase*)(a)));
    }

    internal static unsafe void dsc(valradex.Data.ExtraData.gh* a)
    {
        // Same fbc call as dsb, through the ExtraDataBase view.
        fbc(((valradex.Data.ExtraData.ExtraDataBase*)(a)));
    }

    internal static unsafe valradex.Data.Cloud.Component.gi* dsj(valradex.Data.Cloud.Component.gi* a)
    {
        *((int*)(a)) = ehd();
        // The first int of the component is set to the id from ehd, which dtg and egw also use;
        // the iPID overloads elsewhere store a caller-given id instead.
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.gr* dtf(valradex.Data.Cloud.Component.gr* a)
    {
        *((int*)(a)) = ehd();
        // Stores the ehd id in the first int; the dtf overload taking iPID writes the caller's
        // value into that same slot.
        return a;
    }

    internal static unsafe int dtg(valradex.Data.ExtraData.gh* a)
    {
        // Ignores a and returns the same ehd id that dsj and dtf write into their components.
        return ehd();
    }

    internal static unsafe valradex.Data.Cloud.Attribute.CloudStripe* dti(valradex.Data.Cloud.gf* a)
    {
        // Delegates to dvr through the gg view and returns its stripe pointer unchanged.
        return dvr(((valradex.Data.Cloud.gg*)(a)));
    }

    internal static unsafe valradex.Data.Cloud.gf* dtj(valradex.Data.Cloud.gf* a)
    {
        // Initialises a through dvs on its gg view and returns a so construction can be chained.
        dvs(((valradex.Data.Cloud.gg*)(a)));
        return a;
    }

    internal static unsafe valradex.Collection.ge* dtt(valradex.Collection.ge* a, uint iSize)
    {
        // Sizes the table through dms with iSize; duw uses another dms overload that copies from a
        // second table.
        dms(((valradex.Collection.TableSimple*)(a)), iSize);
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.gw* dua(valradex.Data.Cloud.Component.gw* a)
    {
        *((int*)(a)) = ehf();
        // Stores the id from ehf in the first int; dux returns the same ehf id.
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.gz* dun(valradex.Data.Cloud.Component.gz* a)
    {
        *((int*)(a)) = ehg();
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.ha* duo(valradex.Data.Cloud.Component.ha* a)
    {
        *((int*)(a)) = ehh();
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.hb* dup(valradex.Data.Cloud.Component.hb* a)
    {
        *((int*)(a)) = ehi();
        return a;
    }

    /// <summary>
    /// Assignment-style operator: dms copies iTableToCopy into a through their TableSimple views,
    /// and a is returned so assignments can chain.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe valradex.Collection.fk* duw(valradex.Collection.fk* a, valradex.Collection.fk* iTableToCopy)
    {
        dms(((valradex.Collection.TableSimple*)(a)), ((valradex.Collection.TableSimple*)(iTableToCopy)));
        return a;
    }

    internal static unsafe int dux(valradex.Data.ExtraData.hj* a)
    {
        return ehf();
    }

    internal static unsafe void duy(eastl.@internal.hk* a)
    {
        dzv(a);
    }

    internal static unsafe int duz(valradex.Data.ExtraData.fy* a)
    {
        return ehh();
    }

    internal static unsafe int dva(valradex.Data.ExtraData.fz* a)
    {
        return ehg();
    }

    internal static unsafe void dvc(eastl.hm* a)
    {
        // Calls dzw with a null second argument; dvd does the same through dzx for the other
        // holder type.
        dzw(a, 0);
    }

    internal static unsafe void dvd(eastl.hn* a)
    {
        // Calls dzx with a null second argument.
        dzx(a, 0);
    }

    internal static unsafe valradex.Data.Cloud.Component.hq* dvg(valradex.Data.Cloud.Component.hq* a, valradex.Data.Cloud.fb* iCursor)
    {
        *((long*)(a)) = (long)(iCursor);
        return a;
    }

    /// <summary>
    /// Reports whether the holder's first 8 bytes are non-zero; for example a slot holding 0 gives
    /// false and any stored address gives true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool dvi(eastl.hs* a)
    {
        int result;
        if (((*((long*)(a))) != default(long)))
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return (result != 0);
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo* dvj(eastl.hs* a)
    {
        // Reads the stored ScanInfo pointer without changing the holder; dvk is identical.
        return (valradex.Data.Cloud.fb.ScanInfo*)(*((long*)(a)));
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo* dvk(eastl.hs* a)
    {
        // Same read as dvj; ownership of the pointer stays with the holder.
        return (valradex.Data.Cloud.fb.ScanInfo*)(*((long*)(a)));
    }

    internal static unsafe void dvl(eastl.hs* a)
    {
        // Calls eah with a null pointer, the same call dvm makes with the pointer it moves.
        eah(a, 0);
    }

    /// <summary>
    /// Move-style transfer: the ScanInfo pointer is taken out of x before anything else happens.
    /// </summary>
    internal static unsafe eastl.hs* dvm(eastl.hs* a, eastl.hs* x)
    {
        valradex.Data.Cloud.fb.ScanInfo* _Ty;
        _Ty = (valradex.Data.Cloud.fb.ScanInfo*)(*((long*)(x)));
        *((long*)(x)) = 0;
        // x was zeroed before this call, so after the transfer only a refers to the pointer that
        // eah receives.
        eah(a, _Ty);
        return a;
    }

    internal static unsafe eastl.hs* dvn(eastl.hs* a)
    {
        *((long*)(a)) = 0;
        return a;
    }

    internal static unsafe int dwf(valradex.Data.ExtraData.fx* a)
    {
        // Ignores a and returns the id from ehi, matching the value dup writes.
        return ehi();
    }

    /// <summary>
    /// Release-style read: returns the stored byte pointer and zeroes the slot, so the caller
    /// becomes responsible for that memory.
    /// </summary>
    internal static unsafe sbyte* dwh(msclr.interop.details.kc* a)
    {
        sbyte* _Tmp0;
        _Tmp0 = (sbyte*)(*((long*)(a)));
        *((long*)(a)) = 0;
        return _Tmp0;
    }

    internal static unsafe sbyte* dwi(msclr.interop.details.kc* a)
    {
        // Reads the stored byte pointer without clearing it, unlike dwh.
        return (sbyte*)(*((long*)(a)));
    }

    internal static unsafe void dwj(msclr.interop.details.kc* a)
    {
        // Passes the raw 8-byte value in the slot to fsg; the slot is not cleared afterwards.
        fsg(*((long*)(a)));
    }

    internal static unsafe msclr.interop.details.kc* dwk(msclr.interop.details.kc* a, ulong _size)
    {
        *((long*)(a)) = fqx(_size);
        return a;
    }

    /// <summary>
    /// The body is empty; a is not touched.
    /// </summary>
    internal static unsafe void dwm(std.kr* a)
    {
    }

    /// <summary>
    /// The body is empty; a is not touched.
    /// </summary>
    internal static unsafe void dwn(std.jl* a)
    {
    }

    internal static unsafe void dwp(valradex.Collection.gt* a)
    {
        // Same frq call on the TableSimple view as dro.
        frq(((valradex.Collection.TableSimple*)(a)));
    }

    /// <summary>
    /// Captures _This by storing its address in the functor's single slot; eib later receives the
    /// functor to act on each component.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ad.__l7.la* dxe(valradex.Data.Cloud.ad.__l7.la* a, valradex.Data.Cloud.go* _This)
    {
        *((long*)(a)) = (long)(_This);
        return a;
    }

    internal static unsafe void dxg(valradex.Data.Cloud.ad.__l7.la* f, eastl.kz* t, eastl.ck __unnamed002)
    {
        // Converts the element t to a gp component and hands it to eib; the trailing tag argument
        // is unused, so this and dxi reach eib in the same way.
        eib(f, ((valradex.Data.Cloud.Component.gp*)(t)));
    }

    internal static unsafe void dxi(valradex.Data.Cloud.ad.__l7.la* func, valradex.Data.Cloud.Component.gp* a)
    {
        // Direct form of dxg for a caller that already has a gp component.
        eib(func, a);
    }

    /// <summary>
    /// Captures the MoveInfo address in the functor's slot; the MoveInfo must outlive every later
    /// dxk or dxl call.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ad.__l9.lb* dxj(valradex.Data.Cloud.ad.__l9.lb* a, valradex.Data.Cloud.fb.MoveInfo* __info)
    {
        *((long*)(a)) = (long)(__info);
        return a;
    }

    internal static unsafe void dxk(valradex.Data.Cloud.ad.__l9.lb* f, eastl.kz* t)
    {
        // Forwards t as a gp component to dxn; dxl does the same with an extra tag that is
        // ignored.
        dxn(f, ((valradex.Data.Cloud.Component.gp*)(t)));
    }

    internal static unsafe void dxl(valradex.Data.Cloud.ad.__l9.lb* f, eastl.kz* t, eastl.ck __unnamed002)
    {
        // Same as dxk; the extra tag argument is not read.
        dxn(f, ((valradex.Data.Cloud.Component.gp*)(t)));
    }

    /// <summary>
    /// Stores _This in the functor's slot for later eih calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.af.__l7.lf* dxr(valradex.Data.Cloud.af.__l7.lf* a, valradex.Data.Cloud.gl* _This)
    {
        *((long*)(a)) = (long)(_This);
        return a;
    }

    internal static unsafe void dxt(valradex.Data.Cloud.af.__l7.lf* f, eastl.le* t, eastl.ck __unnamed002)
    {
        // Converts t to a gq component and hands it with the functor to eih; the tag is unused.
        eih(f, ((valradex.Data.Cloud.Component.gq*)(t)));
    }

    internal static unsafe void dxv(valradex.Data.Cloud.af.__l7.lf* func, valradex.Data.Cloud.Component.gq* a)
    {
        // Direct form of dxt for a gq component already at hand.
        eih(func, a);
    }

    /// <summary>
    /// Captures the MoveInfo address for later dya calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.af.__l9.lg* dxw(valradex.Data.Cloud.af.__l9.lg* a, valradex.Data.Cloud.fb.MoveInfo* __info)
    {
        *((long*)(a)) = (long)(__info);
        return a;
    }

    internal static unsafe void dxx(valradex.Data.Cloud.af.__l9.lg* f, eastl.le* t)
    {
        // Forwards t as a gq component to dya.
        dya(f, ((valradex.Data.Cloud.Component.gq*)(t)));
    }

    internal static unsafe void dxy(valradex.Data.Cloud.af.__l9.lg* f, eastl.le* t, eastl.ck __unnamed002)
    {
        // Same as dxx; the tag argument is ignored.
        dya(f, ((valradex.Data.Cloud.Component.gq*)(t)));
    }

    internal static unsafe ulong* dyc(valradex.Collection.li.Iterator* a)
    {
        // Reads the iterator's current element address as a pointer to ulong.
        return (ulong*)(*((long*)(a)));
    }

    /// <summary>
    /// Overload of dtf that writes the caller's iPID into the first int instead of the ehd id.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gr* dtf(valradex.Data.Cloud.Component.gr* a, int iPID)
    {
        *((int*)(a)) = iPID;
        return a;
    }

    internal static unsafe valradex.Data.Cloud.gf* dyd(valradex.Data.Cloud.gf* a, valradex.Data.Cloud.GCloud* iCloud, ulong iAttributeIndex)
    {
        // Sets a up through ecv on its gg view with the cloud and attribute index, then returns a.
        ecv(((valradex.Data.Cloud.gg*)(a)), iCloud, iAttributeIndex);
        return a;
    }

    /// <summary>
    /// Stores _This in the functor's slot for later ein calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ae.__l7.ll* dyj(valradex.Data.Cloud.ae.__l7.ll* a, valradex.Data.Cloud.gd* _This)
    {
        *((long*)(a)) = (long)(_This);
        return a;
    }

    internal static unsafe void dyl(valradex.Data.Cloud.ae.__l7.ll* f, eastl.lk* t, eastl.ck __unnamed002)
    {
        // Converts t to a gv component and hands it to ein; the tag is unused.
        ein(f, ((valradex.Data.Cloud.Component.gv*)(t)));
    }

    internal static unsafe void dyn(valradex.Data.Cloud.ae.__l7.ll* func, valradex.Data.Cloud.Component.gv* a)
    {
        // Direct form of dyl.
        ein(func, a);
    }

    /// <summary>
    /// Captures the MoveInfo address for later dys calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ae.__l9.lm* dyo(valradex.Data.Cloud.ae.__l9.lm* a, valradex.Data.Cloud.fb.MoveInfo* __info)
    {
        *((long*)(a)) = (long)(__info);
        return a;
    }

    internal static unsafe void dyp(valradex.Data.Cloud.ae.__l9.lm* f, eastl.lk* t)
    {
        // Forwards t as a gv component to dys.
        dys(f, ((valradex.Data.Cloud.Component.gv*)(t)));
    }

    internal static unsafe void dyq(valradex.Data.Cloud.ae.__l9.lm* f, eastl.lk* t, eastl.ck __unnamed002)
    {
        // Same as dyp; the tag argument is ignored.
        dys(f, ((valradex.Data.Cloud.Component.gv*)(t)));
    }

    /// <summary>
    /// Overload of dua that writes the caller's iPID instead of the ehf id.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gw* dua(valradex.Data.Cloud.Component.gw* a, int iPID)
    {
        *((int*)(a)) = iPID;
        return a;
    }

    /// <summary>
    /// Stores _This in the functor's slot for later dyz calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ac.__l7.lo* dyw(valradex.Data.Cloud.ac.__l7.lo* a, valradex.Data.Cloud.fr* _This)
    {
        *((long*)(a)) = (long)(_This);
        return a;
    }

    internal static unsafe void dza(valradex.Data.Cloud.ac.__l7.lo* func, valradex.Data.Cloud.Component.fs* a, valradex.Data.Cloud.Component.ft* b, valradex.Data.Cloud.Component.fu* f)
    {
        // Passes the functor and all three component pointers unchanged to dyz.
        dyz(func, a, b, f);
    }

    /// <summary>
    /// Captures the MoveInfo address for later eiy calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ac.__l9.lp* dzb(valradex.Data.Cloud.ac.__l9.lp* a, valradex.Data.Cloud.fb.MoveInfo* __info)
    {
        *((long*)(a)) = (long)(__info);
        return a;
    }

    internal static unsafe void dzf(valradex.Data.Cloud.ac.__l9.lp* func, valradex.Data.Cloud.Component.fs* a, valradex.Data.Cloud.Component.ft* b, valradex.Data.Cloud.Component.fu* f)
    {
        // Passes the functor and all three component pointers unchanged to eiy.
        eiy(func, a, b, f);
    }

    internal static unsafe valradex.Data.Primitive.ColorValue* dzh(valradex.Collection.lr.Iterator* a)
    {
        // Reads the iterator's current element address as a ColorValue pointer.
        return (valradex.Data.Primitive.ColorValue*)(*((long*)(a)));
    }

    /// <summary>
    /// Overload of dun storing the caller's iPID instead of the ehg id.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gz* dun(valradex.Data.Cloud.Component.gz* a, int iPID)
    {
        *((int*)(a)) = iPID;
        return a;
    }

    /// <summary>
    /// Overload of duo storing the caller's iPID instead of the ehh id.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.ha* duo(valradex.Data.Cloud.Component.ha* a, int iPID)
    {
        *((int*)(a)) = iPID;
        return a;
    }

    /// <summary>
    /// Overload of dup storing the caller's iPID instead of the ehi id.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.hb* dup(valradex.Data.Cloud.Component.hb* a, int iPID)
    {
        *((int*)(a)) = iPID;
        return a;
    }

    /// <summary>
    /// Stores _This in the functor's slot for later dzo calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ab.__l7.lu* dzk(valradex.Data.Cloud.ab.__l7.lu* a, valradex.Data.Cloud.fn* _This)
    {
        *((long*)(a)) = (long)(_This);
        return a;
    }

    internal static unsafe void dzl(valradex.Data.Cloud.ab.__l7.lu* f, eastl.lt* t)
    {
        // Forwards t as an hc component to dzo.
        dzo(f, ((valradex.Data.Cloud.Component.hc*)(t)));
    }

    internal static unsafe void dzm(valradex.Data.Cloud.ab.__l7.lu* f, eastl.lt* t, eastl.ck __unnamed002)
    {
        // Same as dzl; the tag argument is ignored.
        dzo(f, ((valradex.Data.Cloud.Component.hc*)(t)));
    }

    /// <summary>
    /// Captures the MoveInfo address for later dzt calls.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ab.__l9.lv* dzp(valradex.Data.Cloud.ab.__l9.lv* a, valradex.Data.Cloud.fb.MoveInfo* __info)
    {
        *((long*)(a)) = (long)(__info);
        return a;
    }

    internal static unsafe void dzq(valradex.Data.Cloud.ab.__l9.lv* f, eastl.lt* t)
    {
        // Forwards t as an hc component to dzt.
        dzt(f, ((valradex.Data.Cloud.Component.hc*)(t)));
    }

    internal static unsafe void dzr(valradex.Data.Cloud.ab.__l9.lv* f, eastl.lt* t, eastl.ck __unnamed002)
    {
        // Same as dzq; the tag argument is ignored.
        dzt(f, ((valradex.Data.Cloud.Component.hc*)(t)));
    }

    internal static unsafe valradex.Math.Algebra.GPointSimple* dzz(valradex.Collection.lz.Iterator* a)
    {
        // Reads the iterator's current element address as a GPointSimple pointer.
        return (valradex.Math.Algebra.GPointSimple*)(*((long*)(a)));
    }

    internal static unsafe eastl.mc* eac(eastl.mb* a)
    {
        return ((eastl.mc*)(a));
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** ead(eastl.mb* a)
    {
        // Returns the holder's own address as the location of its ScanInfo pointer, so writes
        // through the result replace the stored pointer directly.
        return ((valradex.Data.Cloud.fb.ScanInfo**)(a));
    }

    internal static unsafe eastl.mb* eae(eastl.mb* a, valradex.Data.Cloud.fb.ScanInfo* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe eastl.mc* eaf(eastl.hs* a)
    {
        return ((eastl.mc*)(a));
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo* eag(eastl.hs* a)
    {
        valradex.Data.Cloud.fb.ScanInfo* _Tmp0;
        _Tmp0 = (valradex.Data.Cloud.fb.ScanInfo*)(*((long*)(a)));
        *((long*)(a)) = 0;
        return _Tmp0;
    }

    internal static unsafe void eam(eastl.Internal.hv* a)
    {
        // Calls eaw on the bit-table iterator view with a second argument of 0.
        eaw(((valradex.Collection.LightTableOfBit.Iterator*)(a)), 0);
    }

    internal static unsafe int* ean(eastl.@internal.md* a)
    {
        return ((int*)(a));
    }

    internal static unsafe ulong* eao(ulong* _Left, ulong* _Right)
    {
        ulong* result;
        // The stored 64-bit values are compared as unsigned, so a value with the top bit set
        // counts as larger; on a tie _Left wins, for example 5 and 5 return _Left.
        if(((ulong)(*((long*)(_Left))) >= (ulong)(*((long*)(_Right)))))
        {
            result = _Left;
        }
        else
        {
            result = _Right;
        }

        return result;
    }

    internal static unsafe std.mk* eap(std.ec* a)
    {
        return ((std.mk*)(a));
    }

    internal static unsafe std.mk* gyz(std.ec* a)
    {
        return ((std.mk*)(a));
    }

    internal static unsafe void eas(std.jl._Bxty* a)
    {
    }

    internal static unsafe std.mk* eau(std.mk* a, std.mk* _Al)
    {
        // Returns a and ignores _Al, so nothing is copied into a.
        return a;
    }

    internal static unsafe void eay(valradex.Collection.mq* a)
    {
        frq(((valradex.Collection.TableSimple*)(a)));
    }

    /// <summary>
    /// Assignment-style operator that returns a unchanged; A_0 is never read.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName()]
    internal static unsafe std.mk* eaz(std.mk* a, std.mk* A_0)
    {
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.CloudScanningPosition** eck(eastl.ng* a)
    {
        return ((valradex.Data.Cloud.Component.CloudScanningPosition**)(a));
    }

    internal static unsafe eastl.nh* ecl(eastl.hm* a)
    {
        return ((eastl.nh*)(a));
    }

    internal static unsafe void ecm(eastl.nh* a, valradex.Data.Cloud.Component.CloudScanningPosition* p)
    {
        // Hands p to delete together with the fixed size value 40; a is not used, and ecp does the
        // same with 48 for hc objects.
        delete(p, 40);
    }

    internal static unsafe valradex.Data.Cloud.Component.hc** ecn(eastl.ni* a)
    {
        return ((valradex.Data.Cloud.Component.hc**)(a));
    }

    internal static unsafe eastl.nj* eco(eastl.hn* a)
    {
        return ((eastl.nj*)(a));
    }

    internal static unsafe void ecp(eastl.nj* a, valradex.Data.Cloud.Component.hc* p)
    {
        // Hands p to delete with the fixed size value 48; a is not used.
        delete(p, 48);
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** gyy(eastl.mb* a)
    {
        return ((valradex.Data.Cloud.fb.ScanInfo**)(a));
    }

    internal static unsafe eastl.mc* ecr(eastl.nk* a)
    {
        return ((eastl.mc*)(a));
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** ecs(eastl.nk* a)
    {
        return ((valradex.Data.Cloud.fb.ScanInfo**)(a));
    }

    internal static unsafe eastl.nk* ect(eastl.nk* a, valradex.Data.Cloud.fb.ScanInfo* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe void ecu(eastl.mc* a, valradex.Data.Cloud.fb.ScanInfo* p)
    {
        // A null p is skipped, so releasing an empty holder makes no ede call.
        if((p != null))
        {
            // Passes p to ede with a second argument of 1.
            ede(p, 1);
        }
    }

    internal static unsafe std.mk* ecw(std.kr* a)
    {
        return ((std.mk*)(a));
    }

    internal static unsafe std.mk* gzc(std.kr* a)
    {
        return ((std.mk*)(a));
    }

    /// <summary>
    /// The body is empty; neither argument is read or changed.
    /// </summary>
    internal static unsafe void ecx(std.ec* a, std.ec* _Right)
    {
    }

    internal static unsafe void ecy(std.mk* _Al, sbyte* _Old_ptr, ulong _Capacity)
    {
        // Passes one more than the capacity to ejk, for example a capacity of 15 gives 16; efd
        // passes its count without adding one.
        ejk(_Old_ptr, (_Capacity + 1));
    }

    internal static unsafe void ecz(std.jl._Bxty* a)
    {
    }

    internal static unsafe void eda(std.jl* a)
    {
    }

    /// <summary>
    /// Copies exactly one signed byte from _Right to _Left; efe does the same.
    /// </summary>
    internal static unsafe void edb(sbyte* _Left, sbyte* _Right)
    {
        (*(_Left)) = (*(_Right));
    }

    internal static unsafe void edq(valradex.Data.Cloud.go* a)
    {
    }

    /// <summary>
    /// Returns a without storing iCloud or iComponents, unlike edv and eed, which forward theirs.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Details.nt* edr(valradex.Data.Cloud.Details.nt* a, valradex.Data.Cloud.GCloud* iCloud, eastl.lc* iComponents)
    {
        return a;
    }

    internal static unsafe void edu(valradex.Data.Cloud.gl* a)
    {
    }

    internal static unsafe valradex.Data.Cloud.Details.nv* edv(valradex.Data.Cloud.Details.nv* a, valradex.Data.Cloud.GCloud* iCloud, eastl.lh* iComponents)
    {
        // Sets a up through eke with the cloud and the components viewed as gi, then returns a.
        eke(a, iCloud, ((valradex.Data.Cloud.Component.gi*)(iComponents)));
        return a;
    }

    internal static unsafe void eec(valradex.Data.Cloud.gd* a)
    {
    }

    internal static unsafe valradex.Data.Cloud.Details.nx* eed(valradex.Data.Cloud.Details.nx* a, valradex.Data.Cloud.GCloud* iCloud, eastl.ln* iComponents)
    {
        // Sets a up through ekf with the cloud and the components viewed as ga, then returns a.
        ekf(a, iCloud, ((valradex.Data.Cloud.Component.ga*)(iComponents)));
        return a;
    }

    internal static unsafe void eej(valradex.Data.Cloud.fr* a)
    {
    }

    internal static unsafe valradex.Data.Cloud.Details.oa* eek(valradex.Data.Cloud.Details.oa* a, valradex.Data.Cloud.GCloud* iCloud, eastl.lq* iComponents)
    {
        // Returns a without using the cloud or component arguments.
        return a;
    }

    internal static unsafe void ees(valradex.Data.Cloud.fn* a)
    {
    }

    internal static unsafe valradex.Data.Cloud.Details.oc* eet(valradex.Data.Cloud.Details.oc* a, valradex.Data.Cloud.GCloud* iCloud, eastl.lw* iComponents)
    {
        // Returns a without using the cloud or component arguments.
        return a;
    }

    internal static unsafe eastl.nh* eeu(eastl.ng* a)
    {
        return ((eastl.nh*)(a));
    }

    internal static unsafe valradex.Data.Cloud.Component.CloudScanningPosition** eev(eastl.od* a)
    {
        return ((valradex.Data.Cloud.Component.CloudScanningPosition**)(a));
    }

    internal static unsafe eastl.hm* eew(eastl.hm* a)
    {
        *((long*)(a)) = 0;
        return a;
    }

    internal static unsafe eastl.nj* eex(eastl.ni* a)
    {
        return ((eastl.nj*)(a));
    }

    internal static unsafe valradex.Data.Cloud.Component.hc** eey(eastl.oe* a)
    {
        return ((valradex.Data.Cloud.Component.hc**)(a));
    }

    internal static unsafe eastl.hn* eez(eastl.hn* a)
    {
        *((long*)(a)) = 0;
        return a;
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** gzb(eastl.nk* a)
    {
        return ((valradex.Data.Cloud.fb.ScanInfo**)(a));
    }

    internal static unsafe void efd(std.mk* a, sbyte* _Ptr, ulong _Count)
    {
        // Passes the count to ejk unchanged, unlike ecy, which adds one.
        ejk(_Ptr, _Count);
    }

    internal static unsafe void efe(sbyte* _Left, sbyte* _Right)
    {
        (*(_Left)) = (*(_Right));
    }

    internal static unsafe eastl.ng* efg(eastl.ng* a, valradex.Data.Cloud.Component.CloudScanningPosition* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe eastl.nh* efh(eastl.od* a)
    {
        return ((eastl.nh*)(a));
    }

    internal static unsafe eastl.ni* efi(eastl.ni* a, valradex.Data.Cloud.Component.hc* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe eastl.nj* efj(eastl.oe* a)
    {
        return ((eastl.nj*)(a));
    }

    internal static unsafe eastl.@internal.md* efk(eastl.@internal.md* a, int desired)
    {
        *((int*)(a)) = desired;
        return a;
    }

    internal static unsafe eastl.od* efl(eastl.od* a, valradex.Data.Cloud.Component.CloudScanningPosition* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe eastl.oe* efm(eastl.oe* a, valradex.Data.Cloud.Component.hc* x)
    {
        *((long*)(a)) = (long)(x);
        return a;
    }

    internal static unsafe void efo(eastl.bv* a)
    {
        // Forwards to eml, the same call dpz makes.
        eml(a);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool efq(eastl.bv* a, eastl.bv* b)
    {
        int result;
        // The result is the negation of emn: true exactly when emn returns false for the pair.
        if(emn(a, b))
        {
            result = 0;
        }
        else
        {
            result = 1;
        }

        return (result != 0);
    }

    internal static unsafe eastl.fp* efu(eastl.fp* a)
    {
        // Initialises a through emu on its qm view; efv is the matching call through emv.
        emu(((eastl.qm*)(a)));
        return a;
    }

    internal static unsafe void efv(eastl.fp* a)
    {
        emv(((eastl.qm*)(a)));
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* efw(eastl.fp* a)
    {
        // Returns the address of element 0 stored in the first slot.
        return (valradex.Math.Algebra.GPointDouble*)(*((long*)(a)));
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble* efz(eastl.fp* a, ulong n)
    {
        // Element n lies 24 bytes apart, so n = 3 gives base + 72; n is not checked against any
        // length.
        return ((valradex.Math.Algebra.GPointDouble*)((n * 24) + (ulong)(*((long*)(a)))));
    }

    internal static unsafe eastl.fo* ega(eastl.fo* a)
    {
        // Initialises a through ems on its pr view; egb is the matching emt call.
        ems(((eastl.pr*)(a)));
        return a;
    }

    internal static unsafe void egb(eastl.fo* a)
    {
        emt(((eastl.pr*)(a)));
    }

    internal static unsafe double* egc(eastl.fo* a)
    {
        return (double*)(*((long*)(a)));
    }

    internal static unsafe double* egf(eastl.fo* a, ulong n)
    {
        // Doubles lie 8 bytes apart, so n = 3 gives base + 24; gzf computes the same address and
        // neither checks n.
        return ((double*)((n * 8) + (ulong)(*((long*)(a)))));
    }

    internal static unsafe double* gzf(eastl.fo* a, ulong n)
    {
        // Same address as egf: base plus n times 8.
        return ((double*)((n * 8) + (ulong)(*((long*)(a)))));
    }

    internal static unsafe eastl.fq* egh(eastl.fq* a)
    {
        // Initialises a through emw on its qn view; egi is the matching emx call.
        emw(((eastl.qn*)(a)));
        return a;
    }

    internal static unsafe void egi(eastl.fq* a)
    {
        emx(((eastl.qn*)(a)));
    }

    internal static unsafe valradex.Math.Algebra.GVector3* egj(eastl.fq* a)
    {
        return (valradex.Math.Algebra.GVector3*)(*((long*)(a)));
    }

    internal static unsafe valradex.Math.Algebra.GVector3* egm(eastl.fq* a, ulong n)
    {
        // Vectors lie 24 bytes apart, so n = 2 gives base + 48; n is unchecked.
        return ((valradex.Math.Algebra.GVector3*)((n * 24) + (ulong)(*((long*)(a)))));
    }

    internal static unsafe valradex.Data.Cloud.Component.fs* ego(eastl.gy* t)
    {
        return ((valradex.Data.Cloud.Component.fs*)(t));
    }

    internal static unsafe uint egt(valradex.Data.Cloud.GCloud* a, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool iEmptyAttributes)
    {
        // Same frx call as dpp, but the id comes from efr and the flag from the caller.
        return frx(a, efr(), iEmptyAttributes);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool egw(valradex.Data.Cloud.PointCloud* a)
    {
        // Asks fqq about the cloud using the ehd id, the same id dsj and dtf store.
        return fqq(a, ehd());
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool egz(valradex.Data.Cloud.PointCloud* a)
    {
        // Same as egw but through fqo.
        return fqo(a, ehd());
    }

    internal static unsafe valradex.Data.Cloud.Component.gp* ehb(eastl.kz* t)
    {
        return ((valradex.Data.Cloud.Component.gp*)(t));
    }

    internal static unsafe valradex.Data.Cloud.Component.gq* ehc(eastl.le* t)
    {
        return ((valradex.Data.Cloud.Component.gq*)(t));
    }

    internal static unsafe valradex.Data.Cloud.Component.gv* ehe(eastl.lk* t)
    {
        return ((valradex.Data.Cloud.Component.gv*)(t));
    }

    internal static unsafe valradex.Data.Cloud.Component.hc* ehj(eastl.lt* t)
    {
        return ((valradex.Data.Cloud.Component.hc*)(t));
    }

    internal static unsafe eastl.mc* ehk(eastl.mc* x)
    {
        return x;
    }

    internal static unsafe eastl.mc* ehl(eastl.mc* x)
    {
        return x;
    }

    internal static unsafe eastl.pf.type* ehm(eastl.pf.type* value)
    {
        return value;
    }

    internal static unsafe void ehn(eastl.ff* a, valradex.Collection.LightTableOfBit.Iterator* b)
    {
        fqn(((valradex.Collection.LightTableOfBit.Iterator*)(a)), b);
    }

    internal static int eho(int val)
    {
        // Computes 0 − val, for example 5 gives −5; in an unchecked context int.MinValue stays
        // int.MinValue because its negation cannot be represented.
        return (0 - val);
    }

    internal static unsafe int* ehq(int* ptr)
    {
        // Returns ptr unchanged; ehk, ehl and ehm do the same for their types.
        return ptr;
    }
}
