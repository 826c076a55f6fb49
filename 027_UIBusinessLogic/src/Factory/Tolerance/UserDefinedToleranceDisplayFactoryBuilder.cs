/*
 * Turns an existing tolerance display factory into one bound to user-defined tolerance. For each
 * single factory, the provider is converted to a settings adapter, and that adapter yields a
 * user-defined tolerance adapter. The same kind of builder as the original then rebuilds a display
 * factory around it. A multi factory is rebuilt member by member and then recombined.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Factory.Tolerance.Helpers;
using UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Factory.Tolerance
{
    public class UserDefinedToleranceDisplayFactoryBuilder
    {
        private readonly IFacade _facade;
        private readonly IToleranceDisplayFactory _factory;
        private readonly IBuildToleranceDisplayFactory _builder;
        private readonly IDoubleDisplayTolFactory _doubleDisplayFactory;

        private UserDefinedToleranceDisplayFactoryBuilder(IFacade facade, IToleranceDisplayFactory factory)
        {
            _facade = facade;
            _factory = factory;
            _doubleDisplayFactory = _factory.DoubleDisplayFactory;
            // The builder kind and the double display factory are taken from the original factory,
            // so the result keeps its deviation or plain form and its value formatting.
            _builder = _factory is IToleranceDeviationDisplayFactory
                ? BuildToleranceDeviationDisplayFactory.Instance
                : BuildToleranceDisplayFactory.Instance;
        }

        public static IToleranceDisplayFactory CreateFactory(IFacade facade, IToleranceDisplayFactory displayFactory)
        {
            var builder = new UserDefinedToleranceDisplayFactoryBuilder(facade, displayFactory);
            // Any factory that is neither single nor multi throws.
            switch (displayFactory)
            {
                case IToleranceDisplaySingleFactory singleFactory:
                    return builder.CreateSingleUserDefinedDisplayFactory(singleFactory);

                case IToleranceDisplayMultiFactory multiFactory:
                    return builder.CreateMultiUserDefinedDisplayFactory(multiFactory);
                default:
                    throw new InvalidOperationException();
            }
        }

        private IToleranceDisplaySingleFactory CreateSingleUserDefinedDisplayFactory(IToleranceDisplaySingleFactory singleFactory)
        {
            // A provider without a settings adapter throws rather than yielding a partial result;
            // in the multi case, one such member aborts the whole conversion.
            if (!ToyWithToleranceSettingsAdapterBuilder.CanCreateAdapter(
                singleFactory.ToleranceProvider, out var toyWithToleranceSettingsAdapter))
            {
                throw new InvalidOperationException();
            }

            var toyWithToleranceUserDefinedAdapter = toyWithToleranceSettingsAdapter.CreateToyWithUserDefinedToleranceAdapter();

            return _builder.Create(_facade, toyWithToleranceUserDefinedAdapter, _doubleDisplayFactory);
        }

        private IToleranceDisplayMultiFactory CreateMultiUserDefinedDisplayFactory(
            IToleranceDisplayMultiFactory multiFactory)
        {
            // Every member is converted with the same builder and double display factory, both
            // chosen from the multi factory itself.
            var userDefinedFactories = multiFactory.Factories.Select(CreateSingleUserDefinedDisplayFactory).ToList();

            return _builder.CreateMulti(_facade, userDefinedFactories);
        }
    }
}
