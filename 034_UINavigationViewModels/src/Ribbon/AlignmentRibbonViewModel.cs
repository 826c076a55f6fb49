/*
 * Declares an empty ribbon view model, exported as one shared composition part, whose behaviour is
 * inherited from RibbonViewModelBase.
 */
#nullable enable

using System.Composition;
using Prism.Commands;
using UI.BusinessLogic;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Settings;


namespace UI.Navigation.ViewModels.Ribbon
{
    [Export]
    [Shared]
    public class AlignmentRibbonViewModel : RibbonViewModelBase
    {
    }
}
