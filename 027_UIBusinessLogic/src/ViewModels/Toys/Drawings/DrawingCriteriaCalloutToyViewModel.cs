/*
 * Adds to a drawing callout a persisted set of criteria visibility flags, plus a lazily built view
 * model that edits them. The deserializing constructor migrates older saved schemas into the
 * current object form. Serialize writes only that object, after the base data. Copying from a
 * source criteria callout updates the flags in place.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
	[Blur(schema: 3)]
	public class DrawingCriteriaCalloutToyViewModel : DrawingCalloutToyViewModel
	{
		private CriteriaCalloutVisibilityViewModel _criteriaCalloutVisibilityViewModel;
		private readonly CriteriaCalloutVisibility _calloutVisibility = new CriteriaCalloutVisibility();

		public DrawingCriteriaCalloutToyViewModel(DrawingCallout toy, IFacade facade)
			: base(toy, facade)
		{
		}

		public DrawingCriteriaCalloutToyViewModel(DrawingCalloutToyViewModel source)
			: base(source)
		{
		}

		/// <summary>
		/// Saved data is read in the same order Serialize and older schemas wrote it: base data
		/// first, then this class's fields.
		/// </summary>
		protected DrawingCriteriaCalloutToyViewModel(BlurSerializer s) : base(s)
		{
			int schemaVersion = s.GetSavedSchema<DrawingCriteriaCalloutToyViewModel>(this);
			// Schemas 0 to 2 stored five separate booleans in this order. CharId did not exist
			// then, so it becomes false.
			if (schemaVersion < 3)
			{
				bool isNom = s.ReadBool();
				bool isAct = s.ReadBool();
				bool isTol = s.ReadBool();
				bool isDev = s.ReadBool();
				bool isAmtOut = s.ReadBool();
				_calloutVisibility = new CriteriaCalloutVisibility()
				{
					Nominal = isNom,
					Actual = isAct,
					Tolerance = isTol,
					Deviation = isDev,
					AmountOut = isAmtOut,
					CharId = false
				};
			}
			// Schema 0 had no feature-name flag and defaults it to visible. Schema 1 stores one
			// boolean. Schema 2 reads no flag here.
			if (schemaVersion == 0)
				FeatureNameVisible = true;
			else if (schemaVersion == 1)
				FeatureNameVisible = s.ReadBool();

			if (schemaVersion >= 3)
				_calloutVisibility = (CriteriaCalloutVisibility)s.ReadObject();
		}


		/// <inheritdoc />
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);

			// Only the object form is written, so a new save is read back by the schema 3 branch.
			s.Write(_calloutVisibility);

		}

		public override void CopyVisValuesFromSourceCallout(PointReducibleCalloutViewModel sourceVm)
		{
			base.CopyVisValuesFromSourceCallout(sourceVm);
			if (sourceVm is CriteriaCalloutViewModel ccVm)
        	{
        		// Set changes the existing instance rather than replacing it, so an already
        		// created visibility view model keeps editing the same object.
        		_calloutVisibility.Set(ccVm.GetCalloutVisibility());
        	}

		}

		[Drillable(Group.None)]
		public CriteriaCalloutVisibilityViewModel CriteriaCalloutVisibilityViewModel
		{
			get
			{
				// The lock state is read through the lambda each time it is needed, so later
				// locking or unlocking of the toy is seen.
				return _criteriaCalloutVisibilityViewModel ?? (_criteriaCalloutVisibilityViewModel = new CriteriaCalloutVisibilityViewModel(Facade, _calloutVisibility, () => Toy.Locked));
			}
		}
	}
}
