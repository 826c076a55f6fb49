/*
 * Adds a validation message and an invalid-path text to the base input attribute. Every other
 * constructor argument goes unchanged to InputAttribute's positional constructor.
 */
using System;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data
{
    [global::System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class InputAttributeWithValidation : InputAttribute
    {
        public InputAttributeWithValidation(string description, string validationMessage = null, int ordinalPosition = 0, bool isRequired = false, string defaultValue = "", string mappedArgument = null, int filterArgIndex = -1, bool hideFromUI = false, string constructor = "") : 
			base(description, ordinalPosition, isRequired, defaultValue, mappedArgument, filterArgIndex, hideFromUI, constructor)
        {
            ValidationMessage = validationMessage;
        }
        public string ValidationMessage { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null unless set as a named argument or
        /// assigned later.
        /// </summary>
        public string InvalidPath { get; set; }
    }
}
