/*
 * Declares the contract for a scripting data context. It takes a facade, a cancellation token
 * source, the current unit test id, a script output service and unit choices for length, angle and
 * temperature. It converts values between display and building forms in both directions and
 * collects warnings.
 */
using GARSALIA.Core;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;

namespace BrasaVel.Data.Base
{
    public interface IScriptingDataContext
    {
        void SetFacade(IFacade facade);

        // Cancellation support
        System.Threading.CancellationTokenSource TokenSource { get; set; }
        string CurrentUnitTestId { get; set; }
        
        // Configure service dependencies
        void SetExecutionServiceOutput(ISupportScriptOutput svcOutput);
        void SetLengthUnits(UnitOfLength.UnitType lengthUnits);
        void SetAngleUnits(UnitOfAngle.UnitType angleUnits);
        /// <summary>
        /// No method here converts temperatures, so this setting is consumed only by
        /// implementations.
        /// </summary>
        void SetTemperatureUnits(UnitOfTemperature.UnitType temperatureUnits);

        double ConvertToBuildingLength(double dispVal);
        double ConvertToBuildingAngle(double dispVal);
        NVector3 ConvertToBuildingCoordinate(NVector3 dispCoord);
        NVector3 ConvertToBuildingUnitVector(NVector3 dispVal);
        NAngleVector ConvertToBuildingAngleVector(NAngleVector dispAngle);
        NTransform ConvertToBuildingTransform(NTransform dispVal);

        /// <summary>
        /// Unlike the display-to-building set above, this reverse set has no angle-vector
        /// conversion.
        /// </summary>
        double ConvertFromBuildingToDisplayLength(double bldgVal);
        double ConvertFromBuildingToDisplayAngle(double bldgVal);
        NTransform ConvertFromBuildingToDisplayTransform(NTransform bldgVal);
        NVector3 ConvertFromBuildingToDisplayCoordinate(NVector3 bldgCoord);
        NVector3 ConvertFromBuildingToDisplayUnitVector(NVector3 bldgUnitVec);

        /// <summary>
        /// This method takes only the warning text and returns nothing.
        /// </summary>
        void AddWarning(string warningText);
    }
}
