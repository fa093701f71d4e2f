using Microsoft.Office.Interop.Word;

namespace Telbeno.Zalsatia.TaskPaneManager
{
    public abstract partial class BaseAddInImpl
    {
        /// <summary>
        /// wire Word's application events to the handlers
        /// </summary>
        private void SetupEventHandlers()
        {
            // AddInContext.WordApplication must be set before this runs; null here throws
            // NullReferenceException.
            Microsoft.Office.Interop.Word.Application application = AddInContext.WordApplication;
            application.NewDocument += Application_DocumentNew;
            application.DocumentOpen += Application_DocumentOpen;
            application.WindowActivate += Application_WindowActivate;
        }

        /// <summary>
        /// wrap the documents that Word has open already
        /// </summary>
        private void SetupDocuments()
        {
            // Documents open before the handlers were attached raised no event here, so they are
            // wrapped now.
            _documents = AddInContext.WordApplication.Documents;
            foreach (Document document in _documents)
            {
                AddDocumentWrapper(document);
            }
        }
    }
}
