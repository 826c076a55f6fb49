/*
 * Scripts the creation of an RPS alignment built on feature points. The constructors choose the
 * feature-points behavior. After the base class creates the alignment toy, AddAlignmentInputs
 * resolves the named features and copies them into the toy's actual input bucket.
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
    [ExposeToScripting(Description = "Adds an Rps alignment.")]
    public class IN_AddRpsAlignment : IN_AddAlignment
    {   
        #region Inputs
         
        /// <summary>
        /// List of features to add to Rps alignment.
        /// </summary>
        [CanBeNull]
        [BucketInput("List of features to add to Rps alignment.",
            PrescribedChild.Alignment_ActualInputBucket, position: 2)]
        public List<string> FeaturesToAdd { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Every constructor sets _alignmentBehavior to a feature-points behavior. FeaturesToAdd
        /// stays null unless a constructor argument or the setter supplies it.
        /// </summary>
        public IN_AddRpsAlignment()
        {
            _alignmentBehavior = new AlignmentFeaturePoints();
        }

        /// <summary>
        /// The instrument and the active flag go to the base class; the features are only stored
        /// until AddAlignmentInputs runs.
        /// </summary>
        [MultiConstructor("SingleInstrument")]
        public IN_AddRpsAlignment(string instrument, bool setAsActive = true, List<string> featuresToAdd = null) :
            base(instrument, setAsActive)
        {
            _alignmentBehavior= new AlignmentFeaturePoints();
            FeaturesToAdd = featuresToAdd;
        }

        [MultiConstructor("MultiInstrument")]
        public IN_AddRpsAlignment(List<string> instruments, bool setAsActive = true,
            List<string> featuresToAdd = null) : base(instruments, setAsActive)
        {
            _alignmentBehavior = new AlignmentFeaturePoints();
            FeaturesToAdd = featuresToAdd;
        }
        #endregion

        protected override void AddAlignmentInputs()
        {
            // Only do if we are creating.
            var alignmentToy = _typedMappedCommand?.AlignmentToy;
            // No toy means the mapped command created no alignment, so nothing is copied.
            if (alignmentToy == null)
            {
                return;
            }

            // Add features.
            InputValidator.Parse(()=>FeaturesToAdd, out List<Cubby> featureCubbies);
            // The target is the actual input bucket, matching the Alignment_ActualInputBucket
            // child named on FeaturesToAdd. The copy runs synchronously before the method returns.
            var inputBucket = _typedMappedCommand.AlignmentToy.GetActualInputBucket(false);
            var copyCommand = new CopyCommand(_typedMappedCommand.Facade,
                featureCubbies, inputBucket);
            RunSync(copyCommand);
        }
    }
}
