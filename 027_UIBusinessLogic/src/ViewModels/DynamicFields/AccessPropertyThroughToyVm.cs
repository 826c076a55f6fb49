/*
 * Pairs a dynamic data field with the toy view model it should read from, so the pair can be read,
 * named, serialized and rebound as one object. Reads go to the wrapped field with ToyVm as the
 * source. Serialize writes the wrapped field and then ToyVm, and the serializer constructor reads
 * them back in that same order.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
	[Blur("AccessPropertyThroughToyVm", 0)]
	public class AccessPropertyThroughToyVm : IDynamicDataField, IBlurSerializable, IDynamicDataFieldWithInstance
	{
		protected readonly IDynamicDataField _objectBeingDecorated;
		public IToyViewModel ToyVm { get; }

		public AccessPropertyThroughToyVm(IDynamicDataField objectBeingDecorated, IToyViewModel toyVm)
		{
			_objectBeingDecorated = objectBeingDecorated;
			ToyVm = toyVm;
		}

		/// <summary>
		/// The read order must match Serialize: decorated field first, then the toy view model.
		/// </summary>
		protected AccessPropertyThroughToyVm(BlurSerializer s) : this((IDynamicDataField)s.ReadObject(), (IToyViewModel)s.ReadObject()) { }

		#region Serialization

		public string Name => _objectBeingDecorated.Name;

		public void Serialize(BlurSerializer s)
		{
			s.Write(_objectBeingDecorated);
			s.Write(ToyVm);
		}

		#endregion Serialization

        #region IDynamicDataField

        public DynamicDataRetrievalStatus TryGetData(object instance, out string value)
		{
			// The instance argument is ignored; the data always comes from the bound ToyVm.
			return _objectBeingDecorated.TryGetData(ToyVm, out value);
		}

        #endregion IDynamicDataField

        #region IDynamicDataFieldWithInstance

        public IToyViewModel Instance => ToyVm;

		/// <summary>
		/// Rebinds the same field to another toy view model; a chart field keeps the chart
		/// decorator.
		/// </summary>
		public IDynamicDataFieldWithInstance CreateNew(IToyViewModel newInstance)
		{
			return _objectBeingDecorated.DecorateWithToyVm(newInstance);
		}

        #endregion IDynamicDataFieldWithInstance

        #region Overrides of Object

        public override string ToString()
		{
			// Example: if the toy is named Box and the wrapped field prints as Width, the result
			// is "Box.[Width]".
			return $"{ToyVm.Name.BindableText}.[{_objectBeingDecorated}]";
		}

        #endregion Overrides of Object
    }
}
