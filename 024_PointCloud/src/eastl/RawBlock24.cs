/*
 * Defines a 24-byte native-layout block. Assign forwards to Module1.qky when the destination is
 * non-null, and Release passes the block, viewed as bft, to Module1.qlk.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace eastl
{
  [StructLayout(LayoutKind.Sequential, Size = 24)]
  [NativeCppClass]
  internal struct RawBlock24
  {
    private long data;

    [SpecialName]
    public static unsafe void Assign(RawBlock24* param0, RawBlock24* param1)
    {
      if (param0 == null)
        return;
      Module1.qky(param0, param1);
    }

    [SpecialName]
    public static unsafe void Release(RawBlock24* param0) => Module1.qlk((bft*) param0);
  }
}
