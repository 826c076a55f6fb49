/*
 * Holds the picture shown by an image annotation and keeps the annotation's box in proportion to
 * it. The picture is kept as an opaque object produced by IBitmapImageService, which also turns it
 * into bytes for serialization and back. Setting an image resizes the owning toy's view model
 * straight away. The reset button instead returns a SetDrawingItemSizeCommand. Both take their
 * size from GetSizeForImageAspectRatio.
 */
using System.Windows.Media;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Threading.Tasks;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("ImageAnnotationViewModel", 0)]
    public class ImageAnnotationViewModel : AnnotationBaseViewModel
    {
        private object _image;
        private ButtonValue _restoreAspectRatio;

        // ReSharper disable once SuggestBaseTypeForParameter
        public ImageAnnotationViewModel(IFacade facade, DrawingAnnotation toy)
            : base(facade, toy)
        {
        }

        public ImageAnnotationViewModel(ImageAnnotationViewModel source) : base(source)
        {
            Image = source.Image;
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            // A missing image is written as null, so the reader can tell the two cases apart.
            s.Write(_image == null ? null : IoC.GetInstance<IBitmapImageService>().ToBytes(_image));
        }

        protected ImageAnnotationViewModel(BlurSerializer s)
            : base(s)
        {
            byte[] bytes = s.ReadArray<byte>();
            // A null array or a failed conversion leaves the image unset.
            if (bytes != null)
            {
                var (success, realImage) = IoC.GetInstance<IBitmapImageService>().ToBitmapImage(bytes);
                if (success)
                {
                    _image = realImage;
                }
            }
        }

        public object Image
        {
            get => _image;
            private set
            {
                _image = value;
                RaisePropertyChanged(nameof(Image));
            }
        }

        public async Task SetImage(System.Drawing.Image imageInput)
        {
            // If conversion fails, the current image and box size stay as they are.
            var (success, realImage) = IoC.GetInstance<IBitmapImageService>().ToBitmapImage(imageInput);
            if (success)
            {
                SetImage(realImage);
            }
        }

        public void SetImage(object bitmapImage)
        {
            Image = bitmapImage;

            // The box is first given the picture's proportions; the toy view model then recomputes
            // position and size with centered alignment.
            var annotationVm = (DrawingAnnotationToyViewModel)_facade.ViewModelManager.ViewModelForToy(AnnotationToy);
            var size = GetSizeForImageAspectRatio(annotationVm);
            annotationVm.Width = size.Width;
            annotationVm.Height = size.Height;
            annotationVm.CalculatePositionAndSize(HorizontalAlignment.Center, VerticalAlignment.Center, true);
        }

        [Property(Group.None, true, 0, "ButtonNoLabel")]
        public ButtonValue RestoreAspectRatio => _restoreAspectRatio ??= new ButtonValue(() => PropertyStrings.Reset_Aspect_Ratio, () => PropertyStrings.Reset_Aspect_Ratio)
        {
            OnUserClicked = () =>
            {
                var annotationVm = (DrawingAnnotationToyViewModel)_facade.ViewModelManager.ViewModelForToy(AnnotationToy);
                var bestSize = GetSizeForImageAspectRatio(annotationVm);

                // Returns a command instead of resizing directly, so the reset goes through the
                // same command path as other edits.
                return new SetDrawingItemSizeCommand(_facade, AnnotationToy, bestSize.Width, bestSize.Height);
            },
            EnabledCheck = () => !AnnotationToy.Locked
        };

        /// <summary>
        /// Keeps one side of the current box and lengthens the other to match the picture's
        /// width-to-height ratio. For a 200 by 100 box (ratio 2) and a square image (ratio 1), 2
        /// &gt; 1, so the height becomes 200 / 1 = 200. For a 100 by 200 box (ratio 0.5), the width
        /// becomes 200 * 1 = 200. Both give 200 by 200.
        /// </summary>
        private Size GetSizeForImageAspectRatio(DrawingAnnotationToyViewModel annotationVm)
        {
            Size computedSize = new Size();
            var imageSize = IoC.GetInstance<IBitmapImageService>().GetSize(Image);
            var imageAspectRatio = imageSize.Width / imageSize.Height;

            double currentAspectRatio = annotationVm.Width / annotationVm.Height;

            computedSize.Width = annotationVm.Width;
            computedSize.Height = annotationVm.Height;
            if (currentAspectRatio > imageAspectRatio)
            {
                computedSize.Height = annotationVm.Width / imageAspectRatio;
            }
            else
            {
                computedSize.Width = annotationVm.Height * imageAspectRatio;
            }
            return computedSize;
        }
    }
}
