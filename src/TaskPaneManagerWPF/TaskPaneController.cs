using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Office.Tools;
using Microsoft.Office.Interop.Word;

using Telbeno.Zalsatia.Common;
using System.Windows.Controls;
using System.Windows;

using Microsoft.Office.Core;
using System.Threading.Tasks;

namespace Telbeno.Zalsatia.TaskPaneManager
{
    /// <summary>
    /// Owns one CustomTaskPane for a document: a WinForms UserControl that hosts the WPF pane
    /// through an ElementHost.
    /// </summary>
    public class TaskPaneController : IDisposable
    {
        bool _layoutSet = false;
        bool _setPaneLayoutInProgress = false;

        #region member vars

		bool     _isDisposed = false;

		private object _taskPaneCreationLock = new object();
        private static int    _uniqueId = 0;
        #endregion


        #region constructor, destructor

		public TaskPaneController( DocumentWrapper docWrapper, CustomTaskPaneCollection collection, object window, ITaskPaneControlFactory tpc, TaskPaneType tpt )
		{
            _id = ++_uniqueId;
			// initialize
			AddInTaskPane  = null;
			Window         = window;
			Tpc            = tpc;
			_tpt           = tpt;
			_docWrapper    = docWrapper;
			// Created before SetupCustomTaskPane, which adds it to the collection and reads its
			// DPI.
			WinFormsTaskPane = new System.Windows.Forms.UserControl();

			// create a CustomTaskPane
			SetupCustomTaskPane( collection, window, docWrapper );
        }

		~TaskPaneController()
		{
            Tpc.DeleteUserControl();
			Dispose(false);
        }

		#endregion


        #region public functions

        /// <summary>
        /// Create and set up a CustomTaskPane.
        /// </summary>
		void SetupCustomTaskPane( CustomTaskPaneCollection collection, object window, DocumentWrapper wrapper )
		{
			// to create the CustomTaskPane,
            // typically someone adds the Pane before we get here so it isn't necessary
			try
			{
				// This throw lands in the general catch below: it is logged and shown, and the
				// constructor still returns.
				if( collection == null )
				{
					throw new System.InvalidOperationException( "In SetupCustomTaskPane, collection was null" );
				}
				

				// TenderSys and LDB_CA call the pane WordRake, others TelbenoNexis®; without a
				// window those two still pass null as the window.
				CustomTaskPane taskPane = null;

				// word has multiple TaskPanes
				if (window != null )
				{
					/// if telbeno configuration is lexistendersys or lexisjcc/ldb
                    if (TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.TenderSys) ||
                        TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.LDB_CA))

                        taskPane = collection.Add(WinFormsTaskPane, "WordRake", window);

                    else
                        taskPane = collection.Add(WinFormsTaskPane, "TelbenoNexis®", window);

                }

				else
				{
					//if telbeno configuration is lexistendersys

					if (TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.TenderSys) ||
						TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.LDB_CA))

                        taskPane = collection.Add(WinFormsTaskPane, "WordRake", window);


					else
                        taskPane = collection.Add(WinFormsTaskPane, "TelbenoNexis®");
                }
					

				//everything created o.k.
				AddInTaskPane = taskPane;
				// TenderSys and LDB_CA dock left, the rest right; the next line stops the user
				// moving it.
				if (TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.TenderSys) ||
					TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.LDB_CA))

					AddInTaskPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionLeft;
				else
					AddInTaskPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;

				AddInTaskPane.DockPositionRestrict = Microsoft.Office.Core.MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNoChange;

				
				// The factory's width is in points: 225 pt at 96 dpi gives 300 px; TenderSys and
				// LDB_CA then override it with 300.
				AddInTaskPane.Width = PointsToPixels(WinFormsTaskPane, Tpc.GetDefaultTaskPaneWidth(window));


				if (TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.TenderSys) ||
					TelbenoConfiguration.TelbenoConfigurationInstance.Adaptation.Equals(TelbenoAdaptation.LDB_CA))

					AddInTaskPane.Width = 300;

                
				// Must be set before LoadSavedPaneLayout, because Visible reads and writes the
				// pane only once this is true.
				IsTaskPaneObjectInitialized = true;

				LoadSavedPaneLayout(wrapper);

			}
            catch(Telbeno.Zalsatia.ExceptionHandler.TelbenoAuthenticationException)
            {
                // Only these two exception types leave the constructor; all others are logged and
                // shown.
                throw new Telbeno.Zalsatia.ExceptionHandler.TelbenoAuthenticationException();
            }
            catch (Telbeno.Zalsatia.ExceptionHandler.JobSubmissionServerException jobSubmissionServerException)
            {
                throw jobSubmissionServerException;
            }
            catch(Exception e)
			{
				// to avoid spurious failure to open the Task Pane
                // if you place a break point here you will not see the message box
                Logger.AddInTrace.WriteException(e);
				System.Windows.Forms.MessageBox.Show( e.Message );
			}
		}

		private int PointsToPixels( System.Windows.Forms.UserControl control, int points )
		{
			// Truncates: 100 pt at 120 dpi is 166.67, giving 166 px.
			using ( var g = control.CreateGraphics() )
				return (int)( points * g.DpiX / 72f );
		}

		private void AddInTaskPane_VisibleChanged( object sender, EventArgs e )
		{
			if( !((CustomTaskPane)sender).Visible ) 
				Dispose();
		}
        /// <summary>
        /// Sets up
        /// </summary>
        /// <param name="dw"></param>
        public void LoadSavedPaneLayout(DocumentWrapper dw)
        {
            // called when the Word Add-In opens
            // also called every time a document is opened
            lock (_taskPaneCreationLock)
            {
                // The lock makes the check and the flag one step; only the first call builds the
                // layout, and the flag is set even if that returned early.
                if (!_layoutSet)
                {
                    SetPaneLayout(dw, true);
                    _layoutSet = true;
                }
                else
                {
                   // Later calls just hand the existing WPF control the given document.
                   if (dw.TaskPane != null)
                        Tpc.Refresh(_wpfTaskPane, dw.Doc);
                }
            }
		}

		private void SetPaneLayout( DocumentWrapper dw, bool initializeCustomTaskPane )
		{
            // Re-entrant calls while a layout is being built return at once.
            if (_setPaneLayoutInProgress)
            {
                return;
            }
            _setPaneLayoutInProgress = true;

			// user clicked a button for a task pane
			// or a document has a task pane already open
			// create the UserControl and add it to the CustomTaskPAne if it is empty
			if( _wpfTaskPane != null )
				DeleteWPFTaskPane();

            // Always removes index 0, since removal shifts the rest down; count is read first so
            // the loop is bounded.
            int count = WinFormsTaskPane.Controls.Count;
            for (int itr = 0; itr < count; itr++)
            {
                var control = WinFormsTaskPane.Controls[0];
                if (control == null)
                    break;
                WinFormsTaskPane.Controls.Remove(control);

            }

			// A null control clears the flags and leaves the pane empty.
			_wpfTaskPane = Tpc.CreateUserControl( _tpt,dw.Doc,dw.OfficeWindow);

			if (_wpfTaskPane == null)
			{
                dw.CCFVisible = false;
                dw.CQVisible = false;
                dw.TOAVisible = false;

                // or dw.{foo}Visible will never turn off again.
				return;
			}

			_wpfTaskPane.IsVisibleChanged += _wpfTaskPane_IsVisibleChanged;

			// within a CustomTaskPane, you can only have a UserControl where the parent is a Forms.Control
			// for WPF, we need an ElementHost to wrap the UserControl
			ElementHost host = new System.Windows.Forms.Integration.ElementHost();
			// A CustomTaskPane holds only WinForms controls, so the WPF control sits in an
			// ElementHost filling the pane.
			host.Child = _wpfTaskPane; // the child, or real WPF content is the parent User Control
			host.Dock = System.Windows.Forms.DockStyle.Fill;
			WinFormsTaskPane.Controls.Add( host );
			_winFormsElementHost = host;

			bool taskPaneNeedsRefresh = true;

            //refresh only when the user control is not null 
			if (WPFTaskPane != null)
			{
                // this is True for the lifetime of the Word application
                // once it has been set to true.
                if ( initializeCustomTaskPane)
				{
					Visible = true;
					taskPaneNeedsRefresh = Tpc.RefreshTaskPane(_wpfTaskPane, _tpt);
				}
			}

			_setPaneLayoutInProgress = false;

			// RefreshTaskPane returning false hides the pane and clears all three flags.
			if( !taskPaneNeedsRefresh )
			{
				// the data CheckCiteFormat wants is not available or some other error occurred in this TaskPane type
				// close the selected pane
				dw.CCFVisible = false;
                dw.CQVisible = false;
                dw.TOAVisible = false;
				Visible = false;
			}
        }

		private void _wpfTaskPane_IsVisibleChanged( object sender, System.Windows.DependencyPropertyChangedEventArgs e )
		{
			try
			{
				if (AddInTaskPane != null)
				{
					AddInTaskPane.Visible = (bool)e.NewValue;
				}
			}
			catch( Exception ex )
			{
				Logger.AddInTrace.WriteException(ex);
			}
		}

#endregion


#region public properties

		public event EventHandler Closing;

		private void RaiseClosingEvent()
		{
			if( Closing != null )
			{
                Closing( this, new EventArgs() );
			}
		}
		int _id = 0;

		public int Id
		{
			get { return _id; }
		}

		public CustomTaskPane AddInTaskPane
		{
			get;
			set;
		}

		public System.Windows.Forms.UserControl WinFormsTaskPane
		{
			get;
			set;
		}

		public System.Windows.Controls.UserControl WPFTaskPane
		{
			get
			{
				if( _wpfTaskPane != null )
					return _wpfTaskPane;
				return null;
			}
		}

		public object Window
		{
			get;
			set;
		}

		public ITaskPaneControlFactory Tpc
		{
			get;
			set;
		}

		private TaskPaneType         _tpt;
		private DocumentWrapper      _docWrapper;
		private ElementHost        _winFormsElementHost = null;
		private System.Windows.Controls.UserControl _wpfTaskPane     = null;

		public bool IsTaskPaneObjectInitialized
		{
			get;
			set;
		}

		public bool Visible
		{
			get
			{
				if( IsTaskPaneObjectInitialized )
					return AddInTaskPane.Visible;

				return false;
			}
			set
			{
				if( IsTaskPaneObjectInitialized )
					AddInTaskPane.Visible = value;
			}
		}

		/// <summary>
		/// Remove a CustomTaskPane
		/// </summary>
		public void DeleteAddInTaskPane()
		{
			try
			{
				// No-op once disposed or when there is no pane; the WPF control is removed before
				// the pane leaves the collection.
				if( AddInTaskPane != null && !_isDisposed)
				{
					DeleteWPFTaskPane();
					
					AddInTaskPane.VisibleChanged -= AddInTaskPane_VisibleChanged;
					AddInContext.OfficeTaskPanes.Remove( AddInTaskPane );
					AddInTaskPane = null;
					IsTaskPaneObjectInitialized = false;
				}
			}
			catch( Exception e )
			{
				// handle the exception gracefully
                // to avoid application failure
                Logger.AddInTrace.WriteException(e);
			}
		}

		/// <summary>
		/// Remove a UserControl that might have been set up inside the CustomTaskPane
		/// </summary>
		private void DeleteWPFTaskPane()
		{
			// the existing user control has to be gc'ed first
			if( _wpfTaskPane != null )
			{
				// Unsubscribed first so the dropped control no longer drives the pane's
				// visibility.
				_wpfTaskPane.IsVisibleChanged -= _wpfTaskPane_IsVisibleChanged;
				_wpfTaskPane = null;
				WinFormsTaskPane.Controls.Remove( _winFormsElementHost );
				_winFormsElementHost.Dispose();
				_winFormsElementHost = null;
			}

		}
#endregion

#region IDisposable Members

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		protected virtual void Dispose( bool isDisposing) 
		{
			if( isDisposing )
			{
				if( !_isDisposed )
				{
					// Closing is raised at most once; the pane is deleted only while a WPF control
					// is present.
					RaiseClosingEvent();
					if (_wpfTaskPane != null & isDisposing)
						DeleteAddInTaskPane();
				}

				_isDisposed = true;
			}
		}

#endregion

    }
}
