using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Xunit;

namespace Telbeno.Zalsatia.TaskPaneManager.Tests
{
    public class DocumentWrapperTests : AddInTest
    {
        /// <summary>
        /// "in order to" spans 4..15 and "Due to the fact that" spans 21..41; accepting the first
        /// shifts the second by 2 - 11 = -9, to 12..32.
        /// </summary>
        private const string Wordy = "Act in order to win. Due to the fact that we rake, we cut.";

        public DocumentWrapperTests()
        {
            Word.UserName = "Ann Author";
            Start();
        }

        private DocumentWrapper Wrap(string text)
        {
            Document doc = Word.Documents.Add();
            doc.Content.Text = text;
            return AddIn.GetDocumentWrapper(doc);
        }

        private static void Select(Document doc, int start, int end)
        {
            object rangeStart = start, rangeEnd = end;
            doc.Range(ref rangeStart, ref rangeEnd).Select();
        }

        [Fact]
        public void PerformRake_OnSelection_SuggestsOnlyInsideIt()
        {
            DocumentWrapper dw = Wrap(Wordy);
            // The range 0..19 covers "Act in order to win", so only the first phrase is inside the
            // selection.
            Select(dw.Doc, 0, 19);

            dw.PerformRake();

            Assert.True(dw.IsSuggestionSelected());
            Assert.Equal("in order to", Word.Selection.Text);
            dw.AcceptNext();
            Assert.Equal("Act to win. Due to the fact that we rake, we cut.", dw.Doc.Content.Text);
            Assert.False(dw.HasPendingSuggestion());
        }

        [Fact]
        public void PerformRake_WithoutSelection_RakesWholeDocumentOnce()
        {
            DocumentWrapper dw = Wrap(Wordy);

            // The second rake finds the same two spans, which the manager skips as already
            // pending, so two AcceptNext calls clear everything.
            dw.PerformRake();
            dw.PerformRake();

            // The first call applies the suggestion that the rake left selected, then selects the
            // shifted second phrase.
            dw.AcceptNext();
            Assert.Equal("Due to the fact that", Word.Selection.Text);
            dw.AcceptNext();
            Assert.Equal("Act to win. Because we rake, we cut.", dw.Doc.Content.Text);
            Assert.False(dw.HasPendingSuggestion());
            Assert.False(dw.IsSuggestionSelected());
        }

        [Fact]
        public void AcceptRake_AppliesSuggestionsInSelection()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();
            // Accept applies only suggestions that lie wholly inside the selection, so the whole
            // content is selected.
            dw.Doc.Content.Select();

            dw.AcceptRake();

            Assert.Equal("Act to win. Because we rake, we cut.", dw.Doc.Content.Text);
            Assert.False(dw.HasPendingSuggestion());
        }

        [Fact]
        public void RejectNext_DropsSelectedAndSelectsNext()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();

            dw.RejectNext();

            Assert.Equal("Due to the fact that", Word.Selection.Text);
            dw.RejectNext();
            Assert.False(dw.HasPendingSuggestion());
            Assert.Equal(Wordy, dw.Doc.Content.Text);
        }

        [Fact]
        public void Reject_DropsSuggestionsInSelectionAndLeavesText()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();
            Select(dw.Doc, 0, 19);

            dw.Reject();

            Assert.Equal(Wordy, dw.Doc.Content.Text);
            Select(dw.Doc, 0, 0);
            // With a collapsed cursor at 0 nothing is selected, so AcceptNext applies nothing and
            // only moves to the remaining second phrase.
            dw.AcceptNext();
            Assert.Equal("Due to the fact that", Word.Selection.Text);
        }

        [Fact]
        public void RejectAll_DropsEverySuggestion()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();

            dw.RejectAll();

            Assert.False(dw.HasPendingSuggestion());
            Assert.Equal(Wordy, dw.Doc.Content.Text);
            Assert.Equal(Wordy.Length, Word.Selection.Start);
        }

        [Fact]
        public void PaneHiddenByUser_ClosesRake()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();
            CustomTaskPane pane = AddInContext.OfficeTaskPanes.Add(null, "WordRake");
            pane.Visible = true;
            pane.VisibleChanged += dw.AddInTaskPane_VisibleChanged;
            dw.IsBackStageClicked = true;

            pane.Visible = false;

            Assert.False(dw.HasPendingSuggestion());
            Assert.False(dw.IsBackStageClicked);
        }

        [Fact]
        public void PerformRake_RepairsEmptyOrWordRakeAuthor()
        {
            DocumentWrapper dw = Wrap(Wordy);
            dw.PerformRake();
            Assert.Equal("Ann Author", Word.UserName);

            Word.UserName = "WordRake";
            dw.PerformRake();

            Assert.Equal(Environment.UserName, Word.UserName);
            // The initials are the first two letters of the login name in upper case, so this
            // assertion needs a login name of at least two characters.
            Assert.Equal(Environment.UserName.Substring(0, 2).ToUpperInvariant(), Word.UserInitials);
        }

        [Fact]
        public void PerformRake_ExistingManagerFindingNothing_ShowsMessage()
        {
            Wrap(Wordy).PerformRake();
            DocumentWrapper dw = Wrap("Plain words.");
            dw.WordRakeVisible = true;
            // The message box is modal, so PerformRake returns only after the box closes; this
            // timer ticks inside the box's message loop and closes the first open form.
            Timer closer = new Timer { Interval = 200 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form box in System.Windows.Forms.Application.OpenForms)
                {
                    closer.Stop();
                    box.Close();
                    return;
                }
            };
            closer.Start();

            dw.PerformRake();

            // The timer stops itself only after finding a form, so Enabled being false shows that
            // the box appeared.
            Assert.False(closer.Enabled);
            Assert.False(dw.WordRakeVisible);
        }
    }
}
