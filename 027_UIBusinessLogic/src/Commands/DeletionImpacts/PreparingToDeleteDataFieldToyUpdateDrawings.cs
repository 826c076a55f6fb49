/*
 * Before data field toys are deleted, removes those fields from the text box drawing annotations
 * that use them, and records each annotation's previous text for undo. Do walks the data fields
 * one by one. For each field, ProcessAffectedTextBoxAnnotations scans every drawing annotation
 * view model and rewrites only those where the helper reports a removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Injection;

namespace UI.BusinessLogic.Commands.DeletionImpacts
{
    /// <summary>
    /// When a field is deleted, it removes it from anywhere it was used in the in the drawings
    /// This will most commonly effect drwaing annotations of textboxes, which use fields in their REFTAGs tags
    /// </summary>
    public class PreparingToDeleteDataFieldToyUpdateDrawings : CommandBase
    {
        /// <summary>
        /// Resolved once from the IoC container when the class is first used, and shared by all
        /// instances.
        /// </summary>
        private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();
        public override Exception CanExecuteException => null;
        public List<DataFieldToy> ToysToBeDeleted { get; }
        private readonly Dictionary<TextBoxAnnotationViewModel, string> _annotationsChanged = new();

        public PreparingToDeleteDataFieldToyUpdateDrawings(IFacade facade, IEnumerable<Toy> toysToBeDeleted)
            : base(facade)
        {
            // Toys that are not data fields are dropped, so a mixed list is accepted.
            ToysToBeDeleted = toysToBeDeleted.OfType<DataFieldToy>().ToList();
        }
        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException is not null)
                throw CanExecuteException;
            if (!ToysToBeDeleted.Any())
                return;
            foreach (var toysToBeDeleted in ToysToBeDeleted)
            {
                var affectedTextBoxVms = ProcessAffectedTextBoxAnnotations(toysToBeDeleted);
                if (affectedTextBoxVms is null) continue;
                foreach (var v in affectedTextBoxVms)
                {
                    // Only the first saved text for an annotation is kept. If fields F1 and then
                    // F2 both touch it, the stored text is from before F1, so undo restores the
                    // original rather than the text with only F1 removed.
                    if (!_annotationsChanged.ContainsKey(v.Key))
                        _annotationsChanged.Add(v.Key, v.Value);
                }
            }
        }
        public override void Undo()
        {
            foreach (var kvp in _annotationsChanged)
            {
                kvp.Key.TextSource = kvp.Value;
            }
        }
        public override string Description { get; set; }

        private Dictionary<TextBoxAnnotationViewModel, string> ProcessAffectedTextBoxAnnotations(DataFieldToy dataFieldToy)
        {
            var drawingToyVms = Facade.ViewModelManager
                .AllToyViewModelsOfType<DrawingAnnotationToyViewModel>().ToList();
            var affectedAnnotations = new Dictionary<TextBoxAnnotationViewModel, string>();

            // Returning null here means no drawing annotations exist, and Do skips such results.
            if (!drawingToyVms.Any())
                return null;

            foreach (var dwgToyVm in drawingToyVms)
            {
                if (dwgToyVm.AnnotationVm is not TextBoxAnnotationViewModel tbas)
                    continue;
                // Annotations for which the helper returns false are left untouched and
                // unrecorded. Otherwise the old text is saved before renderString replaces it.
                if (!RtbHelper.RemoveField(tbas, dataFieldToy, out var renderString))
                    continue;
                affectedAnnotations.Add(tbas, tbas.TextSource);
                tbas.TextSource = renderString;
            }

            return affectedAnnotations;
        }
    }
}
