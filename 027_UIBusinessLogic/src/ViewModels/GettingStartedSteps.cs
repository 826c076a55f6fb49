/*
 * Getting-started pages numbered in order from zero; Welcome is another name for WelcomePage.
 */
namespace UI.BusinessLogic.ViewModels;

public enum GettingStartedSteps
{
    WelcomePage,
    DefaultInstrumentPage,
    UnitsAndPrecisionPage,
    ConfigureGDT,
    ToolChecking,
    Welcome = WelcomePage
}
