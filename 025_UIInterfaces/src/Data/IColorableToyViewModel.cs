/*
 * A toy view model that can be colorized. It joins the shared toy view model contracts with one
 * settable flag that switches special coloring on or off.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.ComponentModel;

public interface IColorableToyViewModel : IToyViewModel,
                                          INotifyPropertyChanged,
                                          IHaveToyVmEventManager,
                                          IExposeToy,
                                          IExposeToy<Toy>,
                                          IRefreshable,
                                          IBlurSerializable
{
    bool UsingSpecialColor { get; set; }
}
