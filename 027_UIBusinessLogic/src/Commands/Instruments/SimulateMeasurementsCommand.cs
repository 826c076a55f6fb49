using System;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Instruments;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Play_Toys;

namespace UI.BusinessLogic.Commands.Instruments
{
    /// <summary>
    /// Simulates measurements of a building toy with an instrument and adds them to the building.
    /// </summary>
    public class SimulateMeasurementsCommand : CommandWithCubbyResultsBase
    {
        /// <summary>
        /// Starts empty, so no CAD faces are selected unless a caller fills it.
        /// </summary>
        public List<string> CadFacePaths { get; set; } = new ();

        public override string Description { get; set; } = Localization.CommandStrings.Simulate_Measurements;

        public Instrument Instrument { get; }

        public MetrologyBuildingToy SimulationToy { get; }

        public SimulationType SimulationType { get; }

        public double MeasurementSpacing { get; }

        public double NoiseMagnitude { get; }

        public double PlanarOffset { get; }

        public double RadialOffset { get; }

        public SimulateMeasurementsCommand(IFacade facade, Instrument inst, MetrologyBuildingToy simToy, SimulationType simulationType,
                                           double measurementSpacing, double noiseMagnitude, double planarOffset, double radialOffset) : base(facade)
        {
            Instrument = inst;
            SimulationToy = simToy;
            SimulationType = simulationType;
            MeasurementSpacing = measurementSpacing;
            NoiseMagnitude = noiseMagnitude;
            PlanarOffset = planarOffset;
            RadialOffset = radialOffset;
        }
        
        public override Exception CanExecuteException
        {
            get {
                // Only CAD simulation needs cloud operations, so other simulation types run even
                // under a license that blocks them.
                if (SimulationType == SimulationType.Perfect && ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    return new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
                }

                return null;
            }
        }

        /// <summary>
        /// Simulates points on the toy's geometry (or the chosen CAD faces) and adds them as
        /// simulated measurements by the instrument: a scan pass of a new cloud when scanning,
        /// otherwise one measured point each in the toy's measurement target. The points and
        /// directions are stored in the instrument's frame, as a real reading is.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            var (points, directions) = SimulationToy switch
            {
                CADToy cad => cad.SimulateMeasurements(CadFacePaths, MeasurementSpacing, NoiseMagnitude, PlanarOffset, RadialOffset),
                Construction con => con.GetNominalOrComputedNominal()?.SimulateMeasurements(MeasurementSpacing, NoiseMagnitude, PlanarOffset, RadialOffset) ?? (null, null),
                PhysicalToy phys => phys.SimulateMeasurements(MeasurementSpacing, NoiseMagnitude, PlanarOffset, RadialOffset),
                _ => (null, null)
            };
            if (points == null || points.Count == 0)
            {
                throw new CommandFailureException(CommandStrings.Command_Failure);
            }

            // Readings are in the instrument's frame; the targets and scan passes map them back
            // to world through the instrument's transform.
            var worldToInstrument = Instrument.Transform.Inverse();
            points = points.MapPointsToWorld(worldToInstrument);
            directions = directions?.MapDirectionsToWorld(worldToInstrument);

            if (SimulationType == SimulationType.Scanning)
            {
                var cloudCubby = Building.AddCloudWithInputs(Building.DataNode, SimulationToy.Name + " " + GARSALIA.Data.Metrology.Strings.Cloud, 0.0);
                AddToUndo(cloudCubby, cancelToken);
                var pass = (ScanPassToy)Building.AddScanPass((CloudWithInputs)cloudCubby.GetToy(), GARSALIA.Data.Metrology.Strings.Pass_Noun + "1", Instrument, PlanarOffset, RadialOffset).GetToy();
                pass.Simulated = true;
                pass.AddChunk(new ScanChunk(points, directions?.Select(d => d.ToNVector3f()).ToList()));
            }
            else
            {
                // Points go where a real measurement of the toy would, else to the data node.
                // Thing is named in full: UI.BusinessLogic.Commands.Thing is a namespace.
                GARSALIA.Data.Framework.Thing parent = (SimulationToy as IMeasurementTarget)?.GetMeasurementTarget() ?? (GARSALIA.Data.Framework.Thing)Building.DataNode;
                for (var i = 0; i < points.Count; i++)
                {
                    cancelToken.ThrowIfCancellationRequested();
                    var obs = new ObservationXyz { Measurement = points[i], ProbingDirection = directions?[i] ?? NVector3.Invalid };
                    var cubby = Building.AddMeasurement(parent, Strings.Point + (i + 1), obs, Instrument);
                    if (cubby?.Data is MetrologyBuildingToy measured)
                    {
                        measured.Simulated = true;
                    }
                    AddToUndo(cubby, cancelToken);
                }
            }
            RequestDirtSweep();
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => new ProgressDialogBehavior
        {
            LocalizedHeader = Strings.Please_Wait___,
            LocalizedMessage = string.Format(CommandStrings.Simulating_Measurements___),
            DialogStartDelayMs = 3000
        };
    }
}
