/*
 * Sets a datum label on one feature. The name is resolved as an ICanBeDatum, and that feature and
 * the label text go into a SetDatumLabelCommand.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology.GDT;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Set datum label on a feature.")]
    public class IN_SetFeatureDatumLabel : ScriptingCommandWithFacade<SetDatumLabelCommand>
    {
        public IN_SetFeatureDatumLabel()
        {
        }

        public IN_SetFeatureDatumLabel(string featureName, string datumLabel)
        {
            FeatureName = featureName;
            DatumLabel = datumLabel;
        }

        /// <summary>
        /// The feature to name
        /// </summary>
        [ToyInput("Feature to set.", typeof(ICanBeDatum), null, 0, true, MappedArgument = nameof(SetDatumLabelCommand.ToyWithDatum))]
        public string FeatureName { get; set; }

        /// <summary>
        /// The desired datum label
        /// </summary>
        [Input("Datum label for feature.", 1, true, MappedArgument = nameof(SetDatumLabelCommand.NewLabel))]
        public string DatumLabel { get; set; }

        protected override SetDatumLabelCommand OnGetCommandFromThis()
        {
            // The name must resolve to a toy implementing ICanBeDatum, matching the ToyInput type.
            InputValidator.Parse<ICanBeDatum>(() => FeatureName, out var feature);

            // DatumLabel is passed through unchanged; no format check happens here.
            return new SetDatumLabelCommand(CurrentFacade, feature, DatumLabel);
        }
    }
}
