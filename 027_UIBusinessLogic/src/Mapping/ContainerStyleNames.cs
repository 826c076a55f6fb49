namespace UI.BusinessLogic.Mapping;

/// <summary>
/// Resource keys of the styles a container can ask for (through ContainerDetail.PreferedStyle).
/// </summary>
public static class ContainerStyleNames
{
    public const string GroupBoxExpander = nameof(GroupBoxExpander);
}
