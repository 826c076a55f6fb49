/*
 * Makes manifest resources held by resourceAssembly appear to belong to this assembly. Install
 * hooks OnResourceResolve into the current AppDomain's ResourceResolve event once. When a lookup
 * fails, the handler loads the resources on first use and answers with resourceAssembly if the
 * name is listed in resourceNames. GetManifestResourceNames merges both assemblies' names for the
 * assembly owning the type resolved from a metadata token, and passes other assemblies through
 * unchanged. The object-typed wrappers cast and forward to stream, cipher, decompression and
 * Assembly.Load calls, and the nested Decompressor reads a signature-checked header and copies
 * bytes through pointers.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO;
namespace EmbeddedResources {
    partial class ResourceResolver { static string[] resourceNames = new string[] {}; static Assembly resourceAssembly = null; static bool resourcesLoaded = false; static bool installed = false; [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string[] GetManifestResourceNames(Assembly o) { if(o == Type.GetTypeFromHandle(MetadataTokens.TokenResolver.ResolveTypeHandle(33554667)).Assembly) { if(!resourcesLoaded)LoadResources();System.Collections.Generic.List<string> x = new System.Collections.Generic.List<string>();x.AddRange(o.GetManifestResourceNames());x.AddRange(resourceAssembly.GetManifestResourceNames());return x.ToArray();} return o.GetManifestResourceNames(); }
        /// <summary>
        /// Handler for AppDomain.ResourceResolve: it compares x.Name with every entry of
        /// resourceNames by ordinal string equality and returns resourceAssembly on the first
        /// match. LoadResources runs before the search on the first call, because resourceNames
        /// starts empty and would match nothing. Returning null tells the runtime this handler has
        /// no such resource, so unlisted names fall through to a failed lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Assembly OnResourceResolve(object o, System.ResolveEventArgs x) { if(!resourcesLoaded)LoadResources();string ao = x.Name;for(int ap = 0;ap < resourceNames.Length;ap++) { if(resourceNames[ap] == ao)return resourceAssembly;}return null; }
        /// <summary>
        /// Each construction adds one more subscription, so a second instance would run the handler
        /// twice per failed lookup; Install limits this to a single instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ResourceResolver() { System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve); }
        /// <summary>
        /// Called from the static constructors of TokenResolver, ModuleStartup and
        /// ModuleInitializer; the installed flag turns every call after the first into a no-op.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Install() { if(!installed) { installed = true;new ResourceResolver();} }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle o) { return Type.GetTypeFromHandle(o); }
        /// <summary>
        /// Assembly.GetManifestResourceStream returns null when o has no resource named x, so
        /// callers must check before reading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceStream(object o, object x) { return ((Assembly) o).GetManifestResourceStream((string) x); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object o) { return ((BinaryReader) o).BaseStream; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPosition(object o, long x) { ((Stream) o).Position = x; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetLength(object o) { return ((Stream) o).Length; }
        /// <summary>
        /// BinaryReader.ReadBytes returns fewer than x bytes when the stream ends first, so the
        /// result length can be shorter than requested.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBytes(object o, int x) { return ((BinaryReader) o).ReadBytes(x); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateCipher() { return StringProtection.ProtectedStrings.CreateCipher(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(object o, CipherMode x) { ((SymmetricAlgorithm) o).Mode = x; }
        /// <summary>
        /// x is the key and ao the IV; their lengths must suit the algorithm's key and block sizes,
        /// or CreateDecryptor throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDecryptor(object o, object x, object ao) { return ((SymmetricAlgorithm) o).CreateDecryptor((byte[]) x, (byte[]) ao); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object o, object x, int ao, int ap) { ((Stream) o).Write((byte[]) x, ao, ap); }
        /// <summary>
        /// Must run after the last write so that the final padded block is transformed and written
        /// out; reading the target earlier would miss the tail.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushFinalBlock(object o) { ((CryptoStream) o).FlushFinalBlock(); }
        /// <summary>
        /// MemoryStream.ToArray copies every written byte regardless of Position, and it still
        /// works after the stream is closed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToArray(object o) { return ((MemoryStream) o).ToArray(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseStream(object o) { ((Stream) o).Close(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseReader(object o) { ((BinaryReader) o).Close(); }
        /// <summary>
        /// Goes through the nested Decompressor, which yields null when the header signature is
        /// missing or gives a size of zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Decompress(object o) { return Decompressor.Decompress((byte[]) o); }
        /// <summary>
        /// Loads an assembly image straight from the byte array, so the result has no file location
        /// on disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadAssembly(object o) { return (System.Reflection.Assembly.Load((byte[]) o)); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResourceNames(object o) { return ((Assembly) o).GetManifestResourceNames(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() { return true; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() { return false; }
        internal partial class Decompressor {
            /// <summary>
            /// Reads x bytes, 1 to 4, as a little-endian value. On little-endian hosts it always
            /// reads four bytes whatever x is, so four bytes at o must be readable and the caller
            /// must ignore the upper bytes. On big-endian hosts it assembles exactly x bytes: for
            /// example, 0x34 0x12 with x = 2 gives 0x1234, and any other x gives 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe uint ReadUInt(void* o, uint x) { uint ao = 0;if(BitConverter.IsLittleEndian) { ao = *((uint*) o); } else { byte* ap = (byte*) o;uint aq = x;switch(aq) {case 1:ao = *ap;break;case 2:ao = (uint) (*ap + (*(ap + 1) << 8));break;case 3:ao = (uint) (*ap + (*(ap + 1) << 8) + (*(ap + 2) << 16));break;case 4:ao = (uint) (*ap + (*(ap + 1) << 8) + (*(ap + 2) << 16) + (*(ap + 3) << 24));break;}}return ao; }
            /// <summary>
            /// On little-endian hosts a size of 1 writes one byte, while sizes 2 to 4 write a full
            /// four-byte int, so four bytes at x must be writable. On other hosts exactly ao bytes
            /// are written low byte first: for example, 0x1234 with size 2 stores 0x34 and then
            /// 0x12.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe void WriteUInt(uint o, void* x, uint ao) { byte* ap;uint aq;if(BitConverter.IsLittleEndian) { aq = ao;switch(aq) {case 1:*((byte*) x) = (byte) o;break;case 2:case 3:case 4:*((int*) x) = (int) o;break;}return; } ap = (byte*) x;uint ar = ao;switch(ar) {case 1:*ap = (byte) o;break;case 2:*ap = (byte) o;*(ap + 1) = (byte) (o >> 8);break;case 3:*ap = (byte) o;*(ap + 1) = (byte) (o >> 8);*(ap + 2) = (byte) (o >> 16);break;case 4:*ap = (byte) o;*(ap + 1) = (byte) (o >> 8);*(ap + 2) = (byte) (o >> 16);*(ap + 3) = (byte) (o >> 24);break;}}
            /// <summary>
            /// The update clause compares byte aq and then advances, and the condition stops at the
            /// first mismatch; a length of zero returns true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe bool BytesEqual(void* o, void* x, uint ao) { bool ap = true;for(uint aq = 0;ap && aq < ao;ap = ((byte*) o)[aq] == ((byte*) x)[aq],aq++) {;}return ap; }
            /// <summary>
            /// Compares the ASCII bytes of x with memory at o, so at least that many bytes at o
            /// must be readable.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe bool MatchesSignature(void* o, string x) { byte[] ao = (byte[]) GetBytes(Encoding.ASCII, x);fixed (byte* ap = ao) {bool aq = BytesEqual(o, (void*) ap, (uint) ao.Length);return aq;} }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe void Fill(void* o, byte x, uint ao) { for(uint ap = 0;ap < ao;ap++) ((byte*) o)[ap] = x; }
            /// <summary>
            /// Copies forward one byte at a time, so when the ranges overlap with o after x, bytes
            /// written earlier in the loop are read again.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe void CopyBytes(void* o, void* x, uint ao) { for(uint ap = 0;ap < ao;ap++) { ((byte*) o)[ap] = ((byte*) x)[ap]; } }
            /// <summary>
            /// Encoding.ASCII turns characters above 127 into '?', one byte per character.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe void WriteAscii(void* o, string x) { byte[] ao = ((Encoding) GetAsciiEncoding()).GetBytes(x);fixed (byte* ap = ao) { CopyBytes(o, (void*) ap, (uint) ao.Length); } }
            /// <summary>
            /// On little-endian hosts it copies in four-byte steps. A length under 5, zero
            /// included, writes exactly four bytes, and longer lengths round up to a multiple of
            /// four, so the destination needs up to three spare bytes past o + ao. On other hosts
            /// it uses CopyBytes only when ao exceeds 8 and the source ends before o, and otherwise
            /// copies byte by byte.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe void CopyOverlapped(byte* o, byte* x, uint ao) { byte* ap;if(BitConverter.IsLittleEndian) { if(ao < 5u) { *((int*) o) = (int) *((uint*) x);return;}ap = o + (int) ao;while(o < ap) { *((int*) o) = (int) *((uint*) x);o = o + 4;x = x + 4;}return;}if(ao > 8u&&x + (int) ao < o) { CopyBytes((void*) o, (void*) x, ao);return;} byte* aq = o + (int) ao;while(o < aq) { *o = *x;o = o + 1;x = x + 1;} }
            /// <summary>
            /// If the bytes at offset x start with the signature string, it reads the 32-bit field
            /// at int index ao in host byte order; otherwise it returns 0. For example, a field
            /// whose value is 2 reads bytes x+8 to x+11.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static unsafe uint ReadHeaderField(byte[] o, uint x, HeaderField ao) { uint ap = 0;fixed (byte* aq = o) { if(MatchesSignature((void*) (aq + (int) x), StringProtection.ProtectedStrings.GetString(4200))) { ap = *((uint*) ((int*) (aq + (int) x) + (int) ao)); } } return ap; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static uint GetCompressedSize(byte[] o) { return ReadHeaderField(o, 0u, HeaderField.CompressedSize); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static uint GetDecompressedSize(byte[] o, uint x) { return ReadHeaderValue(o, x, HeaderField.DecompressedSize); }
            /// <summary>
            /// The file is sized once and read with a single call; the finally block closes the
            /// stream even if allocation or reading throws.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static byte[] ReadFile(string o) { byte[] x = null;FileStream ao = (FileStream) OpenFile(o, FileMode.Open, FileAccess.Read, FileShare.Read);try { x = new byte[GetStreamLength(ao)];ReadStream(ao, x, 0, x.Length);} finally { CloseFileStream(ao); }return x; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] CompressFile(string o) { byte[] x = (byte[]) ReadFileObject(o);return Compress(x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] DecompressFile(string o) { byte[] x = ReadFile(o);return Decompress(x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] Compress(byte[] o) { return (byte[]) CompressObject(o, 0u, System.Convert.ToUInt32(o.Length)); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] Decompress(byte[] o) { return (byte[]) DecompressObject(o, 0u); }
            /// <summary>
            /// Allocates ao + 36000 bytes of working output, and CompressInto returns how many it
            /// wrote; only that prefix is copied out. For example, 1000 input bytes give a
            /// 37000-byte buffer, and if 420 bytes are written the result holds 420.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] CompressRange(byte[] o, uint x, uint ao) { byte[] ap = new byte[ao + 36000u];uint aq = CompressInto(o, x, ap, ao);byte[] ar = new byte[aq];for(uint @as = 0;@as < aq;@as++) {ar[@as] = ap[@as];}return ar; }
            /// <summary>
            /// Reads the size from the header at offset x. A missing signature or a zero size
            /// yields null instead of an empty array; otherwise an exactly sized buffer is filled
            /// by DecompressInto.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] DecompressAt(byte[] o, uint x) { uint ao = GetDecompressedSizeObject(o, x);byte[] ap = null;if(ao != 0u) { ap = new byte[ao];DecompressInto(o, x, ap); }return ap; }
            /// <summary>
            /// EnsureInitialized has an empty body, but calling it forces ModuleInitializer's
            /// static constructor to run, which installs the resource resolver.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Decompressor() { RuntimeInit.ModuleInitializer.EnsureInitialized(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetBytes(object o, object x) { return ((Encoding) o).GetBytes((string) x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetAsciiEncoding() { return Encoding.ASCII; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static uint ReadHeaderValue(object o, uint x, HeaderField ao) { return ReadHeaderField((byte[]) o, x, ao); }
            /// <summary>
            /// RuntimeHelpers.InitializeArray copies the static data named by the field handle into
            /// the array, whose element type and length must fit that data.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeArray(object o, RuntimeFieldHandle x) { System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray((Array) o, x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object OpenFile(object o, FileMode x, FileAccess ao, FileShare ap) { return System.IO.File.Open((string) o, x, ao, ap); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object o) { return ((Stream) o).Length; }
            /// <summary>
            /// Returns the count actually read, which can be less than ap near the end of the
            /// stream.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ReadStream(object o, object x, int ao, int ap) { return ((Stream) o).Read((byte[]) x, ao, ap); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseFileStream(object o) { ((Stream) o).Close(); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadFileObject(object o) { return ReadFile((string) o); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object CompressObject(object o, uint x, uint ao) { return CompressRange((byte[]) o, x, ao); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object DecompressObject(object o, uint x) { return DecompressAt((byte[]) o, x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint CompressInto(object o, uint x, object ao, uint ap) { return CompressCore((byte[]) o, x, (byte[]) ao, ap); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint GetDecompressedSizeObject(object o, uint x) { return GetDecompressedSize((byte[]) o, x); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint DecompressInto(object o, uint x, object ao) { return DecompressCore((byte[]) o, x, (byte[]) ao); }
        }
    }
}
