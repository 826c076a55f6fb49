/*
 * Abstract view-model base for toys that are also measurement targets. It adds two menu actions to
 * the base menu and offers virtual defaults for measurement limit, projection plane, fit summary,
 * form display and form type. Subclasses supply the tolerance checks. ToleranceState combines
 * those checks with the toy's measurement count and computation validity into one state. The view
 * is told to re-read that state after every processor refresh. Renaming the toy copies its new
 * name onto matching entries in the active play list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("MeasurementTargetViewModel", 0)]
    public abstract class MeasurementTargetViewModel<T> : ToyViewModel<T>, IMeasurementTargetViewModel
        where T : Toy, IMeasurementTarget
    {
        protected MeasurementTargetViewModel(BlurSerializer s)
            : base(s)
        {
        }

        protected MeasurementTargetViewModel(T toy, IFacade facade)
            : base(toy, facade)
        {
        }
        public virtual bool HasHudAugment => false;
        /// <summary>
        /// Adds this type's actions to the set built by the base class; because the result is a
        /// HashSet, adding a type the base already has is a no-op.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            var thisGroup = base.GetMenuItems();

            thisGroup.Add(typeof(SetMeasurementTargetUserAction));
            thisGroup.Add(typeof(BulkRenamePointsUserAction));

            return thisGroup;
        }
        public virtual int MeasurementLimit => 0;
        public virtual IToyViewModel ProjectionPlaneVm => null;
        public virtual IProjectionPlaneBindable ProjectionPlaneBindable => null;
        public virtual IFitSummaryBindable FitSummaryBindable => null;
        public virtual IDoubleDisplayValue FormDisplay => null;
        public virtual CriteriaGDT FormType => null;

        public virtual string MeasurementTypeIconResource => "BlankControlTemplate";

		/// <summary>
		/// The state is computed on every read and has no backing field. InTolerance is only
		/// consulted when HasTolerance is true; otherwise inTol stays true. Measurements count as
		/// insufficient only when the toy is IComputable and reports a non-null
		/// InvalidComputationReason.
		/// </summary>
		public virtual MeasurementTargetToleranceState ToleranceState
		{
			get
			{
                var hasTol = HasTolerance();
                var hasMeasurements = Toy.GetMeasurementCount() > 0;
                
                var insufficientMeasurements = false;
                if (Toy is IComputable computable)
                {
                    insufficientMeasurements = computable.InvalidComputationReason != null;
                }

                var inTol = true;
                if (hasTol)
                {
                    inTol = InTolerance();
                }

                return GetToleranceState(hasTol, hasMeasurements, insufficientMeasurements, inTol);
			}
		}
		/// <summary>
		/// Checks run in a fixed order. With a tolerance, missing measurements win first, then
		/// insufficient measurements, then the in/out check. For example, hasTol true with no
		/// measurements gives NoCriteria even if insufficientMeasurements is true. Without a
		/// tolerance, insufficientMeasurements and inTol are ignored.
		/// </summary>
		protected MeasurementTargetToleranceState GetToleranceState(bool hasTol, bool hasMeasurements, bool insufficientMeasurements, bool inTol)
		{
			if (hasTol)
			{
                if (!hasMeasurements)
                {
                    return MeasurementTargetToleranceState.NoCriteria;
                }

                if (insufficientMeasurements)
                {
                    return MeasurementTargetToleranceState.InsuffientMeasurements;
                }
                
                if (inTol)
                {
                    return MeasurementTargetToleranceState.InTol;
                }
                
                return MeasurementTargetToleranceState.OutOfTol;
			}
			else
			{
                if (hasMeasurements)
                {
                    return MeasurementTargetToleranceState.Measured;
                }
                
                return MeasurementTargetToleranceState.Unmeasured;
			}
		}
		/// <summary>
		/// With both defaults left in place, ToleranceState can only be Measured or Unmeasured.
		/// </summary>
		protected virtual bool HasTolerance()
		{
			return false;
		}
		protected virtual bool InTolerance()
		{
			return true;
		}
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			// Because ToleranceState is derived rather than stored, bound views only pick up a
			// changed result through this explicit notification.
			RaisePropertyChanged(nameof(ToleranceState));
		}
        public virtual void OnToyRenamed(List<Toy> runningListOfRenamedToys)
        {
			// Finds every measurement-target play whose data is this toy, compared with ==, so
			// each of them shows the toy's current name.
			var myPlays = Facade.PlayToysManager.ActivePlayList.GetPlayToys().OfType<PlayMeasurementTarget>().Where(p => p.GetData() == Toy);
			
            foreach (var play in myPlays)
            {
				play.DisplayName = Toy.Name;
            }
        }
    }
}
