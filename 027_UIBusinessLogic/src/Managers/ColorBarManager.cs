/*
 * Keeps a thread-safe list of color bar overlays and broadcasts provider additions, provider
 * removals and menu merges to every registered overlay. Overlays join and leave through
 * AddColorBarOverlay and RemoveColorBarOverlay. Each broadcast method holds the list's lock object
 * for the whole loop. Every overlay callback therefore runs synchronously on the caller's thread
 * while that lock is held.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Interfaces;
using System.Collections.Generic;
using UI.Data.Data;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
namespace UI.BusinessLogic.Managers
{
    /// <summary>
    /// Forwards color bar provider changes to the active color bar overlays.
    /// </summary>
    public class ColorBarManager : IColorBarManager
    {
        private GarsaliaThreadSafeList<IColorBarOverlay> ActiveColorBarOverlays { get; } = new GarsaliaThreadSafeList<IColorBarOverlay>();      

        public void AddColorBarOverlay(IColorBarOverlay colorBarOverlay)
        {
            ActiveColorBarOverlays.Add(colorBarOverlay);
        }
                    
        public void RemoveColorBarOverlay(IColorBarOverlay colorBarOverlay)
        {
            ActiveColorBarOverlays.Remove(colorBarOverlay);
        }

        public void RemoveColorBarProvider(IProvideValuesForColorizedOutputVm colorizableOutputToyVm)
        {
            // The removal notice takes an IProvideValuesForColorizedOutputVm, while the addition
            // notice below takes an IHaveColorizableData.
            lock (ActiveColorBarOverlays.GetLockObject())
                foreach (var colorBarOverlay in ActiveColorBarOverlays)
                    colorBarOverlay.OnRemovedIProvideValuesForColor(colorizableOutputToyVm);   
        }

        public void AddColorBarProvider(IHaveColorizableData colorizableOutputToyToAdd)
        {
            lock (ActiveColorBarOverlays.GetLockObject())
                foreach (var colorBarOverlay in ActiveColorBarOverlays)
                    colorBarOverlay.OnAddedIProvideValuesForColor(colorizableOutputToyToAdd);
        }

        public void MergeMenuAndColorBars(List<IProvideValuesForColorizedOutputVm> colorizedVms)
        {
            // Every overlay receives the same list instance, and null is always passed as the
            // second argument here.
            lock (ActiveColorBarOverlays.GetLockObject())
                foreach (var colorBarOverlay in ActiveColorBarOverlays)
                    colorBarOverlay.InitializeMenuAndColorBars(colorizedVms, null);
        }
    }
}
