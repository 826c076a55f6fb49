/*
 * Describes one play-action menu item: its title comes from the supplied function and is
 * translated on every read, and it holds a user action and optional child items. On a culture
 * change it re-announces the title of its children and grandchildren and passes the change on to
 * their actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Managers
{
    public class PlayActionMenuItem : IPlayActionMenuItem
    {
        readonly Func<string> _menuTitle;

        public PlayActionMenuItem(Func<string> menuTitleFunc)
        {
            _menuTitle = menuTitleFunc;
        }

        /// <summary>
        /// The title is rebuilt and translated on every read, so raising PropertyChanged for
        /// MenuTitle is enough for a binding to show the new culture.
        /// </summary>
        public string MenuTitle => _menuTitle.Invoke().Translate();

		public IUserAction Action {get;set;}

        public List<IPlayActionMenuItem> SubMenuItems
        {
            get;set;}

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        public void OnCultureChanged()
        {
            // Only two levels below this item are visited. SubMenuItems must be set before this is
            // called. A null Action is skipped by the null-conditional call, but a non-null Action
            // is cast, so it must implement ICultureChanged.
            foreach (var subItem in SubMenuItems)
            {
                subItem.RaisePropertyChanged(nameof(MenuTitle));
                ((ICultureChanged)subItem.Action)?.OnCultureChanged();
                if (subItem.SubMenuItems?.Any() == true)
                {
                    foreach (var subSubMenuItem in subItem.SubMenuItems)
                    {
                        subSubMenuItem.RaisePropertyChanged(nameof(MenuTitle));
                        ((ICultureChanged)subSubMenuItem.Action)?.OnCultureChanged();
                    }
                }

            }
        }

    }
}
