/*
 * Tells whether filter criteria combine as an intersection or as a union.
 */
namespace UI.BusinessLogic.Helpers;

public enum FilterCriteriaItems
{
      Intersect
    , Union
}
