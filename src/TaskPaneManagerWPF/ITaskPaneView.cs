namespace Telbeno.Zalsatia.TaskPaneManager
{
	/// <summary>
	/// Common interface for Task Pane Views
	/// will implement:  bool PopulateView();
	/// returns true if the Task Pane is OK to show
	/// returns false if the specific test for showing a pane fail
	/// e.g. no Table of Contents fields for ToCPane
	/// </summary>
	public interface ITaskPaneView
	{
		/// <summary>
		/// Filling the view and the show test happen in one call.
		/// </summary>
		bool PopulateView();
	}
}
