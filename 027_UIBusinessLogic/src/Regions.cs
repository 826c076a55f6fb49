/*
 * String constants that name the regions of the user interface. Each value is identical to its
 * constant name, with one exception, AppWidePopUp. Because the constants are const, their values
 * are copied into any code that uses them, so renaming a value also changes what that code looks
 * up.
 */
namespace UI.BusinessLogic
{
    public class Regions
    {
        public const string Title = "Title";
        public const string RibbonBar = "RibbonBar";
        public const string RibbonButtons = "RibbonButtons";
        public const string Graphics = "Graphics";
        public const string GraphicOverlays = "GraphicOverlays";
        public const string ColorBarOverlay = "ColorBarOverlay";
        public const string HOOPS = "HOOPS";
        public const string Checks = "Checks";
        
        public const string Drawing = "Drawing";

        public const string LeftPanelTools = "LeftPanelTools";
        public const string InstrumentPanels = "InstrumentPanels";
        public const string DataTree = "DataTree";
        public const string PlayList = "PlayList";
        public const string RunScriptView = "RunScriptView";
        public const string StatusBar = "StatusBar";
        public const string Instruments = "Instruments";
        public const string MeasurementTools = "MeasurementTools";
        /// <summary>
        /// The value is "PopUp", not the constant's name, so any lookup by literal string must use
        /// "PopUp".
        /// </summary>
        public const string AppWidePopUp = "PopUp";



        public const string PromptSupport = "PromptSupport";
        
        public const string FileScreen = "FileScreen";
        
        public const string TreeNodeProperties = "TreeNodeProperties";

        public const string GraphicsPopup = "GraphicsPopup";

        public const string WizardRegion = "WizardRegion";

        public const string BlockingMessage = "BlockingMessage";

        public const string TreeViewControl = "TreeViewControl";
    }
}
