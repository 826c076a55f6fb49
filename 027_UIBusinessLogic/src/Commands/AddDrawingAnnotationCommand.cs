/*
 * Adds one annotation of a chosen type to a drawing as an undoable command. Do refuses a locked
 * drawing, builds a DrawingAnnotation carrying the type, inserts it under the translated name of
 * that type, records the returned cubby for undo and then requests a dirt sweep.
 */
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    public class AddDrawingAnnotationCommand : CommandWithCubbyResultsBase
    {
        // accessors

        /// <inheritdoc />
        public override Exception CanExecuteException =>
            !DrawingToy.Locked
                ? null
                : new CommandFailureException(UI.Localization.CommandStrings.CommandPreventedToyLocked);


        public AnnotationType AnnotationType { get; set; }

        public DrawingToy DrawingToy { get; set; }


        public override string Description { get => UI.Localization.CommandStrings.Add_Drawing_Annotation; set { } }

        public AddDrawingAnnotationCommand(IFacade facade, DrawingToy drawingToy, AnnotationType type) : base(facade)
        {
            this.AnnotationType = type;
            this.DrawingToy = drawingToy;
        }

        /// <inheritdoc />
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            var annotation = new DrawingAnnotation();
            annotation.AnnotationType = AnnotationType;
            // The item name comes from the enum's localization key run through Translate, so it
            // follows the current UI language.
            var cubby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, UI.Localization.StringsExtensions.Translate(EnumHelper.GetLocalizationKey(AnnotationType)), annotation);
            AddToUndo(cubby, cancelToken, DeletionMode.Default);
            RequestDirtSweep();
        }
    }
}
