using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Injection;
using CommonServiceLocator;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Events that can be fired by a cross-section view model.
    /// </summary>
    public enum CrossSectionViewEvents
    {
        /// <summary>The cross-sections watch window is closing.</summary>
        OnDispose,

        /// <summary>The cross-section view is getting reversed.</summary>
        ReverseView,
    }
}
