using System.Text;
using GARSALIA.Importers.Ply;

namespace GARSALIA.Tests.Importers;

/// <summary>
/// A binary PLY whose vertices are declared with the usual spelling <c>property float</c> (not <c>float32</c>)
/// imports through PlyReader.TryParse as ImportPLYCommand calls it.
/// </summary>
public class PlyBinaryFloatTests : IDisposable
{
    private readonly string _path = Path.Combine(Path.GetTempPath(), $"ply-float-{Guid.NewGuid():N}.ply");

    public void Dispose() => File.Delete(_path);

    [Fact]
    public void BinaryLittleEndianFloatVerticesImport()
    {
        using (var writer = new BinaryWriter(File.Create(_path)))
        {
            writer.Write(Encoding.ASCII.GetBytes(string.Join("\n",
                "ply", "format binary_little_endian 1.0", "element vertex 2",
                "property float x", "property float y", "property float z", "end_header", "")));
            foreach (float value in new[] { 0f, 0f, 0f, 1.5f, -2.25f, 3f })
            {
                writer.Write(value);
            }
        }

        Assert.True(PlyReader.TryParse(_path, out var ply));

        Assert.Equal(2, ply.Vertices.Count);
        Assert.Equal(1.5, ply.Vertices[1].Vector.x);
        Assert.Equal(-2.25, ply.Vertices[1].Vector.y);
        Assert.Equal(3, ply.Vertices[1].Vector.z);
    }
}
