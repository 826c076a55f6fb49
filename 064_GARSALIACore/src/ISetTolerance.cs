namespace GARSALIA.Core
{
    /// <summary>
    /// Can be given its tolerance after it was created.
    /// </summary>
    public interface ISetTolerance
    {
        void SetTolerance(ISetHighTolerance tolerance);
    }
}
