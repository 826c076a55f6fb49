/*
 * Declares three fixed-size value types marked as native C++ classes: a 48-byte Input, a 24-byte
 * Output and a 16-byte VolumeUnderOver. Each type names only its first field, and the StructLayout
 * Size reserves the remaining bytes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PointCloud.Algo.Analysis
{
  [NativeCppClass]
  internal struct VolumeFromElevation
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
      public static unsafe void Assign(Output* param0, Output* param1)
      {
        int num = param0 != null ? 1 : 0;
        if (num == 0)
          return;
        // The pointers are reinterpreted as RawBlock24, which is also 24 bytes, so Output shares
        // that type's Assign and Release routines. A null destination returns before any call.
        Module1.qky((eastl.RawBlock24*) param0, (eastl.RawBlock24*) param1);
      }

      [SpecialName]
      public static unsafe void Release(Output* param0) => Module1.qlk((eastl.bft*) param0);
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct VolumeUnderOver
    {
      private double data;
    }
  }
}
