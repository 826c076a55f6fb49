/*
 * Builds the drawing items that stand for a building toy on a drawing. An image toy becomes an
 * image annotation whose picture is set when its view model is wrapped. Another drawing toy gives
 * nothing. A toy for which the report factory returns a report becomes a drawing table holding a
 * new report item for that toy. The returned list holds the cubbies the building added, and is
 * empty when no case applies. DrawingItemCopyContainer pairs the toy and the view model that paste
 * creates.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Reporting.Reports;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    public class DrawingItemCopyContainer
    {
        public DrawingItemBaseToyViewModel ViewModel { get; set; }
        public DrawingItemBase Toy { get; set; }
    }

    public static class DrawingItemFactory
    {
        public static List<Cubby> CreateDrawingItemForToy(MetrologyBuildingToy toyToWrap, DrawingToy drawingToy, IFacade facade)
        {
            List<Cubby> returnCubbies = [];

            if (toyToWrap is ImageToy image)
            {
                var ann = new DrawingAnnotation { AnnotationType = AnnotationType.Image };

                returnCubbies.Add(facade.Building.AddDrawingItemToDrawing(drawingToy, toyToWrap.Name, ann));
                // The image is set in a callback that runs when the annotation gets wrapped; if
                // the wrapped view model is not an image annotation, nothing happens.
                facade.ViewModelManager.OnToyWrapped(ann, vm => ((vm as DrawingAnnotationToyViewModel)?.AnnotationVm as ImageAnnotationViewModel)?.SetImage(image.TheImage));
            }
            else if (toyToWrap is DrawingToy)
            {
            }
            else if (IoC.Current.Container.GetInstance<IReportFactory>().GetNewReportFromObjectType(toyToWrap, facade) != null)
            {
                // The factory's report is used only to decide this case; the table gets its own
                // new report item.
                var drawingTable = new DrawingTable();
                var reportItem = GetReportItemToyForTarget(toyToWrap);
                drawingTable.SetItemsToy(reportItem);

                returnCubbies.Add(facade.Building.AddDrawingItemToDrawing(drawingToy, $"{toyToWrap.Name}-{Strings.DrawingTable}1", drawingTable));
            }

            return returnCubbies;
        }

        public static ReportItemToy GetReportItemToyForTarget(MetrologyBuildingToy toyToWrap)
        {
            // The name is the toy name, a dash, the localized report item string and 1; required
            // children are created before the target is set.
            var reportItem = new ReportItemToy
            {
                Name = $"{toyToWrap.Name}-{Strings.Report_Item}1"
            };
            reportItem.MakeRequiredChildren();
            reportItem.SetItemToReport(toyToWrap);

            return reportItem;
        }
    }
}
