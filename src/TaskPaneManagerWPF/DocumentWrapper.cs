using System;
using System.Collections.Generic;
using Microsoft.Office.Tools;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Telbeno.Zalsatia.WordRake;
using Telbeno.Zalsatia.Common;
using Telbeno.Zalsatia.Logger;
using Microsoft.Office.Core;
namespace Telbeno.Zalsatia.TaskPaneManager
{
    /// <summary>
    /// Wraps one Word document: its task pane controller and the WordRake commands run on it.
    /// </summary>
    public class DocumentWrapper
    {
        ITaskPaneControlFactory _tpc;

		#region public properties

		public bool         WordRakeVisible { get; set; }
        public bool            CCFVisible { get; set; }
        public bool             CQVisible { get; set; }
        public bool            TOAVisible { get; set; }
        public bool     IsBackStageClicked { get; set; }
        public bool         IsLNTabClicked { get; set; }

		private Microsoft.Office.Interop.Word.Document _doc;

		public Microsoft.Office.Interop.Word.Document Doc
		{
			get
			{
				return _doc;
			}
		}

        public Microsoft.Office.Tools.CustomTaskPane AddInTaskPane
        {
            get 
            {
                if (_taskPane != null)
                    return _taskPane.AddInTaskPane;

                return null;
            }
        }

        public TaskPaneController TaskPane
        {
            set
            {
                _taskPane = value;
            }
            get
            {
                return _taskPane;
            }
        }

        public Telbeno.Zalsatia.Common.IOfficeWindow OfficeWindow
        {
            set
            {
                _officeWindow = value;
            }
            get
            {
                return _officeWindow;
            }
        }

        private TaskPaneController _taskPane      = null;
        private IOfficeWindow      _officeWindow  = null;

#endregion

#region constructor

		// default c'tor for stuff that doesn't reference an Office document
		public DocumentWrapper()
		{
			// manager is static, so all wrappers share one WordRakeManager; each constructor
			// resets it to Current.
			manager = WordRakeManager.Current;
		}
		
		/// <summary>
		/// Constructor for Word
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="tpc"></param>
		public DocumentWrapper( Document doc, ITaskPaneControlFactory tpc)
        {
			// WordRake
			manager = WordRakeManager.Current;
			_doc = doc;
			_tpc = tpc;
			_taskPane = null;
			CCFVisible = false;
			CQVisible = false;
            TOAVisible = false;
			Window window = AddInContext.WordApplication.ActiveWindow;
		}
		#endregion

#region TaskPane

		// called by the the Ribbon Button to add the Category Stack TaskPane for Word

		/// <summary>
        /// Create the task pane
        /// </summary>
		public void CreateTaskPane( TaskPaneType tpt )
		{
			// moving code to this location because standard and commenting have roughly the same code
				if( TaskPane == null)
				{
					// The first call builds the controller, whose constructor already loads the
					// layout; later calls only reload it.
					TaskPane = new TaskPaneController( this, AddInContext.OfficeTaskPanes, Doc.ActiveWindow, _tpc,  tpt);
				}
				else
				{
					TaskPane.LoadSavedPaneLayout( this );
				}

				// The pane stays only while one of the three visibility flags is set; otherwise it
				// is removed.
				if( CCFVisible || CQVisible || TOAVisible)
				{
					// controller doesn't handle this property VisibleChanged event
					AddInTaskPane.Visible = true;
					AddInTaskPane.VisibleChanged += AddInTaskPane_VisibleChanged;
				}
				else
				{
					RemoveTaskPane();
				}

			}

#endregion

#region WordRake API calls

		private static WordRakeManager manager;
		
	    public void PerformRake()
		{
			// A selection longer than one character is raked as it stands; anything shorter rakes
			// the whole document.
			if (_doc.Application.Selection.Text.Length > 1)
			{
				_doc.Application.Selection.Select();
			}
			else
			{
				_doc.Content.Select();
			}

			// used an existing manager
			if (manager != null)
			{
				manager.PerformRake(_doc);
				// PerformRake leaves the cursor collapsed, which matches no suggestion, so this
				// applies nothing and only selects the first one.
				manager.AcceptGotoNext(_doc);
				if (manager.undoRake)
				{
					Telbeno.Zalsatia.Common.MessageBox.Show(Telbeno.Zalsatia.Common.CommonFunctions.GetFromResource("WordRakeNoCorrection"), Telbeno.Zalsatia.Common.CommonFunctions.GetFromResource("TelbenoNexisCaption"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0);
					WordRakeVisible = false;
				}
			}
			else
			{
				manager = new WordRakeManager();
				manager.PerformRake(_doc);
				manager.AcceptGotoNext(_doc);
			}

			// WordRake injects a special record into the document that causes Word to show non-existent Author.
			// WordRake draws authoring only if the Author is WordRake.
			// WordRake fixes the record only if it draws authoring.
			// If the WordRake record exists but the user opens a document without doing WordRake, the special record always shows.
			// This always happens for the screen shot and once or twice during a WordRake session. 
			// Fixed by checking for and repairing the record after WordRake is done doing authoring.
			string author = AddInContext.WordApplication.UserName;
			// Only an empty name or the one WordRake sets is replaced; e.g. user name alex gives
			// initials AL.
			if (string.IsNullOrEmpty(author) || author == "WordRake")
			{
				AddInContext.WordApplication.UserName = System.Environment.UserName;
				AddInContext.WordApplication.UserInitials = System.Environment.UserName.Substring(0, 2).ToUpperInvariant();
			}
		}


		// WordRake HotKey Events
		public void AcceptRake()
		{
			// Every manager call below is a no-op after CloseRake has cleared the shared manager.
			if (manager != null)
				manager.Accept(_doc);

		}

		// Next is not Selected, Accepts Next Change only
		public void AcceptNext()
		{
			if (manager != null)
				manager.AcceptGotoNext(_doc);

		}

		//Rejects Next
		public void RejectNext()
		{
			if (manager != null)
				manager.RejectGotoNext(_doc);

		}

		public void Reject()
		{
			if (manager != null)
				manager.Reject(_doc);
		}

		public void RejectAll()
		{
			if (manager != null)
			{
				// Selecting all content first makes Reject drop every pending suggestion of this
				// document; the text is left unchanged.
				_doc.Content.Select();
				manager.Reject(_doc);
				Selection sel = _doc.Application.Selection;

				object nullValue = Type.Missing;

				// Type.Missing for both arguments collapses the selection so nothing stays
				// highlighted.
				sel.Move(ref nullValue, ref nullValue);
			}
		}

		public bool HasPendingSuggestion()
		{
			if (manager != null)
				return manager.HasPendingSuggestion(_doc.ActiveWindow);

			return false;
		}

		public void AddInTaskPane_VisibleChanged(object sender, EventArgs e)
		{
			//Task Pane Closed action
			try
			{
                var taskPane = (CustomTaskPane)sender;
                // Hiding by backstage keeps the controller and flags; any other hide disposes it.
                // The manager is dropped either way.
                if (!taskPane.Visible)
				{
                    if (!IsBackStageClicked)
                    {
                        if (TaskPane != null)
                        {
                            CCFVisible = false; CQVisible = false; TOAVisible = false;
                            _taskPane.Dispose();
                            _taskPane = null;
                        }
                    }

					//Prevents WordRake from popping up on the other Task Panes
					CloseRake();
                }
				// Reset on every event, so a backstage click covers only the next visibility
				// change.
				IsBackStageClicked = false;
			}
			catch (Exception ex)
			{
				AddInTrace.WriteException(ex);
			}
		}

		//Nullafies the WordRake Manager on closing the Task Pane
		public void CloseRake()
		{
			try
			{
				// Static field: this clears the manager for every wrapper, and the next
				// PerformRake starts a new one without earlier pending suggestions.
				manager = null;
			}
			catch (Exception ex)
			{
				AddInTrace.WriteException(ex);
			}
		}

		public bool IsSuggestionSelected()
		{
			if (manager != null)
				return WordRakeManager.Current.IsSuggestionSelected(Doc.ActiveWindow);

			return false;
		}
#endregion

#region Task Pane management

		public void RemoveTaskPane()
		{
			if (TaskPane != null)
                { TaskPane.DeleteAddInTaskPane(); }

		    TaskPane = null;
        }


		public void DocumentWrapper_Close()
		{
			//Nullafying Word.Document and removing Task Pane on Document close events

			OnClosing();

			// OnClosing has already run, before the pane and document are dropped, so overrides
			// still see Doc.
			if( _taskPane != null)
				AddInContext.OfficeTaskPanes.Remove( TaskPane.AddInTaskPane );

			_taskPane =  null;
			_doc      = null;

		}

		protected virtual void OnClosing()
		{
		}
#endregion
		#region IDisposable Members

		/// <summary>
		/// invoked in response to the Shutdown event 
		/// </summary>
		public virtual void RemoveObjects()
		{
         }
        #endregion
    }
}
