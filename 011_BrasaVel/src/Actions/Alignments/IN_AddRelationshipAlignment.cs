/*
 * Scripts the creation of a relationship alignment. The constructors choose the relationship
 * behavior. Once the base class has created the alignment toy, AddAlignmentInputs resolves the
 * named features and copies them into the toy's relationship input bucket.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Alignments
{
    // ReSharper disable once InconsistentNaming
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a relationship alignment.")]
    public class IN_AddRelationshipAlignment : IN_AddAlignment
    {   
        #region Inputs
         
        /// <summary>
        /// List of features to add to relationship alignment.
        /// </summary>
        [CanBeNull]
        [BucketInput("List of features to add to relationship alignment.",
            PrescribedChild.Alignment_RelationshipInputBucket, position: 2)]
        public List<string> FeaturesToAdd { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// All three constructors set _alignmentBehavior to a relationship behavior; the feature
        /// list stays null until it is assigned.
        /// </summary>
        public IN_AddRelationshipAlignment()
        {
            _alignmentBehavior = new AlignmentRelationship();
        }

        /// <summary>
        /// The instrument and the active flag go to the base class; the features are only stored.
        /// </summary>
        [MultiConstructor("SingleInstrument")]
        public IN_AddRelationshipAlignment(string instrument, bool setAsActive = true, List<string> featuresToAdd = null) :
            base(instrument, setAsActive)
        {
            _alignmentBehavior = new AlignmentRelationship();
            FeaturesToAdd = featuresToAdd;
        }

        [MultiConstructor("MultiInstrument")]
        public IN_AddRelationshipAlignment(List<string> instruments, bool setAsActive = true,
            List<string> featuresToAdd = null) : base(instruments, setAsActive)
        {
            _alignmentBehavior = new AlignmentRelationship();
            FeaturesToAdd = featuresToAdd;
        }
        #endregion

        protected override void AddAlignmentInputs()
        {
            // Only do if we are creating.
            var alignmentToy = _typedMappedCommand?.AlignmentToy;
            // Returning here means the mapped command created no alignment, so there is no bucket
            // to fill.
            if (alignmentToy == null)
            {
                return;
            }

            // Add features.
            InputValidator.Parse(()=>FeaturesToAdd, out List<Cubby> featureCubbies);
            // Features are copied into the same prescribed child that the FeaturesToAdd input
            // attribute names, in one CopyCommand run synchronously.
            var copyCommand = new CopyCommand(_typedMappedCommand.Facade,
                featureCubbies, alignmentToy.GetPrescribedChildsToy(PrescribedChild.Alignment_RelationshipInputBucket));
            RunSync(copyCommand);
        }
    }
}
