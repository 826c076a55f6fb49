/*
 * Holds one export's choices: the output file path, the save-behaviour option, and whether to ask
 * for a file name when playing. Serialize writes them in the order path, option, prompt flag, and
 * the serializing constructor must read them in that same order.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
    [Blur]
    public class ExportSettings : IBlurSerializable
    {
        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(OutputFilePath);
            s.Write(Option);
            s.Write(PromptForFileName);
        }

        protected ExportSettings(BlurSerializer s)
        {
            OutputFilePath = s.ReadString();
            Option = s.Read<SaveBehaviorOption>();
            PromptForFileName = s.ReadBool();

        }

        public ExportSettings(string outputFilePath, bool promptForFileName, SaveBehaviorOption option)
        {
            OutputFilePath = outputFilePath;
            Option = option;
            PromptForFileName = promptForFileName;
        }

        /// <summary>
        /// Copies all three values. Later edits to either object do not affect the other.
        /// </summary>
        public ExportSettings(ExportSettings exportInfo)
        {
            OutputFilePath = exportInfo.OutputFilePath;
            Option = exportInfo.Option;
            PromptForFileName = exportInfo.PromptForFileName;
        }

        public string OutputFilePath { get; set; }

        public bool PromptForFileName { get; set; }

        public SaveBehaviorOption Option { get; set; }
    }
}
