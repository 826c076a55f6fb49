// Stand-in for System.ExceptionExtensions of Prism.
namespace System
{
    /// <summary>
    /// Finds the exception behind the wrappers that frameworks (the container, reflection) throw.
    /// </summary>
    public static class ExceptionExtensions
    {
        private static readonly List<Type> _frameworkExceptionTypes = new() { typeof(Reflection.TargetInvocationException) };

        public static void RegisterFrameworkExceptionType(Type frameworkExceptionType)
        {
            lock (_frameworkExceptionTypes)
            {
                if (!_frameworkExceptionTypes.Contains(frameworkExceptionType))
                {
                    _frameworkExceptionTypes.Add(frameworkExceptionType);
                }
            }
        }

        /// <summary>
        /// Unlike Prism, subclasses of registered types are unwrapped too; Prism checks the exact
        /// type.
        /// </summary>
        public static Exception GetRootException(this Exception exception)
        {
            while (exception.InnerException != null && _frameworkExceptionTypes.Any(t => t.IsInstanceOfType(exception)))
            {
                exception = exception.InnerException;
            }
            return exception;
        }
    }
}
