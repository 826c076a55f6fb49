namespace UI.Licensing;

/// <summary>
/// If the view model has a Title property and the view supports titles
/// </summary>
public interface IViewModelWithTitle
{
	/// <summary>
	/// Read by views that show a title; implementers should return a displayable string.
	/// </summary>
	string Title { get; }
}

public interface IViewWithTitle
{
	/// <summary>
	/// Lets a window read its view model's title without knowing the concrete view model type.
	/// </summary>
	IViewModelWithTitle ViewModel { get; }
}
