using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Telbeno.Zalsatia.Common;
using Telbeno.Zalsatia.WordRake;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using Telbeno.Zalsatia.Logger;
using System.Net;

// singleton Word interface
namespace Telbeno.Zalsatia.TaskPaneManager
{
    /// <summary>
    /// Static holder for the Word application and task pane collection; its wrapper map is the one
    /// AddInContext.DocumentWrappers returned when this type was first initialized.
    /// </summary>
    public static class AddinContext
    {
        private static Microsoft.Office.Interop.Word.Application _wordApplication = null;
        private static Microsoft.Office.Tools.CustomTaskPaneCollection _officeTaskPanes = null;
        /// <summary>
        /// The reference is read once, so a dictionary AddInContext assigns later would not be seen
        /// here.
        /// </summary>
        private static Dictionary<Document, DocumentWrapper> _documentDictionary = AddInContext.DocumentWrappers;

        public static Microsoft.Office.Interop.Word.Application WordApplication
        {
            get
            {
                return _wordApplication;
            }
            set
            {
                _wordApplication = value;
            }
        }

        public static Microsoft.Office.Tools.CustomTaskPaneCollection OfficeTaskPanes
        {
            get
            {
                return _officeTaskPanes;
            }
            set
            {
                _officeTaskPanes = value;
            }
        }

        public static Dictionary<Document, DocumentWrapper> DocumentWrappers
        {
            get
            {
                return _documentDictionary;
            }
        }

        public static DocumentWrapper GetDocumentWrapper(Document searchDoc)
        {
            DocumentWrapper dw = null;
            // Returns null for untracked documents; a null key makes TryGetValue throw.
            if (_documentDictionary.TryGetValue(searchDoc, out dw))
                return dw;

            return null;
        }
    }

    /// <summary>
    /// C:\Development\CheckCiteFormat\CCF\CCFInterop_Lib\Util\CCFContext.cs has 
    /// a conflicting Dispatcher class
    /// 
    /// </summary>
    public static class AddInThreadSynchronization
    {
        /// <summary>
        /// Both stay null until Startup assigns them.
        /// </summary>
        public static Dispatcher Dispatcher   { get; set; }
        public static SynchronizationContext Context { get; set; }
    }

    #region abstract class BaseAddInImpl : IDisposable

    /// <summary>
    /// Handlers for Startup / Shutdown are called here
    /// Events are wired to handlers for application events
    /// When a document is opened (and the add-in is installed) a "document wrapper"
    /// is created to manage the Office ribbon
    /// </summary>
    public abstract partial class BaseAddInImpl : IDisposable
    {
        protected ITaskPaneControlFactory _tpc;
        private Microsoft.Office.Interop.Word.Documents _documents;

        #region singleton pattern

        /// <summary>
        /// Null until Startup runs; the constructor does not set it.
        /// </summary>
        public static BaseAddInImpl Instance
        {
            get
            {
                return _instance; // the instance set after construction/Startup
            }
        }

        static BaseAddInImpl _instance = null;
        static System.Object _lock = new System.Object();

        #endregion


        // make the derived classes define this function
        public abstract void SetupTaskPaneCreator();

        public BaseAddInImpl()
        {
        }

        /// <summary>
        /// performs startup actions that have to happen no matter which Office product is the client. 
        /// Implemented in BaseAddInImpl because
        /// install a SynchronizationContext / Dispatcher
        /// turn on Aero
        /// </summary>
        public void Startup( object sender, EventArgs e )
        {
            // Any failure is logged and swallowed, so the remaining steps are skipped and Startup
            // still returns normally.
            try
            {
                // singleton pattern instance for the derived class
                _instance = this;
                
                // otherwise task pane threads cannot get back to the main thread to create objects.
                AddInThreadSynchronization.Dispatcher = Dispatcher.CurrentDispatcher;
                AddInThreadSynchronization.Context    = SynchronizationContext.Current;

                // might be needed.
                if (SynchronizationContext.Current == null)
                {
                    // The parameterless constructor binds to the current thread's dispatcher, the
                    // same one stored in Dispatcher.
                    AddInThreadSynchronization.Context = new DispatcherSynchronizationContext();
                }

                // otherwise the task panes won't render properly
                // or might not appear at all
                System.Windows.Forms.Application.EnableVisualStyles();

                // Runs before the handlers and document setup because every DocumentWrapper is
                // given _tpc when it is created.
                SetupTaskPaneCreator();
                SetupEventHandlers();
                SetupDocuments();
                // The OR keeps protocols already enabled and adds TLS 1.2; it is skipped if an
                // earlier step throws.
                EnhanceTlsSecurity();
            }
            catch (Exception ex)
            {
                AddInTrace.WriteException(ex);
            }
        }


		/// <summary>
		/// Add the TLS1.2 flag to services points.
		/// </summary>
		private static void EnhanceTlsSecurity()
		{
			//It is necessary to add the Tls12 flag to SecurityProtocol.
			ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }

        public DocumentWrapper GetDocumentWrapper(Document searchDoc)
        {
            DocumentWrapper dw = null;
            // Reads AddInContext directly rather than through AddinContext.
            if (AddInContext.DocumentWrappers.TryGetValue(searchDoc, out dw))
                return dw;

            return null;
        }

        // called when a user creates a document (Word calls NewDocument)
        private void Application_WindowActivate(Microsoft.Office.Interop.Word.Document document, Microsoft.Office.Interop.Word.Window Wn)
        {
            // want to keep around some data for the Ribbon, not the entire doc
            AddDocumentWrapper(document);
        }

        // called when a user creates a document (Word calls NewDocument)
        public void Application_DocumentNew(Microsoft.Office.Interop.Word.Document document)
        {
            // Stale entries are purged before the new document is added.
            RemoveOrphanDocuments();
            AddDocumentWrapper(document);
        }

        // called when a user opens an existing document
        private void Application_DocumentOpen(Microsoft.Office.Interop.Word.Document document)
        {
            RemoveOrphanDocuments();
            AddDocumentWrapper(document);
        }

        // this was created to cure a bug that happens when WPF Cue Card displays document load status after Word has closed a document.
        // previously Word was sending Quit before disposing COM interop document objects.
        // now we use the fact that some COM Interop code will throw an exception indicating the COM object is no longer valid.
        private void RemoveOrphanDocuments()
        {
            // Keys are collected and removed afterwards because changing a Dictionary while
            // enumerating it throws.
            List<Document> docs = new List<Document>();
            foreach (KeyValuePair<Document, DocumentWrapper> kvp in AddInContext.DocumentWrappers)
            {
                DocumentWrapper dw = kvp.Value;
                Document doc = dw.Doc;
                try
                {
                    // A document without an active window counts as closed. If this access throws,
                    // the entry is left in place.
                    if (doc.ActiveWindow == null)
                    {
                        docs.Add(kvp.Key);
                        dw.DocumentWrapper_Close();
                    }
                }
                catch (Exception) // COM interop exception says doc is no longer valid
                {
                    // do nothing
                }
            }
            foreach (Document doc in docs)
            {
                AddInContext.DocumentWrappers.Remove(doc);
            }

        }

        /// <summary>
        /// Window activation calls this repeatedly; ContainsKey keeps one wrapper per document. A
        /// failing constructor leaves the document without a wrapper.
        /// </summary>
        private void AddDocumentWrapper(Microsoft.Office.Interop.Word.Document document)
        {
            try
            {
                if (!AddInContext.DocumentWrappers.ContainsKey(document))
                {
                    DocumentWrapper dw = new DocumentWrapper(document, _tpc);
                    AddInContext.DocumentWrappers.Add(document, dw);
                }
            }
            catch (Exception)
            {
                // handle the exception gracefully
                // to avoid application failure
            }
        }

        /// <summary>
        // called when a user shuts Word down
        /// </summary>
        public void Shutdown()
        {
            // Each wrapper's objects are removed before the map is cleared after the loop.
            foreach (DocumentWrapper dw in AddInContext.DocumentWrappers.Values)
            {
                dw.RemoveObjects();
            }

            AddInContext.DocumentWrappers.Clear();
        }

        #region IDisposable Members

        /// <summary>
        /// SuppressFinalize stops the finalizer from running a second cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize( this );
        }

        ~BaseAddInImpl()
        {
            Dispose( false );
        }

        /// <summary>
        /// Empty here; derived classes override it and release managed objects only when disposing
        /// is true.
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
        }

        #endregion
    }

	#endregion
}
