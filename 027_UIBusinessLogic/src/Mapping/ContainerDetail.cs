/*
 * Describes how a container panel is shown: whether it is expanded or clips its content, its style
 * key, and delegates that are asked for its header, lock and visibility state. Two subclasses add
 * a button or a checkbox to the header, and the checkbox variant reads its state through a
 * delegate on every access.
 */
using System;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.Mapping;

public class ContainerDetail
{
    public ContainerDetail()
    {
        // Content is clipped unless a caller turns it off; the other flags start false and the
        // delegates start null.
        ClipContent = true;
    }

    public bool IsExpanded { get; set; }
    public bool ClipContent { get; set; }
    public string PreferedStyle { get; set; }
    public Func<string> HeaderString { get; set; }
    public Func<bool> IsContentLocked { get; set; }
    public Func<bool> IsVisible { get; set; }
    public bool AlwaysShow { get; set; }
    public bool ShowBasedOnIsVisible { get; set; }

    public static ContainerDetail CreateHiddenContainer()
    {
        return new ContainerDetail()
        {
            IsExpanded = false,
            IsVisible = () => false
        };

    }
}

public class ContainerDetailWithButton : ContainerDetail
{
    public ContainerDetailWithButton()
    {
        PreferedStyle = "ExpanderWithButtonStyle";
    }
    public ButtonValue Button { get; set; }
    
    public string ButtonTemplate { get; set; }

    public string ButtonDescription { get; set; }

}

public class ContainerDetailWithCheckBox : ContainerDetail
{
    private Func<BoolValue> _isChecked;
    private string _onCheckedDescription;

    public ContainerDetailWithCheckBox(Func<BoolValue> isChecked, string preferredStyle, bool alwaysShow = true) : base()
    {
        _isChecked = isChecked ?? throw new ArgumentNullException(nameof(isChecked));
        
        IsExpanded = false;
        PreferedStyle = preferredStyle;
        AlwaysShow = alwaysShow;
        
    }
    
    /// <summary>
    /// A description set explicitly wins; otherwise the current checkbox label is used, or null
    /// when the delegate returns null.
    /// </summary>
    public string OnCheckedDescription { get => _onCheckedDescription??IsChecked?.Label; set => _onCheckedDescription = value; }
    public BoolValue IsChecked => _isChecked();
    
    
}
