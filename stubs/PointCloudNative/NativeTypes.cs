// Stand-in for the point-cloud kernel's native C++ types that the decompiled 015 code names: opaque (only the three fields the code reads are declared).
internal struct type_info { }
namespace eastl
{
    /// <summary>
    /// Every struct here without fields has a sizeof of 1 in C#, so it can serve only as a pointer
    /// target, and the native object's contents cannot be read through it.
    /// </summary>
    internal struct allocator { }
    internal struct bv
    {
        /// <summary>
        /// _pBegin is the only field, so it sits at offset 0, and a read through an
        /// eastl.bv.Layout* takes the first pointer-sized bytes of the object it points at.
        /// </summary>
        internal unsafe struct Layout
        {
            internal sbyte* _pBegin;
        }
    }
    internal struct ck { }
    internal struct ff { }
    internal struct fi { }
    internal struct fo { }
    internal struct fp { }
    internal struct fq { }
    internal struct gy { }
    internal struct hm { }
    internal struct hn { }
    internal unsafe struct hs
    {
        /// <summary>
        /// mpValue is the only field, so it sits at offset 0, and a read through an eastl.hs* takes
        /// the object's first pointer-sized bytes.
        /// </summary>
        internal valradex.Data.Cloud.fb.ScanInfo* mpValue;
    }
    internal struct in_place_tag { }
    internal struct kz { }
    internal struct lc { }
    internal struct le { }
    internal struct lh { }
    internal struct lk { }
    internal struct ln { }
    internal struct lq { }
    internal struct lt { }
    internal struct lw { }
    internal struct mb { }
    internal struct mc { }
    internal struct ng { }
    internal struct nh { }
    internal struct ni { }
    internal struct nj { }
    internal struct nk { }
    internal struct od { }
    internal struct oe { }
    internal struct pr { }
    internal struct pw { }
    internal struct pz { }
    internal struct qe { }
    internal struct qj { }
    internal struct qm { }
    internal struct qn { }
    internal struct rq { }
    internal struct rr { }
    internal struct ru { }
    internal struct rv { }
}
namespace eastl.@internal
{
    internal struct hk { }
    internal struct md { }
    internal struct memory_order_acquire_s { }
}
namespace eastl.Internal
{
    internal struct hv { }
    internal struct in_place_tag { }
    internal struct qo { }
    internal struct qp { }
    internal struct qq { }
    internal struct qr { }
    internal struct qs { }
    internal struct qv { }
    internal struct qw { }
    internal struct qx { }
    internal struct qy { }
    internal struct qz { }
    internal struct re { }
    internal struct rf { }
    internal struct rg { }
    internal struct rh { }
    internal struct ri { }
    internal struct rj { }
    internal struct rk { }
    internal struct rl { }
    internal struct rm { }
    internal struct rn { }
    internal struct ro { }
    internal struct rp { }
    internal struct rs { }
    internal struct rt { }
}
namespace eastl.pf
{
    internal struct type { }
}
namespace eastl.pj
{
    internal struct type { }
}
namespace eastl.pl
{
    internal struct type { }
}
namespace eastl.pm
{
    internal struct type { }
}
namespace eastl.pn
{
    internal struct type { }
}
namespace eastl.po
{
    internal struct type { }
}
namespace eastl.pp
{
    internal struct type { }
}
namespace msclr.interop.details
{
    internal struct kc { }
}
namespace std
{
    internal struct _Container_base0 { }
    internal struct _Fake_allocator { }
    internal struct _Fake_proxy_ptr_impl { }
    internal struct _Iterator_base12 { }
    internal struct _Stop_state { }
    internal struct eb { }
    internal struct ec { }
    internal struct eu { }
    internal struct jl
    {
        internal struct _Bxty { }
    }
    internal struct kr { }
    /// <summary>
    /// This enum has no named values, unlike std::memory_order in C++, which names relaxed,
    /// consume, acquire, release, acq_rel and seq_cst, so a value can reach it here only as a cast
    /// integer.
    /// </summary>
    internal enum memory_order { }
    internal struct mj { }
    internal struct mk { }
    internal struct ph { }
    internal struct stop_token { }
    internal struct type_index { }
}
namespace valradex.Collection
{
    internal struct fk { }
    internal struct ge { }
    internal struct gt { }
    internal struct mq { }
    internal struct TableCluster
    {
        internal struct Iterator { }
    }
    internal struct TableSimple { }
}
namespace valradex.Collection.li
{
    internal struct Iterator { }
}
namespace valradex.Collection.LightTableOfBit
{
    internal struct Iterator { }
}
namespace valradex.Collection.lr
{
    internal struct Iterator { }
}
namespace valradex.Collection.lz
{
    internal struct Iterator { }
}
namespace valradex.Collection.ny
{
    internal unsafe struct Iterator
    {
        /// <summary>
        /// _pValue is the only field, so it sits at offset 0, and a read through an Iterator* takes
        /// the object's first pointer-sized bytes.
        /// </summary>
        internal double* _pValue;
    }
}
namespace valradex.Data.Cloud
{
    internal struct CloudCursorInfo { }
    internal struct fb
    {
        internal struct MoveInfo { }
        internal struct ScanInfo { }
    }
    internal struct fh { }
    internal struct fn { }
    internal struct fr { }
    internal struct GARSALIACloudPointIndexExtraData { }
    internal struct GCloud { }
    internal struct gd { }
    internal struct gf { }
    internal struct gg { }
    internal struct gl { }
    internal struct go { }
    internal struct PointCloud { }
}
namespace valradex.Data.Cloud.ab.__l7
{
    internal struct lu { }
}
namespace valradex.Data.Cloud.ab.__l9
{
    internal struct lv { }
}
namespace valradex.Data.Cloud.ac.__l7
{
    internal struct lo { }
}
namespace valradex.Data.Cloud.ac.__l9
{
    internal struct lp { }
}
namespace valradex.Data.Cloud.ad.__l7
{
    internal struct la { }
}
namespace valradex.Data.Cloud.ad.__l9
{
    internal struct lb { }
}
namespace valradex.Data.Cloud.ae.__l7
{
    internal struct ll { }
}
namespace valradex.Data.Cloud.ae.__l9
{
    internal struct lm { }
}
namespace valradex.Data.Cloud.af.__l7
{
    internal struct lf { }
}
namespace valradex.Data.Cloud.af.__l9
{
    internal struct lg { }
}
namespace valradex.Data.Cloud.Attribute
{
    internal struct CloudPatch { }
    internal struct CloudStripe { }
    internal struct CloudTile { }
    internal struct RangeAttribute { }
    internal struct RangeAttributeData { }
}
namespace valradex.Data.Cloud.Component
{
    internal struct CloudScanningPosition { }
    internal struct Coordinate { }
    internal struct fs { }
    internal struct ft { }
    internal struct fu { }
    internal struct ga { }
    internal struct gi { }
    internal struct gp { }
    internal struct gq { }
    internal struct gr { }
    internal struct gv { }
    internal struct gw { }
    internal struct gz { }
    internal struct ha { }
    internal struct hb { }
    internal struct hc { }
    internal struct hq { }
}
namespace valradex.Data.Cloud.Details
{
    internal struct nt { }
    internal struct nv { }
    internal struct nx { }
    internal struct oa { }
    internal struct oc { }
}
namespace valradex.Data.ExtraData
{
    internal struct CloudScoreExtraData { }
    internal struct ExtraDataBase { }
    internal struct fx { }
    internal struct fy { }
    internal struct fz { }
    internal struct gh { }
    internal struct hj { }
    internal struct InspectionExtraData { }
    internal struct ProjPointExtraData { }
}
namespace valradex.Data.ExtraData.Details
{
    internal struct rb { }
    internal struct rc { }
}
namespace valradex.Data.ISerializeBase
{
    internal enum ExitCodeRead { }
    internal enum ExitCodeWrite { }
}
namespace valradex.Data.Primitive
{
    internal struct ColorValue { }
}
namespace valradex.IO
{
    internal struct ReadWrite { }
}
namespace valradex.Math.Algebra
{
    internal struct GPointDouble { }
    internal struct GPointSimple { }
    internal struct GVector3 { }
    internal struct Matrix3x3 { }
    internal struct Matrix3x4 { }
}
