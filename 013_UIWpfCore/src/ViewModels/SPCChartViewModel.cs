/*
 * Holds an SPC chart's mean, its upper and lower specification limits and its sample values, and
 * works out the chart bounds from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.WpfCore.ViewModels
{
    public class SPCChartViewModel : GarsaliaLightVmBase
    {
        #region Properties

        public double DisplayMean { get; private set; }

        public double DisplayUsl { get; private set; }

        public double DisplayLsl { get; private set; }

        public SPCChartViewModel(double displayMean, double displayUsl, double displayLsl, List<double> displayData)
        {
            DisplayMean = displayMean;
            DisplayUsl = displayUsl;
            DisplayLsl = displayLsl;

            DisplayData = displayData;
        }

        public List<double> DisplayData { get; private set; }

        private double _boundsPadding => (DisplayUsl - DisplayLsl) * 0.10;

        public double LowerBounds => Math.Min(DisplayData.Min(), DisplayLsl);

        /// <summary>
        /// The result is the larger of the highest sample and USL, plus a tenth of the USL to LSL
        /// span. For example, samples up to 11 with USL 10 and LSL 2 give 11 + 0.8 = 11.8.
        /// LowerBounds gets no padding, and both bounds throw if DisplayData is empty.
        /// </summary>
        public double UpperBounds => Math.Max(DisplayData.Max(), DisplayUsl) + _boundsPadding;

        #endregion

    }
}
