/*
 * Hosts HUD content and reports the free area between its top and bottom bands so an owner can
 * arrange items inside it. Size changes of the top band, bottom band or blank HUD all invoke
 * ResizeAction, so the owner can query the region again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GARSALIA.Core;
using UI.WpfCore.CoreLogic;
using UI.WpfCore.Services;

namespace UI.Instruments.Views;

public partial class InstrumentHudView : UserControl
{
    public InstrumentHudView()
    {
        InitializeComponent();
    }

    public Action ResizeAction { get; set; }

    public NRectangle QueryAutoArrangeRegion()
    {
        // Applying the template first lets the named template parts be found even before the first
        // layout pass.
        ApplyTemplate();
        NRectangle nr = new();


        Viewbox hudTop = UiHelper.FindVisualChildren<Viewbox>(ThePresenter).FirstOrDefault(v => v.Name == "HudTop");

        ContentPresenter hudBottom =
            UiHelper.FindVisualChildren<ContentPresenter>(ThePresenter).FirstOrDefault(v => v.Name == "HudBottom");

        // If either band is not found, the default rectangle is returned. Example: a 600-high view
        // with an 80-high top and a 40-high bottom gives top-left (0, 80) and height 480.
        if (hudTop != null && hudBottom != null)
        {
            nr.TopLeft = new NVector2D(0, hudTop.ActualHeight);
            nr.Size = new NFreeVector2D(ActualWidth, ActualHeight - hudTop.ActualHeight - hudBottom.ActualHeight);
        }

        return nr;
    }


    private void HudTop_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        ResizeAction?.Invoke();
    }

    private void HudBottom_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        ResizeAction?.Invoke();
    }

    private void BlankHud_OnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        ResizeAction?.Invoke();
    }
}
