/*
 * Stores the report page and figure layout as a serializable application setting. The constructor
 * picks Letter in landscape and asks GetSizeForPageSettings for its dimensions. That method checks
 * the name against the paper sizes the default printer reports through GetPageSizes, and falls
 * back to Letter or to the current width and height. GetSizeWithCorrectOrientation then orders the
 * two dimensions so that landscape is wider than tall. Each setter raises a change notification
 * only when the value differs, and doubles are compared within a tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using GARSALIA.Core;
using Prism.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings.Base;
using System.Drawing.Printing;

namespace UI.Settings
{
    /// <summary>
    /// Setting to store the pages size and template
    /// </summary>
    [Setting(SettingType.Application)]
    [Blur("PageLayoutSettings")]
    public class PageLayoutSettings : OverwriteSettingsProfile<PageLayoutSettings>, IBlurSerializable
    {
        /// <summary>
        /// represents Letter for the default style
        /// </summary>
        public const PaperKind DefaultPageName = PaperKind.Letter;

        /// <summary>
        /// Serialization writes and reads these fields directly, bypassing the setters and their
        /// notifications.
        /// </summary>
        private string _pageName;
        private PageOrientation _pageOrientation;
        private double _pageWidth;
        private double _pageHeight;
        private string _templateName;
        private double _figureWidth;
        private double _figureHeight;

        public PageLayoutSettings()
        {
            PageName = DefaultPageName.ToString();
            PageOrientation = PageOrientation.Landscape;
            // Runs before PageWidth and PageHeight are set, so if the default printer offers no
            // Letter paper the fallback size is 0 by 0.
            var size = GetSizeForPageSettings(PageOrientation, PageName);

            PageWidth = size.Width;
            PageHeight = size.Height;

            // Fixed default figure size, not derived from the page.
            FigureWidth = 480d;
            FigureHeight = 288d;
        }

        #region Blur Serialization
        /// <summary>
        /// The field order here is the stream format; the protected constructor reads it back in
        /// the same order, so adding, removing or reordering a field means changing both.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(_pageName);
            s.Write(_pageOrientation);
            s.Write(_pageWidth);
            s.Write(_pageHeight);
            s.Write(_templateName);
            s.Write(_figureWidth);
            s.Write(_figureHeight);
        }

        /// <summary>
        /// Assigns fields directly, so no change notifications fire while loading, and the printer
        /// is not queried as it is in the public constructor.
        /// </summary>
        protected PageLayoutSettings(BlurSerializer s)
        {
            _pageName = s.ReadString();
            _pageOrientation = s.Read<PageOrientation>();
            _pageWidth = s.ReadDouble();
            _pageHeight = s.ReadDouble();
            _templateName = s.ReadString();
            _figureWidth = s.ReadDouble();
            _figureHeight = s.ReadDouble();
        }
        #endregion

        /// <summary>
        /// Page name - default Letter
        /// </summary>
        public string PageName
        {
            get { return _pageName; }
            set
            {
                if (value == _pageName)
                    return;

                _pageName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value which aligns the report for portrait or landscape
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return _pageOrientation; }
            set
            {
                if (value == _pageOrientation)
                    return;

                _pageOrientation = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Page width
        /// </summary>
        public double PageWidth
        {
            get { return _pageWidth; }
            set
            {
                // The tolerance comparison keeps tiny floating-point differences from raising
                // notifications.
                if (value.IsEqualWithinTolerance(_pageWidth)) return;

                _pageWidth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Page height
        /// </summary>
        public double PageHeight
        {
            get { return _pageHeight; }
            set
            {
                if (value.IsEqualWithinTolerance(_pageHeight)) return;

                _pageHeight = value;
                RaisePropertyChanged();
            }
        }

        public string TemplateName
        {
            get { return _templateName; }
            set
            {
                if (value == _templateName) return;

                _templateName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Current saved figure width
        /// </summary>
        public double FigureWidth
        {
            get { return _figureWidth; }
            set
            {
                if (value.IsEqualWithinTolerance(_figureWidth)) return;

                _figureWidth = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Current saved figure height
        /// </summary>
        public double FigureHeight
        {
            get { return _figureHeight; }
            set
            {
                if (value.IsEqualWithinTolerance(_figureHeight)) return;

                _figureHeight = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets a list of available sizes for the printer interface
        /// </summary>
        /// <returns></returns>
        public List<PaperSize> GetPageSizes()
        {
            // Reads whatever printer is the system default, so the list varies from machine to
            // machine.
            var pd = new PrintDocument();
            var resultList = new List<PaperSize>();

            var printerName = pd.PrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
            pd.PrinterSettings.PrinterName = printerName;
            foreach (PaperSize ps in pd.PrinterSettings.PaperSizes)
            {
                // Skips unnamed sizes and entries already in the list, so no blank names are
                // returned.
                if (resultList.Contains(ps) || string.IsNullOrEmpty(ps.PaperName)) continue;
                resultList.Add(ps);
            }

            // Sorted by name so callers get an alphabetical order.
            resultList = resultList.OrderBy(p => p.PaperName).ToList();

            return resultList;
        }

        /// <summary>
        /// Gets the size that should be used in the PrintDocument PageSettings based on current orientation and selected size name
        /// </summary>
        /// <param name="orientation"></param>
        /// <param name="sizeName"></param>
        /// <returns></returns>
        public Size GetSizeForPageSettings(PageOrientation orientation, string sizeName)
        {
            // Each call queries the printer again.
            var sizes = GetPageSizes();

            //the valid page size options changing based on the printer installed. make sure that the page size provided is available otherwise use the default
            if (string.IsNullOrWhiteSpace(sizeName) || sizes.All(p => p.PaperName != sizeName))
                sizeName = sizes.FirstOrDefault(p => p.Kind == DefaultPageName)?.PaperName;

            // sizeName is null here only when the requested name was blank or unavailable and the
            // printer has no Letter paper; the current PageWidth and PageHeight are then reused
            // and reoriented.
            if (sizeName == null)
                return GetSizeWithCorrectOrientation(new Size(PageWidth, PageHeight), orientation);

            var paper = sizes.FirstOrDefault(p => p.PaperName == sizeName);
            // PaperSize gives Width and Height in hundredths of an inch, so Letter arrives as 850
            // by 1100 before orientation is applied.
            return paper == null ? default(Size) : GetSizeWithCorrectOrientation(new Size(paper.Width, paper.Height), orientation);
        }

        public static Size GetSizeWithCorrectOrientation(Size size, PageOrientation orientation)
        {
            // Only which dimension is larger matters; the incoming order is ignored. Example: 850
            // by 1100 becomes 1100 by 850 for Landscape and stays 850 by 1100 for Portrait.
            var dims = new List<double>() { size.Height, size.Width };

            switch (orientation)
            {
                case PageOrientation.Landscape:
                    return new Size(dims.Max(), dims.Min());
                case PageOrientation.Portrait:
                    return new Size(dims.Min(), dims.Max());
                // Any other orientation value is handled as Portrait.
                default:
                    return new Size(dims.Min(), dims.Max());
            }
        }
    }

}
