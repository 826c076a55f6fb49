using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// A delegate that is triggered then an event occurs to a callout view model that results in the need for a graphcis update
    /// </summary>
    /// <param name="changedCalloutVm">The callout viewmodel that was changed</param>
    public delegate void CalloutDataChanged(CalloutToyViewModelBase changedCalloutVm);
    /// <summary>
    /// A delegate that is triggered then an event occurs that results in the need for the visibility of label toys to be updated
    /// </summary>
    public delegate void CalloutVisibilityChanged(CalloutToyViewModelBase changedCalloutVm);
    /// <summary>
    /// Defines an <see cref="IToyViewModel"/> that implements callout behavior.
    /// </summary>
    public interface ICalloutViewModel : IToyViewModel
    {/// <summary>
     /// The expansion level this callout should be drawn in.
     /// </summary>
        CalloutExpansionState ExpansionState { get; set; }

        /// <summary>
        /// Gets the backing data view model of this toy.
        /// </summary>
        ICalloutProvider DataVM { get; }
    }
}
