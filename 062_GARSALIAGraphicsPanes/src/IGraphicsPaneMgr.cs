using GARSALIA.Core;
using GARSALIA.Graphics;
using System;
using System.Collections.Generic;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Class that manages a GPU context and graphics thread, as well as multiple graphics panes that share the context and thread
    /// </summary>
    public interface IGraphicsPaneMgr : IGraphicsPaneBase, IDisposable
    {
        #region Events

        /// <summary>
        /// The delegate sits inside the interface, so its handlers see it as
        /// IGraphicsPaneMgr.LiveReadoutHandler.
        /// </summary>
        public delegate void LiveReadoutHandler(SelectedObInfo obInfo);
        event LiveReadoutHandler OnMouseoverChangedEvent;

        /// <summary>
        /// Fires OnMouseoverChangedEvent so live readouts follow the hovered object.
        /// </summary>
        void OnMouseoverChanged(SelectedObInfo selInfo);

        #endregion

        void AddPane(IGraphicsPane pane);
        /// <summary>
        /// Creates a pane on this manager's shared GPU context and thread and registers it.
        /// </summary>
        IGraphicsPane AddPane(bool filtered, IGraphicsTranslatorSet translatorSet, object attachPoint, IGraphicsPaneContainer graphicsPaneContainer, bool visualEffectsEnabled, UnitsProfile graphicsUnitsProfile, IGraphicsProviderFactory factory);
        void RemovePane(IGraphicsPane pane);
        IEnumerable<IGraphicsPane> GetPanes();
        /// <summary>
        /// Moves a pane over from another manager, which is passed as currentOwner.
        /// </summary>
        void Accept(IGraphicsPane graphicsPane, IGraphicsPaneMgr currentOwner);
    }
}
