using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.GDT;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
	/// <summary>
	/// This class is used to create a wrapper around datum toys so that they
	/// can be stored in a property and show up properly in their combo box.
	/// </summary>
	public class DatumWrapperObject : RefreshableVmBase, IDatumWrapperObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DatumWrapperObject"/> class.
		/// </summary>
		/// <param name="datum"> The datum toy to wrap around.</param>
		public DatumWrapperObject(ICanBeDatum datum)
		{
			DatumToy = datum;
		}

		/// <summary>
		/// Gets the datum toy assigned to this instance of the DatumWrapperObject.
		/// </summary>
		public ICanBeDatum DatumToy { get; }

		/// <summary>
		/// Gets the label.
		/// </summary>
		public virtual string Label => DatumToy == null ? PropertyStrings._none_ : DatumToy.DatumLabel + " (" + DatumToy.Name + ")";

		/// <summary>
		/// Gets the gdt label.
		/// </summary>
		public virtual string GDTLabel => DatumToy?.DatumLabel ?? "";

		/// <summary>
		/// A helper method to create a datumWrapper around a datum based on whether the datumLabel has a value or not.
		/// </summary>
		/// <param name="datum"> The datumtoy (ICanBeDatum) toy passed in. </param>
		/// <returns> Either a wrapped datum or null based on the datumlabel. </returns>
		public static DatumWrapperObject WrapIfHasLabel(ICanBeDatum datum)
		{
			// Null or a datum with an empty label gives null rather than a wrapper.
			return !string.IsNullOrEmpty(datum?.DatumLabel)
				? new DatumWrapperObject(datum)
				: null;
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return Label;
		}

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Two wrappers around the same datum are equal, so list searches and combo matching
			// work across rebuilt lists.
			if (obj is not DatumWrapperObject wrapped)
			{
				return false;
			}

			return (wrapped.DatumToy == DatumToy);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// Throws for a null DatumToy; None and Multiple override this for that reason.
			return DatumToy.GetHashCode();
		}
	}
}
