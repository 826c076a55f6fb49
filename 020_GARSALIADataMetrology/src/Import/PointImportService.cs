/*
 * Turns a parsed point row into cubbies in the metrology building. The point is converted to
 * building length units and moved by the import frame. It then becomes either a target toy
 * carrying one XYZ observation or a plain point toy. For point-feature imports the toy is wrapped
 * in a point geometry construction plus a play-list measurement target; otherwise the toy's own
 * cubby is added under _effectiveParent.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Import.ImportServices;
using System.Collections.Generic;
using System.Threading;

namespace GARSALIA.Data.Metrology.Import
{
    public class PointImportService<T> : ImportServiceBase<T> where T : PointImportBase
    {
        public PointImportService(CancellationToken cancelToken = default, IUpdateProgress updateProgress = null) : base(cancelToken, updateProgress)
        {

        }

        public override string DefaultNamePrefix => "Point";

        protected override List<Cubby> CreateCubbies(T importResult,
            MetrologyBuilding building, NTransform importFrame,
            UnitsProfile fileUnits,ImportType importType,
            ImportTargetOptions targetOptions,
            string name)
        {
            var result = new List<Cubby>();
            // Units are converted before importFrame is applied, so the frame acts on
            // building-unit coordinates.
            var pt = importFrame * importResult.Point.Convert(fileUnits.LengthUnits,
                building.Converter.BuildingUnits.LengthUnits);



            Toy toy;
            if (targetOptions.ImportAsMeasurements)
            {
                // The normal starts invalid and is reused below as the observation's probing
                // direction.
                var target = new TargetToy { Name = name, Normal = NVector3.Invalid };

                var playtarg = target.MakePrescribedChild(PrescribedChild.PlayTarget);

                var pt_world = pt;

                // The world point is expressed in the instrument's own coordinates, and that is
                // what the observation stores.
                var meas_coords = targetOptions.MeasurementInstrument.MapPointToInstrumentCoordinates(pt_world);

 

                var measurement = new ObservationXyz()
                {
                    Name = name,
                    Measurement = meas_coords,
                    ProbingDirection = target.Normal
                };

                if (importResult.Timestamp.HasValue)
                    measurement.TimeStamp = importResult.Timestamp.Value;

                playtarg.Data.AddChild(
                    new Cubby(measurement, PrescribedChild.None)
                , false);


                toy = target;

                // The instrument is attached after the observation is placed under the play
                // target, and Compute runs last, once the target holds its observation.
                measurement.SetInstrument(targetOptions.MeasurementInstrument);

                var ci = new ComputeInformation(building);
                target.Compute(ci);

            }
            else
            {
                toy = new PointToy()
                {
                    Name = name,
                    Point = pt,
                    Normal = importResult.HasNormal
                        ? importFrame.MultiplyRot(importResult.Normal).Normalize()
                        : NVector3.Invalid
                };
            }

            if (importType == ImportType.PointFeatures)
            {
                var pntToy = (PointToy)toy;

                var construction = new GeometryConstruction(new PointBehavior())
                {
                    Name = name
                };
                var cubby = new Cubby(construction, PrescribedChild.None);
                _effectiveParent.GetToy().AddChild(cubby, false, false);

                // Required children are made only after the construction's cubby has been attached
                // under _effectiveParent.
                construction.MakeRequiredChildren();


                // Nominal imports return the construction's cubby. Measured imports instead put
                // the point toy into the construction's input bucket and mark it dirty for the
                // compute engine.
                if (!targetOptions.ImportAsMeasurements)
                {
                    construction.SetNominal(pntToy);
                    result.Add(cubby);
                }
                else
                {
                    var cubby2 = new Cubby(pntToy, PrescribedChild.None);
                    construction.GetInputBucket().AddChild(cubby2, false, false);
                    building.ComputeEngine.MarkDirty(cubby2, false);
                }

                var playMeas = new PlayMeasurementTarget();
                playMeas.SetData(construction);
                building.AddToy(building.ActivePlayList, construction.Name, playMeas);

                // A nominal point feature therefore returns two cubbies, while a measured one
                // returns only the play-measurement holder.
                result.Add(playMeas.GetFirstHolderOfMe());
            }
            else
            {
                // must return a Cubby so that subsequent things know the parent is usable. 
                var cubby = new Cubby(toy, PrescribedChild.None);
                _effectiveParent.GetToy().AddChild(cubby, false, false);

                result.Add(cubby);
            }

            return result;
        }
    }
}
