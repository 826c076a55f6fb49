/*
 * Unsafe static helpers on Module1 that mostly return their pointer argument unchanged,
 * reinterpret one pointer type as another at the same address, or read or write a single field. A
 * few hold real logic. ehu and ete pick the smaller or larger of two values. esu, esx and eta
 * compute a doubling capacity. epx and eok send byte allocations to eun or @new. ejf, ejg and ejh
 * exchange a stored pointer and return the old one. eke, ekf and epo through ept drive a GCloud
 * through fqj, fqi and fqh, keyed by ehd() or ehf(), while the rb and rc handlers treat their
 * opaque data pointers as single ulong cells stored in TableCluster slots.
 */
using System;
using System.Runtime.InteropServices;

using RshDllNet;

using valradex.Math.Algebra;
using valradex.Data.Cloud;
using valradex.Collection;
using valradex.Data.Cloud.Component;
using valradex.Data.Cloud.Details;
using valradex.IO;
using valradex.Data;

internal partial class Module1 {
    /// <summary>
    /// Reinterprets _Source as an int* at the same address. The pointed-to bytes are neither read
    /// nor converted, and a null argument comes back as null.
    /// </summary>
    internal static unsafe int* ehs(std.ph* _Source) {
        int* result;
        result = ((int*)_Source);
        return result;
    }

    /// <summary>
    /// Returns _Ptr unchanged. Like the other one-argument pass-through helpers here, it never
    /// dereferences its argument, so null passes straight through.
    /// </summary>
    internal static unsafe sbyte* eht(sbyte* _Ptr) {
        sbyte* result;
        result = _Ptr;
        return result;
    }

    /// <summary>
    /// Returns whichever pointer addresses the smaller ulong, comparing the pointed-to values and
    /// not the addresses. With *_Left = 5 and *_Right = 3 the result is _Right; with both equal to
    /// 5 it is _Left. Both pointers must be valid, since both are dereferenced.
    /// </summary>
    internal static unsafe ulong* ehu(ulong* _Left, ulong* _Right) {
        ulong* result;
        // Using >= rather than > is what sends ties to _Left. Changing it would flip which address
        // callers get back when the values are equal, which matters if they later write through
        // the returned pointer.
        if ((*_Right >= *_Left)) {
            result = _Left;
        } else {
            result = _Right;
        }
        return result;
    }

    internal static unsafe std.mk* ehv(std.mk* _Arg) {
        std.mk* result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Identity over a nested pointer type. The same pattern repeats for many types below; none of
    /// them reads the target, so any pointer value, including null, is returned as is.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.ad.@__l7.la* ehy(valradex.Data.Cloud.ad.@__l7.la* x) {
        valradex.Data.Cloud.ad.@__l7.la* result;
        result = x;
        return result;
    }

    internal static unsafe eastl.kz* ehz(eastl.kz* x) {
        eastl.kz* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gp* eia(valradex.Data.Cloud.Component.gp* x) {
        valradex.Data.Cloud.Component.gp* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ad.@__l9.lb* eic(valradex.Data.Cloud.ad.@__l9.lb* x) {
        valradex.Data.Cloud.ad.@__l9.lb* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.af.@__l7.lf* eie(valradex.Data.Cloud.af.@__l7.lf* x) {
        valradex.Data.Cloud.af.@__l7.lf* result;
        result = x;
        return result;
    }

    internal static unsafe eastl.le* eif(eastl.le* x) {
        eastl.le* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gq* eig(valradex.Data.Cloud.Component.gq* x) {
        valradex.Data.Cloud.Component.gq* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.af.@__l9.lg* eii(valradex.Data.Cloud.af.@__l9.lg* x) {
        valradex.Data.Cloud.af.@__l9.lg* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ae.@__l7.ll* eik(valradex.Data.Cloud.ae.@__l7.ll* x) {
        valradex.Data.Cloud.ae.@__l7.ll* result;
        result = x;
        return result;
    }

    internal static unsafe eastl.lk* eil(eastl.lk* x) {
        eastl.lk* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gv* eim(valradex.Data.Cloud.Component.gv* x) {
        valradex.Data.Cloud.Component.gv* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ae.@__l9.lm* eio(valradex.Data.Cloud.ae.@__l9.lm* x) {
        valradex.Data.Cloud.ae.@__l9.lm* result;
        result = x;
        return result;
    }

    /// <summary>
    /// Returns value unchanged without dereferencing it.
    /// </summary>
    internal static unsafe eastl.pj.@type* eiq(eastl.pj.@type* value) {
        eastl.pj.@type* result;
        result = value;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ac.@__l7.lo* eir(valradex.Data.Cloud.ac.@__l7.lo* x) {
        valradex.Data.Cloud.ac.@__l7.lo* result;
        result = x;
        return result;
    }

    internal static unsafe eastl.gy* eis(eastl.gy* x) {
        eastl.gy* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fs* eit(valradex.Data.Cloud.Component.fs* x) {
        valradex.Data.Cloud.Component.fs* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ft* eiu(valradex.Data.Cloud.Component.ft* x) {
        valradex.Data.Cloud.Component.ft* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fu* eiv(valradex.Data.Cloud.Component.fu* x) {
        valradex.Data.Cloud.Component.fu* result;
        result = x;
        return result;
    }

    /// <summary>
    /// Forwards func, a, b and f to dyz in the same order and returns nothing. No argument is
    /// checked here before the call.
    /// </summary>
    internal static unsafe void eiw(valradex.Data.Cloud.ac.@__l7.lo* func, valradex.Data.Cloud.Component.fs* a, valradex.Data.Cloud.Component.ft* b, valradex.Data.Cloud.Component.fu* f) {
        dyz(func, a, b, f);
    }

    internal static unsafe valradex.Data.Cloud.ac.@__l9.lp* eix(valradex.Data.Cloud.ac.@__l9.lp* x) {
        valradex.Data.Cloud.ac.@__l9.lp* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ab.@__l7.lu* eiz(valradex.Data.Cloud.ab.@__l7.lu* x) {
        valradex.Data.Cloud.ab.@__l7.lu* result;
        result = x;
        return result;
    }

    internal static unsafe eastl.lt* eja(eastl.lt* x) {
        eastl.lt* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc* ejb(valradex.Data.Cloud.Component.hc* x) {
        valradex.Data.Cloud.Component.hc* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.ab.@__l9.lv* ejd(valradex.Data.Cloud.ab.@__l9.lv* x) {
        valradex.Data.Cloud.ab.@__l9.lv* result;
        result = x;
        return result;
    }

    /// <summary>
    /// Exchanges a stored pointer: the old pointer is read from *obj, the pointer held in
    /// *new_value is written into *obj, and the old one is returned. *new_value itself is not
    /// changed, so afterwards both slots hold the same pointer.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.CloudScanningPosition* ejf(valradex.Data.Cloud.Component.CloudScanningPosition** obj, valradex.Data.Cloud.Component.CloudScanningPosition** new_value) {
        // The old value must be captured before the write below; reversing the two steps would
        // return the new pointer and lose the previous one.
        valradex.Data.Cloud.Component.CloudScanningPosition* previous = *obj;
        *obj = *new_value;
        return previous;
    }

    /// <summary>
    /// Same exchange as ejf for hc pointers: returns the previous *obj and leaves *new_value as it
    /// was.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.hc* ejg(valradex.Data.Cloud.Component.hc** obj, valradex.Data.Cloud.Component.hc** new_value) {
        valradex.Data.Cloud.Component.hc* previous = *obj;
        *obj = *new_value;
        return previous;
    }

    /// <summary>
    /// Same exchange for ScanInfo pointers. If obj and new_value address the same slot, the slot
    /// keeps its value and that value is returned.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.fb.ScanInfo* ejh(valradex.Data.Cloud.fb.ScanInfo** obj, valradex.Data.Cloud.fb.ScanInfo** new_value) {
        valradex.Data.Cloud.fb.ScanInfo* previous = *obj;
        *obj = *new_value;
        return previous;
    }

    /// <summary>
    /// Pass-through; value is returned without being read.
    /// </summary>
    internal static unsafe eastl.pf.@type* eji(eastl.pf.@type* value) {
        eastl.pf.@type* result;
        result = value;
        return result;
    }

    internal static unsafe int* ejj(int* value) {
        int* result;
        result = value;
        return result;
    }

    internal static unsafe std.jl* ejl(std.jl* _Val) {
        std.jl* result;
        result = _Val;
        return result;
    }

    /// <summary>
    /// Copies the pointer stored in *a into *_Obj. Only the pointer slot is written, so both slots
    /// then refer to the same bytes; nothing they point at is duplicated.
    /// </summary>
    internal static unsafe void ejm(sbyte** _Obj, sbyte** a) {
        *_Obj = *a;
    }

    internal static unsafe eastl.pl.@type* ejn(eastl.pl.@type* value) {
        eastl.pl.@type* result;
        result = value;
        return result;
    }

    /// <summary>
    /// Reinterprets an eastl.lc* as a gr* at the same address. There is no runtime check; the
    /// result is only meaningful if a gr really sits at that address.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gr* ejo(eastl.lc* t) {
        valradex.Data.Cloud.Component.gr* result;
        result = (((valradex.Data.Cloud.Component.gr*)(t)));
        return result;
    }

    /// <summary>
    /// Same-address reinterpretation from eastl.lh* to gi*, with no check of what the memory holds.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gi* ejq(eastl.lh* t) {
        valradex.Data.Cloud.Component.gi* result;
        result = (((valradex.Data.Cloud.Component.gi*)(t)));
        return result;
    }

    /// <summary>
    /// Same-address reinterpretation from eastl.ln* to ga*.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.ga* ejs(eastl.ln* t) {
        valradex.Data.Cloud.Component.ga* result;
        result = (((valradex.Data.Cloud.Component.ga*)(t)));
        return result;
    }

    /// <summary>
    /// Same-address reinterpretation from eastl.lq* to hb*.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.hb* eju(eastl.lq* t) {
        valradex.Data.Cloud.Component.hb* result;
        result = (((valradex.Data.Cloud.Component.hb*)(t)));
        return result;
    }

    internal static unsafe eastl.pm.@type* ejy(eastl.pm.@type* value) {
        eastl.pm.@type* result;
        result = value;
        return result;
    }

    /// <summary>
    /// Same-address reinterpretation from eastl.lw* to Coordinate*.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.Coordinate* ejz(eastl.lw* t) {
        valradex.Data.Cloud.Component.Coordinate* result;
        result = (((valradex.Data.Cloud.Component.Coordinate*)(t)));
        return result;
    }

    internal static unsafe eastl.pn.@type* ekb(eastl.pn.@type* value) {
        eastl.pn.@type* result;
        result = value;
        return result;
    }

    /// <summary>
    /// Takes a pointer slot and does nothing with it; neither *_Obj nor the bytes it points at
    /// change.
    /// </summary>
    internal static unsafe void ekc(sbyte** _Obj) {
    }

    /// <summary>
    /// Empty body: a, iCloud and iComponent are neither read nor written.
    /// </summary>
    internal static unsafe void ekd(valradex.Data.Cloud.Details.nt* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.gr* iComponent) {
    }

    /// <summary>
    /// Runs fqj, fqi and fqh against iCloud, each with the value from ehd(). fqi is called only
    /// when fqj returns false, and fqh runs in both cases. The results of fqi and fqh are
    /// discarded, unlike in epp and epq, which return them. a and iComponent are unused.
    /// </summary>
    internal static unsafe void eke(valradex.Data.Cloud.Details.nv* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.gi* iComponent) {
        {
            // The check has to come before fqh. Calling fqi unconditionally would change which
            // calls reach iCloud when fqj already reports true.
            bool present = fqj(iCloud, ehd());
            if ((present == false)) {
                fqi(iCloud, ehd());
            }
        }
        fqh(iCloud, ehd());
    }

    /// <summary>
    /// Same sequence as eke but keyed by ehf() instead of ehd(): first fqj, then fqi only when fqj
    /// returns false, then fqh in every case. a and iComponent are unused.
    /// </summary>
    internal static unsafe void ekf(valradex.Data.Cloud.Details.nx* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.ga* iComponent) {
        {
            bool present = fqj(iCloud, ehf());
            if ((present == false)) {
                fqi(iCloud, ehf());
            }
        }
        fqh(iCloud, ehf());
    }

    /// <summary>
    /// Empty body; none of the five arguments is touched.
    /// </summary>
    internal static unsafe void ekg(valradex.Data.Cloud.Details.oa* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.hb* iComponent, valradex.Data.Cloud.Component.ha* b, valradex.Data.Cloud.Component.gz* f) {
    }

    internal static unsafe eastl.po.@type* ekh(eastl.po.@type* value) {
        eastl.po.@type* result;
        result = value;
        return result;
    }

    /// <summary>
    /// Empty body; a, iCloud and iComponent are ignored.
    /// </summary>
    internal static unsafe void eki(valradex.Data.Cloud.Details.oc* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.Coordinate* iComponent) {
    }

    internal static unsafe eastl.pp.@type* ekj(eastl.pp.@type* value) {
        eastl.pp.@type* result;
        result = value;
        return result;
    }

    /// <summary>
    /// Gets an int from efr() on every call and passes it, together with the cloud and false, to
    /// frx. frx's uint result is returned unchanged.
    /// </summary>
    internal static unsafe uint ekk(valradex.Data.Cloud.GCloud* a) {
        int id = efr();
        return frx(a, id, false);
    }

    internal static unsafe sbyte* ekl(sbyte* _Val) {
        sbyte* result;
        result = _Val;
        return result;
    }

    /// <summary>
    /// Copies one sbyte from *a into *_Location and returns _Location, so the call can be chained.
    /// Both pointers must be valid.
    /// </summary>
    internal static unsafe sbyte* ekm(sbyte* _Location, sbyte* a) {
        *_Location = *a;
        return _Location;
    }

    /// <summary>
    /// Views the CloudScoreExtraData pointer as an ExtraDataBase* at the same address, with no
    /// offset, and hands it to fbc.
    /// </summary>
    internal static unsafe void ekw(valradex.Data.ExtraData.CloudScoreExtraData* a) {
        fbc(((valradex.Data.ExtraData.ExtraDataBase*)(a)));
    }

    /// <summary>
    /// Same as ekw, but for an hj pointer.
    /// </summary>
    internal static unsafe void ekx(valradex.Data.ExtraData.hj* a) {
        fbc(((valradex.Data.ExtraData.ExtraDataBase*)(a)));
    }

    /// <summary>
    /// Returns a; A_0 is ignored.
    /// </summary>
    internal static unsafe std.mj* eky(std.mj* a, std.mj* A_0) {
        return a;
    }

    /// <summary>
    /// Reads the iterator's _pValue field. The iterator pointer must be non-null; the value pointer
    /// it returns is not checked.
    /// </summary>
    internal static unsafe double* ele(valradex.Collection.ny.Iterator* a) {
        double* result;
        result = a->_pValue;
        return result;
    }

    /// <summary>
    /// Stores pValue into a's mpValue field and returns a for chaining. No other field changes.
    /// </summary>
    internal static unsafe eastl.hs* dvn(eastl.hs* a, valradex.Data.Cloud.fb.ScanInfo* pValue) {
        a->mpValue = pValue;
        return a;
    }

    /// <summary>
    /// Views the whole bv as its Layout at the same address. gzg below does exactly the same.
    /// </summary>
    internal static unsafe eastl.bv.Layout* eli(eastl.bv* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    internal static unsafe eastl.bv.Layout* gzg(eastl.bv* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    /// <summary>
    /// Returns 9223372036854775807, which is long.MaxValue, for any a; a is never read. The value
    /// fits in both signed and unsigned 64-bit types.
    /// </summary>
    internal static unsafe ulong elo(std.ec* a) {
        ulong result;
        result = 9223372036854775807;
        return result;
    }

    /// <summary>
    /// Treats the start of a pz as a double* slot and returns the slot's address. erp writes that
    /// slot, and esd views the same address as the allocator.
    /// </summary>
    internal static unsafe double** elq(eastl.pz* a) {
        double** result;
        result = (((double**)(a)));
        return result;
    }

    /// <summary>
    /// Same-address Layout view of a pw; gzj is identical.
    /// </summary>
    internal static unsafe eastl.bv.Layout* elr(eastl.pw* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    internal static unsafe eastl.bv.Layout* gzj(eastl.pw* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    /// <summary>
    /// Returns the Layout's own address as an sbyte*, not the _pBegin it holds. elx below is the
    /// method that reads _pBegin; swapping the two gives a different pointer.
    /// </summary>
    internal static unsafe sbyte* elw(eastl.bv.Layout* a) {
        sbyte* result;
        result = (((sbyte*)(a)));
        return result;
    }

    /// <summary>
    /// Reads the begin pointer stored in the layout; a must be non-null.
    /// </summary>
    internal static unsafe sbyte* elx(eastl.bv.Layout* a) {
        sbyte* result;
        result = a->_pBegin;
        return result;
    }

    /// <summary>
    /// Returns ulong.MaxValue for any A_0. elo and eso, by contrast, return long.MaxValue.
    /// </summary>
    internal static unsafe ulong emc(std.mk* A_0) {
        ulong result;
        result = (ulong.MaxValue);
        return result;
    }

    /// <summary>
    /// Same slot view as elq, for a qj.
    /// </summary>
    internal static unsafe double** emd(eastl.qj* a) {
        double** result;
        result = (((double**)(a)));
        return result;
    }

    internal static unsafe eastl.bv.Layout* eme(eastl.qe* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    internal static unsafe eastl.bv.Layout* gzo(eastl.qe* a) {
        eastl.bv.Layout* result;
        result = (((eastl.bv.Layout*)(a)));
        return result;
    }

    internal static unsafe sbyte* gzm(eastl.bv.Layout* a) {
        sbyte* result;
        result = (((sbyte*)(a)));
        return result;
    }

    /// <summary>
    /// Views a bv as its allocator at the same address. gzp, ers and gzq are identical.
    /// </summary>
    internal static unsafe eastl.allocator* emi(eastl.bv* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* gzp(eastl.bv* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe sbyte* emy(sbyte* _Arg) {
        sbyte* result;
        result = _Arg;
        return result;
    }

    internal static unsafe eastl.bv.Layout* emz(eastl.bv.Layout* x) {
        eastl.bv.Layout* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo* enb(valradex.Data.Cloud.fb.ScanInfo* x) {
        valradex.Data.Cloud.fb.ScanInfo* result;
        result = x;
        return result;
    }

    /// <summary>
    /// Empty: first and last are never read, so any pair of pointers, including null, has no
    /// effect. end and eng below behave the same way for double and GVector3 ranges.
    /// </summary>
    internal static unsafe void enc(valradex.Math.Algebra.GPointDouble* first, valradex.Math.Algebra.GPointDouble* last) {
    }

    internal static unsafe void end(double* first, double* last) {
    }

    internal static unsafe valradex.Data.Cloud.Component.Coordinate* ene(valradex.Data.Cloud.Component.Coordinate* _Arg) {
        valradex.Data.Cloud.Component.Coordinate* result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Returns a untouched; t is neither read nor stored.
    /// </summary>
    internal static unsafe eastl.lw* enf(eastl.lw* a, valradex.Data.Cloud.Component.Coordinate* t) {
        return a;
    }

    internal static unsafe void eng(valradex.Math.Algebra.GVector3* first, valradex.Math.Algebra.GVector3* last) {
    }

    internal static unsafe valradex.Data.Cloud.Component.hb* enh(valradex.Data.Cloud.Component.hb* _Arg) {
        valradex.Data.Cloud.Component.hb* result;
        result = _Arg;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ha* eni(valradex.Data.Cloud.Component.ha* _Arg) {
        valradex.Data.Cloud.Component.ha* result;
        result = _Arg;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gz* enj(valradex.Data.Cloud.Component.gz* _Arg) {
        valradex.Data.Cloud.Component.gz* result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Same-address reinterpretation from an eastl.Internal type to a Component type. The casting
    /// helpers below follow the same pattern, with no check of the target's contents.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.fs* enl(eastl.Internal.qo* t) {
        valradex.Data.Cloud.Component.fs* result;
        result = (((valradex.Data.Cloud.Component.fs*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ga* eno(valradex.Data.Cloud.Component.ga* _Arg) {
        valradex.Data.Cloud.Component.ga* result;
        result = _Arg;
        return result;
    }

    internal static unsafe double* enq(double* _Arg) {
        double* result;
        result = _Arg;
        return result;
    }

    internal static unsafe double* enr(double* _Arg) {
        double* result;
        result = _Arg;
        return result;
    }

    internal static unsafe double* ens(double* x) {
        double* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gi* enw(valradex.Data.Cloud.Component.gi* _Arg) {
        valradex.Data.Cloud.Component.gi* result;
        result = _Arg;
        return result;
    }

    internal static unsafe ulong* eny(ulong* _Arg) {
        ulong* result;
        result = _Arg;
        return result;
    }

    internal static unsafe ulong* enz(ulong* _Arg) {
        ulong* result;
        result = _Arg;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gr* eoa(valradex.Data.Cloud.Component.gr* _Arg) {
        valradex.Data.Cloud.Component.gr* result;
        result = _Arg;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gp* eoc(eastl.Internal.qp* t) {
        valradex.Data.Cloud.Component.gp* result;
        result = (((valradex.Data.Cloud.Component.gp*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gq* eod(eastl.Internal.qq* t) {
        valradex.Data.Cloud.Component.gq* result;
        result = (((valradex.Data.Cloud.Component.gq*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gv* eoe(eastl.Internal.qr* t) {
        valradex.Data.Cloud.Component.gv* result;
        result = (((valradex.Data.Cloud.Component.gv*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc* eof(eastl.Internal.qs* t) {
        valradex.Data.Cloud.Component.hc* result;
        result = (((valradex.Data.Cloud.Component.hc*)(t)));
        return result;
    }

    /// <summary>
    /// Returns the iterator pointer as given, without reading the iterator.
    /// </summary>
    internal static unsafe valradex.Collection.LightTableOfBit.Iterator* eog(valradex.Collection.LightTableOfBit.Iterator* x) {
        valradex.Collection.LightTableOfBit.Iterator* result;
        result = x;
        return result;
    }

    internal static unsafe int* eoh(int* value) {
        int* result;
        result = value;
        return result;
    }

    internal static unsafe int* eoi(int* value) {
        int* result;
        result = value;
        return result;
    }

    internal static unsafe std.mk* eoj(std.mk* _Arg) {
        std.mk* result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Allocates one byte more than the capacity asks for. The value at _Capacity is raised by one,
    /// passed to epx, then lowered again, so the caller sees it unchanged. For example, *_Capacity
    /// = 15 calls epx(16) and leaves 15 behind. _Al is unused.
    /// </summary>
    internal static unsafe sbyte* eok(std.mk* _Al, ulong* _Capacity) {
        *_Capacity = (*_Capacity + 1);
        void* memory = epx((*_Capacity));
        *_Capacity = (*_Capacity - 1);
        return ((sbyte*)(memory));
    }

    /// <summary>
    /// Same pointer-slot copy as ejm: *_Obj takes the pointer held in *a.
    /// </summary>
    internal static unsafe void eol(sbyte** _Obj, sbyte** a) {
        *_Obj = *a;
    }

    /// <summary>
    /// Identity on a pointer-to-pointer; neither level is dereferenced.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.CloudScanningPosition** eom(valradex.Data.Cloud.Component.CloudScanningPosition** x) {
        valradex.Data.Cloud.Component.CloudScanningPosition** result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.CloudScanningPosition** eon(valradex.Data.Cloud.Component.CloudScanningPosition** x) {
        valradex.Data.Cloud.Component.CloudScanningPosition** result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc** eoo(valradex.Data.Cloud.Component.hc** x) {
        valradex.Data.Cloud.Component.hc** result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc** eop(valradex.Data.Cloud.Component.hc** x) {
        valradex.Data.Cloud.Component.hc** result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** eoq(valradex.Data.Cloud.fb.ScanInfo** x) {
        valradex.Data.Cloud.fb.ScanInfo** result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.fb.ScanInfo** eor(valradex.Data.Cloud.fb.ScanInfo** x) {
        valradex.Data.Cloud.fb.ScanInfo** result;
        result = x;
        return result;
    }

    /// <summary>
    /// Returns _Val unchanged.
    /// </summary>
    internal static unsafe sbyte** eos(sbyte** _Val) {
        sbyte** result;
        result = _Val;
        return result;
    }

    internal static unsafe sbyte** eot(sbyte** _Arg) {
        sbyte** result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Copies the pointer in *a into *_Location and returns _Location. Only the slot is written;
    /// the data it points at becomes shared.
    /// </summary>
    internal static unsafe sbyte** eou(sbyte** _Location, sbyte** a) {
        *_Location = *a;
        return _Location;
    }

    internal static unsafe valradex.Data.Cloud.Component.gr* eov(eastl.Internal.qv* t) {
        valradex.Data.Cloud.Component.gr* result;
        result = (((valradex.Data.Cloud.Component.gr*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gp* eow(valradex.Data.Cloud.Component.gp* x) {
        valradex.Data.Cloud.Component.gp* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gi* eoy(eastl.Internal.qw* t) {
        valradex.Data.Cloud.Component.gi* result;
        result = (((valradex.Data.Cloud.Component.gi*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gq* eoz(valradex.Data.Cloud.Component.gq* x) {
        valradex.Data.Cloud.Component.gq* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ga* epb(eastl.Internal.qx* t) {
        valradex.Data.Cloud.Component.ga* result;
        result = (((valradex.Data.Cloud.Component.ga*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gv* epc(valradex.Data.Cloud.Component.gv* x) {
        valradex.Data.Cloud.Component.gv* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hb* epe(eastl.Internal.qy* t) {
        valradex.Data.Cloud.Component.hb* result;
        result = (((valradex.Data.Cloud.Component.hb*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fs* eph(valradex.Data.Cloud.Component.fs* x) {
        valradex.Data.Cloud.Component.fs* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ft* epi(valradex.Data.Cloud.Component.ft* x) {
        valradex.Data.Cloud.Component.ft* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fu* epj(valradex.Data.Cloud.Component.fu* x) {
        valradex.Data.Cloud.Component.fu* result;
        result = x;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.Coordinate* epl(eastl.Internal.qz* t) {
        valradex.Data.Cloud.Component.Coordinate* result;
        result = (((valradex.Data.Cloud.Component.Coordinate*)(t)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc* epm(valradex.Data.Cloud.Component.hc* x) {
        valradex.Data.Cloud.Component.hc* result;
        result = x;
        return result;
    }

    /// <summary>
    /// Asks fqj about iCloud with ehd() and returns the bool, which the attribute marshals as a
    /// one-byte value. epp through ept below pair the same three calls with ehd() or ehf() and
    /// return their result directly.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool epo(valradex.Data.Cloud.GCloud* a) {
        return fqj(a, ehd());
    }

    /// <summary>
    /// Calls fqi with ehd() and returns its result. Unlike eke, no fqj check runs first.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool epp(valradex.Data.Cloud.GCloud* a) {
        return fqi(a, ehd());
    }

    /// <summary>
    /// Calls fqh with ehd() and returns its result.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool epq(valradex.Data.Cloud.GCloud* a) {
        return fqh(a, ehd());
    }

    /// <summary>
    /// Like epo, but keyed by ehf().
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool epr(valradex.Data.Cloud.GCloud* a) {
        return fqj(a, ehf());
    }

    /// <summary>
    /// Like epp, but keyed by ehf(); no prior fqj check.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool eps(valradex.Data.Cloud.GCloud* a) {
        return fqi(a, ehf());
    }

    /// <summary>
    /// Like epq, but keyed by ehf().
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ept(valradex.Data.Cloud.GCloud* a) {
        return fqh(a, ehf());
    }

    internal static unsafe valradex.Data.Cloud.Component.ha* epu(valradex.Data.Cloud.Component.ha* _Arg) {
        valradex.Data.Cloud.Component.ha* result;
        result = _Arg;
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gz* epv(valradex.Data.Cloud.Component.gz* _Arg) {
        valradex.Data.Cloud.Component.gz* result;
        result = _Arg;
        return result;
    }

    /// <summary>
    /// Empty body; none of the four arguments is used.
    /// </summary>
    internal static unsafe void epw(valradex.Data.Cloud.Details.oa* a, valradex.Data.Cloud.GCloud* iCloud, valradex.Data.Cloud.Component.ha* iComponent, valradex.Data.Cloud.Component.gz* b) {
    }

    internal static unsafe void* epx(ulong _Bytes) {
        // Because zero short-circuits, a size of zero always yields null.
        if ((_Bytes == 0)) {
            return null;
        } else {
            if ((_Bytes >= 4096)) {
                return eun(_Bytes);
            } else {
                return @new(_Bytes);
            }
        }
    }

    /// <summary>
    /// Treats oData and iData as single ulong cells and copies the 8 bytes from one to the other. a
    /// and iInfo are not read. Both addresses must cover at least 8 bytes.
    /// </summary>
    internal static unsafe void eqe(valradex.Data.ExtraData.Details.rb* a, void* oData, ulong* iData, valradex.Data.Cloud.CloudCursorInfo* iInfo) {
        *(ulong*)oData = *iData;
    }

    /// <summary>
    /// Reads the ulong at iData and returns it by value; a and iInfo are unused.
    /// </summary>
    internal static unsafe ulong eqf(valradex.Data.ExtraData.Details.rb* a, void* iData, valradex.Data.Cloud.CloudCursorInfo* iInfo) {
        return *(ulong*)iData;
    }

    /// <summary>
    /// Compares the ulong values stored at the two addresses, not the addresses themselves. Two
    /// different cells that both hold 7 compare equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool eqg(valradex.Data.ExtraData.Details.rc* a, void* iData1, void* iData2) {
        return (*(ulong*)iData1 == *(ulong*)iData2);
    }

    /// <summary>
    /// Calls fsa for iIndex, narrowed to uint, and discards the pointer it returns.
    /// </summary>
    internal static unsafe void eqh(valradex.Data.ExtraData.Details.rc* a, valradex.Collection.TableCluster* iCluster, ulong iIndex) {
        fsa(iCluster, ((uint)(iIndex)));
    }

    /// <summary>
    /// Gets a pointer from fsa for iIndex, writes the ulong at iData into it, and returns that same
    /// pointer. eqm below has an identical body.
    /// </summary>
    internal static unsafe void* eqk(valradex.Data.ExtraData.Details.rc* a, valradex.Collection.TableCluster* iCluster, ulong iIndex, void* iData) {
        ulong* slot;
        // In an unchecked context the cast keeps only iIndex's low 32 bits, so 4294967296 reaches
        // fsa as 0.
        slot = fsa(iCluster, ((uint)(iIndex)));
        *slot = *(ulong*)iData;
        return slot;
    }

    /// <summary>
    /// Gets a pointer from frz(iCluster, false), copies the ulong at iData into it, and returns it.
    /// The overload below makes the same frz call but writes nothing, leaving the slot as frz
    /// provided it.
    /// </summary>
    internal static unsafe void* eql(valradex.Data.ExtraData.Details.rc* a, valradex.Collection.TableCluster* iCluster, void* iData) {
        ulong* slot;
        slot = frz(iCluster, false);
        *slot = *(ulong*)iData;
        return slot;
    }

    /// <summary>
    /// Same frz call as above, without storing any data.
    /// </summary>
    internal static unsafe void* eql(valradex.Data.ExtraData.Details.rc* a, valradex.Collection.TableCluster* iCluster) {
        return frz(iCluster, false);
    }

    internal static unsafe void* eqm(valradex.Data.ExtraData.Details.rc* a, valradex.Collection.TableCluster* iCluster, ulong iIndex, void* iData) {
        ulong* slot;
        slot = fsa(iCluster, ((uint)(iIndex)));
        *slot = *(ulong*)iData;
        return slot;
    }

    /// <summary>
    /// Returns the constant 8 for any a.
    /// </summary>
    internal static unsafe ushort eqn(valradex.Data.ExtraData.Details.rc* a) {
        ushort result;
        result = 8;
        return result;
    }

    /// <summary>
    /// Returns false for any a; eqp and equ below do the same.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool eqo(valradex.Data.ExtraData.Details.rc* a) {
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool eqp(valradex.Data.ExtraData.Details.rc* a) {
        return false;
    }

    /// <summary>
    /// Empty: neither iData nor iMat is read, so the data stays the same whatever matrix is passed.
    /// </summary>
    internal static unsafe void eqq(valradex.Data.ExtraData.Details.rc* a, void* iData, valradex.Math.Algebra.Matrix3x4* iMat) {
    }

    /// <summary>
    /// Returns drx()'s pointer; a is not used.
    /// </summary>
    internal static unsafe eastl.bv* eqr(valradex.Data.ExtraData.Details.rc* a) {
        return drx();
    }

    /// <summary>
    /// Returns the ExitCodeRead value whose underlying number is 0. Nothing is read from ioRW, and
    /// oData is not written.
    /// </summary>
    internal static unsafe valradex.Data.ISerializeBase.ExitCodeRead eqs(valradex.Data.ExtraData.Details.rc* a, void* oData, valradex.IO.ReadWrite* ioRW) {
        return 0;
    }

    /// <summary>
    /// Returns the ExitCodeWrite value whose underlying number is 0; iData and ioRW are not
    /// touched.
    /// </summary>
    internal static unsafe valradex.Data.ISerializeBase.ExitCodeWrite eqt(valradex.Data.ExtraData.Details.rc* a, void* iData, valradex.IO.ReadWrite* ioRW) {
        return 0;
    }

    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool equ(valradex.Data.ExtraData.Details.rc* a) {
        return false;
    }

    /// <summary>
    /// Same-address reinterpretation to gp; the casts that follow repeat this for other Component
    /// types.
    /// </summary>
    internal static unsafe valradex.Data.Cloud.Component.gp* eqw(eastl.Internal.re* a) {
        valradex.Data.Cloud.Component.gp* result;
        result = (((valradex.Data.Cloud.Component.gp*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gr* eqx(eastl.Internal.rf* a) {
        valradex.Data.Cloud.Component.gr* result;
        result = (((valradex.Data.Cloud.Component.gr*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gq* eqy(eastl.Internal.rg* a) {
        valradex.Data.Cloud.Component.gq* result;
        result = (((valradex.Data.Cloud.Component.gq*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gi* eqz(eastl.Internal.rh* a) {
        valradex.Data.Cloud.Component.gi* result;
        result = (((valradex.Data.Cloud.Component.gi*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gv* era(eastl.Internal.ri* a) {
        valradex.Data.Cloud.Component.gv* result;
        result = (((valradex.Data.Cloud.Component.gv*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ga* erb(eastl.Internal.rj* a) {
        valradex.Data.Cloud.Component.ga* result;
        result = (((valradex.Data.Cloud.Component.ga*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fu* erc(eastl.Internal.rk* a) {
        valradex.Data.Cloud.Component.fu* result;
        result = (((valradex.Data.Cloud.Component.fu*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ft* erd(eastl.Internal.rl* a) {
        valradex.Data.Cloud.Component.ft* result;
        result = (((valradex.Data.Cloud.Component.ft*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.fs* ere(eastl.Internal.rm* a) {
        valradex.Data.Cloud.Component.fs* result;
        result = (((valradex.Data.Cloud.Component.fs*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.gz* erf(eastl.Internal.rn* a) {
        valradex.Data.Cloud.Component.gz* result;
        result = (((valradex.Data.Cloud.Component.gz*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.ha* erg(eastl.Internal.ro* a) {
        valradex.Data.Cloud.Component.ha* result;
        result = (((valradex.Data.Cloud.Component.ha*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.hb* erh(eastl.Internal.rp* a) {
        valradex.Data.Cloud.Component.hb* result;
        result = (((valradex.Data.Cloud.Component.hb*)(a)));
        return result;
    }

    /// <summary>
    /// Initialises an rq in two steps. First, foz is called with a viewed as an allocator and with
    /// y. Then x is written into the pointer-sized field at the start of a. Both views begin at a,
    /// so the pointer write comes last and is what remains there if foz also wrote those bytes.
    /// Returns a.
    /// </summary>
    internal static unsafe eastl.rq* erk(eastl.rq* a, valradex.Math.Algebra.GVector3* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((valradex.Math.Algebra.GVector3**)(a)))) = x;
        return a;
    }

    /// <summary>
    /// Same two-step setup as erk, for an rr holding a GPointDouble pointer.
    /// </summary>
    internal static unsafe eastl.rr* ern(eastl.rr* a, valradex.Math.Algebra.GPointDouble* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((valradex.Math.Algebra.GPointDouble**)(a)))) = x;
        return a;
    }

    /// <summary>
    /// Same setup for a pz holding a double pointer. elq and esd give back the two views this
    /// writes through.
    /// </summary>
    internal static unsafe eastl.pz* erp(eastl.pz* a, double* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((double**)(a)))) = x;
        return a;
    }

    internal static unsafe valradex.Data.Cloud.Component.hc* erq(eastl.Internal.rs* a) {
        valradex.Data.Cloud.Component.hc* result;
        result = (((valradex.Data.Cloud.Component.hc*)(a)));
        return result;
    }

    internal static unsafe valradex.Data.Cloud.Component.Coordinate* err(eastl.Internal.rt* a) {
        valradex.Data.Cloud.Component.Coordinate* result;
        result = (((valradex.Data.Cloud.Component.Coordinate*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* ers(eastl.bv* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* gzq(eastl.bv* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    /// <summary>
    /// Overwrites the layout's begin pointer with pBegin. No other field changes, and the old
    /// buffer is not released here.
    /// </summary>
    internal static unsafe void erv(eastl.bv.Layout* a, sbyte* pBegin) {
        a->_pBegin = pBegin;
    }

    /// <summary>
    /// erx and ery return the allocator view and the pointer slot that erk set up.
    /// </summary>
    internal static unsafe eastl.allocator* erx(eastl.rq* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe valradex.Math.Algebra.GVector3** ery(eastl.rq* a) {
        valradex.Math.Algebra.GVector3** result;
        result = (((valradex.Math.Algebra.GVector3**)(a)));
        return result;
    }

    /// <summary>
    /// Same two-step setup as erk, for an ru. esh and esi return its two views.
    /// </summary>
    internal static unsafe eastl.ru* erz(eastl.ru* a, valradex.Math.Algebra.GVector3* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((valradex.Math.Algebra.GVector3**)(a)))) = x;
        return a;
    }

    internal static unsafe eastl.allocator* esa(eastl.rr* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    /// <summary>
    /// Returns the address of the slot ern wrote, not the stored pointer itself.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.GPointDouble** esb(eastl.rr* a) {
        valradex.Math.Algebra.GPointDouble** result;
        result = (((valradex.Math.Algebra.GPointDouble**)(a)));
        return result;
    }

    internal static unsafe eastl.rv* esc(eastl.rv* a, valradex.Math.Algebra.GPointDouble* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((valradex.Math.Algebra.GPointDouble**)(a)))) = x;
        return a;
    }

    internal static unsafe eastl.allocator* esd(eastl.pz* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    /// <summary>
    /// Same two-step setup for a qj; esl and emd return its allocator view and slot.
    /// </summary>
    internal static unsafe eastl.qj* ese(eastl.qj* a, double* x, eastl.allocator* y) {
        foz(((eastl.allocator*)(a)), y);
        (*(((double**)(a)))) = x;
        return a;
    }

    internal static unsafe eastl.allocator* esf(eastl.pw* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* gzr(eastl.pw* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    /// <summary>
    /// Identical to elx: reads _pBegin from the layout.
    /// </summary>
    internal static unsafe sbyte* gzn(eastl.bv.Layout* a) {
        sbyte* result;
        result = a->_pBegin;
        return result;
    }

    internal static unsafe eastl.allocator* esh(eastl.ru* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe valradex.Math.Algebra.GVector3** esi(eastl.ru* a) {
        valradex.Math.Algebra.GVector3** result;
        result = (((valradex.Math.Algebra.GVector3**)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* esj(eastl.rv* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe valradex.Math.Algebra.GPointDouble** esk(eastl.rv* a) {
        valradex.Math.Algebra.GPointDouble** result;
        result = (((valradex.Math.Algebra.GPointDouble**)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* esl(eastl.qj* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* esm(eastl.qe* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    internal static unsafe eastl.allocator* gzs(eastl.qe* a) {
        eastl.allocator* result;
        result = (((eastl.allocator*)(a)));
        return result;
    }

    /// <summary>
    /// Passes bv's layout view to erw and returns erw's ulong result.
    /// </summary>
    internal static unsafe ulong esn(eastl.bv* a) {
        ulong result;
        result = erw((((eastl.bv.Layout*)(a))));
        return result;
    }

    /// <summary>
    /// Returns the same constant as elo, long.MaxValue, for any a.
    /// </summary>
    internal static unsafe ulong eso(eastl.bv* a) {
        ulong result;
        result = 9223372036854775807;
        return result;
    }

    /// <summary>
    /// Passes bv's layout view to ell and returns the pointer it yields.
    /// </summary>
    internal static unsafe sbyte* esq(eastl.bv* a) {
        sbyte* result;
        result = ell((((eastl.bv.Layout*)(a))));
        return result;
    }

    /// <summary>
    /// Requests n bytes from fpa through bv's allocator view, with 0 as the third argument, and
    /// returns fpa's pointer.
    /// </summary>
    internal static unsafe sbyte* esr(eastl.bv* a, ulong n) {
        sbyte* result;
        result = fpa(((eastl.allocator*)(a)), n, 0);
        return result;
    }

    /// <summary>
    /// Releases p through fpb with the same allocator view and size n. The call is skipped when p
    /// is null, so passing back a null from esr makes no fpb call.
    /// </summary>
    internal static unsafe void ess(eastl.bv* a, sbyte* p, ulong n) {
        if ((p != null)) {
            fpb(((eastl.allocator*)(a)), p, n);
        }
    }

    /// <summary>
    /// Growth rule: a positive capacity doubles and zero becomes 1, so 0 gives 1, 1 gives 2 and 8
    /// gives 16. No overflow check is made before the multiply. a is unused.
    /// </summary>
    internal static unsafe ulong esu(eastl.pr* a, ulong currentCapacity) {
        ulong result;
        if ((currentCapacity > 0)) {
            result = (currentCapacity * 2);
        } else {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same doubling rule as esu: zero gives 1, n gives 2n.
    /// </summary>
    internal static unsafe ulong esx(eastl.qm* a, ulong currentCapacity) {
        ulong result;
        if ((currentCapacity > 0)) {
            result = (currentCapacity * 2);
        } else {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same doubling rule as esu.
    /// </summary>
    internal static unsafe ulong eta(eastl.qn* a, ulong currentCapacity) {
        ulong result;
        if ((currentCapacity > 0)) {
            result = (currentCapacity * 2);
        } else {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Returns the larger of a and b, with ties going to a. With a = 4 and b = 9 the result is 9;
    /// with a = b = 6 it is a.
    /// </summary>
    internal static ulong ete(ulong a, ulong b) {
        ulong result;
        if ((b <= a)) {
            result = a;
        } else {
            result = b;
        }
        return result;
    }

    /// <summary>
    /// Forwards first, last and dest to evk unchanged and returns evk's result.
    /// </summary>
    internal static unsafe valradex.Math.Algebra.GPointDouble* etf(valradex.Math.Algebra.GPointDouble* first, valradex.Math.Algebra.GPointDouble* last, valradex.Math.Algebra.GPointDouble* dest) {
        return evk(first, last, dest);
    }
}
