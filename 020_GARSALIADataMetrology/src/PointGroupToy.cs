/*
 * Defines a group of point toys that acts as a measurement target, a projection target and a
 * source of exportable points. Measurement counts, projection targets and exported points all come
 * from descendant toys, with drillable containers searched as well. Projection runs a
 * ProjectionTask over the ordered child projection targets and turns its results into
 * point-and-normal pairs. The group's only state of its own is an object color.
 */
namespace GARSALIA.Data.Metrology
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology.Physical_Toys;
    using GARSALIA.Data.Metrology.Projection;
    using GARSALIA.Geometry;
    using GARSALIA.Logging;

    [Blur("PointGroupToy", 1)]
    public class PointGroupToy : MetrologyBuildingToy, IMeasurementTarget, IDrillableContainer, IProjectionTarget, IExportablePoints, IObjectColor, IUpdateWhenWalked
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PointGroupToy");

        private Color _objectColor;

        public override string DescriptiveName
        {
            get
            {
                return Strings.Point_Group;
            }
        }

        #region Overrides of BlurIdClass

        public PointGroupToy()
        {
        }

        /// <summary>
        /// Schema 0 files held several settings that are no longer used. They are read and thrown
        /// away in their saved order so the stream stays aligned, with the color sitting between
        /// them.
        /// </summary>
        protected PointGroupToy(BlurSerializer s)
            : base(s)
        {
            int schema = s.GetSavedSchema("PointGroupToy");
            if (schema < 1)
            {
                // used to contain the deprecated cloud probe settings.
                s.ReadObject();
                s.ReadBool();

                // This was Probe Compensation Settings.
                s.ReadObject();
                this.ObjectColor = s.ReadColor();
                s.ReadBool();
                s.ReadBool();
                s.ReadBool();

                // Whether the legacy CADElementPath list was saved depends on the saved schema of
                // PhysicalToy, not of this class.
                if (s.GetSavedSchema("PhysicalToy") >= 1)
                {
                    // This was deprecated list of CADElementPath
                    // for the Exportable Points Interface
                    s.ReadObjectList<CADElementPath>();
                }
            }
            else
            {
                this.ObjectColor = s.ReadColor();
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Writes only the color after the base, which matches the schema 1 branch of the
            // serialization constructor.
            s.Write(this._objectColor);
        }

        #endregion

        #region Implementation of IObjectColor

        public Color ObjectColor { get => this._objectColor; set => this._objectColor = value; }

        #endregion

        #region Implementation of IMeasurementTarget

        public MetrologyBuildingToy GetMeasurementTarget()
        {
            return this;
        }

        public HashSet<MetrologyBuildingToy> GetMeasuredToys()
        {
            return this.GetMeasuredToysInternal();
        }

        /// <summary>
        /// Counts TargetToy descendants, including those inside drillable containers.
        /// </summary>
        public int GetMeasurementCount()
        {
            return this.GetChildToysOfTypeAndDrillContainers<TargetToy>().Count;
        }

        public bool CanUseTargets
        {
            get
            {
                return true;
            }
        }

        public bool CanUseClouds
        {
            get
            {
                return false;
            }
        }

        public bool SinglePointMeasurement
        {
            get
            {
                return false;
            }
        }

        #endregion

        public void DebugValues()
        {
            HashSet<PointToy> points = this.GetChildToysOfTypeAndDrillContainers<PointToy>();
            logger.Info("PointGroup: " + this.Name);
            foreach (PointToy t in points)
            {
                logger.Info($" {t.Name}, {t.Point}");
            }
        }

        #region Implementation of IProjectionTarget

        /// <summary>
        /// Wraps the single point as a one-item batch for ProjectPoints. The result is null when
        /// projection fails, and otherwise it is the first projected result.
        /// </summary>
        public PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            List<NVector3> pts = [measuredPt];
            // If the part's direction ins't valid, pass in null and let
            // the CPE handle picking a direction.
            List<NVector3f> dirs = measuredDirPartToInst.IsValid() ?
                [measuredDirPartToInst] : null;

            IList<PointAndNormal> results =
                this.ProjectPoints(pts, dirs);
            return results?[0];
        }

        /// <summary>
        /// Every IProjectionTarget descendant, in order and including those in drillable
        /// containers, is handed to one ProjectionTask with default settings. The return value is
        /// null when DoProjection reports failure. Otherwise each result becomes a PointAndNormal
        /// in the task's result order.
        /// </summary>
        public IList<PointAndNormal>
            ProjectPoints(
            List<NVector3> measuredPts,
            List<NVector3f> measuredDirsPartToInst,
            CancellationToken cancelToken = default)
        {
            var projectionTasks = new ProjectionTask(
                this.GetSpecificChildToysAndDrillContainersOrdered<IProjectionTarget>(),
                new ProjectionSettings(), null);

            var cloudDataSet = new CloudDataset
            {
                Points = measuredPts,
                Directions = measuredDirsPartToInst
            };
            bool result = projectionTasks.DoProjection(
                null, null, null, null, cloudDataSet, cancelToken);
            if (!result)
            {
                return null;
            }

            List<PointAndNormal> toReturn =
                [.. projectionTasks.Results.Select(
                    res => new PointAndNormal(res.ProjectedPoint,
                        res.Normal))];
            return toReturn;
        }

        public OffsetHandling OffsetCompensationMethod => OffsetHandling.None;

        #endregion

        #region Implementation of IExportablePoints

        /// <summary>
        /// Only PointToy descendants marked Valid are exported, and with none the info holds nulls
        /// in all seven fields. Every point maps to this group as its exporting interface.
        /// </summary>
        public ExportedPointsInfo GetDataForExport()
        {
            var points = this.GetChildToysOfTypeAndDrillContainers<PointToy>()
                .Where(ptToy => ptToy.Valid).ToList();

            if (!points.Any())
            {
                return new ExportedPointsInfo(null, null, null, null, null,
                    null, null);
            }

            var pointsWithInterface
                = points.ToDictionary(pt => pt,
                    _ => (IExportablePoints)this);
            // Normals are exported only when every point has a valid normal. If even one is
            // invalid, the whole normal list is left out.
            bool hasNormals = pointsWithInterface.All(ptToy =>
                ptToy.Key.Normal.IsValid());

            if (hasNormals)
            {
                // Point normals are converted component by component to single precision for the
                // export.
                var normals = points.Select(pt =>
                    new NVector3f(
                        (float)pt.Normal.x,
                        (float)pt.Normal.y,
                        (float)pt.Normal.z)).ToList();

                return new ExportedPointsInfo(pointsWithInterface, null,
                    normals, null, null, null, null);
            }

            return new ExportedPointsInfo(pointsWithInterface,
                null, null, null, null, null, null);
        }

        #endregion

        public bool HoldsInputsOrOutputs { get { return true; } }
    }
}
