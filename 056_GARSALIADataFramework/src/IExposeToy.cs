namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// The type parameter is covariant, so a more derived toy can be exposed as a base toy.
    /// </summary>
    public interface IExposeToy<out TToy> : IExposeToy where TToy:Toy
    {
        /// <summary>
        /// Return the toy being exposed by this interface
        /// </summary>
        new TToy GetToy();

        Toy IExposeToy.GetToy() => GetToy();
    }

}
