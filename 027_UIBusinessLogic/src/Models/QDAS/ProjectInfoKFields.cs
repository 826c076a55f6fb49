/*
 * Turns project settings into three header text K-fields: operator, part number and part
 * description. When a setting is null, empty or whitespace, a localized placeholder is
 * substituted, so each field carries text for KFieldText's non-blank check.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Models.QDAS
{
    public class ProjectInfoKFields
    {
        #region Constructors
        public ProjectInfoKFields(IProjectSettings s)
        {
            Operator = new KFieldText(KField.Operator,
                                      CreateNonEmptyString(s.UserName, PropertyStrings.UserName_not_defined_by_user_));


            PartNumber = new KFieldText(KField.PartNumber,
                                        CreateNonEmptyString(s.PartNumber, PropertyStrings.PartNumber_not_defined_by_user_));

            // The part description is taken from the job name setting.
            PartDescription = new KFieldText(KField.PartDescription,
                                             CreateNonEmptyString(s.JobName, PropertyStrings.Part_Description_not_defined_by_user_));


        }
        #endregion Constructors

        private string CreateNonEmptyString(string currentString, string notDefinedString)
        {
            return string.IsNullOrWhiteSpace(currentString) ? notDefinedString : currentString;
        }

        public KFieldText Operator { get; }
        public KFieldText PartNumber { get; }
        public KFieldText PartDescription { get; }

        /// <summary>
        /// This list order is not the file order; KValuesOrganizer moves these fields to the header
        /// in its own fixed order.
        /// </summary>
        public List<IKFieldValue> KValues => new List<IKFieldValue> { PartNumber, PartDescription, Operator };
        
        public override string ToString()
        {
            return string.Join(System.Environment.NewLine, KValues.Select(k => k.KString));
        }
    }
}
