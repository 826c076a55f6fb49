/*
 * Reads a binary scan-line file into ScanChunk lists, one list per pass, and keeps the bounding
 * box of every point read. The fixed-size header blocks (512 bytes for the file, 64 for each pass
 * and each scan line) are pinned and marshalled into packed structs, and each line's points are
 * then read as float triples. Each chunk is placed at the average of its points and aimed along
 * the line's normalized direction, which is reversed when the header flag says the vectors run
 * from part to digitizer. Any exception is logged and makes ImportPSLFile return false, with Scans
 * holding only the passes completed before the failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
    /// <summary>StructLayout with Pack 1.
    /// Arrays also need to be marshalled.
    /// </summary>
    public class PolyWorksScanLineImporter
    {
        /// <summary>
        /// Values of the header's digitizing_vector_flag; only FromPartToDigitizer changes how
        /// directions are read.
        /// </summary>
        enum DigitizingVectorFlag
        {
            FromDigitizerToPart = 0,
            FromPartToDigitizer = 1
        }
        #region PSL File Structs
        static readonly ILogIt logger =
            LogItFactory.Instance.GetLogger("PolyWorksScanLineImporter");

        #region Structs
        /// <summary>
        /// With Pack 1 and the default ANSI character set, the sizes add up to 4 + 4 + 128 + 4 + 4
        /// + 368 = 512 bytes, the size of the block read for it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct psl_header
        {
            /// char[4]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] magic;

            /// int
            public int version;

            /// char[128]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] comments;

            /// int
            public int nb_passes;

            /// int
            public int digitizing_vector_flag;

            /// int[92]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 92)]
            public int[] reserved;
        }

        /// <summary>
        /// 4 + 4 + 56 = 64 bytes, matching each pass block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct pass_header
        {
            /// int
            public int nb_scan_lines;

            /// int
            public int scanner_id;

            /// int[14]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public int[] reserved;
        }

        /// <summary>
        /// 4 + 12 + 48 = 64 bytes, matching each scan-line block, which is followed by nb_points
        /// points of 12 bytes each.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct scan_line_header
        {
            /// int
            public int nb_points;

            /// float[3]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] ijk;

            /// int[12]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public int[] reserved;
        } 
        #endregion

        #endregion // PSL File Structs
        /// <summary>
        /// One inner list per pass and one chunk per scan line; cleared at the start of each
        /// import.
        /// </summary>
        public List<List<ScanChunk>> Scans = new List<List<ScanChunk>>();
        public BoundingBox ExtentsOfData = new BoundingBox();

        public PolyWorksScanLineImporter()
        {
        }

        public bool ImportPSLFile(string path)
        {
            bool result = true;
            Scans.Clear();
            // Reset before reading so the box covers only this file's points.
            ExtentsOfData.SetMinHighAndMaxLow();

            Stopwatch timer = Stopwatch.StartNew();
            try  // the Stream is not disposed if the constructor of BinaryReader throws
            {
                using (BinaryReader reader = new BinaryReader(
                    File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    // Pinning keeps the buffer's address fixed while PtrToStructure copies from
                    // it; the finally block frees the handle even when marshalling throws.
                    GCHandle pinnedPacket =
                        GCHandle.Alloc(ReadBlock(reader, 512),
                        GCHandleType.Pinned);
                    psl_header hdr;
                    try
                    {
                        hdr =
                        (psl_header)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(),
                            typeof(psl_header));
                    }
                    finally
                    {
                        pinnedPacket.Free();
                    }
                    logger.Debug($"PSL Total Passes {hdr.nb_passes}");
                    for (int m = 0; m < hdr.nb_passes; m++)
                    {
                        pinnedPacket = GCHandle.Alloc(ReadBlock(reader, 64),
                            GCHandleType.Pinned);
                        pass_header passHeader;
                        try
                        {
                            passHeader = (pass_header)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(),
                                typeof(pass_header));
                        }
                        finally
                        {
                            pinnedPacket.Free();
                        }
                        // A bad magic is only logged, once per pass, and reading goes on; a file
                        // with no passes never reaches this check.
                        if (string.Compare(new string(hdr.magic), "PSLF", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            logger.Error("PSL File contains invalid magic");
                        }
                        logger.Debug($"PSL Pass{m} Total ScanLines {passHeader.nb_scan_lines}");
                        // The capacity is capped by how many 64-byte headers could still fit, e.g.
                        // 1000 lines claimed with 6400 bytes left reserves 100; a negative count
                        // makes the List constructor throw, which ends the import with false.
                        List<ScanChunk> pass = new List<ScanChunk>(
                            (int)Math.Min(passHeader.nb_scan_lines, RemainingBytes(reader) / 64));
                        for (int k = 0; k < passHeader.nb_scan_lines; k++)
                        {
                            pinnedPacket = GCHandle.Alloc(ReadBlock(reader, 64),
                                GCHandleType.Pinned);
                            scan_line_header lineHeader;
                            try
                            {
                                lineHeader = (scan_line_header)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(),
                                    typeof(scan_line_header));
                            }
                            finally
                            {
                                pinnedPacket.Free();
                            }
                            // The same cap applies with 12 bytes per point, three floats each.
                            List<NVector3> pts = new List<NVector3>(
                                (int)Math.Min(lineHeader.nb_points, RemainingBytes(reader) / 12));
                            for (int j = 0; j < lineHeader.nb_points; j++)
                            {
                                NVector3 newP = new NVector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                                // The list gets its own NVector3, built before newP is passed by
                                // ref to widen the extents.
                                pts.Add(new NVector3(newP.x, newP.y, newP.z));
                                ExtentsOfData.ExpandToIncludePoint(ref newP);
                            }
							
							NVector3 theOrigin = pts.Avg();
							NVector3 ijk = new NVector3(lineHeader.ijk[0], lineHeader.ijk[1], lineHeader.ijk[2]).Normalize();
							// Directions are stored running from the digitizer to the part, so the
							// other convention is flipped.
							if (hdr.digitizing_vector_flag == (int)DigitizingVectorFlag.FromPartToDigitizer)
							{
								ijk = ijk.Reverse();
							}
							NTransform xform = new NTransform(theOrigin, ijk);
                            ScanChunk chunk = new ScanChunk(true, xform, pts, null, null, null);
                            pass.Add(chunk);
                        }
                        // A pass is added only once all its lines are read, so a failure midway
                        // drops that pass.
                        Scans.Add(pass);
                    }
                } 
                logger.Info($"PSL import time: {timer.Elapsed}");
            }
            catch (Exception e)
            {
                // Any failure, including a short read or a bad count, ends here and makes the
                // method return false.
                logger.Error(@"PSL File Import Exception: ", e);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// A block shorter than requested, e.g. 300 bytes left when 512 are asked for, throws
        /// instead of being marshalled as a partial struct.
        /// </summary>
        private static byte[] ReadBlock(BinaryReader reader, int count)
        {
            byte[] bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }

        private static long RemainingBytes(BinaryReader reader)
        {
            // Clamped at 0 so a position past the end never gives a negative capacity.
            return Math.Max(0L, reader.BaseStream.Length - reader.BaseStream.Position);
        }

    }
}
