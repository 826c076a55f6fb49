/*
 * Script action that builds a circular pattern dimension from a list of features under an optional
 * parent, then gives it an origin. The origin is not part of the dimension command.
 * OnGetCommandFromThis passes only the parent and the features. After that command has run,
 * HarvestResults copies the origin feature into the new dimension's origin bucket with a separate
 * CopyCommand.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds a pattern dimension from the given features (circles)
    /// </summary>
    [Category("Reporting")] [ExposeToScripting(Description = "Adds a pattern dimension.")]
    public class IN_AddPatternDimension : ScriptingCommandWithFacade<AddCircularPatternDimensionToyCommand>
    {
        public IN_AddPatternDimension()
        {
        }

        /// <summary>
        /// Parameters arrive in the order features, origin, parent, which differs from the order of
        /// the input properties.
        /// </summary>
        public IN_AddPatternDimension(List<string> dimensionFeatures = null, string origin = null, string parent = null)
        {
            Parent = parent;
            DimensionFeatures = dimensionFeatures;
            OriginFeature = origin;
        }

        #region Inputs

        [BucketInput("List of features to dimension for the pattern.", PrescribedChild.Features,
            optional: false, DefaultValue = "None")]
        [CanBeNull] public List<string> DimensionFeatures { get; set; }

        [BucketSingleInput("Origin feature for the pattern dimension.", PrescribedChild.Alignment_AlignmentInputFeatures,
            order: 1, optional: false, DefaultValue = "None")]
        [CanBeNull] public string OriginFeature { get; set; }

        [CubbyInput("Path to the parent for the pattern dimension. Use 'None' to create the dimension at the root of the tree.", order: 2, optional: false, DefaultValue = "None")]
        [CanBeNull] public string Parent { get; set; }

        #endregion Inputs

        /// <inheritdoc />
        protected override AddCircularPatternDimensionToyCommand OnGetCommandFromThis()
        {
            // Parent is parsed as a general Cubby, so any tree item may host the dimension; its
            // input description says 'None' places it at the root.
            InputValidator.Parse(() => Parent, out Cubby parent);
            InputValidator.Parse(() => DimensionFeatures, out List<Toy> dimensionFeatures);

            var dimensionCommand = new AddCircularPatternDimensionToyCommand(CurrentFacade, parent, dimensionFeatures);

            return dimensionCommand;
        }

        /// <inheritdoc />
        protected override void HarvestResults()
        {
            // Parsed here rather than when the command is built, because the origin bucket comes
            // from _command.NewToy, which exists only after the command has run.
            InputValidator.Parse(() => OriginFeature, out Cubby originFeature);
            if (originFeature != null)
            {
                // Copies the single origin cubby into the new dimension's origin bucket; the
                // trailing false is passed straight to CopyCommand.
                var copyCommand = new CopyCommand(CurrentFacade,
                    originFeature.Yield(), _command.NewToy.GetOriginBucket(), false);

                RunSync(copyCommand);

                // Waits for the copy's changes before the action finishes, so its result includes
                // the origin.
                WaitForChanges();
            }
        }
    }
}
