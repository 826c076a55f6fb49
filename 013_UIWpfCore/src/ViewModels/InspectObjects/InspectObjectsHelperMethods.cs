/*
 * Developer helpers that write text dumps of objects to temporary files and open them. DumpObjects
 * uses the caller's selector to turn each toy view model into an object and a header, and writes
 * all the dumps into one file. InspectAndCompareBeforeAndAfterSerialization dumps an object,
 * round-trips it through BlurSerializer, dumps the copy, and passes both files to a comparison,
 * while collecting the types the dumper met. Both public methods swallow every exception, so a
 * failure produces no file and no message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARSALIA.Core;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.HeavyStuff;
using GARSALIA.Geometry;
using UI.WpfCore.ViewModels;
using System.IO;

namespace UI.WpfCore.ViewModels.InspectObjects
{
    public static class InspectObjectsHelperMethods
    {
        public static void DumpObjects(this IEnumerable<IToyViewModel> toyVms, Func<IToyViewModel, (IBlurSerializable, string)> objectToDump, string fileName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var toyVmsList = toyVms.ToList();

                // An empty selection still writes and opens a file, holding only "Nothing
                // selected.".
                if (!toyVmsList.Any())
                {
                    sb.Append("Nothing selected.");
                }
                foreach (var toyVm in toyVmsList)
                {
                    (var iBlurSerializable, var header) = objectToDump(toyVm);
                    // A failure while dumping one object becomes text in that section, and the
                    // remaining objects are still dumped.
                    var fieldsAndProps = GetFieldsAndPropsForObject(iBlurSerializable);
                    sb.Append($"---------------{header}---------------\n\n");
                    sb.Append(fieldsAndProps);
                    sb.Append("\n\n");
                }

                DeveloperEntityViewModel.WriteContentsToTempFileAndOpen("ToyObjectDump", sb.ToString(), true);
            }
            catch { }
        }

        /// <summary>
        /// Every type from both dumps is appended to inspectedTypes; being a List, it can end up
        /// holding types already added by earlier calls.
        /// </summary>
        public static void InspectAndCompareBeforeAndAfterSerialization(IFacade facade, IBlurSerializable serializable, string name, ref List<Type> inspectedTypes)
        {
            try
            {
                var beforeAndAfter = GetFieldsAndPropsForObjectBeforeAndAfterSerialization(serializable, facade);

                // The file names include the object's name, so the before and after files can be
                // told apart.
                var beforeFile = DeveloperEntityViewModel.WriteContentsToTempFileAndOpen("BeforeSerialization - " + name, beforeAndAfter.before, false);
                var afterFile = DeveloperEntityViewModel.WriteContentsToTempFileAndOpen("AfterSerialization  - " + name, beforeAndAfter.after, false);

                DeveloperEntityViewModel.BeyondCompareFiles(beforeFile, afterFile);

                foreach (var type in beforeAndAfter.setOfTypesEncountered)
                {
                    inspectedTypes.Add(type);
                }
            }
            catch { }
        }

        static string GetFieldsAndPropsForObject(IBlurSerializable serializable)
        {
            string perfObjectFieldsAndProperties = "Nothing found.";

            try
            {
                // The set of types reported here is discarded and only the text is returned; on an
                // exception, the exception text is returned in place of the dump.
                perfObjectFieldsAndProperties = ObjectDumper.Dump(serializable, out var setOfTypesEncountered, 4, 2);
            }
            catch (Exception exception)
            {
                perfObjectFieldsAndProperties = exception.ToString();
            }

            return perfObjectFieldsAndProperties;
        }

        static (string before, string after, HashSet<Type> setOfTypesEncountered) GetFieldsAndPropsForObjectBeforeAndAfterSerialization(IBlurSerializable serializable, IFacade facade)
        {
            string beforeSerializationStatesAndProperties = "";
            string afterSerializationStatesAndProperties = "";
            var setOfTypesEncountered = new HashSet<Type>();

            try
            {
                // The dump and the round trip sit in separate try blocks, so a failure in one
                // still lets the other run, with its exception text put in that slot.
                beforeSerializationStatesAndProperties = ObjectDumper.Dump(serializable, out var setOfTypes, 4, 2);
                foreach (var item in setOfTypes)
                {
                    setOfTypesEncountered.Add(item);
                }
            }
            catch (Exception exception)
            {
                beforeSerializationStatesAndProperties = exception.ToString();
            }

            using (var memoryStream = new MemoryStream())
            {
                try
                {
                    BlurSerializer.Serialize(memoryStream, serializable);
                    // Serialize leaves the position at the end of the stream, so it must be
                    // rewound or Deserialize would have nothing to read.
                    memoryStream.Position = 0;
                    var deserialized = BlurSerializer.Deserialize(memoryStream);

                    // A deserialized view model gets the facade reassigned and OnFacadeAssigned
                    // called before it is dumped, so the after text shows it reconnected to the
                    // facade.
                    if (deserialized is ICubbyViewModel cubbyVm)
                    {
                        cubbyVm.Facade = facade;
                    }
                    if (deserialized is IToyViewModel toyVm)
                    {
                        toyVm.OnFacadeAssigned();
                    }

                    afterSerializationStatesAndProperties = ObjectDumper.Dump(deserialized, out var setOfTypes, 4, 2);

                    foreach (var item in setOfTypes)
                    {
                        // The HashSet merges the types from both dumps without duplicates.
                        setOfTypesEncountered.Add(item);
                    }
                }
                catch (Exception exception)
                {
                    afterSerializationStatesAndProperties = exception.ToString();
                }

                return (beforeSerializationStatesAndProperties, afterSerializationStatesAndProperties, setOfTypesEncountered);
            }
        }
    }
}
