using System;

namespace BrasaVel.Data
{
	/// <summary>
	/// Marks a property on <see cref="IN_DataTyped{T}"/> as a script-able property that will return an object as output.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class OutputAttribute : Attribute
	{
		/// <summary>
		/// The output type is optional; when null, consumers fall back to the property type.
		/// </summary>
		public OutputAttribute(string description, Type outputType = null, bool hideFromUi = false)
		{
			// Description is the text shown for the output in the script browser.
			Description = description;
			OutputType = outputType;
			HideFromUi = hideFromUi;
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets optional output type (if output type is not set, it will return the output property type).
		/// </summary>
		public Type OutputType { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to hide the output property from the browser.
		/// </summary>
		public bool HideFromUi { get; set; }
	}
}
