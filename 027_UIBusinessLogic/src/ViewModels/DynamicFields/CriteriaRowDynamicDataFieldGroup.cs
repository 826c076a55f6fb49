/*
 * Builds the criteria-row group for one criteria detail. It holds one CriteriaDynamicDataField for
 * every CriteriaDataField enum value, all tied to that criteria's id, and is named by the detail's
 * bindable text, which the base class translates.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    public class CriteriaRowDynamicDataFieldGroup : DynamicDataGroup
    {
        /// <summary>
        /// A new list is built on every access, and the cast throws if any field is not a
        /// CriteriaDynamicDataField.
        /// </summary>
        public IReadOnlyList<CriteriaDynamicDataField> CriteriaDataFields => 
            Fields.Cast<CriteriaDynamicDataField>().ToList().AsReadOnly();

        private CriteriaRowDynamicDataFieldGroup(IFacade facade, CriteriaId criteriaId, string name)
            : base(name, DynamicDataFieldGroup.Criteria, AllFields(facade, criteriaId))
        {
            
        }

        /// <summary>
        /// The detail's display factory must be an ICriteriaDisplaySingleFactory; otherwise the
        /// cast throws InvalidCastException.
        /// </summary>
        public CriteriaRowDynamicDataFieldGroup(IFacade facade, ICriteriaDetail criteriaDetail) : 
            this(facade, ((ICriteriaDisplaySingleFactory)criteriaDetail.CriteriaDisplayFactory).Id, criteriaDetail.Name.BindableText)
        {
        }

        private static List<IDynamicDataField> AllFields(IFacade facade, CriteriaId criteriaId)
        {
            return new List<IDynamicDataField>(
                EnumExtensionMethods.GetEnumValues<CriteriaDataField>()
                    .Select(c => GetDynamicDataField(facade, criteriaId, c)).ToList());
        }

        private static CriteriaDynamicDataField GetDynamicDataField(IFacade facade, CriteriaId criteriaId, CriteriaDataField desiredCriteriaField)
        {
            return new CriteriaDynamicDataField(facade, criteriaId, desiredCriteriaField);
        }
    }
}
