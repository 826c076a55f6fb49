namespace GARSALIA.Core
{
    /// <summary>Progress callback; returns false to ask the running operation to stop.</summary>
    public delegate bool GeneralProgressDelegate(double currentStep);
}
