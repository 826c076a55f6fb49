/*
 * Manages color bars: overlays and colorizable providers are added or removed one at a time, and a
 * list of colorized view models can be merged with the menu and color bars.
 */
using UI.Data.Data;

namespace UI.Interfaces.Data;

using GARSALIA.Data.Metrology.Interfaces;
using System.Collections.Generic;

public interface IColorBarManager
{
    void AddColorBarOverlay(IColorBarOverlay colorBarOverlay);
    void RemoveColorBarOverlay(IColorBarOverlay colorBarOverlay);
    void RemoveColorBarProvider(IProvideValuesForColorizedOutputVm colorizedOutputToyVm);
    void AddColorBarProvider(IHaveColorizableData colorizableOutputToyToAdd);
    void MergeMenuAndColorBars(List<IProvideValuesForColorizedOutputVm> colorizedVms);
}
