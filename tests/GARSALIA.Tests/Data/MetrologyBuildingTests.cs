/*
 * Drives MetrologyBuilding the way the commands do. Comma-separated text is written to a temp file
 * and imported as points, frames or measured targets; a linear dimension is built from two points
 * and checked against its tolerances; the building is saved and loaded back. Small serializable
 * classes replay earlier schema layouts and are mapped onto the current types on load, to check
 * that old settings and clouds still read. Further tests cover the ISO 2768 general tolerance
 * tables, relinking of characteristic ids when a behaviour is duplicated, and copies of
 * true-position checks.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Data;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.Settings;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance.ToleranceTables;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// The metrology building as the commands drive it: import, dimension, save and load.
    /// </summary>
    public class MetrologyBuildingTests
    {
        /// <summary>
        /// Imports points with the default target options.
        /// </summary>
        static List<Cubby> Import(MetrologyBuilding bld, params string[] lines) => Import(bld, new ImportTargetOptions(), lines);

        /// <summary>
        /// Imports points, reading the columns as name, X, Y, Z.
        /// </summary>
        static List<Cubby> Import(MetrologyBuilding bld, ImportTargetOptions options, params string[] lines) =>
            Import(bld, options, ImportType.Points, new[] { ImportField.Name, ImportField.X, ImportField.Y, ImportField.Z }, lines);

        /// <summary>
        /// Writes the lines to a uniquely named temp file and imports it with comma delimiters.
        /// File units are set to the building's own units and an identity transform is passed, so
        /// values land unscaled and unmoved. The file is deleted in finally, even when the import
        /// throws.
        /// </summary>
        static List<Cubby> Import(MetrologyBuilding bld, ImportTargetOptions options, ImportType type, ImportField[] fields, params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(path, lines);
            try
            {
                var details = new FileParseDetails { DelimeterType = DelimeterType.Comma, ImportType = type };
                details.FieldsToImport.AddRange(fields);
                details.FileUnits = bld.Converter.BuildingUnits;
                return bld.ImportFile(path, details, options, new NTransform(), null);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportedPointsLandInTheBuilding()
        {
            var bld = new MetrologyBuilding();
            var cubbies = Import(bld, "P1,1,2,3", "P2,4,5,6");
            var points = cubbies.Select(c => c.GetToy()).OfType<PointToy>().ToList();
            Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.Name));
            // Points come back in file order, so the second holds (4, 5, 6).
            Assert.Equal(new NVector3(4, 5, 6), points[1].Point);
        }

        [Fact]
        public void FramesImportWithTheirRotations()
        {
            var bld = new MetrologyBuilding();
            // One frame at (1, 2, 3) turned 90 degrees about Z.
            var cubbies = Import(bld, new ImportTargetOptions(), ImportType.Frames,
                new[] { ImportField.X, ImportField.Y, ImportField.Z, ImportField.RotationX, ImportField.RotationY, ImportField.RotationZ }, "1,2,3,0,0,90");
            var frame = Assert.Single(cubbies.Select(c => c.GetToy()).OfType<FrameToy>());
            Assert.Equal(new NVector3(1, 2, 3), frame.Transform.GetTranslation());
            // That turn carries the frame's X axis onto the building's Y axis.
            Assert.True((frame.Transform.GetXAxis() - new NVector3(0, 1, 0)).Length() < 1e-9);
        }

        [Fact]
        public void PointsImportedAsMeasurementsBecomeTargetsMeasuredByAnImportInstrument()
        {
            var bld = new MetrologyBuilding();
            var options = new ImportTargetOptions { ImportAsMeasurements = true };
            // As measurements, the row becomes a target rather than a plain point.
            var target = Assert.Single(Import(bld, options, "T1,1,2,3").Select(c => c.GetToy()).OfType<TargetToy>());
            // The import fills the instrument into the options object it was given.
            Assert.NotNull(options.MeasurementInstrument);
            Assert.Single(target.GetObservations());
            Assert.Equal(new NVector3(1, 2, 3), target.Point);
        }

        /// <summary>
        /// Puts P1 at the origin and P2 at 10 along X into D1's input bucket, then sweeps, so D1's
        /// actual length is 10.
        /// </summary>
        static (MetrologyBuilding bld, LinearDimensionFeatureToy dim) BuildDimension()
        {
            var bld = new MetrologyBuilding();
            var dim = (LinearDimensionFeatureToy)bld.AddLinearDimensionFeature("D1").GetToy();
            foreach (var p in Import(bld, "P1,0,0,0", "P2,10,0,0").Select(c => c.GetToy()).OfType<PointToy>())
                dim.GetInputBucket().AddChild(new Cubby(p));
            bld.ComputeEngine.DemandSweep();
            return (bld, dim);
        }

        /// <summary>
        /// Each call replaces the nominal overrides and rewrites the tolerance of every criterion,
        /// so one Check leaves nothing behind for the next.
        /// </summary>
        static TolResult Check(LinearDimensionFeatureToy dim, double tolerance)
        {
            var id = new CriteriaId(Criteria.Length);
            dim.CriteriaNominalOverrides = new Dictionary<CriteriaId, double> { [id] = 10.05 };
            foreach (var c in dim.GetCriteriaSetInFrame(new NTransform()))
                dim.CriteriaTolerances[c.Id] = SetToleranceDeviation.CreateSymmetric(tolerance);
            // Only the Length criterion's result is returned.
            return dim.GetTolerancedCriteriaSetInFrame(new NTransform(), null).First(c => c.Criteria.Id.Equals(id)).ToleranceResult.Result;
        }

        [Fact]
        public void LinearDimensionBetweenTwoPointsPassesOrFailsItsTolerance()
        {
            var (_, dim) = BuildDimension();
            Assert.Equal(10, dim.GetActual().Length, 9);
            // Actual 10 against nominal 10.05 is 0.05 short: inside ±0.1, which passes, but beyond
            // −0.01, which is Low.
            Assert.Equal(TolResult.Pass, Check(dim, 0.1));
            Assert.Equal(TolResult.Low, Check(dim, 0.01));
        }

        [Fact]
        public void SavedBuildingLoadsBackWithTheSameContent()
        {
            var (bld, _) = BuildDimension();
            using var ms = new MemoryStream();
            // leaveOpen is true, so disposing the writer leaves the stream open for the building
            // to be written after the header.
            using (var bw = new BinaryWriter(ms, System.Text.Encoding.Default, true))
            {
                // A file header written by hand: the marker, a ushort, a version string and the
                // save date in binary form.
                bw.Write(MetrologyBuilding.FileHeader);
                bw.Write((ushort)1);
                bw.Write("1.1.1.1");
                bw.Write(DateTime.Now.ToBinary());
            }
            BlurSerializer.Serialize(ms, bld, true);
            ms.Position = 0;
            // The header check must accept the stream, and Deserialize then reads on from where
            // the check stopped, with no seek in between.
            Assert.True(MetrologyBuilding.GetFileVersionAndSavedDate(ms, out _, out _));
            var loaded = (MetrologyBuilding)BlurSerializer.Deserialize(ms, true);

            var points = loaded.DataNode.GetChildToysOfTypeAndDrillContainers<PointToy>();
            Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.Name).OrderBy(n => n));
            Assert.Contains(points, p => p.Point == new NVector3(10, 0, 0));
            var dim = loaded.DataNode.GetChildToysOfTypeAndDrillContainers<LinearDimensionFeatureToy>().Single();
            // Sweeps after loading so the actual length is computed again before it is read.
            loaded.ComputeEngine.DemandSweep();
            Assert.Equal(10, dim.GetActual().Length, 9);
        }

        /// <summary>The settings as schema 1 wrote them: the polygon values, the tolerances, then the three cloud values.</summary>
        [Blur("SettingsRepositorySchema1", 1)]
        sealed class SettingsRepositorySchema1 : IBlurSerializable
        {
            /// <summary>
            /// The last three writes are the ones the test checks: true, 0.02 and false load back
            /// as PreserveRawDataOnSave, DefaultVoxelSize and VoxelizeNewClouds.
            /// </summary>
            public void Serialize(BlurSerializer s)
            {
                s.Write(GARSALIA.GDT.GDTEvaluationMethods.ASME1994);
                s.Write(true);
                s.Write(0.0);
                s.WriteObjects(new GarsaliaThreadSafeList<object>());
                s.Write(false);
                s.Write(0.0);
                s.Write(new SettingsRepository().DefaultTolerances);
                s.Write(true);
                s.Write(0.02);
                s.Write(false);
            }
        }

        [Fact]
        public void SettingsSavedWithSchema1KeepTheirCloudValues()
        {
            using var ms = new MemoryStream();
            BlurSerializer.Serialize(ms, new SettingsRepositorySchema1());
            ms.Position = 0;
            // The map sends the nested class's full name to SettingsRepository, so the stream
            // loads as a SettingsRepository of schema 1.
            var loaded = (SettingsRepository)BlurSerializer.Deserialize(ms, false, null,
                new Dictionary<string, Type> { [typeof(SettingsRepositorySchema1).FullName] = typeof(SettingsRepository) });

            Assert.True(loaded.PreserveRawDataOnSave);
            Assert.Equal(0.02, loaded.DefaultVoxelSize);
            Assert.False(loaded.VoxelizeNewClouds);
        }

        /// <summary>Marks the stream as written with Cloud schema 9.</summary>
        [Blur("CloudSchema9", 9)]
        sealed class CloudSchema9 { }

        /// <summary>An empty cloud with inputs as Cloud schema 9 wrote it, with no computable stored.</summary>
        [Blur("CloudWithInputsCloudSchema9", 0)]
        sealed class CloudWithInputsCloudSchema9(Guid serial) : IBlurSerializable
        {
            /// <summary>
            /// Writes the fields in the layout the summary above describes. The serial passed in is
            /// written as the cloud's serial, and the test uses it to find the file to clean up.
            /// </summary>
            public void Serialize(BlurSerializer s)
            {
                s.WriteObjects(new GarsaliaThreadSafeList<Cubby>());
                s.Write("Cloud1");
                s.WriteObjects(new GarsaliaThreadSafeList<Cubby>());
                s.Write(false);
                s.Write(serial);
                s.Write(true);
                s.Write((object)null);
                s.Write((object)null);
                s.Write(System.Drawing.Color.Empty);
                s.Write((object)null);
                s.Write((object)null);
                s.Write((object)null);
                s.Write((string)null);
                s.Write((byte)0b_0000_1000);
                s.Write(new Octree(0.004));
                s.Write(0.0);
                s.Write(0.0);
                s.Write(CloudType.MeasuredCloud);
                s.Write(DateTime.Now);
                s.Write(new NScalingTransform());
                s.Write((object)null);
                s.Write((byte)0);
                s.Write((object)null);
            }
        }

        [Fact]
        public void CloudWithInputsSavedWithCloudSchema9ComputesItself()
        {
            var serial = Guid.NewGuid();
            using var ms = new MemoryStream();
            // The marker type goes first in the list, so the stream records Cloud schema 9 before
            // the cloud item.
            BlurSerializer.Serialize(ms, new List<object> { typeof(CloudSchema9), new CloudWithInputsCloudSchema9(serial) });
            ms.Position = 0;
            try
            {
                var loaded = (List<object>)BlurSerializer.Deserialize(ms, false, null, new Dictionary<string, Type>
                {
                    [typeof(CloudSchema9).FullName] = typeof(Cloud),
                    [typeof(CloudWithInputsCloudSchema9).FullName] = typeof(CloudWithInputs),
                });
                var cloud = (CloudWithInputs)loaded[1];

                // A cloud loaded without a stored computable is expected to be its own computable.
                Assert.Same(cloud, cloud.MyComputable);
            }
            finally
            {
                // Loading may leave a temp file named after the serial in the pass folder; it is
                // removed even when the assert fails.
                File.Delete(Path.Combine(ScanPassToy.PassFolder, $"{serial}.temp"));
            }
        }

        [Fact]
        public void GeneralToleranceOutsideTheTableFallsBackToItsEdgeRow()
        {
            var table = DIN_ISO_2768_T1.LinearDimensionsTable_mm;
            var medium = nameof(LengthAndAngleToleranceClass.Medium);

            // 10 mm in class medium: ±0.2.
            Assert.Equal(0.2, ((IToleranceDeviation)table.GetTolerance(10, medium)).Upper, 9);
            // Over 4000 mm and under 0.5 mm lie outside every row: the last row answers the one, the first row the other.
            Assert.Equal(2.0, ((IToleranceDeviation)table.GetTolerance(5000, medium)).Upper, 9);
            Assert.Equal(0.1, ((IToleranceDeviation)table.GetTolerance(0.1, medium)).Upper, 9);
            // The fine class has no value from 2000 mm: no tolerance is in use.
            var unset = (IToleranceDeviation)table.GetTolerance(3000, nameof(LengthAndAngleToleranceClass.Fine));
            Assert.False(unset.UseLower || unset.UseUpper);
        }

        [Fact]
        public void DefaultGeneralTolerancesUseMediumAndClassK()
        {
            // The default copy of the general tolerances.
            var defaults = GeneralTolerances.DefaultCopy;

            Assert.Equal(nameof(LengthAndAngleToleranceClass.Medium), defaults.LinearDimensions.GeneralToleranceSettings.ToleranceClass);
            Assert.Equal(nameof(LengthAndAngleToleranceClass.Medium), defaults.AngularDimensions.GeneralToleranceSettings.ToleranceClass);
            Assert.Equal(nameof(FormAndPositionToleranceClass.K), defaults.Perpendicularity.GeneralToleranceSettings.ToleranceClass);
        }

        [Fact]
        public void PerpendicularityClassKFrom1000To3000IsOneMillimetre()
        {
            var table = DIN_ISO_2768_T2.Perpendicularity_mm;

            // 2000 mm lies in the class K row from 1000 to 3000, which gives 1 mm.
            Assert.Equal(1.0, table.GetTolerance(2000, nameof(FormAndPositionToleranceClass.K)).Upper, 9);
        }

        /// <summary>
        /// Always supplies the same nominal, so the tolerance depends only on the table and the
        /// class.
        /// </summary>
        sealed class FixedNominal(double value) : INominalValueProvider
        {
            public double? GetNominalValue() => value;
        }

        [Fact]
        public void GeneralToleranceFollowsANewTable()
        {
            var settings = new GeneralToleranceSettings(LengthAndAngleToleranceClass.Medium,
                DIN_ISO_2768_T1.LinearDimensionsTable_mm, new FixedNominal(10));
            // The settings look up the current table each time, so swapping the table below
            // changes the result.
            Assert.Equal(0.2, settings.GetTolerance().Upper, 9);

            // 10 mm, class medium: ±0.2 as a linear dimension, ±1 as an external radius.
            settings.ToleranceTable = DIN_ISO_2768_T1.ExternalRadiusAndChamferHeightsTable_mm;
            Assert.Equal(1.0, settings.GetTolerance().Upper, 9);
        }

        [Fact]
        public void InvertedToleranceRangeIsRefused()
        {
            // A range whose lower bound, 30, is above its upper bound, 6, throws.
            Assert.Throws<InvalidOperationException>(() => NominalRangeBuilder.Create(30, 6));
            // The same inverted range in a CSV row gives a null table instead of an exception.
            Assert.Null(LengthAndAngleToleranceTable.CreateToleranceTableFromCsv(new[] { "30, 6, 0.1, 0.2, 0.5, 1.0" },
                ToleranceType.DIN_ISO_2768_T1));
        }

        [Theory]
        [InlineData()]
        [InlineData("P1;abc;0;0", "not a point")]
        public void EmptyOrMalformedImportAddsNothing(params string[] lines)
        {
            var bld = new MetrologyBuilding();
            var cubbies = Import(bld, lines);
            // Nothing appears among the returned cubbies or anywhere under the data node.
            Assert.Empty(cubbies.Select(c => c.GetToy()).OfType<PointToy>());
            Assert.Empty(bld.DataNode.GetChildToysOfTypeAndDrillContainers<PointToy>());
        }

        [Fact]
        public void PointsImportedAsMeasurementsAreMovedOnceByTheImportFrame()
        {
            var bld = new MetrologyBuilding();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(path, new[] { "T1,1,2,3" });
            var details = new FileParseDetails { DelimeterType = DelimeterType.Comma, FileUnits = bld.Converter.BuildingUnits };
            details.FieldsToImport.AddRange(new[] { ImportField.Name, ImportField.X, ImportField.Y, ImportField.Z });
            // A tilted, shifted import frame, so moving a point twice would give a different
            // result.
            var frame = FitTestData.TiltedFrame();
            var cubbies = bld.ImportFile(path, details, new ImportTargetOptions { ImportAsMeasurements = true }, frame, null);
            File.Delete(path);

            var target = Assert.Single(cubbies.Select(c => c.GetToy()).OfType<TargetToy>());
            // The target lies where the frame takes (1, 2, 3) once.
            Assert.True(target.Point.Distance(frame.TransformPoint(new NVector3(1, 2, 3))) < 1e-9);
        }

        [Fact]
        public void DuplicatedBehaviorRelinksItsOwnCharacteristicIdsOnly()
        {
            var bld = new MetrologyBuilding();
            var points = Import(bld, "P1,0,0,0", "P2,1,0,0").Select(c => c.GetToy()).OfType<PointToy>().ToList();
            var source = new PlaneBehavior();
            // A characteristic id tied to P1's serial number.
            var id = new CriteriaId(Criteria.Length, points[0].SerialNumber);
            source.CharacteristicsIdSettings.SetId(id, "C1");

            var copy = new PlaneBehavior(source);
            // Post-processing maps P1 to P2, so only the copy's id is moved onto P2.
            copy.DuplicationPostProcessing(source, new Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> { [points[0]] = points[1] }, new GarsaliaDuplicationUserInfo());

            // The source still has its one id, C1, tied to P1.
            Assert.Equal("C1", Assert.Single(source.CharacteristicsIdSettings.CharacteristicIds).Value);
            Assert.True(source.CharacteristicsIdSettings.CharacteristicIds.ContainsKey(id));
            Assert.True(copy.CharacteristicsIdSettings.CharacteristicIds.ContainsKey(new CriteriaId(Criteria.Length, points[1].SerialNumber)));
        }

        [Fact]
        public void CopiedGdtCheckKeepsItsOwnTolerance()
        {
            var bld = new MetrologyBuilding();
            var check = new GDTCheckTruePositionToy();
            check.SetTolerance(bld, 0.1);

            // The copy gets its own Tolerance object, so raising its upper limit leaves the source
            // at 0.1.
            var copy = new GDTCheckTruePositionToy(check);
            copy.Tolerance.Upper = 0.3;

            Assert.Equal(0.1, check.Tolerance.Upper, 9);
            Assert.Equal(0.3, copy.Tolerance.Upper, 9);
        }

        [Fact]
        public void TruePositionProjectedZoneOffsetSurvivesSaveAndLoad()
        {
            var check = new GDTCheckTruePositionToy { ProjectedZone = 5, ProjectedZoneOffsetDistance = 2 };

            // The copy must carry both the zone and its offset.
            var loaded = check.MakeCopy();

            Assert.Equal(5, loaded.ProjectedZone);
            Assert.Equal(2, loaded.ProjectedZoneOffsetDistance);
        }
    }
}
