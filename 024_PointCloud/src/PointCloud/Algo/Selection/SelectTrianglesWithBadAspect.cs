/*
 * Declares a 48-byte Input, larger than the 32 bytes of most selection inputs here, and a 24-byte
 * Output. Output's Assign and Release pass their pointers to Module1.vhb and Module1.mbp.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PointCloud.Algo.Selection
{
  [NativeCppClass]
  internal struct SelectTrianglesWithBadAspect
  {
    [StructLayout(LayoutKind.Sequential, Size = 48)]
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
        // When the destination is null, Assign returns without calling vhb; the source is not
        // tested.
        Module1.vhb((eastl.PointDoubleBufferHandle*) param0, (eastl.PointDoubleBufferHandle*) param1);
      }

      [SpecialName]
      public static unsafe void Release(Output* param0) => Module1.mbp((eastl.PointDoubleBufferPolicy*) param0);
    }
  }
}
