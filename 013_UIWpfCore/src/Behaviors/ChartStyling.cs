/*
 * Plain settable holders for chart text styling: one ChartAxisStyle each for the X axis, the Y
 * axis and the title, each with text, font size, brush and weight.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls.ChartView;

namespace UI.WpfCore.Behaviors;

public class ChartStyling 
{
    public ChartAxisStyle XAxisStyle { get; set; }
    public ChartAxisStyle YAxisStyle { get; set; }
    public ChartAxisStyle TitleAxisStyle { get; set; }
}

public class ChartAxisStyle
{
    public string AxisTextTitle { get; set; }
    public double AxisTextFontSize { get; set; }
    public Brush AxisTextForeground { get; set; }
    public FontWeight AxisTextFontWeight { get; set; }
}
