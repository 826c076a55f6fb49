using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Importers
{
    /// <summary>
    /// A scan-line (PSL) file imported into a cloud with inputs, one scan pass per pass of the file, as
    /// ImportPSLFileCommand does.
    /// </summary>
    public class PslImportTests
    {
        /// <summary>
        /// A PSL file of one scan line a pass: 512-byte header, 64-byte pass and line headers, points as three floats.
        /// </summary>
        static string WritePsl(params NVector3[][] passes)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".psl");
            using var w = new BinaryWriter(File.Create(path));
            w.Write("PSLF"u8.ToArray());
            w.Write(1);
            w.Write(new byte[128]);
            w.Write(passes.Length);
            w.Write(0);
            w.Write(new byte[92 * 4]);
            foreach (var line in passes)
            {
                w.Write(1);
                w.Write(0);
                w.Write(new byte[14 * 4]);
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
            NVector3[] inMetres = { new(1, 0, 0), new(1.1, 0, 0), new(1.2, 0, 0.1), new(1, 0.5, 0), new(1.1, 0.5, 0), new(1.2, 0.5, 0.1) };
            // Each point a pass of its own, whose chunk must not be lost when the pass finishes receiving.
            string path = WritePsl(inMetres.Select(p => new[] { p }).ToArray());
            try
            {
                var bld = new MetrologyBuilding();
                var importer = new PolyWorksScanLineImporter();
                Assert.True(importer.ImportPSLFile(path));

                // As ImportPSLFileCommand does with its default file units (metres).
                var inst = FitTestData.AddInstrument(bld);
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

                // The building is in inches: a metre is 1000 / 25.4 of them.
                Assert.Equal(UnitOfLength.UnitType.Inches, bld.Converter.BuildingUnits.LengthUnits);
                var points = cloud.GetPointsInWorldFrameStartingFromIndex(0);
                Assert.True(cloud.Valid);
                Assert.Equal(6, points.Count);
                Assert.All(inMetres, m => Assert.Contains(points, p => p.Distance(m * (1000 / 25.4)) < 1e-4));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
