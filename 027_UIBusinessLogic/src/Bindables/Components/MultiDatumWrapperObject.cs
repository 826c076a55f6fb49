using System;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.Bindables.Components
{
	/// <summary>
	/// Placeholder shown when the selected checks hold different datums; it equals only itself.
	/// </summary>
	public class MultiDatumWrapperObject : DatumWrapperObject
	{
		private readonly int _id;

		/// <summary>
		/// Prevents a default instance of the <see cref="MultiDatumWrapperObject"/> class from being created.
		/// </summary>
		private MultiDatumWrapperObject()
			: base(null)
		{
			// A random id keeps this hash apart from None, although both wrap a null datum.
			_id = Guid.NewGuid().GetHashCode();
		}

		/// <summary>
		/// Gets the instance that is used to represent differing datum choices across multiple checks.
		/// </summary>
		public static readonly MultiDatumWrapperObject Instance = new();

		/// <summary>
		/// Gets the label.
		/// </summary>
		public override string Label => DisplayProperty.MultipleWatermark;

		/// <summary>
		/// Gets the gdt label.
		/// </summary>
		public override string GDTLabel => DisplayProperty.MultipleWatermark;

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Reference equality, so this placeholder is removed from a list only as this exact
			// instance.
			return obj == this;
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}
	}
}
