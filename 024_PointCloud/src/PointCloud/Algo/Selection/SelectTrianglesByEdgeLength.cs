/*
 * Declares a 32-byte Input and a 24-byte Output laid out for native code. Output's Assign and
 * Release forward to Module1.vhb and Module1.mbp, the same pair used by every SelectTriangles type
 * in this namespace.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PointCloud.Algo.Selection
{
  [NativeCppClass]
  internal struct SelectTrianglesByEdgeLength
  {
    [StructLayout(LayoutKind.Sequential, Size = 32)]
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
        // Only the destination pointer is tested for null before vhb is called.
        Module1.vhb((eastl.PointDoubleBufferHandle*) param0, (eastl.PointDoubleBufferHandle*) param1);
      }

      [SpecialName]
      public static unsafe void Release(Output* param0) => Module1.mbp((eastl.PointDoubleBufferPolicy*) param0);
    }
  }
}
