using System;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Building_Toys;
using GARSALIA.Instruments;
using System.Collections.Generic;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Meshing.Primitives;

namespace UI.BusinessLogic.Commands.Instruments
{
    /// <summary>
    /// Holds the inputs for a measurement simulation against a building toy; the command itself
    /// only validates input and configures the progress dialog.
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
                if (SimulationType == SimulationType.Cad && ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                {
                    return new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);
                }

                return null;
            }
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => new ProgressDialogBehavior
        {
            LocalizedHeader = Strings.Please_Wait___,
            LocalizedMessage = string.Format(CommandStrings.Simulating_Measurements___),
            DialogStartDelayMs = 3000
        };
    }
}
