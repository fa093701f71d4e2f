// Stand-in for Word's object model (Microsoft.Office.Interop.Word): documents that keep their text, each in
// one window with its own selection. The host's part is here too: Documents.Add, Documents.Open (a text
// file), Document.Activate and Document.Close raise Word's events as Word does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);

    public class Application
    {
        public Application()
        {
            // Word's UI thread has a synchronization context (mono's DispatcherSynchronizationContext throws)
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Documents = new Documents(this);
        }

        public event ApplicationEvents4_NewDocumentEventHandler NewDocument;
        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;

        public Documents Documents { get; private set; }

        public Window ActiveWindow { get; internal set; }

        public Selection Selection
        {
            // With no window this stub gives null, whereas Word throws because no document is
            // open.
            get { return ActiveWindow == null ? null : ActiveWindow.Selection; }
        }

        public string UserName { get; set; }

        public string UserInitials { get; set; }

        internal void RaiseNewDocument(Document doc)
        {
            if (NewDocument != null)
                NewDocument(doc);
        }

        internal void RaiseDocumentOpen(Document doc)
        {
            if (DocumentOpen != null)
                DocumentOpen(doc);
        }

        internal void RaiseWindowActivate(Document doc)
        {
            if (WindowActivate != null)
                WindowActivate(doc, doc.ActiveWindow);
        }
    }

    public class Documents : IEnumerable
    {
        private readonly Application _application;
        private readonly List<Document> _documents = new List<Document>();

        internal Documents(Application application)
        {
            _application = application;
        }

        public Document Add()
        {
            // New documents start with empty text in this stub; in Word a document's content
            // always holds at least the final paragraph mark.
            Document doc = Create("");
            _application.RaiseNewDocument(doc);
            return doc;
        }

        public Document Open(string FileName)
        {
            Document doc = Create(File.ReadAllText(FileName));
            _application.RaiseDocumentOpen(doc);
            return doc;
        }

        private Document Create(string text)
        {
            Document doc = new Document(_application, text);
            _documents.Add(doc);
            _application.ActiveWindow = doc.ActiveWindow;
            return doc;
        }

        internal void Remove(Document doc)
        {
            _documents.Remove(doc);
            if (_application.ActiveWindow == doc.ActiveWindow)
                _application.ActiveWindow = _documents.Count > 0 ? _documents[_documents.Count - 1].ActiveWindow : null;
        }

        public IEnumerator GetEnumerator()
        {
            return _documents.GetEnumerator();
        }
    }

    public class Document
    {
        internal string Text;

        internal Document(Application application, string text)
        {
            Application = application;
            Text = text;
            ActiveWindow = new Window(this);
        }

        public Application Application { get; private set; }

        // null once the document is closed
        public Window ActiveWindow { get; private set; }

        public Range Content
        {
            get { return new Range(this, 0, Text.Length); }
        }

        public Range Range(ref object Start, ref object End)
        {
            // Start and End must hold ints here; Word also accepts missing values, meaning the
            // document's start and end.
            return new Range(this, (int)Start, (int)End);
        }

        public void Activate()
        {
            Application.ActiveWindow = ActiveWindow;
            Application.RaiseWindowActivate(this);
        }

        public void Close()
        {
            Application.Documents.Remove(this);
            ActiveWindow = null;
        }
    }

    public class Window
    {
        internal Window(Document doc)
        {
            Document = doc;
            Selection = new Selection(doc);
        }

        public Document Document { get; private set; }

        public Selection Selection { get; private set; }
    }

    public class Range
    {
        private readonly Document _doc;

        internal Range(Document doc, int start, int end)
        {
            _doc = doc;
            Start = start;
            End = end;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public string Text
        {
            get { return _doc.Text.Substring(Start, End - Start); }
            set
            {
                _doc.Text = _doc.Text.Substring(0, Start) + value + _doc.Text.Substring(End);
                End = Start + value.Length;
            }
        }

        public void Select()
        {
            _doc.ActiveWindow.Selection.SetRange(Start, End);
        }
    }

    public class Selection
    {
        private readonly Document _doc;

        internal Selection(Document doc)
        {
            _doc = doc;
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public string Text
        {
            get { return _doc.Text.Substring(Start, End - Start); }
        }

        internal void SetRange(int Start, int End)
        {
            this.Start = Start;
            this.End = End;
        }

        public void Select()
        {
        }

        // collapses the selection (one unit) and moves by Count characters, 1 where Count is missing
        public int Move(ref object Unit, ref object Count)
        {
            // Unit is ignored and moves are always by characters, whereas Word moves by the unit
            // given, such as words or paragraphs.
            int count = Count is int ? (int)Count : 1;
            int position = count > 0 ? End : Start;
            if (Start != End)
                count -= Math.Sign(count);
            int moved = Math.Max(0, Math.Min(_doc.Text.Length, position + count));
            SetRange(moved, moved);
            return moved - position;
        }
    }
}
