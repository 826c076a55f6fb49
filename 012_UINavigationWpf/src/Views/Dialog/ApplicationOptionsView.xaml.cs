/*
 * Code-behind for the application options dialog, plus a selector that chooses an options page
 * template from an Options enum value. When the dialog closes, it queues a callback on the
 * application dispatcher that sets both the current culture and the current UI culture from the
 * current CultureSettings profile. The selector works only from the DataTemplate properties
 * assigned to it, and any of them may be null.
 */
using System.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Controls;
using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class ApplicationOptionsView
{
	public ApplicationOptionsView() : base(null)
	{
		InitializeComponent();
	}

	protected override void OnClosed(EventArgs e)
	{
		base.OnClosed(e);

		// BeginInvoke runs the culture change later, after the close has finished, on the
		// application's UI thread, so the culture is set for that thread and not for whatever
		// thread raised the close.
		Application.Current.Dispatcher.BeginInvoke(() =>
		{
			CultureInfo.CurrentCulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
			CultureInfo.CurrentUICulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
		});
	}
}

public class OptionsTemplateSelector : DataTemplateSelector
{
	public DataTemplate? Blank                 { get; set; }
	public DataTemplate? DefaultColorOptions   { get; set; }
	public DataTemplate? DisplayOptions        { get; set; }
	public DataTemplate? CADOptions            { get; set; }
	public DataTemplate? UnitsOptions          { get; set; }
	public DataTemplate? MeasurementOptions    { get; set; }
	public DataTemplate? SelectionOptions      { get; set; }
	public DataTemplate? ToleranceOptions      { get; set; }
	public DataTemplate? InterfaceOptions      { get; set; }
	public DataTemplate? GDTOptions            { get; set; }
	public DataTemplate? ReportingOptions      { get; set; }

	/// <summary>
	/// Each enum member returns the template property of the same name, except GraphicsOptions,
	/// which returns DisplayOptions; an unassigned property returns null.
	/// </summary>
	public override DataTemplate? SelectTemplate(object? item, DependencyObject container)
	{
		// A null item returns the Blank template instead of reaching the cast.
		if (item == null)
			return Blank;
		
		// The item is unboxed directly, so a non-Options item throws InvalidCastException, and an
		// Options value not listed below throws NotImplementedException.
		return (UI.Interfaces.Settings.Options)item switch
		{
			UI.Interfaces.Settings.Options.InterfaceOptions          => InterfaceOptions,
			UI.Interfaces.Settings.Options.SelectionOptions          => SelectionOptions,
			UI.Interfaces.Settings.Options.GraphicsOptions           => DisplayOptions,
			UI.Interfaces.Settings.Options.CADOptions                => CADOptions,
			UI.Interfaces.Settings.Options.UnitsOptions              => UnitsOptions,
			UI.Interfaces.Settings.Options.MeasurementOptions        => MeasurementOptions,
			UI.Interfaces.Settings.Options.ToleranceOptions          => ToleranceOptions,
			UI.Interfaces.Settings.Options.DefaultColorOptions       => DefaultColorOptions,
			UI.Interfaces.Settings.Options.GDTOptions                => GDTOptions,
			UI.Interfaces.Settings.Options.ReportingOptions          => ReportingOptions,
			_ => throw new System.NotImplementedException()
		};
	}
}
