/*
 * Builds a list of tolerance K-field values from a characteristic number.
 */
using System.Collections.Generic;

namespace UI.BusinessLogic.Models.QDAS.Characteristics.QDASTolerances;

public interface IBuildToleranceKFields
{
    List<IKFieldValue> CreateToleranceKFields(int characteristicsNum);
}
