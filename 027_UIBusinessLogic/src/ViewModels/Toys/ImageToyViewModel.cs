/*
 * Wraps an image toy for display, exposing its image and a save button. The button is built on
 * first read of SaveImage and is shown only while the toy holds an image. A click runs
 * SaveImageToyImage, which asks the injected save-file service for a path and writes the image in
 * a format chosen from that path's extension.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using Microsoft.Win32;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dt=GARSALIA.Core.HighPerfDateTime;
using System.Windows.Media;
using UI.Localization;
namespace UI.BusinessLogic.ViewModels.Toys
{ 
[Blur("ImageToyViewModel", 0)]
public class ImageToyViewModel : ToyViewModel<GARSALIA.Data.Metrology.ImageToy>
{
      /// <summary>
      /// A screenshot has no graphics in the 3-D view, so its eye does not apply.
      /// </summary>
      public ImageToyViewModel(GARSALIA.Data.Metrology.ImageToy toy, UI.Interfaces.Data.IFacade facade)
      : base(toy, facade, UI.Interfaces.Data.VisibilityState.GraphicsSelected|UI.Interfaces.Data.VisibilityState.GraphicsFocus){
       }
      
      protected ImageToyViewModel(BlurSerializer s)
      : base(s) 
      { 
      }
      [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, Intersectable= false, Order= 10, PreferedTemplate= "ImageTemplate")]
      public System.Drawing.Image InnerImage
      {
         get { return  Toy.TheImage; }
      }
      public override string IconResource { get { return "ScreenshotIcon"; } }
      
      	  
      private UI.BusinessLogic.DisplayProperties.ButtonValue _saveImage;
         [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, Intersectable= false, Order= 10, PreferedTemplate= "ButtonNoLabelIgnoreLock")]

         public UI.BusinessLogic.DisplayProperties.ButtonValue SaveImage
         {
             get
               {
                  // Builds the button once and caches it, so later reads return the same instance
                  // with its callbacks attached.
                  if (_saveImage==null)
                  {
                        _saveImage  = new UI.BusinessLogic.DisplayProperties.ButtonValue(() => { return null; }, () => {  return UI.Localization.PropertyStrings.Save_Image; }, UI.BusinessLogic.DisplayProperties.DisplayPropertyTooltip.None, UI.BusinessLogic.DisplayProperties.HorizontalAlignment.Center);
                        // Hides the button while the toy has no image to save.
                        _saveImage.VisibilityCheck = () => { return Toy.TheImage != null; };
                        // The click handler saves and then returns null.
                        _saveImage.OnUserClicked = () =>  {SaveImageToyImage(); return null;};
                  }
                  return _saveImage;
               }
         }
	  public void SaveImageToyImage()
        {
            // Nothing is shown or written when the toy has no image.
            if(Toy.TheImage != null)
            {
                
				var fileService =UI.BusinessLogic.ViewModels.Base.GarsaliaLightVmBase.Injector.GetInstance<ISaveFileService>();
				fileService.Filter = "Images|*.png;*.bmp;*.jpg";
				// PNG is the default, used for ".png" and for any other or missing extension.
				var format = System.Drawing.Imaging.ImageFormat.Png;
				// A null dialog result counts as cancelled, so nothing is written.
				if(fileService.ShowDialog() ?? false)
				{
					// The extension is lower-cased before matching, so "Shot.JPG" gives ".jpg" and
					// saves as JPEG, while "shot.jpeg" matches no case and saves as PNG.
					switch (Path.GetExtension(fileService.FileName)?.ToLowerInvariant())
					{
						case ".jpg":
							format = System.Drawing.Imaging.ImageFormat.Jpeg;
							break;
						case ".bmp":
							format = System.Drawing.Imaging.ImageFormat.Bmp;
							break;
					}
					Toy.TheImage.Save(fileService.FileName, format);
				}
            }
        }
}
}
