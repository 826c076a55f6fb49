namespace GARSALIA.Data.Framework
{
    /// <summary>Anything standing for a toy (a view model, a wrapper) that can hand out that toy.</summary>
    public interface IExposeToy
    {
        Toy GetToy();
    }
}
