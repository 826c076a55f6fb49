namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// What a settings profile is: None for a user's own profile, otherwise one of the factory
    /// profiles. Lists show factory profiles in this order before the user's. Other spellings of a
    /// role share its value.
    /// </summary>
    public enum SettingsProfileRole
    {
        None = 0,
        Custom = None,
        CustomNonIhp = None,
        UserDefined = None,

        FactoryDefaults = 1,
        FactoryDefault = FactoryDefaults,
        FactoryDefinition = FactoryDefaults,
        AutoIhp = FactoryDefaults,
        Aggressive = FactoryDefaults,
        Mutable = FactoryDefaults,

        Speedy = 2,
        Low = Speedy,

        Detailed = 3,
        High = Detailed,

        BuildingView = 4,
    }
}
