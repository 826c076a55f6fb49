/*
 * Exposes one column of a criterion's detail row as a text field. On each read it builds a
 * temporary criteria set view model for the source and finds the detail whose display factory id
 * equals CriteriaId. It then formats the column chosen by DataField. Only CriteriaId and DataField
 * are serialized, while the facade lives in a static field shared by every instance.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
	[Blur("CriteriaDynamicDataField", 1)]
	public class CriteriaDynamicDataField : IDynamicDataField, IBlurSerializable
	{
		/// <summary>
		/// Static, so the most recent constructor call sets it for all instances; deserialized
		/// instances that find it null fetch it from the IoC container through GetFacade.
		/// </summary>
		private static IFacade _facade;

		public CriteriaId CriteriaId { get; }
		public CriteriaDataField DataField { get; }
		/// <summary>
		/// The criterion's name, a space, then the localization key of DataField.
		/// </summary>
		public string Name => CriteriaId.Name + " " + UI.BusinessLogic.Helpers.EnumHelper.GetLocalizationKey(DataField);

		public CriteriaDynamicDataField(IFacade facade, CriteriaId criteriaId, CriteriaDataField dataField)
		{
			CriteriaId = criteriaId;
			DataField = dataField;
			_facade = facade;
		}
		protected CriteriaDynamicDataField(BlurSerializer s)
		{
			// Data saved under schema 0 holds one extra leading object, which is read and
			// discarded so the following reads line up; later schemas start directly with
			// CriteriaId.
			if (s.GetSavedSchema<CriteriaDynamicDataField>(this) == 0)
			{
				s.ReadObject();
			}
			CriteriaId = (CriteriaId)s.ReadObject();
			DataField = s.Read<CriteriaDataField>();
		}

		public void Serialize(BlurSerializer s)
		{
			s.Write(CriteriaId);
			s.Write(DataField);
		}

		private static IFacade GetFacade()
		{
			return _facade ??= IoC.Current.Container.GetInstance<IFacade>();
		}

		#region IDynamicDataField

		public DynamicDataRetrievalStatus TryGetData(object dataSource, out string value)
		{
			value = null;
			if (dataSource is not ICriteria criteria)
			{
				return DynamicDataRetrievalStatus.IncorrectType;
			}

			// The set view model is disposed when the method returns, so a new one is built for
			// every read.
			using var criteriaSetVm = new CriteriaSetViewModel(criteria, GetFacade(), GetFacade().RequestRefresh);
			// If no detail matches CriteriaId, NotFound is reported with a null value.
			var criteriaDetailForGivenCriteriaId = criteriaSetVm.GetCopyOfCriteriaDetails().FirstOrDefault(c => ((IHaveCriteriaId)c.CriteriaDisplayFactory).Id.Equals(CriteriaId));
			if (criteriaDetailForGivenCriteriaId == null)
			{
				return DynamicDataRetrievalStatus.NotFound;
			}
			value = GetValue(criteriaDetailForGivenCriteriaId);
			return DynamicDataRetrievalStatus.Success;
		}

		private string GetValue(ICriteriaDetail c)
		{
			// Any DataField value other than the seven listed throws ArgumentOutOfRangeException.
			return DataField switch
			{
				CriteriaDataField.Name => c.Name.BindableText,
				CriteriaDataField.CharacteristicsID => c.CharacteristicId.BindableText,
				CriteriaDataField.Nominal => c.Nominal.BindableText,
				CriteriaDataField.Actual => c.ActualString,
				CriteriaDataField.Deviation => c.DeltaString,
				CriteriaDataField.AmountOut => c.AmountOutString,
				CriteriaDataField.Tolerance => c.ToleranceString,
				_ => throw new ArgumentOutOfRangeException(),
			};
		}

		#endregion IDynamicDataField
	}
}
