using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using UI.Navigation.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class ImportFileView : GarsaliaWindow
{
	/// <summary>
	/// Fixed width in device-independent units for columns keyed in the preview row.
	/// </summary>
	private static int _maxColSize = 158;

	public ImportFileView()
	{
		InitializeComponent();
	}

	private ImportFileViewModel _vm
	{
		get
		{
			return DataContext as ImportFileViewModel;
		}
	}

	private string _lastColumnHeader
	{
		get
		{
			// Header text of the last import format, or null when there is no view model.
			return _vm?.ImportFormats.BuildingValue.Last().ToString();
		}
	}

	private void PreviewParsedLines_OnAutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
	{
		var column = e.Column as GridViewDataColumn;

		if (!_vm.ImportPreviewResults.Any())
		{
			return;
		}

		var properties = _vm.ImportPreviewResults[0];
		var doubleProps = ((IDictionary<string, object>)properties).Keys;

		if (_lastColumnHeader.ToUpper() == column.Header.ToString().ToUpper())
		{
			// limit the grid width so the preview does not take over the window
			PreviewGrid.MaxWidth = (PreviewGrid.Columns.Count + 1) * _maxColSize;
		}

		column.TextAlignment = TextAlignment.Center;

		if (doubleProps.Contains(column.Header.ToString()))
		{
			column.DataFormatString = "F17"; //More than 17 on doubles causes duplicated numbers
			column.Width = _maxColSize;
		}
		else
		{
			column.Width = GridViewLength.Auto;
		}

		// The size handler ignores its event arguments, so null can be passed here.
		PreviewGrid_OnSizeChanged(sender, null);
	}

	private void PreviewGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
		double currentWidth = 0;
		foreach (GridViewColumn col in PreviewGrid.Columns)
		{
			// Adds one unit per column, so column widths of 158 and 40 give a MaxWidth of 200.
			currentWidth += col.ActualWidth + 1;
		}

		PreviewGrid.MaxWidth = currentWidth;
	}
}
