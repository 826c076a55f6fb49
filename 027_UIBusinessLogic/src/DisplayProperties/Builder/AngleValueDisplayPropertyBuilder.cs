/*
 * Creates angle display values tied to the facade and converts raw doubles into display angles
 * through the building's converter. Nothing is cached: every call reads the facade.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties.Builder
{
    public class AngleValueDisplayPropertyBuilder : IDisplayPropertyBuilder
    {
        public AngleValueDisplayPropertyBuilder(IFacade facade)
        {
            _facade = facade;
        }

        public IDoubleDisplayValue CreateDisplayValue(double? dataSource, Func<string> getLabel)
        {
            // The lambda captures the dataSource argument, so the display value always returns the
            // number it was created with.
            return new AngleValue(() => _facade, getLabel) { DataSource = () => dataSource };
        }

        public double? DoubleToDisplay(double? value)
        {
            return _facade.Building.Converter.ToDisplayAngle(value).Value;
        }

        private readonly IFacade _facade;
    }
}
