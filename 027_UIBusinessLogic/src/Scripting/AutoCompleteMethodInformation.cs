using System;
using System.Collections.Generic;

namespace UI.BusinessLogic.Scripting
{
    /// <summary>
    /// stores method arguments for autocomplete feature.
    /// </summary>
    public class AutoCompleteItem : List<ValueDetail>
    {
        /// <summary>
        /// Holds the candidate values for one argument of type argType; the list items are the
        /// offered values.
        /// </summary>
        public AutoCompleteItem(Type argType)
        {
            ArgumentType = argType;
        }

        public Type ArgumentType { get; private set; }
        /// <summary>
        /// Set when the argument sits inside a list rather than standing alone.
        /// </summary>
        public bool InAList { get; set; }
    }

    public class AutoCompleteItems : List<AutoCompleteItem>
    {
    }

    /// <summary>
    /// stores parameter defaults from invoke, for when that is what was supplied to the ToyVm
    /// </summary>
    public class ValueDetail
    {
        public object Value { get; set; }
        public string Description { get; set; }
        public object Source { get; set; }

        public ValueDetail()
        {

        }
    }
}
