// Stand-in for the point-cloud kernel's native functions that the decompiled 015 code calls: declared only, with no
// native library behind them (a call fails as the real module would without its native part).
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Each of these entry points is bound only on its first call, so Module1 loads and runs until
    /// one of them is called, and that call throws DllNotFoundException.
    /// </summary>
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool emn(eastl.bv* a0, eastl.bv* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool fqh(valradex.Data.Cloud.GCloud* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool fqi(valradex.Data.Cloud.GCloud* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool fqj(valradex.Data.Cloud.GCloud* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool fqo(valradex.Data.Cloud.PointCloud* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe bool fqq(valradex.Data.Cloud.PointCloud* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe eastl.bv* drx();
    [DllImport("PointCloudNative")]
    internal static extern unsafe valradex.Data.Cloud.Attribute.CloudStripe* dvr(valradex.Data.Cloud.gg* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe valradex.Math.Algebra.GPointDouble* evk(valradex.Math.Algebra.GPointDouble* a0, valradex.Math.Algebra.GPointDouble* a1, valradex.Math.Algebra.GPointDouble* a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe int efp();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int efr();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int efs();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int ehd();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int ehf();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int ehg();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int ehh();
    [DllImport("PointCloudNative")]
    internal static extern unsafe int ehi();
    [DllImport("PointCloudNative")]
    internal static extern unsafe long fqx(ulong a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe sbyte* ell(eastl.bv.Layout* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe sbyte* fpa(eastl.allocator* a0, ulong a1, int a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe uint frx(valradex.Data.Cloud.GCloud* a0, int a1, bool a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe ulong erw(eastl.bv.Layout* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe ulong* frz(valradex.Collection.TableCluster* a0, bool a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe ulong* fsa(valradex.Collection.TableCluster* a0, uint a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dms(valradex.Collection.TableSimple* a0, valradex.Collection.TableSimple* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dms(valradex.Collection.TableSimple* a0, uint a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dmx(valradex.Collection.TableCluster.Iterator* a0, valradex.Collection.TableCluster* a1, int a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dot(valradex.Math.Algebra.GPointDouble* a0, valradex.Math.Algebra.GPointSimple* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dqo(valradex.Data.Cloud.fb* a0, valradex.Data.Cloud.GCloud* a1, ulong a2, uint a3);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dqo(valradex.Data.Cloud.fb* a0, valradex.Data.Cloud.GCloud* a1, ulong a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dvs(valradex.Data.Cloud.gg* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dxn(valradex.Data.Cloud.ad.__l9.lb* a0, valradex.Data.Cloud.Component.gp* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dya(valradex.Data.Cloud.af.__l9.lg* a0, valradex.Data.Cloud.Component.gq* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dys(valradex.Data.Cloud.ae.__l9.lm* a0, valradex.Data.Cloud.Component.gv* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dyz(valradex.Data.Cloud.ac.__l7.lo* a0, valradex.Data.Cloud.Component.fs* a1, valradex.Data.Cloud.Component.ft* a2, valradex.Data.Cloud.Component.fu* a3);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dzo(valradex.Data.Cloud.ab.__l7.lu* a0, valradex.Data.Cloud.Component.hc* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dzt(valradex.Data.Cloud.ab.__l9.lv* a0, valradex.Data.Cloud.Component.hc* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dzv(eastl.@internal.hk* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dzw(eastl.hm* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void dzx(eastl.hn* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eah(eastl.hs* a0, valradex.Data.Cloud.fb.ScanInfo* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eah(eastl.hs* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eaw(valradex.Collection.LightTableOfBit.Iterator* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void ecv(valradex.Data.Cloud.gg* a0, valradex.Data.Cloud.GCloud* a1, ulong a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void ede(valradex.Data.Cloud.fb.ScanInfo* a0, int a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eib(valradex.Data.Cloud.ad.__l7.la* a0, valradex.Data.Cloud.Component.gp* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eih(valradex.Data.Cloud.af.__l7.lf* a0, valradex.Data.Cloud.Component.gq* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void ein(valradex.Data.Cloud.ae.__l7.ll* a0, valradex.Data.Cloud.Component.gv* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eiy(valradex.Data.Cloud.ac.__l9.lp* a0, valradex.Data.Cloud.Component.fs* a1, valradex.Data.Cloud.Component.ft* a2, valradex.Data.Cloud.Component.fu* a3);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void ejk(void* a0, ulong a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void eml(eastl.bv* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void ems(eastl.pr* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void emt(eastl.pr* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void emu(eastl.qm* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void emv(eastl.qm* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void emw(eastl.qn* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void emx(eastl.qn* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fbc(valradex.Data.ExtraData.ExtraDataBase* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void foz(eastl.allocator* a0, eastl.allocator* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fpb(eastl.allocator* a0, void* a1, ulong a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fqb(std.eu* a0, int a1, std.memory_order a2);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fqn(valradex.Collection.LightTableOfBit.Iterator* a0, valradex.Collection.LightTableOfBit.Iterator* a1);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void frq(valradex.Collection.TableSimple* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fse(void* a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void fsg(long a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void* @new(ulong a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void* eun(ulong a0);
    [DllImport("PointCloudNative")]
    internal static extern unsafe void* fsf(ulong a0);
}
