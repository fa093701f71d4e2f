using System;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Telbeno.Zalsatia.TaskPaneManager;

namespace RakeExample
{
    // the host's part (Word's stand-in) and the add-in entry's: start the add-in, rake each file named, shut down
    public static class Program
    {
        private class ExampleAddIn : BaseAddInImpl
        {
            // the add-in's panes are WPF, which mono lacks: no pane factory is handed in
            public override void SetupTaskPaneCreator()
            {
            }
        }

        public static void Main(string[] args)
        {
            // AddInContext is filled before Startup, since the add-in's setup reads Word and the
            // pane collection from it.
            Application word = new Application();
            AddInContext.WordApplication = word;
            AddInContext.OfficeTaskPanes = new CustomTaskPaneCollection();
            ExampleAddIn addIn = new ExampleAddIn();
            addIn.Startup(word, EventArgs.Empty);

            foreach (string file in args)
            {
                Document doc = word.Documents.Open(file);
                DocumentWrapper wrapper = addIn.GetDocumentWrapper(doc);
                Console.WriteLine("before: " + doc.Content.Text);
                wrapper.PerformRake();
                // Each AcceptNext applies the selected suggestion and selects the next one; the
                // loop ends when none is pending.
                while (wrapper.HasPendingSuggestion())
                    wrapper.AcceptNext();
                Console.WriteLine("after:  " + doc.Content.Text);
            }

            addIn.Shutdown();
        }
    }
}
