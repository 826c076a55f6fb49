/*
 * Inserts one image annotation into a drawing for each file. Each path is converted through
 * IBitmapImageService. On success, an Image-type DrawingAnnotation is added, the building change
 * queue is allowed to catch up so the annotation's view model can be fetched, and the converted
 * image is set on its ImageAnnotationViewModel. On failure, an error toast is published through
 * Prism's event aggregator and the loop moves on to the next file. An empty list adds nothing.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddDrawingImageFilesCommand : CommandWithCubbyResultsBase
    {
        // accessors

        /// <inheritdoc />
        public override Exception CanExecuteException =>
            !DrawingToy.Locked
                ? null
                : new CommandFailureException(CommandStrings.CommandPreventedToyLocked);


        public DrawingToy DrawingToy { get; set; }
        public List<string> ImageFiles { get; set; }

        public override string Description { get => CommandStrings.Add_Drawing_Image; set { } }

        public AddDrawingImageFilesCommand(IFacade facade, DrawingToy drawingToy, List<string> imageFiles) : base(facade)
        {
            this.DrawingToy = drawingToy;
            this.ImageFiles = imageFiles;
        }

        /// <inheritdoc />
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            foreach (string file in ImageFiles)
            {
                (bool success, object image) results = IoC.GetInstance<IBitmapImageService>().ToBitmapImage(file);
                if (results.success)
                {
                    var annotation = new DrawingAnnotation();
                    annotation.AnnotationType = AnnotationType.Image;
                    var cubby = Facade.Building.AddDrawingItemToDrawing(DrawingToy, EnumHelper.GetLocalizationKey(AnnotationType.Image), annotation);
                    // Waiting for the change queue lets the new annotation be wrapped before its
                    // view model is requested.
                    Facade.WaitForBuildingChangeQueueToCatchUp();

                    var annotationImage = (Facade.ViewModelManager.WaitForToyToBeWrapped(annotation) as DrawingAnnotationToyViewModel)?.AnnotationVm as ImageAnnotationViewModel;
                    // Undo registration and setting the image happen only when the view model
                    // resolves to an ImageAnnotationViewModel.
                    if (annotationImage != null)
                    {
                        annotationImage.SetImage(results.image);
                        AddToUndo(cubby, cancelToken, DeletionMode.Default);
                    }
                }
                else
                {
                    // A failed conversion stops only that file. Each failure publishes its own
                    // toast.
                    var showToast = new ShowToastPayload(Strings.System_Error, CommandStrings.Unable_to_import_the_selected_file, ToastSeverity.Error);
                    IoC.Current.Container.GetInstance<Prism.Events.IEventAggregator>().GetEvent<ShowToastEvent>().Publish(showToast);
                }
            }
        }
    }
}
