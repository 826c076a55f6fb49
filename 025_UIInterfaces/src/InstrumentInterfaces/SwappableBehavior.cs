/*
 * Wraps any object as a selectable entry, recording its runtime type and producing a translated
 * display name. A ConstructionBehavior supplies its own name; any other object uses the optional
 * name function, so the name is null when that function is absent. A culture change raises
 * PropertyChanged for the tooltip and the name so bound views read the translated text again.
 * Equality and hashing use the translated name plus the wrapped type, so wrappers of different
 * objects of one type with one name compare equal. Because the name is translated on each read, it
 * is recomputed whenever compared.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Data.Metrology;
using GARSALIA.Core.Annotations;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.Interfaces.InstrumentInterfaces
{
	public class SwappableBehavior : ICultureChanged,INotifyPropertyChanged
	{
		private Func<string> _name;
		public SwappableBehavior(object toWrap, Func<string> name = null)
		{
			_name = name;
			// toWrap must not be null, since GetType is called on it directly.
			Type = toWrap.GetType();
			Data = toWrap;
		}
		public object Data { get; }
		public Type Type { get; }
		public string DescriptiveName => Data is ConstructionBehavior behavior ? behavior.DescriptiveName?.Translate() : _name?.Invoke().Translate();
		public string ToolTip => string.Format(PropertyStrings.Change_to__0_, DescriptiveName);

		public void OnCultureChanged()
		{
			OnPropertyChanged(nameof(ToolTip));
			OnPropertyChanged(nameof(DescriptiveName));
		}

		public event PropertyChangedEventHandler PropertyChanged;
		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public override bool Equals(object obj)
		{
			if(!(obj is SwappableBehavior other)) return false;
			return Equals(other);
		}

		protected bool Equals(SwappableBehavior other)
		{
			return DescriptiveName == other.DescriptiveName && Type == other.Type;
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return ((DescriptiveName != null ? DescriptiveName.GetHashCode() : 0) * 397) ^ (Type != null ? Type.GetHashCode() : 0);
			}
		}
	}
}
