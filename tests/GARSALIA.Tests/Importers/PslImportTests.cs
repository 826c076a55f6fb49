using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Tests.Importers
{
    /// <summary>
    /// A scan-line (PSL) file imported into a cloud with inputs, one scan pass per pass of the file, as
    /// ImportPSLFileCommand does.
    /// </summary>
    public class PslImportTests
    {
        /// <summary>A PSL file of one pass: 512-byte header, 64-byte pass and line headers, points as three floats.</summary>
        static string WritePsl(params NVector3[][] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".psl");
            using var w = new BinaryWriter(File.Create(path));
            w.Write("PSLF"u8.ToArray());
            w.Write(1);
            w.Write(new byte[128]);
            w.Write(1);
            w.Write(0);
            w.Write(new byte[92 * 4]);
            w.Write(lines.Length);
            w.Write(0);
            w.Write(new byte[14 * 4]);
            foreach (var line in lines)
            {
                w.Write(line.Length);
                w.Write(0f);
                w.Write(0f);
                w.Write(1f);
                w.Write(new byte[12 * 4]);
                foreach (var p in line)
                {
                    w.Write((float)p.x);
                    w.Write((float)p.y);
                    w.Write((float)p.z);
                }
            }
            return path;
        }

        [Fact]
        public void PslFileLandsInACloudInTheBuildingsUnits()
        {
            NVector3[] inMetres = { new(1, 0, 0), new(1.1, 0, 0), new(1.2, 0, 0.1) };
            string path = WritePsl(inMetres, inMetres.Select(p => p + new NVector3(0, 0.5, 0)).ToArray());
            try
            {
                var bld = new MetrologyBuilding();
                var importer = new PolyWorksScanLineImporter();
                Assert.True(importer.ImportPSLFile(path));

                // As ImportPSLFileCommand does with its default file units (metres).
                var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Import_Instrument", new Instrument()).GetToy();
                inst.InstTrans.SetIdentity();
                double factor = UnitOfLength.GetConversionFactor(UnitOfLength.UnitType.Meters, bld.Converter.BuildingUnits.LengthUnits);
                var cloud = (CloudWithInputs)bld.AddCloudWithInputs(bld.DataNode.GetToy(), Path.GetFileName(path), 0, false, true).GetToy();
                foreach (var scanLine in importer.Scans)
                {
                    var pass = (ScanPassToy)bld.AddScanPass(cloud, Strings.Pass_Noun + "1", inst, 0, 0).GetToy();
                    foreach (var chunk in scanLine)
                    {
                        chunk.Scale(factor);
                        pass.AddChunk(chunk);
                    }
                    pass.FinishReceiving();
                }
                bld.ComputeEngine.DemandSweep();

                var expected = inMetres.Concat(inMetres.Select(p => p + new NVector3(0, 0.5, 0)))
                    .Select(p => p.Convert(UnitOfLength.UnitType.Meters, bld.Converter.BuildingUnits.LengthUnits)).ToList();
                var points = cloud.GetPointsInWorldFrameStartingFromIndex(0);
                Assert.True(cloud.Valid);
                Assert.Equal(expected.Count, points.Count);
                Assert.All(expected, e => Assert.Contains(points, p => p.Distance(e) < 1e-4));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
