namespace GARSALIA.Core
{
    /// <summary>
    /// A parameter that converts its values to the units of a profile.
    /// </summary>
    public interface IScalableParameter
    {
        void Scale(UnitsProfile toUnits);
    }
}
