/*
 * Base attribute for list-valued command properties. Both conversion methods first turn the value
 * into a list of strings through ConvertListValueToStringList. That helper maps cubbies, SPC
 * sample nodes, toys, toy view models, strings and ImportField values to text. ConvertCommandValue
 * returns that list as is, while ConvertCommandValueToDataType converts each string to TType.
 * Derived attributes override these methods to reshape or pack the result.
 */
using BrasaVel.Actions.Base;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Import;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ListInputAttribute : InputAttributeWithValidation
    {
        /// <summary>
        /// ordinalPosition, order and position are summed, and optional false forces the input to
        /// be required.
        /// </summary>
        public ListInputAttribute(string description, System.Type listType, System.Type destinationType, string validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "",
            int order = 0, int position = 0, bool optional = true) : 
			base(description, validationMessage, ordinalPosition + order + position, isRequired || !optional, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            ListType = listType;
            DestinationType = destinationType;
        }

        public System.Type ListType { get; set; }
        public System.Type DestinationType { get; set; }

        public override object ConvertCommandValue<T>(T commandValue, string propKey, ICommandBase cmd)
        {
            // Both a null value and an empty sequence come back as null.
            if (commandValue != null)
                return ConvertListValueToStringList(commandValue);

            return null;
        }

        public virtual List<TType> ConvertCommandValueToDataType<T, TType>(T listValues, ICommandBase cmd)
        {
            // The value is read as a sequence, turned into strings, and each string is converted
            // to TType.
            var valueSequence = (IEnumerable)listValues;
            var stringValues = ConvertListValueToStringList(valueSequence);
            // Convert.ChangeType parses each string, so "3" becomes int 3; a string that does not
            // parse throws FormatException. Null from an empty input passes through as null.
            return stringValues == null ? null : stringValues.ConvertAll(v => (TType)Convert.ChangeType(v, typeof(TType)));
        }


        protected List<string> ConvertListValueToStringList(object value)
        {
            IEnumerable list = null;
            if (value != null)
            {
                list = (IEnumerable)value;
                // An empty sequence returns null, not an empty list, so callers must read null as
                // "no items".
                if (list.YieldList().Count > 0)
                {
                    var stringList = new List<string>();
                    // An element of none of the handled types adds nothing, so the result can be
                    // shorter than the input. A null element throws NullReferenceException at its
                    // GetType call.
                    foreach (var elem in list)
                    {
                        //first try cubby
                        var cubbyElem = elem as Cubby;
                        // The checks are independent rather than else-if, so an element matching
                        // more than one type adds one string per match.
                        if (cubbyElem != null)
                            stringList.Add(cubbyElem.GetPath());

                        //then try SPC sample node
                        var sPCSampleNode = elem as SPCSampleNode;
                        // Only an SPC sample node skips the remaining checks; it contributes its
                        // Name.
                        if (sPCSampleNode != null)
                            stringList.Add(sPCSampleNode.Name);
                        else
                        {
                            //then try toy
                            if (elem is Toy || elem.GetType().IsSubclassOf(typeof(Toy)))
                                stringList.Add(((Toy)elem).GetPath());

                            //then try view model
                            var viewModel = elem as IToyViewModel;
                            if (viewModel != null)
                                stringList.Add(viewModel.GetToy().GetPath());

                            //should be a string
                            var stringResult = elem as string;
                            if (stringResult != null)
                                stringList.Add(stringResult);

                            //try enum
                            if (elem is ImportField)
                            {
                                var importField = (ImportField)elem;
                                stringList.Add(Enum.GetName(typeof(ImportField), importField));
                            }
                        }

                        // else something unexpected, stop trying to convert it...
                    }
                    return stringList;
                }
            }
            return null;
        }
    }
}
