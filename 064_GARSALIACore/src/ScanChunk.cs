/*
 * Stores one block of scan points along with its optional per-point data, and converts it to and
 * from a private binary layout. Write and Read define that layout and must mirror each other field
 * for field. Serialize and the protected constructor carry the layout as a single byte array
 * inside a BlurSerializer stream. CompressRawDataToStream and DecompressRawDataFromStream store a
 * whole list of chunks as one deflate block after a version and a length. Read fills an instance
 * made by the private constructor, so any field it does not find stays null.
 */
using System.IO;
using System.IO.Compression;

namespace GARSALIA.Core
{
    /// <summary>
    /// One block of scanned points: either a scan line taken from one scanner pose
    /// (<see cref="ScannerTransform"/>, its Z axis the scan direction) or free points with one
    /// normal direction each. Intensities, qualities and boundary indices are optional.
    /// </summary>
    [Blur("ScanChunk", 0)]
    public class ScanChunk : IBlurSerializable
    {
        /// <summary>
        /// Only a null point list is replaced with an empty one. The optional lists stay null when
        /// absent, and Write encodes a null list as a count of -1.
        /// </summary>
        public ScanChunk(bool isScanline, NTransform scannerTransform, List<NVector3> points, List<byte> intensities = null,
            List<byte> qualities = null, HashSet<int> boundaries = null)
        {
            IsScanline = isScanline;
            ScannerTransform = scannerTransform;
            Points = points ?? new List<NVector3>();
            Intensities = intensities;
            Qualities = qualities;
            Boundaries = boundaries;
        }

        /// <summary>
        /// A chunk of free points is never a scan line and has no scanner pose. Its normals are set
        /// after the chained constructor runs, and it has no boundaries.
        /// </summary>
        public ScanChunk(List<NVector3> points, List<NVector3f> normalDirections, List<byte> intensities = null, List<byte> qualities = null)
            : this(false, null, points, intensities, qualities)
        {
            NormalDirections = normalDirections;
        }

        /// <summary>
        /// The payload is the byte array that Serialize wrote, and it uses the same layout as one
        /// chunk in the raw stream.
        /// </summary>
        protected ScanChunk(BlurSerializer s)
        {
            using var reader = new BinaryReader(new MemoryStream(s.ReadArray<byte>()));
            Read(reader);
        }

        /// <summary>
        /// Used only by DecompressRawDataFromStream, which fills the new instance through Read.
        /// </summary>
        private ScanChunk()
        {
        }

        public void Serialize(BlurSerializer s)
        {
            // The using block disposes the writer, which closes the memory stream. ToArray still
            // returns the bytes after the stream is closed.
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
                Write(writer);
            s.Write(stream.ToArray());
        }

        public bool IsScanline { get; private set; }
        public NTransform ScannerTransform { get; private set; }
        public List<NVector3> Points { get; private set; }
        public List<NVector3f> NormalDirections { get; private set; }
        public List<byte> Intensities { get; private set; }
        public List<byte> Qualities { get; private set; }
        public HashSet<int> Boundaries { get; private set; }

        /// <summary>
        /// An empty list counts as absent for these flags. Write still stores it with a count of 0,
        /// so an empty list reads back as empty rather than null.
        /// </summary>
        public bool HasIntensities => Intensities != null && Intensities.Count > 0;
        public bool HasQualities => Qualities != null && Qualities.Count > 0;
        public bool HasBoundaries => Boundaries != null && Boundaries.Count > 0;

        /// <summary>Flags of the data this chunk carries; chunks are original instrument data.</summary>
        public CloudMetadata GetMetadata()
        {
            // Origin is always set. The other flags are added according to what this chunk holds.
            var m = CloudMetadata.Origin;
            if (IsScanline) m |= CloudMetadata.ScanLines;
            // A scanner pose is enough to give directions, even when there are no per-point
            // normals.
            if (NormalDirections != null || ScannerTransform != null) m |= CloudMetadata.HasDirections;
            if (HasIntensities) m |= CloudMetadata.HasIntensities;
            if (HasQualities) m |= CloudMetadata.HasQualities;
            if (HasBoundaries) m |= CloudMetadata.HasBoundays;
            return m;
        }

        /// <summary>Scales the points and the scanner position (e.g. to change length units).</summary>
        public void Scale(double factor)
        {
            // NormalDirections are left unchanged because they are directions, not positions.
            for (int i = 0; i < Points.Count; i++)
                Points[i] *= factor;
            ScannerTransform?.ScaleTranslation(factor);
        }

        #region Raw data streams

        /// <summary>
        /// Writes the chunks deflate-compressed, preceded by the format version and the compressed
        /// length so the reader consumes exactly this block.
        /// </summary>
        public static void CompressRawDataToStream(Stream stream, List<ScanChunk> chunks, int version = 1)
        {
            // The data is compressed into a separate buffer first so that its length is known
            // before the header is written.
            var compressed = new MemoryStream();
            // The third argument (leaveOpen) keeps the buffer open after the writer is disposed.
            // Disposing the writer writes the final deflate data, so compressed.Length is complete
            // only after this block ends.
            using (var writer = new BinaryWriter(new DeflateStream(compressed, CompressionLevel.Fastest, true)))
            {
                writer.Write(chunks.Count);
                foreach (var chunk in chunks)
                    chunk.Write(writer);
            }
            // The header writer is not disposed, because disposing it would close the caller's
            // stream.
            var header = new BinaryWriter(stream);
            header.Write(version);
            // A long, so it is written as eight bytes and read back with ReadInt64. The header is
            // therefore 4 + 8 = 12 bytes.
            header.Write(compressed.Length);
            // The buffer must be rewound, or CopyTo would copy nothing.
            compressed.Position = 0;
            compressed.CopyTo(stream);
            header.Flush();
        }

        public static List<ScanChunk> DecompressRawDataFromStream(Stream stream)
        {
            var header = new BinaryReader(stream);
            // The version is read only to skip past it.
            header.ReadInt32();
            // The whole compressed block is read first, so decompression cannot consume bytes of
            // the caller's stream that come after it.
            var block = header.ReadBytes((int)header.ReadInt64());
            using var reader = new BinaryReader(new DeflateStream(new MemoryStream(block), CompressionMode.Decompress));
            int count = reader.ReadInt32();
            var chunks = new List<ScanChunk>(count);
            for (int i = 0; i < count; i++)
            {
                var chunk = new ScanChunk();
                chunk.Read(reader);
                chunks.Add(chunk);
            }
            return chunks;
        }

        /// <summary>
        /// Example: a chunk with no pose, two points and no optional lists takes 1 + 1 + 4 + 48 + 4
        /// + 4 + 4 + 4 = 70 bytes.
        /// </summary>
        private void Write(BinaryWriter w)
        {
            w.Write(IsScanline);
            w.Write(ScannerTransform != null);
            // Read takes exactly 16 doubles here whenever the presence flag is true.
            foreach (var d in ScannerTransform?.GetAsRowMajorArray() ?? Array.Empty<double>())
                w.Write(d);
            w.Write(Points.Count);
            foreach (var p in Points)
            {
                w.Write(p.x);
                w.Write(p.y);
                w.Write(p.z);
            }
            // -1 marks a null list, which keeps it distinct from an empty one (count 0).
            w.Write(NormalDirections?.Count ?? -1);
            foreach (var d in NormalDirections ?? new List<NVector3f>())
            {
                w.Write(d.x);
                w.Write(d.y);
                w.Write(d.z);
            }
            foreach (var bytes in new[] { Intensities, Qualities })
            {
                w.Write(bytes?.Count ?? -1);
                // Write(byte[]) adds no length of its own, which is why the count is written
                // first.
                w.Write(bytes?.ToArray() ?? Array.Empty<byte>());
            }
            w.Write(Boundaries?.Count ?? -1);
            // The set is written in its enumeration order. Read rebuilds a set, so the order does
            // not matter.
            foreach (int b in Boundaries ?? new HashSet<int>())
                w.Write(b);
        }

        private void Read(BinaryReader r)
        {
            IsScanline = r.ReadBoolean();
            if (r.ReadBoolean())
                ScannerTransform = NTransform.FromRowMajorArray(Enumerable.Range(0, 16).Select(_ => r.ReadDouble()).ToArray());
            // The point count is never -1, because Points is never null when the chunk is written.
            int n = r.ReadInt32();
            Points = new List<NVector3>(n);
            for (int i = 0; i < n; i++)
                Points.Add(new NVector3(r.ReadDouble(), r.ReadDouble(), r.ReadDouble()));
            n = r.ReadInt32();
            if (n >= 0)
                NormalDirections = Enumerable.Range(0, n).Select(_ => new NVector3f(r.ReadSingle(), r.ReadSingle(), r.ReadSingle())).ToList();
            n = r.ReadInt32();
            // A negative count restores null, so absence survives the round trip.
            Intensities = n >= 0 ? r.ReadBytes(n).ToList() : null;
            n = r.ReadInt32();
            Qualities = n >= 0 ? r.ReadBytes(n).ToList() : null;
            n = r.ReadInt32();
            if (n >= 0)
                Boundaries = new HashSet<int>(Enumerable.Range(0, n).Select(_ => r.ReadInt32()));
        }

        #endregion
    }
}
