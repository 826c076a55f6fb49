/*
 * Declares descriptive data for one instrument add-in under a parent IInstrumentOem. This covers
 * the add-in object, its assembly and version, model and list-file ids, display text, image, logo
 * and uncertainty profile. Init takes the parent, a delegate returning an object, an XML node and
 * a model directory.
 */
using GARSALIA.Instruments.PluginSupport;
using System.Drawing;
using System.Xml;

namespace UI.Interfaces.Settings.Instruments;

public interface IInstrumentAddInInfo
{
    IInstrumentOem Parent { get; }
    object AddIn { get; }
    string AddInAssemblyName { get; }
    string AddInVersion { get; }

    string ModelId { get; }
    bool ShowInList { get; }
    string ListFile { get; }
    string ListFileId { get; }

    string Name { get; }
    string Description { get; }
    InstType Category { get; }
    string ImageFile { get; }
    Image MyImage { get; }
    string Logo { get; }
    string UncertaintyProfile { get; }

    void Init(IInstrumentOem par, Func<object> tokenizer, XmlNode namedInstrument, string modelDir);
}
