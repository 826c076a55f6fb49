using System;

namespace BrasaVel.Data
{
   /// <summary>
   /// Marks a property on <see cref="IN_DataTyped{T}"/> as a script-able property that can be read
   /// from a loaded play script.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
   public class ParameterAttribute : Attribute
   {
      /// <summary>
      /// Parameters carry only a description and visibility, no type override as outputs have.
      /// </summary>
      public ParameterAttribute(string description, bool hideFromUi = false)
      {
         // Description is the text shown for the parameter in the script browser.
         Description = description;
         HideFromUi = hideFromUi;
      }

      /// <summary>
      /// Gets or sets the description.
      /// </summary>
      public string Description { get; set; }
		
      /// <summary>
      /// Gets or sets a value indicating whether to hide the output property from the browser.
      /// </summary>
      public bool HideFromUi { get; set; }
   }
}
