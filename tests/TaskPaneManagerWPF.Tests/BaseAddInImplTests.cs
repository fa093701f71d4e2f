/*
 * Checks that Startup wraps the documents Word already has, records its thread's dispatcher and
 * context, enables TLS 1.2 and follows Word's document events, and that Shutdown empties the
 * wrapper table.
 */
using System.Net;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace Telbeno.Zalsatia.TaskPaneManager.Tests
{
    public class BaseAddInImplTests : AddInTest
    {
        [Fact]
        public void Startup_WrapsOpenDocumentsAndWiresEvents()
        {
            // This document is made before Start, while no handler is wired, so its wrapper has to
            // come from the walk over the documents already open.
            Document open = Word.Documents.Add();

            Start();

            Assert.Same(AddIn, BaseAddInImpl.Instance);
            Assert.Same(Dispatcher.CurrentDispatcher, AddInThreadSynchronization.Dispatcher);
            Assert.Same(SynchronizationContext.Current, AddInThreadSynchronization.Context);
            Assert.True(ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Tls12));
            Assert.Same(open, AddIn.GetDocumentWrapper(open).Doc);
            Document created = Word.Documents.Add();
            Assert.NotNull(AddIn.GetDocumentWrapper(created));
        }

        [Fact]
        public void DocumentEvents_GiveOneWrapperEach_AndDropClosedDocuments()
        {
            Start();
            Document created = Word.Documents.Add();
            string file = System.IO.Path.GetTempFileName();
            Document opened = Word.Documents.Open(file);
            System.IO.File.Delete(file);
            DocumentWrapper wrapper = AddIn.GetDocumentWrapper(created);

            created.Activate();
            Assert.Same(wrapper, AddInContext.GetDocumentWrapper(created));
            Assert.Same(wrapper, AddinContext.GetDocumentWrapper(created));
            // Dropping the opened document's wrapper lets the test show that activating the
            // document makes a new one; the count of two then covers both documents.
            AddInContext.DocumentWrappers.Remove(opened);
            opened.Activate();
            Assert.NotNull(AddIn.GetDocumentWrapper(opened));
            Assert.Equal(2, AddInContext.DocumentWrappers.Count);

            created.Close();
            // After the close, the count stays at two because the closed document's wrapper is
            // gone and the new document's wrapper has been added.
            Word.Documents.Add();
            Assert.Null(AddIn.GetDocumentWrapper(created));
            Assert.Null(wrapper.Doc);
            Assert.Equal(2, AddInContext.DocumentWrappers.Count);
        }

        [Fact]
        public void Shutdown_ClearsWrappers()
        {
            Word.Documents.Add();
            Start();

            AddIn.Shutdown();

            Assert.Empty(AddInContext.DocumentWrappers);
        }
    }
}
