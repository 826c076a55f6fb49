/*
 * Holds the cubbies last copied or cut. For a cut, it marks each cubby's view model as in-cut
 * until the clipboard is replaced or cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace UI.BusinessLogic
{
    public class ClipboardBucket : IClipboardBucket
    {
        private readonly IFacade _facade;
        public GarsaliaThreadSafeList<Cubby> Contents { get; } = new GarsaliaThreadSafeList<Cubby>();
        public ClipboardBucket(IFacade facade)
        {
            _facade = facade;
        }

        public bool HasData
        {
            get
            {
                return Contents.Any();
            }
        }

        public bool FromCut { get; private set; }

        public void SetContent(IEnumerable<Cubby> cubbies, bool fromCut)
        {
            // Markers are cleared before Contents is replaced because RemoveCutMarkers only walks
            // the current Contents; otherwise the old cut cubbies would stay marked.
            RemoveCutMarkers();
            Contents.Clear();
            Contents.AddRange(cubbies);
            FromCut = fromCut;
            if (FromCut)
            {
                SetInCutFlag(Contents, true);
            }
        }

        public void OnCubbiesRemoved(IEnumerable<Cubby> cubbies)
        {            
            // Drops deleted cubbies from the clipboard without touching their in-cut flag or
            // FromCut.
            Contents.Remove(cubbies);
        }

        private void SetInCutFlag(IEnumerable<Cubby> cubbies, Boolean newValue)
        {
            foreach (var cubby in cubbies)
            {
                // Cubbies with no view model are skipped.
                var vm = _facade.ViewModelManager.ViewModelForCubby(cubby);
                if(vm != null){vm.InCut = newValue;}
            }
        }

        public void ClearClipboard()
        {
            RemoveCutMarkers();
            Contents.Clear();
        }

        public void RemoveCutMarkers()
        {
            // Only a cut sets markers, so a copy needs no reset.
            if (FromCut)
            {
                SetInCutFlag(Contents, false);
                FromCut = false;
            }
        }
    }
}
