namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// A tolerance table whose classes are the values of <typeparamref name="TToleranceClass"/>.
    /// </summary>
    public interface IToleranceTable<TToleranceClass> : IToleranceTable
    {
        List<IToleranceRow<TToleranceClass>> ToleranceRows { get; }
    }
}
