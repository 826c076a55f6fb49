/*
 * A labeled text-entry value with bindable text, read-only and invalid-display flags, and change
 * notification.
 */
using System.ComponentModel;
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface ITextEntryValue : IRefreshable, IHaveLabel, IHaveVisibilityCheck, INotifyPropertyChanged
{
	bool DisplayValueIsInvalid { get; }
	string BindableText { get; set; }
	bool IsReadOnly { get; set; }
}
