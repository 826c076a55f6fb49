using System;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
	/// <summary>
	/// One shared instance stands for "no datum"; its DatumToy is null, and it equals only itself.
	/// </summary>
	public class NoneDatumWrapperObject : DatumWrapperObject
	{
		private readonly int _id;

		/// <summary>
		/// Prevents a default instance of the <see cref="NoneDatumWrapperObject"/> class from being created.
		/// </summary>
		private NoneDatumWrapperObject()
			: base(null)
		{
			// A random id gives a hash that differs from other null-datum wrappers; it is fixed
			// for the life of the process.
			_id = Guid.NewGuid().GetHashCode();
		}

		/// <summary>
		/// Gets the instance that is used to represent the absence of a choice for datums.
		/// </summary>
		public static readonly NoneDatumWrapperObject Instance = new();

		/// <summary>
		/// Gets the label.
		/// </summary>
		public override string Label => PropertyStrings._none_;

		/// <summary>
		/// Gets the gdt label.
		/// </summary>
		public override string GDTLabel => PropertyStrings._none_;

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Reference equality, so None never equals Multiple or a plain wrapper around null.
			return obj == this;
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			return _id.GetHashCode();
		}
	}
}
