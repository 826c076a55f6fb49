using CommonServiceLocator;

namespace UI.Injection
{
    /// <summary>
    /// The application's injection root: <see cref="Current"/> is set once at startup and its
    /// <see cref="Container"/> hands out the services.
    /// </summary>
    public abstract class IoC
    {
        /// <summary>
        /// The root in use; null until startup makes one.
        /// </summary>
        public static IoC Current { get; set; }

        /// <summary>
        /// Set once the bootstrapper has registered its types and built the shell.
        /// </summary>
        public static bool IsInitialized { get; set; }

        /// <summary>
        /// The service locator over the container.
        /// </summary>
        public abstract IServiceLocator Container { get; }

        /// <summary>
        /// Resolves <typeparamref name="T"/> from the current container.
        /// </summary>
        public static T GetInstance<T>()
        {
            return Current.Container.GetInstance<T>();
        }
    }
}
