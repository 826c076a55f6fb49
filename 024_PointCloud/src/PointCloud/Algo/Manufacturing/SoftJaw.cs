/*
 * Declares a 72-byte Input and a 24-byte Output for native use. Output's Assign and Release view
 * their pointers as Mesh and pass them to Module1.qqx and Module1.qqh.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PointCloud.Data.Surface;

namespace PointCloud.Algo.Manufacturing
{
  [NativeCppClass]
  internal struct SoftJaw
  {
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct Input
    {
      private long data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct Output
    {
      private long data;

      [SpecialName]
      public static unsafe void Assign(
        Output* param0,
        Output* param1)
      {
        int num = param0 != null ? 1 : 0;
        if (num == 0)
          return;
        // A null destination has already returned above, so qqx only receives a non-null first
        // pointer.
        Module1.qqx((Mesh*) param0, (Mesh*) param1);
      }

      [SpecialName]
      public static unsafe void Release(Output* param0) => Module1.qqh((Mesh*) param0);
    }
  }
}
