/*
 * Ribbon view model exported as a shared composition part. It declares no members of its own, so
 * all of its behaviour comes from RibbonViewModelBase.
 */
using System.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using GARSALIA.Data.Framework;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Interfaces.Wizards;
using UI.Settings;

namespace UI.Navigation.ViewModels.Ribbon
{
    /// <summary>
    /// Shared means the composition container hands out one instance of this view model.
    /// </summary>
    [Export]
    [Shared]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used through dependency injection")]
    public class CadRibbonViewModel : RibbonViewModelBase
    {
        public CadRibbonViewModel()
        {
        }
    }
}
