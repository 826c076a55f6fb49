// Stand-in for DryIoc.ContainerException of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Thrown by the container for a failed registration or resolution.
    /// </summary>
    public class ContainerException : InvalidOperationException
    {
        public ContainerException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
