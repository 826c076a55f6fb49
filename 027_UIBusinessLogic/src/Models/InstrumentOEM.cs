/*
 * Holds an instrument maker's name and logo plus a list of add-in info, and is exported through
 * composition as IInstrumentOem; Init must be called after construction to fill in the name and
 * logo.
 */
using UI.Interfaces.Settings.Instruments;
using System.Collections.Generic;
using System.Composition;

namespace UI.BusinessLogic.Models
{
    [Export(typeof(IInstrumentOem))]
    public class InstrumentOEM : IInstrumentOem
    {
        public string Name { get; private set; }
        public string Logo { get; private set; }
        public List<IInstrumentAddInInfo> AvailableAddinInfo { get; }

        public InstrumentOEM()
        {
            AvailableAddinInfo = new List<IInstrumentAddInInfo>();
        }

        public void Init(string name, string logo)
        {
            Name = name;
            Logo = logo;
        }
    }
}
