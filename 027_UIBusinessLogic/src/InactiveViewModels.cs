/*
 * Holds two lookup tables, one from Thing to IExposeToy and one from Toy to a pre-built
 * IToyViewModel. Each instance creates its own pair of thread-safe dictionaries.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    public class InactiveViewModels
    {
        public GarsaliaThreadSafeDictionary<Thing, IExposeToy> FossilizedLookup { get; } = 
            new GarsaliaThreadSafeDictionary<Thing, IExposeToy>();
        
        public GarsaliaThreadSafeDictionary<Toy, IToyViewModel> PreMadeToyViewModelLookup { get; } = 
            new GarsaliaThreadSafeDictionary<Toy, IToyViewModel>();
    }
}
