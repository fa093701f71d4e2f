using System;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Telbeno.Zalsatia.TaskPaneManager;
using Xunit;

// AddInContext and the rake manager are static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telbeno.Zalsatia.TaskPaneManager.Tests
{
    // Word's stand-in and the add-in, joined as the add-in's entry joins them
    public abstract class AddInTest : IDisposable
    {
        protected readonly Application Word = new Application();
        protected readonly BaseAddInImpl AddIn = new TestAddIn();

        static AddInTest()
        {
            // mono has no WPF: the first method that mono compiles naming TaskPaneController throws
            // TypeLoadException, once; later ones compile and run while no controller is made. Take it here.
            try
            {
                new DocumentWrapper().RemoveTaskPane();
            }
            catch (TypeLoadException)
            {
            }
        }

        protected AddInTest()
        {
            AddInContext.WordApplication = Word;
            AddInContext.OfficeTaskPanes = new CustomTaskPaneCollection();
        }

        protected void Start()
        {
            AddIn.Startup(Word, EventArgs.Empty);
        }

        /// <summary>
        /// Shutdown_ClearsWrappers already calls Shutdown itself, so there it runs twice.
        /// </summary>
        public void Dispose()
        {
            AddIn.Shutdown();
        }

        private class TestAddIn : BaseAddInImpl
        {
            public override void SetupTaskPaneCreator()
            {
            }
        }
    }
}
