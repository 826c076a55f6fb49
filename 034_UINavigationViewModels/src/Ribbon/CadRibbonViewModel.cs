using System.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using GARSALIA.CloudOperations.Models;
using GARSALIA.Data.Framework;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Utils.Credentials;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Interfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.NativeInterfaces;
using UI.Interfaces.Panes;
using UI.Interfaces.UI;
using UI.Interfaces.Utils.DataConnectivity;
using UI.Interfaces.Wizards;
using UI.Settings;
using UI.Settings.Credentials;

namespace UI.Navigation.ViewModels.Ribbon
{
    /// <summary>
    /// Shared export: the container hands out one instance for every importer.
    /// </summary>
    [Export]
    [Shared]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Used through dependency injection")]
    public class CadRibbonViewModel : RibbonViewModelBase
    {
        /// <summary>
        /// The tab has no commands or state of its own; everything it shows comes from
        /// RibbonViewModelBase.
        /// </summary>
        public CadRibbonViewModel()
        {
        }
    }
}
