/*
 * Supplies length-based display values for tolerance editing. It creates plain and
 * symmetric-tolerance value editors that reach the held facade through a lambda, and builds one
 * combined value over several editors. It also converts raw numbers to display units through the
 * facade's building converter. The facade and the multi-panel accessor are captured once at
 * construction, and every call reuses them.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
namespace UI.BusinessLogic.Factory.DoubleDisplay.Tolerance
{
    public class LengthToleranceDisplayFactory : IDoubleDisplayTolFactory
    {
        readonly IFacade _facade;
        readonly Func<IFacade, IMultiPanel> _getMultiPanel;

        public LengthToleranceDisplayFactory(IFacade facade, Func<IFacade, IMultiPanel> getMultiPanel)
        {
            _facade = facade;
            _getMultiPanel = getMultiPanel;
        }

        public IDoubleDisplayValue CreateDisplayProperty(Func<string> label, bool isReadOnly)
        {
            return new LengthValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
        }

        public string GetToleranceLabel()
        {
            return Strings.Tolerance;
        }

        public IDoubleDisplayValue CreateSymmetricDisplayProperty(Func<string> label, bool isReadOnly)
        {
            return new ToleranceSymmetricLengthValue(() => _facade, label, DisplayPropertyTooltip.None, isReadOnly);
        }

        /// <summary>
        /// Returns the formatted text of the converted value, while ConvertValueToDisplayUnit
        /// returns only its numeric part; both hand the nullable value straight to the same
        /// converter.
        /// </summary>
        public string ConvertValueToDisplay(double? value)
        {
            return _facade.Building.Converter.ToDisplay(value).DisplayValue;
        }

        public IDoubleDisplayValue CreateMultiDisplayValue(IEnumerable<IDoubleDisplayValue> displayProperties)
        {
            // Reuses LengthDisplayFactory's combining logic, passing it the captured panel
            // accessor and facade.
            return LengthDisplayFactory.CreateMultiLengthValue(displayProperties, _getMultiPanel, _facade);
        }

        public double? ConvertValueToDisplayUnit(double? value)
        {
            return _facade.Building.Converter.ToDisplay(value).Value;
        }
    }
}
