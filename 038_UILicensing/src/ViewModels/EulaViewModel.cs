/*
 * View model for a non-resizable license agreement window owned by the given parent, whose content
 * is the text of license.rtf in the application base directory.
 */
using System;
using System.IO;
using System.Text;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.Licensing.ViewModels
{
    public class EulaViewModel : ViewBoss
    {
        public EulaViewModel(IGarsaliaWindow parent)
            :base(new WindowParameters(parent: parent)
                  {
                     IsResizable = false,
                     SizeToContent = true
                  })
        { }

        public string DocumentSource
        {
            get
            {
                // The file is reopened and read in full on every read of this property, and a
                // missing file makes the getter throw.
                string output1 = AppDomain.CurrentDomain.BaseDirectory + "\\license.rtf"; 
                StringBuilder builder = new StringBuilder();
                using (StreamReader reader = new StreamReader(output1))
                {
                    builder.Append(reader.ReadToEnd());
                    builder.AppendLine();
                }
                return builder.ToString();
            }
        }

        public override string Title => Strings.End_User_License_Agreement;
    }
}
