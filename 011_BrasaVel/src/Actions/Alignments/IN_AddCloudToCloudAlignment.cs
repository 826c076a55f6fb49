/*
 * Exposes cloud-to-cloud alignment creation to scripts in two phases. OnGetCommandFromThis makes a
 * bare AddCloudToCloudAlignmentCommand on the current facade. After that command has run,
 * HarvestResults copies the fixed and moving clouds into the new toy's buckets, collects the guide
 * points and runs AlignCloudToCloudCommand, then publishes the result through Alignment.
 * OnSetThisFromCommand works the other way, filling the guide points and the output from an
 * existing command. The command held in _command is the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.Alignments;

namespace BrasaVel.Actions.Alignments
{
    // ReSharper disable once InconsistentNaming
    [Category("Alignment")]
    [ExposeToScripting(Description = "Adds a cloud to cloud alignment.")]
    public class IN_AddCloudToCloudAlignment : ScriptingCommandWithFacade<AddCloudToCloudAlignmentCommand>
    {	
        #region Inputs

        /// <summary>
        /// List of guide points.
        /// </summary>
        [CanBeNull]
        [ListInput("List of guide points.", typeof(string), typeof(GARSALIA.Fitting.BestFitPoint), null,
            2, false, "None", ExcludeFromValidation = true)]
        public List<IN_BestFitPoint> BestFitPoints { get; set; } = new();

        #endregion     

        #region Constructors
        /// <summary>
        /// The parameterless form leaves both cloud names null and BestFitPoints as the empty list
        /// from its initializer, for filling through the properties.
        /// </summary>
        public IN_AddCloudToCloudAlignment()
        {
        }

        /// <summary>
        /// Primary constructor to setup everything.
        /// </summary>
        /// <param name="fixedCloud">The fixed cloud.</param>
        /// <param name="movingCloud">The moving cloud.</param>
        /// <param name="bestFitPoints">List of guide points; optional.</param>
        public IN_AddCloudToCloudAlignment(string fixedCloud, string movingCloud, List<IN_BestFitPoint> bestFitPoints = null)
        {
            FixedCloud = fixedCloud;
            MovingCloud = movingCloud;
            BestFitPoints = bestFitPoints;
        }
        #endregion     
        /// <summary>
        /// Fixed Cloud
        /// </summary>
        [BucketSingleInput("CloudToCloudAlignment", PrescribedChild.CloudToCloudAlignmentToy_FixedCloud,
            position: 0)]
        public string FixedCloud { get; set; }

        /// <summary>
        /// Moving Cloud
        /// </summary>
        [BucketSingleInput("CloudToCloudAlignment", PrescribedChild.CloudToCloudAlignmentToy_MovingCloud,
            position: 1)]
        public string MovingCloud { get; set; }

        /// <summary>
        /// Created alignment - set after Run().
        /// </summary>
        [Output("Created alignment - set after Run().")]
        public IN_CloudToCloudAlignment Alignment { get; private set; }

        /// <summary>
        /// Each guide point of the command is appended as a nominal/actual pair to whatever
        /// BestFitPoints already holds; the list is not cleared first. The Alignment output is then
        /// built from the new toy's view model on the command's own facade.
        /// </summary>
        protected override void OnSetThisFromCommand(AddCloudToCloudAlignmentCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            var alignmentToy = cmd.NewToy;
            // Add guide points
            foreach (var bestFitPoint in cmd.GuidePoints)
            {
                BestFitPoints.Add(new IN_BestFitPoint(new IN_NVector(bestFitPoint.nominal),
                    new IN_NVector(bestFitPoint.actual)));
            }

            Alignment = new IN_CloudToCloudAlignment((CloudToCloudAlignmentToyViewModel)alignmentToy.GetViewModel(cmd.Facade));            
        }

        protected override AddCloudToCloudAlignmentCommand OnGetCommandFromThis()
        {
            // Only the facade is passed, so the command knows neither the clouds nor the guide
            // points; HarvestResults adds them after the command has created the toy.
            return new AddCloudToCloudAlignmentCommand(CurrentFacade);
        }

        protected override void HarvestResults()
        {
            // Add inputs.
            var alignmentToy = _command?.NewToy;
            // There is nothing to fill when the command did not run or made no toy, and Alignment
            // then keeps its previous value.
            if (alignmentToy == null)
            {
                return;
            }

            // A cloud name that does not resolve leaves the cubby null, and that bucket is then
            // left unfilled.
            InputValidator.Parse(() => FixedCloud, out Cubby singleCubby);
            if (singleCubby != null)
            {
                var copyCommand = new CopyCommand(_command.Facade, singleCubby.Yield(),
                    alignmentToy.GetFixedBucket());
                RunSync(copyCommand);
            }

            InputValidator.Parse(() => MovingCloud, out Cubby singleCubbyTarget);
            if (singleCubbyTarget != null)
            {
                var copyCommand = new CopyCommand(_command.Facade, singleCubbyTarget.Yield(),
                    alignmentToy.GetMovingBucket());
                RunSync(copyCommand);
            }
            // Create best fit points list
            InputValidator.Parse(()=>BestFitPoints, out List<GARSALIA.Fitting.BestFitPoint> list);

            // Convert coordensys Workplane local to Building
            if (list.HasElements() && LengthUnit != GARSALIA.Core.UnitOfLength.UnitType.Undefined)
            {
                // The list is rebuilt from BestFitPoints rather than from the parsed list,
                // converting the first and second point of each pair separately. Its contents are
                // then replaced in place, so later steps see only converted points.
                List<GARSALIA.Fitting.BestFitPoint> bestFitPoints = new();
                foreach (var bestFitPoint in BestFitPoints)
                {
                    var convertedFixedPoint = ConvertToBuildingCoordinate(bestFitPoint.BestFitPoint1);
                    var convertedMovingPoint = ConvertToBuildingCoordinate(bestFitPoint.BestFitPoint2);
                    bestFitPoints.Add(new GARSALIA.Fitting.BestFitPoint(convertedFixedPoint, convertedMovingPoint));
                }
                list.Clear();
                list.AddRange(bestFitPoints);
            }
            // An empty list is allowed, and the alignment runs without guide points. One or two
            // points fail: with two points, HasElements is true and 2 < 3, so the script stops
            // with a Failure-level exception before aligning.
            if (list.HasElements() && list.Count < 3)
            {
                throw new ScriptCommandException("There must be at least 3 guide points given.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // This runs after the bucket copies above, on the same new toy, with either the
            // converted or the parsed guide point list.
            var aligner = new AlignCloudToCloudCommand(CurrentFacade, _command.NewToy, list);
            RunSync(aligner);

            // Apply Alignment
            // ACL - 73924 - need to mark the alignment dirty to make sure the related cloud gets updated
            //               when the command is reverted on next recall of script
            CurrentFacade.Building.ComputeEngine.MarkDirty(_command.NewToy);
            _command.Facade.DemandSweep();
            // Alignment is read again from the view model after the align command, replacing any
            // value set earlier.
            this.Alignment = new IN_CloudToCloudAlignment((CloudToCloudAlignmentToyViewModel)_command.NewToy.GetViewModel(_command.Facade));
        }
    }
}
