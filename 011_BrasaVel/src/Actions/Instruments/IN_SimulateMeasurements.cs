/*
 * Script command that builds a SimulateMeasurementsCommand, which simulates measurements on the
 * nominal of a CAD toy or a feature using an instrument that need not be connected. The
 * script-facing properties carry the simulation type as a string, the spacing, noise, planar and
 * radial offsets, and optional CAD face paths. OnGetCommandFromThis parses the names into toys and
 * the type into the SimulationType enum, checks the kind of toy, and hands everything to the
 * command. The deprecated NominalFeature input shares position 1 and the mapped argument with
 * CADOrFeature, but only CADOrFeature is read when the command is built.
 */
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Commands.Instruments;
using BrasaVel.Data;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Simulate measurements on the nominal of a feature.")]
    public class IN_SimulateMeasurements : ScriptingCommandWithFacade<SimulateMeasurementsCommand>
    {
        public IN_SimulateMeasurements() { }

        /// <summary>
        /// The nominalFeature argument is stored in CADOrFeature, not in the deprecated
        /// NominalFeature property, and a null cadFacePaths becomes an empty list.
        /// </summary>
        public IN_SimulateMeasurements(string instrument, string nominalFeature, string simulationType = nameof(GARSALIA.Core.Interfaces.SimulationType.Probing), double measurementSpacing = .05, double noiseMagnitude = .003,
            double planarOffset = 0.0, double radialOffset = 0.05, List<string> cadFacePaths = null)
        {
            Instrument = instrument;
            CADOrFeature = nominalFeature;
            SimulationType = simulationType;
            MeasurementSpacing = measurementSpacing;
            NoiseMagnitude = noiseMagnitude;
            PlanarOffset = planarOffset;
            RadialOffset = radialOffset;
            CadFacePaths = cadFacePaths ?? new List<string>();
        }

        [ToyInput("The instrument associated with the measurement.  Is not required to be connected.", typeof(Instrument),
            position: 0)]
        public string Instrument { get; set; }

        /// <summary>
        /// Hard-deprecated in favour of CADOrFeature; neither the constructor nor
        /// OnGetCommandFromThis reads or writes it.
        /// </summary>
        [Deprecated(DeprecationReason.AlreadyDone, "12/15/2025", DeprecationType.PropertyHard,
            nameof(CADOrFeature))]

        [ToyInput("CAD or Feature with nominal to simulate measurements on", typeof(MetrologyBuildingToy),
            "Nominal feature \"{0}\" does not exist.",
            position: 1, MappedArgument = nameof(SimulateMeasurementsCommand.SimulationToy))]
        public string NominalFeature { get; set; }

        [ToyInput("CAD or Feature with nominal to simulate measurements on", typeof(MetrologyBuildingToy),
            "Nominal feature \"{0}\" does not exist.",
            position: 1, MappedArgument = nameof(SimulateMeasurementsCommand.SimulationToy))]
        public string CADOrFeature { get; set; }

        /// <summary>
        /// Stored as the enum member's name, starting as Probing, and parsed into SimulationType
        /// only when the command is built.
        /// </summary>
        [EnumInput("Simulation Type -- Probing or Scanning.", typeof(SimulationType),
            position: 2, isRequired: false, defaultValue: "Probing",
            MappedArgument = nameof(SimulateMeasurementsCommand.SimulationType))]
        public string SimulationType { get; set; } = GARSALIA.Core.Interfaces.SimulationType.Probing.ToString();

        [Input("Measurements spacing", 3,
            isRequired: false, defaultValue: "0.05",
            MappedArgument = nameof(SimulateMeasurementsCommand.MeasurementSpacing))]
        public double MeasurementSpacing { get; set; } = 0.05;

        [Input("Measurements noise magnitude", 4,
            isRequired: false, defaultValue: "0.003",
            MappedArgument = nameof(SimulateMeasurementsCommand.NoiseMagnitude))]
        public double NoiseMagnitude { get; set; } = 0.003;

        [Input("Measurements planar offset", 5,
            isRequired: false, defaultValue: "0.0",
            MappedArgument = nameof(SimulateMeasurementsCommand.PlanarOffset))]
        public double PlanarOffset { get; set; }

        [Input("Measurements radial offset", 6,
            isRequired: false, defaultValue: "0.0",
            MappedArgument = nameof(SimulateMeasurementsCommand.RadialOffset))]
        public double RadialOffset { get; set; }

        /// <summary>
        /// CadFacePaths starts as an empty list. Its 'None' default is the same value that
        /// AutoCompleteSource adds for every property other than SimulationType.
        /// </summary>
        [ListInput("CAD path strings for selected CAD face(s). Should be used in conjunction with Script Recorder output for CAD paths.",
            typeof(string),
            typeof(string),
            position: 7,
            isRequired: false,
            defaultValue: "None",
            MappedArgument = nameof(SimulateMeasurementsCommand.CadFacePaths))]
        [CanBeNull]
        public List<string> CadFacePaths { get; set; } = new List<string>();
        

        [AutoCompleteEnum]
        public static (Type EnumType, List<string> EnumAdditions) AutoCompleteSource(UI.Interfaces.Data.IFacade facade,
            string propertyName)
        {
            // SimulationType gets the enum's names for completion. Every other property gets no
            // enum type and a single 'None' addition.
            if (propertyName == nameof(SimulationType))
            {
                return (typeof(SimulationType), null);
            }

            return (null, new List<string> { "None" });
        }

        protected override SimulateMeasurementsCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Instrument, out Instrument instrument);
            InputValidator.Parse(() => CADOrFeature, out MetrologyBuildingToy toy);

            // The enum comes back typed as Enum and is cast to SimulationType in the constructor
            // call below.
            InputValidator.Parse<GARSALIA.Core.Interfaces.SimulationType>(() => SimulationType, out Enum simulationType);

            // Only a CADToy or a GeometryConstruction is accepted. Any other MetrologyBuildingToy
            // is rejected, and the message uses the name exactly as the script gave it.
            if (toy is not (CADToy or GeometryConstruction))
            {
                throw new ScriptCommandException($"{CADOrFeature} is not CAD or a feature");
            }

            // The instrument and toy are passed as parsed toys. CadFacePaths is not a constructor
            // parameter, so it is assigned through the object initialiser after construction.
            return new SimulateMeasurementsCommand(CurrentFacade,
                instrument, toy, (GARSALIA.Core.Interfaces.SimulationType)simulationType, MeasurementSpacing, NoiseMagnitude, PlanarOffset, RadialOffset)
            {
                CadFacePaths = CadFacePaths,
            };
        }
    }
}
