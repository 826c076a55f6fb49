using CommonServiceLocator;
using DryIoc;
using UI.Injection.Services;

namespace UI.Injection
{
    /// <summary>
    /// The injection root on DryIoc. There is one container for the whole process, so registrations
    /// made before the root is created (by the bootstrapper) are kept.
    /// </summary>
    public class DryCannoli : IoC
    {
        /// <summary>
        /// The application's container.
        /// </summary>
        public static IContainer DryContainer { get; } = new Container();

        private static readonly IServiceLocator _serviceLocator = new DryServiceLocator(DryContainer);

        public override IServiceLocator Container => _serviceLocator;
    }
}
