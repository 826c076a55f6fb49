/*
 * Builds one checkbox display property per flag of a CriteriaCalloutVisibility object. Each
 * property reads the flag from that object and writes it back through a command.
 */
using System;
using System.Resources;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Mapping;

namespace UI.BusinessLogic.ViewModels.Toys;

public class CriteriaCalloutVisibilityViewModel : RefreshableVmBase
{
    #region DisplayProperties

    [Property(Group.None, true, 48, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue CharIdVisProperty { get; }

    [Property(Group.None, true, 50, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue NominalVisProperty { get; }

    [Property(Group.None, true, 60, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue ActualVisProperty { get; }

    [Property(Group.None, true, 70, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue ToleranceVisProperty { get; }

    [Property(Group.None, true, 80, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue DeviationVisProperty { get; }

    [Property(Group.None, true, 90, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
    public BoolValue AmountOutVisProperty { get; }

    #endregion

    public CriteriaCalloutVisibilityViewModel(IFacade facade, CriteriaCalloutVisibility criteriaCalloutVisibility, Func<bool> toyIsLocked)
    {
        // Each flag is located by its member name as a string, so each name must match a member of
        // CriteriaCalloutVisibility exactly. Renaming a flag without updating its string breaks
        // that lookup.
        CharIdVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("CharId"), () => PropertyStrings.Show_Characteristics_ID, toyIsLocked);
        NominalVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("Nominal"), () => PropertyStrings.ShowNominal, toyIsLocked);
        ActualVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("Actual"), () => Strings.ShowActual, toyIsLocked);
        ToleranceVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("Tolerance"), () => PropertyStrings.ShowTolerance, toyIsLocked);
        DeviationVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("Deviation"), () => PropertyStrings.ShowDeviation, toyIsLocked);
        AmountOutVisProperty = CreateDisplayProperty(facade, criteriaCalloutVisibility, criteriaCalloutVisibility.GetPropOrField("AmountOut"), () => PropertyStrings.ShowAmountOut, toyIsLocked);
    }

    private BoolValue CreateDisplayProperty(IFacade facade, CriteriaCalloutVisibility criteriaCalloutVisibility, IPropFieldEx propFieldEx, Func<string> displayPropertyLabel, Func<bool> toyIsLocked)
    {
        var displayProperty = new BoolValue(displayPropertyLabel, DisplayPropertyTooltip.None);
        // The value is read from the bound object on every query and cast to bool, so the member
        // it points to must be a bool.
        displayProperty.DataSource = () => (bool)propFieldEx.GetValue(criteriaCalloutVisibility);
        // A change is not written directly. It becomes a SetPropertyOrFieldCommand on the named
        // member, which after running also requests a refresh of this display property so the
        // checkbox reflects the new value.
        displayProperty.CommandWhenChanged = val => new SetPropertyOrFieldCommand(facade, criteriaCalloutVisibility, propFieldEx.Name, val)
        {
            ExtraRefreshAction = () => facade.RequestRefresh(displayProperty)
        };
        // Evaluated on each check, so locking or unlocking the toy takes effect without rebuilding
        // the properties.
        displayProperty.EnabledCheck = () => !toyIsLocked();
        return displayProperty;
    }
}
