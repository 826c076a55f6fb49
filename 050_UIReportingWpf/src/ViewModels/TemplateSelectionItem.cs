/*
 * A template entry for a selection list; ItemName raises a change notification only when its value
 * actually changes, while FileName is a plain property.
 */
using UI.BusinessLogic.ViewModels.Base;

namespace UI.Reporting.Wpf.ViewModels;

public class TemplateSelectionItem : GarsaliaLightVmBase
{
    private string _itemName;

    public string ItemName
    {
        get => _itemName;
        set
        {
            if (value != _itemName)
            {
                _itemName = value;
                this.RaisePropertyChanged();
            }
        }
    }

    public string FileName { get; set; }
}
