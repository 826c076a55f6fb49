using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// Factory for integer parameters
	/// </summary>
	public class IntParameterDisplayPropFactory : ParameterDisplayPropFactoryBase<IActionParamInt, IntIterator>
	{
		public static readonly IntParameterDisplayPropFactory Instance = new IntParameterDisplayPropFactory();

		protected override IntIterator CreateDisplayProperty(IActionParamInt parameter)
		{
			// Any limits are applied only when the parameter also implements IRangedValue of int;
			// otherwise the value has no bounds.
			var val = new IntValue(
							() => Facade,
							() => GetLabel(parameter),
							DisplayPropertyTooltip.None,
							parameter.isReadOnly)
			{
				DataSource = () => parameter.value,
				CommandWhenChanged = (newVal) => GetCommand(parameter, newVal)
			};

			if (parameter is IRangedValue<int> ranged)
			{
				val.MinValue = ranged.MinRange;
				val.MaxValue = ranged.MaxRange;
			}
			// The iterator wraps the value and needs the same command factory so that stepping the
			// value also sends a set-value command.
			return new IntIterator(() => Facade, val, (newVal) => GetCommand(parameter, newVal));
		}
	}
}
