/*
 * Runs a Prism application's startup on a DryIoc container. Run creates the module catalog, takes
 * the container from DryCannoli.DryContainer and wraps it in a Prism container extension published
 * to ContainerLocator. It then registers Prism's dialog, module, region and navigation services
 * and configures view-model creation, region adapters and default region behaviors, before
 * resolving the shell and initializing modules. The order matters because later steps resolve what
 * earlier ones register. Most steps are virtual hooks a derived bootstrapper can replace, and
 * Dispose closes a Window shell.
 */
using CommonServiceLocator;
using DryIoc;
using Prism.Events;
using Prism.Dialogs;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Navigation.Regions;
using System;
using System.Linq;
using System.Windows;
using UI.Injection;
using UI.Interfaces.UI;

namespace UI.WpfCore.Injection
{
    public abstract class DryBootstrapper<TShellView> : IDisposable
    {
        protected IContainer Container { get; set; }
        protected IModuleCatalog ModuleCatalog { get; set; }
        protected DependencyObject Shell { get; set; }
        /// <summary>
        /// Null until Run builds it; it must exist before ConfigureContainer, which registers it as
        /// IContainerExtension.
        /// </summary>
        protected IContainerExtension? ContainerExtension { get; set; } = null;
        public virtual void Run(bool runWithDefaultConfiguration = true)
        {
            ModuleCatalog = CreateModuleCatalog();
            if(ModuleCatalog is null)
            {
                throw new InvalidOperationException($"{nameof(ModuleCatalog)} could not be created");
            }
            ConfigureModuleCatalog();
            Container = CreateContainer();

            if (Container is null)
            {
                throw new InvalidOperationException();
            }

            // Wraps Container, so it must follow CreateContainer; publishing it to
            // ContainerLocator makes Prism's locator hand out this same container.
            ContainerExtension = CreateContainerExtension();
            ContainerLocator.SetContainerExtension(ContainerExtension);
            ConfigureContainer();
            ConfigureServiceLocator();
            ConfigureViewModelLocator();
            ConfigureRegionAdapterMappings();
            ConfigureDefaultRegionBehaviors();
            RegisterFrameworkExceptionTypes();

            // Resolved only after every framework registration, so the shell's own dependencies
            // can be satisfied.
            Shell = CreateShell();

            IoC.IsInitialized = true;

            // Without a shell, region setup and shell injection are skipped, but modules are still
            // initialized.
            if (Shell is not null)
            {
                // Attaching the region manager before UpdateRegions lets regions declared in the
                // shell be created and registered with it now.
                Prism.Navigation.Regions.RegionManager.SetRegionManager(Shell,
                    Container.Resolve<IRegionManager>());
                Prism.Navigation.Regions.RegionManager.UpdateRegions();
                InitializeShell();
            }

            // Holds whenever the default RegisterBootstrapperProvidedTypes ran; an override that
            // omits IModuleManager also skips module initialization.
            if(Container.IsRegistered<IModuleManager>())
            {
                InitializeModules();
            }
        }

        private IContainer CreateContainer()
        {
            return DryCannoli.DryContainer;
        }

        private void ConfigureContainer()
        {
            this.RegisterBootstrapperProvidedTypes();
        }

        protected virtual void ConfigureViewModelLocator()
        {
            // The lambda reads Container on each call, so Prism's auto-wired view models are built
            // by the container with their dependencies injected.
            ViewModelLocationProvider.SetDefaultViewModelFactory((Type type) => Container.Resolve(type));
        }

        /// <summary>
        /// AddIfMissing keeps any behavior already stored under the same key. Each behavior type is
        /// also registered transient, so each resolution builds a new instance. Run ignores the
        /// returned factory.
        /// </summary>
        protected virtual IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var defaultRegionBehaviorTypesDictionary = Container.Resolve<IRegionBehaviorFactory>();

            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.BindRegionContextToDependencyObjectBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.BindRegionContextToDependencyObjectBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.RegionActiveAwareBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.RegionActiveAwareBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.SyncRegionContextWithHostBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.SyncRegionContextWithHostBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.RegionManagerRegistrationBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.RegionManagerRegistrationBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.RegionMemberLifetimeBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.RegionMemberLifetimeBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.ClearChildViewsRegionBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.ClearChildViewsRegionBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.AutoPopulateRegionBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.AutoPopulateRegionBehavior));
            defaultRegionBehaviorTypesDictionary.AddIfMissing(Prism.Navigation.Regions.Behaviors.DestructibleRegionBehavior.BehaviorKey,
                typeof(Prism.Navigation.Regions.Behaviors.DestructibleRegionBehavior));

            Container.Register<Prism.Navigation.Regions.Behaviors.BindRegionContextToDependencyObjectBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.RegionActiveAwareBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.SyncRegionContextWithHostBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.RegionManagerRegistrationBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.RegionMemberLifetimeBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.ClearChildViewsRegionBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.AutoPopulateRegionBehavior>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.DestructibleRegionBehavior>(Reuse.Transient);

            return defaultRegionBehaviorTypesDictionary;
        }

        /// <summary>
        /// Marks DryIoc's ContainerException as a framework exception for Prism's exception
        /// helpers, which look past such wrappers to the inner cause.
        /// </summary>
        protected virtual void RegisterFrameworkExceptionTypes()
        {
            ExceptionExtensions.RegisterFrameworkExceptionType(
                 typeof(ContainerException));
        }

        /// <summary>
        /// Most services are singletons; dialog windows and the navigation journal, entry and
        /// service are transient, so each use gets a new one. IoC.Current must be set before Run,
        /// as MvvmCore's constructors do.
        /// </summary>
        protected virtual void RegisterBootstrapperProvidedTypes()
        {
            Container.RegisterInstance<IContainerExtension>(ContainerExtension);
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);
            Container.RegisterInstance<IServiceLocator>(IoC.Current.Container);

            this.RegisterTypeIfMissing<IDialogService, DialogService>(true);
            this.RegisterTypeIfMissing<IDialogWindow, DialogWindow>(false);
            this.RegisterTypeIfMissing<IModuleInitializer, ModuleInitializer>(true);
            this.RegisterTypeIfMissing<IModuleManager, ModuleManager>(true);

            // A singleton, so every resolve returns the one instance that
            // ConfigureRegionAdapterMappings fills.
            Container.Register<RegionAdapterMappings>(Reuse.Singleton);
            this.RegisterTypeIfMissing<IRegionManager, RegionManager>(true);
            this.RegisterTypeIfMissing<IEventAggregator, EventAggregator>(true);
            this.RegisterTypeIfMissing<IRegionViewRegistry, RegionViewRegistry>(true);
            this.RegisterTypeIfMissing<IRegionBehaviorFactory, RegionBehaviorFactory>(true);
            this.RegisterTypeIfMissing<IRegionNavigationJournalEntry, RegionNavigationJournalEntry>(false);
            this.RegisterTypeIfMissing<IRegionNavigationJournal, RegionNavigationJournal>(false);
            this.RegisterTypeIfMissing<IRegionNavigationService, RegionNavigationService>(false);
            this.RegisterTypeIfMissing<IRegionNavigationContentLoader, RegionNavigationContentLoader>(true);

            Container.Register<ItemsControlRegionAdapter>(Reuse.Transient);
            Container.Register<ContentControlRegionAdapter>(Reuse.Transient);
            Container.Register<SelectorRegionAdapter>(Reuse.Transient);
            Container.Register<Prism.Navigation.Regions.Behaviors.DelayedRegionCreationBehavior>(Reuse.Transient);
        }

        /// <summary>
        /// Anything already registered for TFrom wins. For example, a custom IRegionManager
        /// registered in the container beforehand keeps its place over RegionManager.
        /// </summary>
        protected void RegisterTypeIfMissing<TFrom, TTarget>(bool registerAsSingleton = false)
            where TTarget : TFrom
        {
            if (Container == null || !Container.IsRegistered<TFrom>())
                Container.Register<TFrom, TTarget>(registerAsSingleton ? Reuse.Singleton : Reuse.Transient);
        }

        protected virtual void ConfigureServiceLocator()
        {
        }

        protected virtual void InitializeShell()
        {
            // Fills the shell's injectable properties and fields after it has been resolved and
            // attached to the region manager.
            Container.InjectPropertiesAndFields(Shell);
        }

        protected virtual void InitializeModules()
        {
            // Only assemblies already loaded into the AppDomain are scanned. Each concrete
            // IGarsaliaModule type is registered, resolved and initialized in turn, in assembly
            // and type enumeration order. A module's constructor dependencies must therefore
            // already be registered when its turn comes.
            foreach (var mod in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes().Where(t => t != typeof(IGarsaliaModule) && !t.IsAbstract && t.IsAssignableTo(typeof(IGarsaliaModule)))))
            {
                Container.Register(mod);
                if (Container.Resolve(mod) is IGarsaliaModule garsaliaMod)
                    garsaliaMod.Initialize();
            }
        }
        /// <summary>
        /// Only a Window shell is closed; for other shells, or before Run, nothing happens.
        /// </summary>
        public void Dispose()
        {
            (this.Shell as Window)?.Close();
        }

        protected virtual IContainerExtension CreateContainerExtension()
        {
            return new DryIocContainerExtension(Container);
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual DependencyObject CreateShell()
        {
            // The as cast gives null for a view that is not a DependencyObject, which makes Run
            // skip shell setup.
            return Container.Resolve<TShellView>() as DependencyObject;
        }

        /// <summary>
        /// Selector derives from ItemsControl, so it gets its own mapping to SelectorRegionAdapter.
        /// Run ignores the returned mappings.
        /// </summary>
        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var regionAdapterMappings = Container.Resolve<RegionAdapterMappings>();
            regionAdapterMappings.RegisterMapping<System.Windows.Controls.ContentControl, ContentControlRegionAdapter>();
            regionAdapterMappings.RegisterMapping<System.Windows.Controls.ItemsControl, ItemsControlRegionAdapter>();
            regionAdapterMappings.RegisterMapping<System.Windows.Controls.Primitives.Selector, SelectorRegionAdapter>();
            return regionAdapterMappings;
        }

    }
}
