/*
 * Writes small PLY files in ASCII and binary little-endian form to a temp path and reads them back
 * with PlyReader.TryParse. It checks vertices, normals, colours and faces, and the headers and
 * indices the reader must reject. The last test carries the import on into a building: the units
 * are converted, a mesh is built and added as a toy, and the mesh is exported to binary STL, whose
 * bytes are then checked. That export swaps the static ProviderStubHub.MeshingOperations and
 * restores it afterwards, so the class runs in a collection with parallelization turned off.
 */
using System.Text;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Importers.Ply;
using GARSALIA.Meshing.Reshaper;

namespace GARSALIA.Tests.Importers;

/// <summary>
/// DisableParallelization keeps xUnit from running this collection at the same time as any other,
/// so no other test sees the swapped hub. This name must match the Collection attribute below.
/// </summary>
[CollectionDefinition(nameof(PlyImportTests), DisableParallelization = true)]
public class PlyImportCollection
{
}

/// <summary>
/// The PLY import as ImportPLYCommand runs it: PlyReader.TryParse on a file, then the vertices and faces; and
/// the mesh made of it exported to STL. The export sets the shared provider hub, so these run alone.
/// </summary>
[Collection(nameof(PlyImportTests))]
public class PlyImportTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own file names, and
    /// Dispose removes them. File.Delete does nothing if the file was never written.
    /// </summary>
    private readonly string _path = Path.Combine(Path.GetTempPath(), $"ply-{Guid.NewGuid():N}.ply");
    private readonly string _stl = Path.Combine(Path.GetTempPath(), $"stl-{Guid.NewGuid():N}.stl");

    public void Dispose()
    {
        File.Delete(_path);
        File.Delete(_stl);
    }

    private ParsedPlyFile WriteAndReadAscii()
    {
        // Three vertices, each with a position and a normal, and one triangle. The trailing empty
        // string ends the last line with a newline.
        File.WriteAllText(_path, string.Join("\n",
            "ply", "format ascii 1.0", "comment made by a test",
            "element vertex 3",
            "property float x", "property float y", "property float z",
            "property float normal_x", "property float normal_y", "property float normal_z",
            "element face 1", "property list uchar int vertex_indices", "end_header",
            "0 0 0 0 0 1", "1.5 0 0 0 0 1", "0 2.25 -3 0 0 1", "3 0 1 2", ""));
        Assert.True(PlyReader.TryParse(_path, out var ply));
        return ply;
    }

    [Fact]
    public void AsciiFileGivesPointsNormalsAndFaces()
    {
        var ply = WriteAndReadAscii();

        Assert.Equal(3, ply.Vertices.Count);
        Assert.Equal(1.5, ply.Vertices[1].Vector.x);
        Assert.Equal(2.25, ply.Vertices[2].Vector.y);
        Assert.Equal(-3, ply.Vertices[2].Vector.z);
        Assert.Equal(1, ply.Vertices[0].Normal.z);
        Assert.Equal(new List<int> { 0, 1, 2 }, Assert.Single(ply.Faces).VertexIndices);
    }

    [Fact]
    public void AsciiElementListedAfterTheFacesIsNotReadAsFaces()
    {
        // The tristrips element comes after the faces. Its four-index data line must be skipped,
        // so exactly one face is read.
        File.WriteAllText(_path, "ply\nformat ascii 1.0\nelement vertex 3\nproperty float x\nproperty float y\nproperty float z\n" +
            "element face 1\nproperty list uchar int vertex_indices\nelement tristrips 1\nproperty list int int vertex_indices\n" +
            "end_header\n0 0 0\n1 0 0\n0 1 0\n3 0 1 2\n4 0 1 2 0\n");

        Assert.True(PlyReader.TryParse(_path, out var ply));
        Assert.Equal(new List<int> { 0, 1, 2 }, Assert.Single(ply.Faces).VertexIndices);
    }

    [Fact]
    public void BinaryLittleEndianFileGivesPointsColoursAndFaces()
    {
        using (var stream = File.Create(_path))
        using (var writer = new BinaryWriter(stream))
        {
            // The header is plain ASCII ending in a newline, and the binary body starts straight
            // after end_header. BinaryWriter always writes little-endian, which matches the
            // declared format.
            writer.Write(Encoding.ASCII.GetBytes(string.Join("\n",
                "ply", "format binary_little_endian 1.0",
                "element vertex 4",
                "property float32 x", "property float32 y", "property double z",
                "property int red", "property int green", "property int blue",
                "element face 2", "property list uchar int vertex_indices", "end_header", "")));
            float[,] points = { { 0, 0 }, { 1, 0 }, { 1, 1 }, { 0, 1 } };
            for (int i = 0; i < 4; i++)
            {
                writer.Write(points[i, 0]);
                writer.Write(points[i, 1]);
                // Write(double) emits 8 bytes for the double z, and each int colour takes 4 bytes,
                // so one vertex is 4 + 4 + 8 + 12 = 28 bytes.
                writer.Write(0.5 * i);
                writer.Write(10 * i);
                writer.Write(20 * i);
                writer.Write(255);
            }
            foreach (int[] face in new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } })
            {
                // Each face is written as a one-byte count followed by int indices, as the "list
                // uchar int" property declares.
                writer.Write((byte)face.Length);
                foreach (int index in face)
                {
                    writer.Write(index);
                }
            }
        }

        Assert.True(PlyReader.TryParse(_path, out var ply));

        Assert.Equal(4, ply.Vertices.Count);
        Assert.Equal(1, ply.Vertices[2].Vector.y);
        // For vertex 3, z = 0.5 · 3 = 1.5 and the colour is (10 · 3, 20 · 3, 255) = (30, 60, 255).
        Assert.Equal(1.5, ply.Vertices[3].Vector.z);
        Assert.Equal(System.Drawing.Color.FromArgb(30, 60, 255), ply.Vertices[3].Color);
        // No normal properties are declared, so the normal is expected to stay invalid.
        Assert.False(ply.Vertices[3].Normal.IsValid());
        Assert.Equal(new List<int> { 0, 2, 3 }, ply.Faces[1].VertexIndices);
    }

    [Fact]
    public void BinaryCharColoursTakeOneByteEach()
    {
        using (var stream = File.Create(_path))
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write(Encoding.ASCII.GetBytes(string.Join("\n",
                "ply", "format binary_little_endian 1.0", "element vertex 2",
                "property float x", "property float y", "property float z",
                "property char red", "property char green", "property char blue", "end_header", "")));
            for (int i = 0; i < 2; i++)
            {
                // Each vertex is three 4-byte floats plus three 1-byte colours, 15 bytes in all.
                // Reading the colours any wider would misalign vertex 1, whose z of 3 is checked.
                writer.Write(1f * i);
                writer.Write(2f * i);
                writer.Write(3f * i);
                writer.Write(new byte[] { 30, 60, 255 });
            }
        }

        Assert.True(PlyReader.TryParse(_path, out var ply));
        Assert.Equal(3, ply.Vertices[1].Vector.z);
        Assert.Equal(System.Drawing.Color.FromArgb(30, 60, 255), ply.Vertices[1].Color);
    }

    /// <summary>
    /// One case each: a wrong magic word, an unknown format, and a header that promises two
    /// vertices where the body holds only one.
    /// </summary>
    [Theory]
    [InlineData("plx\nformat ascii 1.0\nelement vertex 1\nproperty float x\nend_header\n0\n")]
    [InlineData("ply\nformat utf8 1.0\nelement vertex 1\nproperty float x\nend_header\n0\n")]
    [InlineData("ply\nformat ascii 1.0\nelement vertex 2\nproperty float x\nproperty float y\nproperty float z\nend_header\n0 0 0\n")]
    public void BadHeaderUnknownFormatOrMissingVerticesAreRejected(string contents)
    {
        File.WriteAllText(_path, contents);

        Assert.False(PlyReader.TryParse(_path, out var ply));
        // On failure the out value is null, not a partly filled file.
        Assert.Null(ply);
    }

    [Fact]
    public void FaceIndexOutsideTheVertexListIsRejected()
    {
        // Index 3 would be a fourth vertex, but only indices 0 to 2 exist.
        File.WriteAllText(_path, "ply\nformat ascii 1.0\nelement vertex 3\nproperty float x\nproperty float y\nproperty float z\n" +
            "element face 1\nproperty list uchar int vertex_indices\nend_header\n0 0 0\n1 0 0\n0 1 0\n3 0 1 3\n");

        Assert.False(PlyReader.TryParse(_path, out _));
    }

    [Fact]
    public void AMeshFromPlyExportedToStlKeepsItsCoordinatesInTheChosenUnits()
    {
        // ImportPLYCommand: the file in millimetres converted into the building's units (inches), made a mesh and added.
        var bld = new MetrologyBuilding();
        // The file's millimetres are scaled into the building's length units before meshing. The
        // export below asks for millimetres, so the STL should hold the file's own values.
        var ply = WriteAndReadAscii().ConvertToUnits(UnitOfLength.UnitType.Millimeters, bld.Converter.BuildingUnits.LengthUnits);
        // Each face's output is flattened into one integer list for NewMeshFromData. No colours or
        // normals are passed.
        var faces = ply.Faces.SelectMany(f => f.GetVertexCountAndIndices()).ToList();
        var mesh = NMesh.NewMeshFromData(ply.Vertices.Select(v => v.Vector).ToList(), new List<System.Drawing.Color>(), new List<NVector3>(), faces);
        var meshToy = (MeshToy)bld.AddToy("part", new MeshToy(mesh)).GetToy();

        // ExportMeshCommand, with the meshing provider the Bootstrapper installs.
        var before = ProviderStubHub.MeshingOperations;
        // The hub is static and shared by every test. The previous value is put back in finally,
        // even if ExportMesh throws.
        ProviderStubHub.MeshingOperations = MeshingOperationsFactoryReshaper.Instance;
        try
        {
            Assert.True(bld.ExportMesh(meshToy, UnitOfLength.UnitType.Millimeters, bld.Converter.WorkingFrame, _stl));
        }
        finally
        {
            ProviderStubHub.MeshingOperations = before;
        }

        // Binary STL has an 80-byte header and a uint32 triangle count at offset 80. Each triangle
        // then has a 12-byte normal at 84, followed by three 12-byte float vertices starting at
        // 96.
        var bytes = File.ReadAllBytes(_stl);
        Assert.Equal(1u, BitConverter.ToUInt32(bytes, 80));
        var corners = Enumerable.Range(0, 3)
            .Select(v => new NVector3(BitConverter.ToSingle(bytes, 96 + v * 12), BitConverter.ToSingle(bytes, 100 + v * 12), BitConverter.ToSingle(bytes, 104 + v * 12)))
            .ToList();
        // Contains accepts the vertices in any order. The 1e-4 tolerance allows for
        // single-precision rounding after the trip through inches.
        Assert.Contains(corners, c => c.Distance(new NVector3(1.5, 0, 0)) < 1e-4);
        Assert.Contains(corners, c => c.Distance(new NVector3(0, 2.25, -3)) < 1e-4);
    }
}
