/*
 * Keeps static, process-wide state for a Word add-in: the Word application, the active window, the
 * Office task pane collection, and a map from each open document to its wrapper. The setters only
 * assign and check nothing, so readers see null until the values are set.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using System.Collections.Generic;

namespace Telbeno.Zalsatia.TaskPaneManager
{
    public static class AddInContext
    {
        private static Microsoft.Office.Interop.Word.Application _wordApplication = null;
        private static Microsoft.Office.Interop.Word.Window _activeWindow;
        private static CustomTaskPaneCollection _officeTaskPanes;

        /// <summary>
        /// Created once when the class loads and never replaced, because the property below has no
        /// setter; callers add and remove entries on this shared instance.
        /// </summary>
        private static Dictionary<Document, DocumentWrapper> _documentDictionary = new Dictionary<Document, DocumentWrapper>();


        public static Microsoft.Office.Interop.Word.Application WordApplication
        {
            get { return AddInContext._wordApplication; }
            set { AddInContext._wordApplication = value; }
        }

        public static Microsoft.Office.Interop.Word.Window ActiveWindow
        {
            get { return _activeWindow; }
            set { _activeWindow = value; }
        }

        public static CustomTaskPaneCollection OfficeTaskPanes
        {
            get { return _officeTaskPanes; }
            set { _officeTaskPanes = value; }
        }

        public static Dictionary<Document, DocumentWrapper> DocumentWrappers
        {
            get { return _documentDictionary; }
        }

        public static DocumentWrapper GetDocumentWrapper(Document searchDoc)
        {
            // Returns null for a document with no entry, where the dictionary indexer would throw;
            // a null searchDoc still throws ArgumentNullException from TryGetValue.
            DocumentWrapper docWrapper = null;

            //Try and locate our document wrapper
            bool foundIt = DocumentWrappers.TryGetValue(searchDoc, out docWrapper);

            //Did we find it in our wrapper dictionary?
            if (foundIt)
            {
                return docWrapper;
            }
            else
            {
                return null;
            }

        }

    }
}
