/*
 * Objects receive a facade through a write-only setter, and the display-property factory below
 * inherits that requirement before turning action parameters into display properties.
 */
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Instruments;

public interface IRequireStartup
{
    IFacade Facade { set; }
}

public interface IDisplayPropFactory : IRequireStartup
{ IDisplayProperty Create(GARSALIA.Core.IActionParameter parameter); }
