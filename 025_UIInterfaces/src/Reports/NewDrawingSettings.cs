/*
 * Holds the options for creating a drawing: type, quick flag, name, width, height and a
 * cross-section cut.
 */
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Reports
{
    public class NewDrawingSettings
    {
        public NewDrawingSettings() {}

        /// <summary>
        /// Copies five values; CrossSection is not copied and stays null on the new instance.
        /// </summary>
        public NewDrawingSettings(NewDrawingSettings source)
        {
            this.DrawingType = source.DrawingType;
            this.QuickDrawing = source.QuickDrawing;
            this.NewDrawingName = source.NewDrawingName;
            this.Width = source.Width;
            this.Height = source.Height;
        }

        public DrawingType DrawingType { get; set; }
        public bool QuickDrawing { get; set; }
        public string NewDrawingName { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public CrossSectionCutToy CrossSection { get; set; }
    }
}
