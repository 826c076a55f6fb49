/*
 * Holds the translator for this assembly's resource strings and lets the PrizMetrik analysis
 * replace it. The class also prints PrizMetrik error texts as resx data entries and renders
 * PrizMetrik message collections as readable text. SetTranslationProvider changes static state, so
 * it affects every instance and GDTStrings at once.
 */
using GARSALIA.Core;
using GARSALIA.GDT.PrizMetrik.Properties;
using PrizMetrik.GdtAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GdtPart = PrizMetrik.GdtAnalysisSupport.GdtPart;

namespace GARSALIA.GDT.PrizMetrik
{
    static class TranslationInstanceHolder
    {
        /// <summary>
        /// Static, and set to Util.DefaultTranslator until SetTranslationProvider replaces it.
        /// </summary>
        public static ITranslate Translator
        {
            get;
            set;
        } = Util.DefaultTranslator;

        /// <summary>
        /// Looks the key up against the Strings resource type through the current translator.
        /// </summary>
        public static string Translate(string strToTranslate)
        {
            return Translator.Translate(typeof(Strings), strToTranslate);
        }
    }

    internal partial class PrizMetrikGDTAnalysis : IGDTAnalysis
    {
        public void SetTranslationProvider(ITranslate translate)
        {
            TranslationInstanceHolder.Translator = translate;
            GDTStrings.Translator = translate;
        }

        /// <summary>
        /// Writes one resx data element per raw PrizMetrik error to the console, named
        /// PrizMetrikError_ followed by the error number, with the error text as its value.
        /// </summary>
        public void DumpProviderErrorStringsAsResx()
        {
            ErrorMessageCollection errorMessageCollection = new ErrorMessageCollection();
            errorMessageCollection.GetRawErrorMessages();
            foreach (ErrorMessage errorMessage in errorMessageCollection)
            {
                Console.WriteLine($"    <data name=\"PrizMetrikError_{errorMessage.ErrorNumber}\" xml:space=\"preserve\">");
                Console.WriteLine("        <value>" + errorMessage.ErrorString + "</value>");
                Console.WriteLine("        <comment>PrizMetrik error message</comment>");
                Console.WriteLine("    </data>");
            }
        }

        /// <summary>
        /// Each message becomes its translated text with one trailing period removed, followed by
        /// severity and number in parentheses. For example, "Fit failed." at Warning with number 12
        /// gives "Fit failed (&lt;warning text&gt;, 12)". Messages are joined by line breaks and
        /// appended to str, which becomes empty if null, with no separator before the first one.
        /// </summary>
        private void AppendPrizMessagesToString(CommandErrorMessageCollection pzMsgs, ref string str)
        {
            StringBuilder newMsg = new();
            for (int i = 0; i < pzMsgs.Count; ++i)
            {
                ErrorMessage pzMsg = pzMsgs[i];
                if (newMsg.Length > 0)
                {
                    newMsg.AppendLine();
                }
                // The localized template for the error number is filled with the two replaceable
                // texts and trimmed before the period test.
                string pzErrMsg = string.Format(Strings.GetPrizMetrikErrorString(pzMsg.ErrorNumber), pzMsg.ReplaceableText1, pzMsg.ReplaceableText2).Trim();
                if (pzErrMsg.EndsWith("."))
                {
                    pzErrMsg = pzErrMsg.Remove(pzErrMsg.Length - 1);
                }
                string severityString = "";
                switch (pzMsg.ErrorSeverity)
                {
                    // Unknown severities share the NoError text.
                    case ErrorMessage.Severity.NoError:
                    default:
                        severityString = Strings.prizmetrik_error_severity_no_error;
                        break;
                    case ErrorMessage.Severity.Info:
                        severityString = Strings.prizmetrik_error_severity_info;
                        break;
                    case ErrorMessage.Severity.Warning:
                        severityString = Strings.prizmetrik_error_severity_warning;
                        break;
                    case ErrorMessage.Severity.Severe:
                        severityString = Strings.prizmetrik_error_severity_severe;
                        break;
                    case ErrorMessage.Severity.Fatal:
                        severityString = Strings.prizmetrik_error_severity_fatal;
                        break;
                }
                newMsg.Append(pzErrMsg).Append(" (")
                        .Append(severityString).Append(", ").Append(pzMsg.ErrorNumber).Append(")");
            }
            if (str == null)
            {
                str = "";
            }
            str += newMsg.ToString();
        }
    }
}
