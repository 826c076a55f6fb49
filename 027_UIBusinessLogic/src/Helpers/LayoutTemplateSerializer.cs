/*
 * Saves and loads drawing layout templates, holding a drawing view model, its annotation children
 * and a name, through BlurSerializer files in a per-user application-data folder. A template is
 * created from a live drawing, written through a save dialog or to one of two fixed default paths,
 * and read back through an open dialog or directly. LoadDefaultDocument prefers the user's saved
 * default and falls back to a packaged resource. LoadTemplate reports unreadable files with a log
 * entry and an error toast. It rewrites files read with a saved schema below 1.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.Helpers
{
    [Blur("LayoutTemplateSerializer", 1)]
    public class LayoutTemplateSerializer : IBlurSerializable
    {
        /// <summary>
        /// A single static logger shared by all load and save calls.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger($"LayoutTemplateSerializer");

        public static string SaveFolder => 
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Example Instruments", "Inspire", "Templates");

        /// <summary>
        /// Full paths of the user's default title page and default page template.
        /// </summary>
        public static string DefaultTitlePageFileName => SaveFolder + @"\\DefaultTitle.int";
        public static string DefaultPageTemplateFileName => SaveFolder + @"\\DefaultPageTemplate.inp";

        public DrawingToyViewModel DrawingVm;
        public List<DrawingAnnotationToyViewModel> DrawingItems;
        public String Name { get; set; }

        #region Deserialization Constructor

        /// <summary>
        /// Schema that the file was written with. It is zero for instances that were not
        /// deserialized, and LoadTemplate compares it with 1.
        /// </summary>
        int _savedSchema;

        public LayoutTemplateSerializer()
        {

        }

        /// <summary>
        /// Reads fields in the same order Serialize writes them. Changing either order without the
        /// other breaks loading of existing files.
        /// </summary>
        protected LayoutTemplateSerializer(BlurSerializer s)
        {
            DrawingItems = s.ReadObjectList<DrawingAnnotationToyViewModel>();
            DrawingVm = (DrawingToyViewModel) s.ReadObject();
            Name = s.ReadString();

            _savedSchema = s.GetSavedSchema(this);
        }

        #endregion IBlurSerializable Deserialization Constructor

        #region IBlurSerializable Members

        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(DrawingItems);
            s.Write(DrawingVm);
            s.Write(Name);
        }

        #endregion IBlurSerializable Members

        public LayoutTemplateSerializer(DrawingToyViewModel dvm)
        {
            DrawingVm = dvm;
            DrawingItems = new List<DrawingAnnotationToyViewModel>();
            // Maps each child toy of the drawing to its view model. If dvm.Toy is null, things is
            // null and DrawingItems stays empty.
            var things = dvm.Toy?.Children.Select(c => DrawingVm.Facade.ViewModelManager.ViewModelForToy(c.GetToy())).ToList();
            if (things != null)
            {
                foreach (var t in things)
                {
                    // Only annotation view models are kept, and other children are dropped.
                    if (t is DrawingAnnotationToyViewModel annoToyViewModel)
                        DrawingItems.Add(annoToyViewModel);
                }
            }
        }

        /// <summary>
        /// Creates the folder if needed, suggests the drawing's name, and saves only when the
        /// dialog returns true. Null counts as cancelled.
        /// </summary>
        public static void SaveTemplateDialog(LayoutTemplateSerializer template, string fileType)
        {
            if (!Directory.Exists(SaveFolder))
            {
                Directory.CreateDirectory(SaveFolder);
            }

            var saveFileService = IoC.GetInstance<ISaveFileService>();
            saveFileService.Filter = fileType;
            saveFileService.FileName = template.DrawingVm.Toy.Name;
            saveFileService.InitialDirectory = SaveFolder;
            if ((saveFileService.ShowDialog() ?? false))
            {
                SaveTemplate(template, saveFileService.FileName);
            }
        }

        public static void SaveAsDefaultTitlePage(LayoutTemplateSerializer template)
        {
            if (!Directory.Exists(SaveFolder))
                Directory.CreateDirectory(SaveFolder);

            SaveTemplate(template, DefaultTitlePageFileName);
        }

        public static void SaveAsDefaultPageTemplate(LayoutTemplateSerializer template)
        {
            if (!Directory.Exists(SaveFolder))
                Directory.CreateDirectory(SaveFolder);

            SaveTemplate(template, DefaultPageTemplateFileName);
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file, and FileShare.None blocks other readers
        /// while writing.
        /// </summary>
        private static void SaveTemplate(LayoutTemplateSerializer template, string fileName)
        {
            using (System.IO.FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
            {
                BlurSerializer.Serialize(fs, template, false, new GarsaliaLayoutTemplateUserInfo());
            }
        }

        /// <summary>
        /// An empty fileType selects a filter covering drawings, title pages, page templates and
        /// all files. wasConfirmed is true whenever the dialog was accepted, even if loading then
        /// fails and null is returned.
        /// </summary>
        public static LayoutTemplateSerializer LoadTemplateUsingDialog(out bool wasConfirmed, string fileType = "", string defaultExt = "*.*")
        {
            LayoutTemplateSerializer template = null;
            if (fileType == "")
                fileType = $"{Strings.Drawings} (*.ind)|*.ind|{Strings.Title_Page} (*.int)|*.int|{Strings.Page_Template} (*.inp)|*.inp|{Strings.All_Files} (*.*)|*.*";

            var openFileService = IoC.Current.Container.GetInstance<IOpenFileService>();
            openFileService.Filter = fileType;
            openFileService.DefaultExt = defaultExt;
            openFileService.InitialDirectory = SaveFolder;
            openFileService.RestoreDirectory = true;

            wasConfirmed = (openFileService.ShowDialog() ?? false);
            if (wasConfirmed)
            {
                template = LoadTemplate(openFileService.FileName);
                if (template != null)
                    template.Name = openFileService.SafeFileName;
            }
            return template;
        }

        /// <summary>
        /// Only TitlePage and PageTemplate are supported, and other types throw. With systemOnly
        /// true, the user's saved default is ignored and the packaged resource is used.
        /// </summary>
        public static LayoutTemplateSerializer LoadDefaultDocument(DrawingType dwgType, bool systemOnly = false)
        {
            LayoutTemplateSerializer template = null;

            String filePath;
            string fileResource;
            String name;

            switch (dwgType)
            {
                case DrawingType.TitlePage:
                    filePath = DefaultTitlePageFileName;
                    fileResource = "Resources/DefaultTitle.int";
                    name = PropertyStrings.Default_Title_Page;
                    break;
                case DrawingType.PageTemplate:
                    filePath = DefaultPageTemplateFileName;
                    fileResource = "Resources/DefaultPageTemplate.inp";
                    name = PropertyStrings.Default_Page_Template;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            if (!systemOnly)
                if (File.Exists(filePath))
                    template = LoadTemplate(filePath);
            // Reached when the user file is missing, unreadable or skipped. Returns null if the
            // resource stream is also unavailable.
            if (template == null)
            {
                //not found or optional (and deleted) user template, use default in the installation directory
                var stream = IoC.GetInstance<IResourceFinder>().GetResourceStream(new Uri(fileResource, UriKind.Relative));
                if (stream != null)
                {
                    //if this failed it'd be a software error.
                    template = (LayoutTemplateSerializer) BlurSerializer.Deserialize(stream);
                }
            }
            // Whichever source was used, the name is forced to the localized default name, and the
            // drawing is marked as default with the requested type.
            if(template != null)
            {
                template.Name = name;
                template.DrawingVm.Default = true;
                template.DrawingVm.DrawingType = dwgType;
            }
            return template;
        }

        /// <summary>
        /// Returns null for a missing file without any notice. An unreadable file is logged and
        /// shown as an error toast instead of throwing.
        /// </summary>
        public static LayoutTemplateSerializer LoadTemplate(string fileName)
        {
            LayoutTemplateSerializer template = null;
            if (File.Exists(fileName))
            {
                FileStream fs = null;
                try
                {

                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    template = (LayoutTemplateSerializer)BlurSerializer.Deserialize(
                        fs, false, new GarsaliaLayoutTemplateUserInfo());
                }
                catch
                {
                    logger.Error($"Unable to open file {fileName}. It is unreadable.");

                    var payload = new ShowToastPayload(Strings.Unable_to_Load_File,
                        string.Format(Strings.CannotReadFileMustBeUpdated, fileName), ToastSeverity.Error)
                    { ToastDuration = TimeSpan.Zero };
                    IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(payload);
                }
                finally
                {
                    // The stream is closed before the rewrite below, which reopens the same path
                    // for exclusive writing.
                    fs?.Close();
                }
            }



            // Files with a saved schema below 1 and a drawing toy are saved again in place. Any
            // failure is ignored, and the loaded template is still returned.
            if (template != null && template._savedSchema < 1 && 
                                    template.DrawingVm.Toy != null)
            {
                //Write a schema of 1 so we have a schema that actually matches what we have in the file
                //We can properly change this in the future
                try {
                    SaveTemplate(template, fileName);
                }
                catch { }
            }

            return template;
        }
    }

}
