namespace GARSALIA.Data.Framework
{
    /// <summary>A toy without compute that is still reported as updated when a batch walks through it.</summary>
    public interface IUpdateWhenWalked
    {
    }
}
