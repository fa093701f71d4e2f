using System.Windows.Controls;
using Microsoft.Office.Interop.Word;
using Telbeno.Zalsatia.Common;

namespace Telbeno.Zalsatia.TaskPaneManager
{
	/// <summary>
	/// Chooses which pane CreateUserControl builds and which pane RefreshTaskPane refreshes.
	/// </summary>
	public enum TaskPaneType {CheckCiteFormat,
                              QuoteCheck,
                              TOC,
                              WordRake,
                              Search};
    /// <summary>
	/// 
	/// specific Task Pane view Manager Controller
	/// has a collaboration with the Controller in the MVC design.
	/// 
	/// </summary>
	public interface ITaskPaneControlFactory
	{
		
        /// <summary>
        /// Get the User Control object from the factory
        /// </summary>
        UserControl CreateUserControl( TaskPaneType tpt, Document doc, IOfficeWindow officeWindow);

		void DeleteUserControl();
	
		ITaskPaneView View { get; }

		/// <summary>
		/// The window is untyped so that each implementation can accept its own window object.
		/// </summary>
		int GetDefaultTaskPaneWidth( object window );

		/// <summary>
		/// remove views for any Documents that had to have a new data pull.
		/// 
		/// </summary>
		void Refresh( UserControl _wpfTaskPane, Document doc );


		bool RefreshTaskPane(UserControl _wpfTaskPane, TaskPaneType tpt );
	}
}
