/*
 * Declares a 32-byte Input and a 24-byte Output laid out for native code. Output's Assign and
 * Release use Module1.vhb and Module1.mbp, the same routines as the sibling SelectTriangles types.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PointCloud.Algo.Selection
{
  [NativeCppClass]
  internal struct SelectTrianglesWithPlanes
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
        // A null destination returns above, so vhb is reached only when the first pointer is
        // non-null.
        Module1.vhb((eastl.PointDoubleBufferHandle*) param0, (eastl.PointDoubleBufferHandle*) param1);
      }

      [SpecialName]
      public static unsafe void Release(Output* param0) => Module1.mbp((eastl.PointDoubleBufferPolicy*) param0);
    }
  }
}
