/*
 * Provides the generic script wrapper shared by auto-measure and drift-check objects over a point
 * group measurement view model. The non-default constructors sort the view model by runtime type
 * into two flags, and every public operation here refuses to run unless one of them is set. It
 * adds reference points to the toy's touchstone bucket by copying found cubbies, reads per-cycle
 * error results by cycle and point name, and offers AddCycle to subclasses. Commands run
 * synchronously and are followed by waits for building changes.
 */
using BrasaVel.Actions.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using BrasaVel.Data.Base;

namespace BrasaVel.Data
{
    public class IN_PointGroupMeasurement<T> : IN_DataTyped<PointGroupMeasurementViewModel<T>> where T : PointGroupMeasurement
    {
        /// <summary>
        /// Set only by CommonInit. The parameterless constructor leaves both false, so such an
        /// instance fails every validity check.
        /// </summary>
        protected bool _isValidAutoMeasure = false;
        protected bool _isValidDriftCheck = false;

        public IN_PointGroupMeasurement() : base()
        {
        }

        public IN_PointGroupMeasurement(PointGroupMeasurementViewModel<T> item)
               : base(item)
        {
            CommonInit(item.Name.BindableText);
        }
        public IN_PointGroupMeasurement(String pgm)
            : base(pgm)
        {
            CommonInit(pgm);
        }
        public IN_PointGroupMeasurement(IFacade facade, String pgm)
            : base(facade, pgm)
        {
            CommonInit(pgm);
        }
        /// <summary>
        /// The flags follow the view model's runtime type, not the name passed in.
        /// </summary>
        private void CommonInit(string objectName)
        {
            if (ViewModel is AutoMeasurePointsViewModel)
                _isValidAutoMeasure = true;
            if (ViewModel is DriftCheckViewModel)
                _isValidDriftCheck = true;
        }


        [ScriptableMethod("Add reference points.")]
        public void AddReferencePoints(List<String> referencePoints)
        {
            if (!IsValidPointGroupMeasurement)
                throw new ScriptCommandException("Reference points cannot be added to invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            IFacade facade = ViewModel.Facade;
            var pgm = ViewModel.GetToy() as PointGroupMeasurement;
            InputBucket targetBucket = pgm.GetTouchstoneBucket();
            // A null list, or a toy without a touchstone bucket, returns silently instead of
            // throwing.
            if ((targetBucket == null) || (referencePoints == null))
                return;

            List<Cubby> targets = new List<Cubby>();
            // Every name is resolved and validated before any copy, so one bad name throws and
            // nothing is added.
            foreach(String pointName in referencePoints)
            {
                Cubby targetCubby = ScriptableObject.FindCubbyForFacade(facade, pointName);
                if (targetCubby == null)
                    throw new ScriptCommandException("Point " + pointName + " could not be found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                if (!AddTouchstoneInputsStep.IsValidTouchstoneInput(targetCubby.GetToy()))
                    throw new ScriptCommandException(pointName + " is not a point or point group or input bucket or sphere Actual/Nominal!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                // Rejects points already present in the bucket, whether directly or as a
                // counterpart or candidate.
                if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(targetBucket.Yield(), targetCubby.GetToy()))
                    throw new ScriptCommandException(pointName + " has already been added as a reference!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                targets.Add(targetCubby);
            }

            // Copies all collected cubbies in one command, then waits for changes and refreshes so
            // the bucket reflects them on return.
            if (targets.HasElements())
            {
                CopyCommand cmd = new CopyCommand(facade, targets, targetBucket, false, -1) { };
                RunSync(cmd);
                WaitForChanges(facade);
                facade.WaitForRefreshesToComplete();
            }
        }

        [ScriptableMethod("Total number of measurement for given check or pass.")]
        public int MeasurementCycleResultCount(string cycleName)
        {
            if (!IsValidPointGroupMeasurement)
                throw new ScriptCommandException("No measurement cycle results for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Missing cycles only add a warning; the lookup then yields null and the not-found
            // exception is thrown.
            if (ViewModel.Toy.GetMeasurementCycles() == null)
                AddWarning("No measurement cycles found!");

            PointGroupMeasurementCycle cycle = ViewModel.Toy.GetMeasurementCycles()?.FirstOrDefault(c => c.Name.Equals(cycleName));
            if (cycle == null)
                throw new ScriptCommandException("Measurement Cycle " + cycleName + " not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Counts every entry in the cycle's error list.
            return cycle.CycleErrorSet.ErrorList.Count;
        }

        [ScriptableMethod("Returns measurement results for specific point in measurement cycle.")]
        public IN_MeasurementItemStatistics GetMeasurementResultsForPointInMeasurementCycle(string cycleName, string pointName)
        {
            if (!IsValidPointGroupMeasurement)
                throw new ScriptCommandException("No measurement results for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            if (ViewModel.Toy.GetMeasurementCycles() == null)
                AddWarning("No measurement cycles found!");

            PointGroupMeasurementCycle cycle = ViewModel.Toy.GetMeasurementCycles()?.FirstOrDefault(c => c.Name.Equals(cycleName));
            if (cycle == null)
                throw new ScriptCommandException("Measurement Cycle " + cycleName + " not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Takes the first entry with a matching name. An entry that is not a vector error also
            // gives null and the same exception.
            var errItemVec = cycle.CycleErrorSet.ErrorList.FirstOrDefault(ei => ei.Name.Equals(pointName)) as ErrorItemVec;
            if (errItemVec == null)
                throw new ScriptCommandException("Point name not found in check results", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);


            return new IN_MeasurementItemStatistics(errItemVec);
        }


        protected PointGroupMeasurementCycle AddCycle()
        {
            if (!IsValidPointGroupMeasurement)
                throw new ScriptCommandException("Cannot add cycle to invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            AddMeasurementCycleCommand cmd = new AddMeasurementCycleCommand(ViewModel.Facade, ViewModel.GetToy() as PointGroupMeasurement);
            RunSync(cmd);
            ViewModel.Facade.WaitForBuildingChangeQueueToCatchUp();

            // NewToy is read after the queue catches up; RunCheck treats a null result as failure.
            return cmd.NewToy;
        }
        /// <summary>
        /// True when the view model was either an auto-measure or a drift-check view model.
        /// </summary>
        protected bool IsValidPointGroupMeasurement { get { return (_isValidDriftCheck || _isValidAutoMeasure); } }
    }
}
