/*
 * Holds the part name and description used by the QDAS export and persists them with the Blur
 * serializer at schema version 1.
 */
using System;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export;

[Blur("ExportQDASSettinsg", 1)]
public class ExportQDASSettings : IBlurSerializable
{
    [Obsolete]
    public string OutputFileName { get; private set; }
    [Obsolete]
    public SaveBehaviorOption Option { get; private set; }
    public string PartName { get; set; }
    public string PartDescription { get; set; }
    [Obsolete]
    public bool PromptForFilename { get; private set; }

    /// <summary>
    /// Writes only the two current fields, in the order the version 1 branch of the loading
    /// constructor reads them.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        s.Write(PartName);
        s.Write(PartDescription);
    }

    protected ExportQDASSettings(BlurSerializer s)
    {
        // Supporting legacy file formats where items 'filename' and 'option' are in the 'ExportQDASSettings' when loading
        if (s.GetSavedSchema<ExportQDASSettings>(this) < 1)
        {
            // Data saved under a schema below 1 holds five values in this order, and all of them
            // must be read to keep the stream aligned. The obsolete properties get values only
            // from such data.
            OutputFileName = s.ReadString();
            Option = s.Read<SaveBehaviorOption>();
            PartName = s.ReadString();
            PartDescription = s.ReadString();            
            PromptForFilename = s.ReadBool();
        }
        else
        {
            PartName = s.ReadString();
            PartDescription = s.ReadString();
        }
    }

    public ExportQDASSettings(string partName, string partDescription)
    {
        PartName = partName;
        PartDescription = partDescription;
    }

    /// <summary>
    /// Copies only the current fields, leaving the obsolete ones unset.
    /// </summary>
    public ExportQDASSettings(ExportQDASSettings exportInfo)
    {
        PartName = exportInfo.PartName;
        PartDescription = exportInfo.PartDescription;
    }
}
