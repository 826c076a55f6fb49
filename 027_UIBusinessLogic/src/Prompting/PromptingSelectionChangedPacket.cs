/*
 * Records one selection change, queued from the UI thread and handed on the prompting thread to
 * the active workflow's OnSelection; if that call throws, the workflow is cancelled and the error
 * is logged.
 */
using GARSALIA.Graphics;
using System.Collections.Generic;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class PromptingSelectionChangedPacket
    {
        public readonly ICollection<object> SelectedObjects;
        public readonly ICollection<object> DeselectedObjects;
        public readonly SelectionSource SelectionSource;
        public readonly GraphicalSelectionMethod GraphicalSelectionmethod;

        /// <summary>
        /// Keeps the caller's collection references, not copies, so changes made to them before the
        /// packet is processed are seen by the workflow.
        /// </summary>
        public PromptingSelectionChangedPacket(ICollection<object> selectedObjects, ICollection<object> deselectedObjects, SelectionSource selectionSource, GraphicalSelectionMethod selMethod)
        {
            SelectedObjects = selectedObjects;
            DeselectedObjects = deselectedObjects;
            SelectionSource = selectionSource;
            GraphicalSelectionmethod = selMethod;
        }
    }
}
