/*
 * Holds mutable scale-calculation settings with no logic: a CTEMaterial plus reference
 * temperature, actual temperature and a custom CTE as doubles.
 */
using CTEMaterial = UI.BusinessLogic.Materials;
namespace UI.BusinessLogic.ViewModels.Toys;

public class ScaleCalculatorSetting
{
    public CTEMaterial CTEMaterial
    {
        get;
        set;
    }

    public double ReferenceTemperature
    {
        get;
        set;
    }

    public double ActualTemperature
    {
        get;
        set;
    }

    public double CustomCte
    {
        get;
        set;
    }
}
