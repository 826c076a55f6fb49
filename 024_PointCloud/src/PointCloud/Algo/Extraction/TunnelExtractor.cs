/*
 * Declares a 64-byte Input and a 72-byte Output for native use. Output's Assign hands both
 * pointers to Module1.qko unless the destination is null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PointCloud.Algo.Extraction
{
  [NativeCppClass]
  internal struct TunnelExtractor
  {
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct Input
    {
      private long data;
    }

    [StructLayout(LayoutKind.Sequential, Size = 72)]
    [CLSCompliant(false)]
    [NativeCppClass]
    public struct Output
    {
      /// <summary>
      /// Only 8 of the 72 reserved bytes are named here.
      /// </summary>
      private long data;

      [SpecialName]
      public static unsafe void Assign(Output* param0, Output* param1)
      {
        if (param0 == null)
          return;
        Module1.qko(param0, param1);
      }
    }
  }
}
