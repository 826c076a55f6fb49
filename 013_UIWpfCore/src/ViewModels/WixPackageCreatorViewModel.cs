/*
 * Writes one WiX fragment file per directory under SourceDir, listing each file in that directory
 * as a component. It reuses component GUIDs read from the .wxs files already in TargetDir.
 * CreatePackage loads existing entries into _packages, writes the root fragment, then one fragment
 * per subdirectory at any depth, then shows a message box. Loading must come first for GUIDs to
 * carry over. Fragments are written to OutputDir, not TargetDir.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

using System.IO;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.WpfCore.ViewModels
{
    public class WixPackageCreatorViewModel : ViewBoss
    {
        #region Construnctors

        public WixPackageCreatorViewModel()
         : base(new WindowParameters(null, false, null, true, true), null, true, true, true, false, null)

        {
            // All three paths are relative, so they resolve against the process's current
            // directory.
            SourceDir = "PythonLibs";
            TargetDir = @"..\..\..\SA2_Installer\SA2_MSI\InstallFileList\IronPython";
            OutputDir = "WixOutput";
        }

        #endregion

        #region Methods

        public void CreatePackage()
        {
            // Each subdirectory gets its own fragment, because generation only covers the top
            // level of the directory it is given.
            List<string> sourceSubDirs = Directory.EnumerateDirectories(SourceDir, "*", SearchOption.AllDirectories).ToList();
            List<string> sourceWxsFiles = Directory.EnumerateFiles(TargetDir, "*.wxs").ToList();
            LoadExistingWixEntries(sourceWxsFiles);
            // The root call uses fixed names. Folder and group name are "PythonLibs" and Directory
            // is "PythonLibsFolder"; the group Id is groupId plus "ComponentGroup", and the file
            // name is wxsFileName plus ".wxs".
            GenerateWixPackageFromSourceDirectory("PythonLibs", "IronPython", "IronPython");
            foreach (string subDir in sourceSubDirs)
            {
                GenerateWixPackageFromSourceDirectory(subDir);
            }
            MessageBox.Show("FINISHED!");
        }

        #endregion

        #region Properties

        public string SourceDir { get; private set; }

        public string TargetDir { get; private set; }

        public string OutputDir { get; private set; }

        #endregion

        #region Data

        /// <summary>
        /// Maps a group name (the Directory attribute minus "Folder") to a map of component Id to
        /// GUID string.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _packages = new Dictionary<string, Dictionary<string, string>>();

        public void LoadExistingWixEntries(List<string> existingEntries)
        {
            foreach (string file in existingEntries)
            {
                using (XmlReader reader = XmlReader.Create(file))
                {
                    // MoveToContent skips to the root element, and the loop then reads through the
                    // document looking for ComponentGroup elements.
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element
                            && reader.Name == "ComponentGroup")
                        {
                            XElement el = XNode.ReadFrom(reader) as XElement;
                            if (el != null)
                            {
                                if (el.HasAttributes)
                                {
                                    // Removes every "Folder" so the key matches the group name
                                    // used when writing: "my_pkgFolder" becomes "my_pkg". First()
                                    // throws if the group has attributes but no Directory.
                                    string folder = el.Attributes("Directory").First().Value.Replace("Folder", String.Empty);
                                    if (el.HasElements)
                                    {
                                        List<XElement> components = el.Elements().Where(e => e.Name.LocalName == "Component").ToList();
                                        if (components.Any())
                                        {
                                            // Only groups with at least one Component store a map,
                                            // and a later group with the same folder replaces the
                                            // earlier one.
                                            _packages[folder] = new Dictionary<string, string>();
                                            var component = _packages[folder];
                                            foreach (XElement comp in components)
                                            {
                                                string fileName = comp.Attributes("Id").FirstOrDefault()?.Value;
                                                string guid = comp.Attributes("Guid").FirstOrDefault()?.Value;
                                                // Components lacking an Id or a Guid are skipped,
                                                // and a repeated Id within one group makes Add
                                                // throw.
                                                if (fileName != null && guid != null)
                                                {
                                                    component.Add(fileName, guid);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        private void GenerateWixPackageFromSourceDirectory(string sourceDir, string groupId = null, string wxsFileName = null)
        {
            // pull all file names in top level of directory.

            string[] tempSplit = sourceDir.Split('\\');
            // Only the last backslash-separated segment is used. PythonLibs\lib\my-pkg gives
            // folder "my-pkg" and group name "my_pkg", hence Id "my_pkgComponentGroup" and
            // Directory "my_pkgFolder". Subdirectories with the same last segment share an output
            // file, and the later write replaces the earlier one.
            string folder = tempSplit[tempSplit.Length-1];
            var groupName = folder.Replace("-", "_");

            XmlDocument docNode = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = docNode.CreateXmlDeclaration("1.0", "UTF-8", null);


            // The document is still empty, so root is null and InsertBefore makes the declaration
            // its first node.
            XmlElement root = docNode.DocumentElement;
            docNode.InsertBefore(xmldecl, root);

            XmlNode Wix = docNode.CreateElement("Wix");
            var WixAtr = docNode.CreateAttribute("xmlns");
            WixAtr.Value = @"http://schemas.microsoft.com/wix/2006/wi";
            Wix.Attributes.Append(WixAtr);

            XmlNode fragment = docNode.CreateElement("Fragment");
            XmlNode componentGroup = docNode.CreateElement("ComponentGroup");
            var cGroupIdAtr = docNode.CreateAttribute("Id");
            if (!string.IsNullOrEmpty(groupId))
            {
                cGroupIdAtr.Value = groupId + "ComponentGroup";
            }
            else
            {
                cGroupIdAtr.Value = groupName + "ComponentGroup";
            }
            componentGroup.Attributes.Append(cGroupIdAtr);

            var cGroupAtr = docNode.CreateAttribute("Directory");
            cGroupAtr.Value = groupName + "Folder";
            componentGroup.Attributes.Append(cGroupAtr);

            // Only files directly in sourceDir are listed, so an empty directory still yields a
            // group with no components.
            List<string> files = Directory.EnumerateFiles(sourceDir).ToList();
            foreach (var file in files)
            {
                string[] tempSplit2 = file.Split('\\');
                string fileName = tempSplit2[tempSplit2.Length-1];
                var wixFileName = fileName.Replace("-", "_");
                XmlNode wxsFile = docNode.CreateElement("File");
                var wxsFileIdAtr = docNode.CreateAttribute("Id");
                // The File and its Component share one Id: file a-b.py in my-pkg gives
                // "my_pkg_a_b.py".
                wxsFileIdAtr.Value = groupName+"_"+wixFileName;
                var wxsFileKeyPathAtr = docNode.CreateAttribute("KeyPath");
                wxsFileKeyPathAtr.Value = "yes";
                var wxsFileSourceAtr = docNode.CreateAttribute("Source");
                // Source keeps the path as enumerated, relative to the current directory, behind
                // the SOURCEPATH preprocessor variable.
                wxsFileSourceAtr.Value = "$(var.SOURCEPATH)\\" + file;
                wxsFile.Attributes.Append(wxsFileIdAtr);
                wxsFile.Attributes.Append(wxsFileKeyPathAtr);
                wxsFile.Attributes.Append(wxsFileSourceAtr);

                XmlNode componentFile = docNode.CreateElement("Component");
                var componentFileIdAtr = docNode.CreateAttribute("Id");
                componentFileIdAtr.Value = groupName + "_"+ wixFileName;
                var componentFileGudAtr = docNode.CreateAttribute("Guid");

                Dictionary<string,string> files2;
                string guid;
                // The lookup uses the group name and component Id, the same keys as those stored
                // from existing files. If no entry matches, a new GUID is issued below.
                if(_packages.TryGetValue(groupName, out files2) && files2.TryGetValue(componentFileIdAtr.Value, out guid))
                {
                    componentFileGudAtr.Value = guid;
                }
                // A new attribute starts with an empty value, so this runs when no stored GUID
                // matched or the stored one was empty. The new GUID is upper case and wrapped in
                // braces.
                if (string.IsNullOrEmpty(componentFileGudAtr.Value))
                {
                    componentFileGudAtr.Value = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
                }
                
                componentFile.Attributes.Append(componentFileIdAtr);
                componentFile.Attributes.Append(componentFileGudAtr);
                componentFile.AppendChild(wxsFile);

                componentGroup.AppendChild(componentFile);
            }

            fragment.AppendChild(componentGroup);
            Wix.AppendChild(fragment);
            docNode.AppendChild(Wix);

            if (!Directory.Exists(OutputDir))
            {
                Directory.CreateDirectory(OutputDir);
            }
            XmlWriterSettings settings = new XmlWriterSettings();

            string path;

            if (!string.IsNullOrEmpty(wxsFileName))
            {
                path = OutputDir+"\\"+wxsFileName+".wxs";
            }
            else
            {
                path = OutputDir+"\\"+folder+".wxs";
            }
            // UTF8Encoding(false) writes no byte order mark, and an existing file at the path is
            // overwritten.
            using (XmlTextWriter writer = new XmlTextWriter(path, new UTF8Encoding(false)))
            {
                writer.Formatting = Formatting.Indented;
                docNode.Save(writer);
            }
        }

        #endregion
    }
}
