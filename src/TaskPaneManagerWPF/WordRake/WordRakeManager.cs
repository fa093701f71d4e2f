/*
 * Finds a fixed set of wordy phrases inside a document's selection and keeps each find as a
 * pending suggestion, with its document offsets and replacement text, in one sorted list per
 * document. PerformRake fills the list and collapses the selection. The accept, reject and
 * go-to-next methods then act either on the suggestions inside the selection or on the one
 * suggestion it exactly covers. Applying a suggestion rewrites the text and moves every later
 * suggestion by the change in length, so offsets stay valid only while the text is edited through
 * Apply.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;

namespace Telbeno.Zalsatia.WordRake
{
    /// <summary>
    /// The add-in's integration of WordRake: rakes a document's selection and keeps what it finds as
    /// pending suggestions that the user accepts or rejects.
    /// WordRake's own editing engine can't be had: the short list of wordy phrases below stands in for it.
    /// </summary>
    public class WordRakeManager
    {
        /// <summary>
        /// Keys must be lower case, because a match is looked up by its lower-cased text.
        /// </summary>
        private static readonly Dictionary<string, string> _phrases = new Dictionary<string, string>
        {
            { "in order to", "to" },
            { "due to the fact that", "because" },
            { "at this point in time", "now" },
            { "in the event that", "if" },
            { "for the purpose of", "for" }
        };

        /// <summary>
        /// The keys are joined unescaped into one alternation between word boundaries and matched
        /// ignoring case, so a key that holds regex symbols would change the pattern.
        /// </summary>
        private static readonly Regex _wordy = new Regex(@"\b(" + string.Join("|", _phrases.Keys) + @")\b", RegexOptions.IgnoreCase);

        private class Suggestion
        {
            public int Start;
            public int End;
            public string Replacement;
        }

        /// <summary>
        /// Lists are keyed by Document reference; Pending makes each list on first use, and none is
        /// removed here.
        /// </summary>
        private readonly Dictionary<Document, List<Suggestion>> _suggestions = new Dictionary<Document, List<Suggestion>>();

        public static WordRakeManager Current { get; private set; }

        // true after a rake that found nothing to cut
        public bool undoRake;

        public WordRakeManager()
        {
            Current = this;
        }

        public void PerformRake(Document doc)
        {
            Selection sel = doc.ActiveWindow.Selection;
            List<Suggestion> pending = Pending(doc);
            MatchCollection finds = _wordy.Matches(sel.Text);
            foreach (Match find in finds)
            {
                int start = sel.Start + find.Index;
                int end = start + find.Length;
                // A span that is already pending is skipped, so raking the same text twice adds
                // nothing.
                if (pending.Exists(s => s.Start == start && s.End == end))
                    continue;

                string replacement = _phrases[find.Value.ToLowerInvariant()];
                // For example, "Due to the fact that" starts with an upper-case letter, so
                // "because" becomes "Because".
                if (char.IsUpper(find.Value[0]))
                    replacement = char.ToUpperInvariant(replacement[0]) + replacement.Substring(1);
                pending.Add(new Suggestion { Start = start, End = end, Replacement = replacement });
            }
            // Sorting by start lets GotoNext's Find return the nearest suggestion after the
            // selection.
            pending.Sort((a, b) => a.Start.CompareTo(b.Start));
            // This counts every match, skipped duplicates included, so a repeat rake over finds
            // that are already pending gives false.
            undoRake = finds.Count == 0;
            Select(doc, sel.Start, sel.Start);
        }

        public void Accept(Document doc)
        {
            Selection sel = doc.ActiveWindow.Selection;
            // FindAll copies the matches before the loop, so Apply can remove entries from the
            // pending list while it runs; the later matches have been shifted in place by then, so
            // they still apply at the right offsets.
            foreach (Suggestion suggestion in Pending(doc).FindAll(s => s.Start >= sel.Start && s.End <= sel.End))
            {
                Apply(doc, suggestion);
            }
        }

        public void AcceptGotoNext(Document doc)
        {
            Suggestion selected = Selected(doc.ActiveWindow);
            if (selected != null)
                Apply(doc, selected);
            GotoNext(doc);
        }

        public void RejectGotoNext(Document doc)
        {
            // With nothing selected, Remove gets null and removes nothing; GotoNext still runs.
            Pending(doc).Remove(Selected(doc.ActiveWindow));
            GotoNext(doc);
        }

        public void Reject(Document doc)
        {
            Selection sel = doc.ActiveWindow.Selection;
            Pending(doc).RemoveAll(s => s.Start >= sel.Start && s.End <= sel.End);
        }

        public bool HasPendingSuggestion(Window window)
        {
            return Pending(window.Document).Count > 0;
        }

        public bool IsSuggestionSelected(Window window)
        {
            return Selected(window) != null;
        }

        private List<Suggestion> Pending(Document doc)
        {
            List<Suggestion> pending;
            if (!_suggestions.TryGetValue(doc, out pending))
            {
                pending = new List<Suggestion>();
                _suggestions.Add(doc, pending);
            }
            return pending;
        }

        private Suggestion Selected(Window window)
        {
            Selection sel = window.Selection;
            return Pending(window.Document).Find(s => s.Start == sel.Start && s.End == sel.End);
        }

        // replaces the suggestion's words, shifts the suggestions after it and leaves the cursor behind it
        private void Apply(Document doc, Suggestion suggestion)
        {
            object start = suggestion.Start, end = suggestion.End;
            doc.Range(ref start, ref end).Text = suggestion.Replacement;

            List<Suggestion> pending = Pending(doc);
            pending.Remove(suggestion);
            // For example, "in order to" (11 characters) becomes "to" (2), a shift of -9, so a
            // suggestion at 21..41 moves to 12..32.
            int shift = suggestion.Replacement.Length - (suggestion.End - suggestion.Start);
            foreach (Suggestion after in pending.FindAll(s => s.Start >= suggestion.End))
            {
                after.Start += shift;
                after.End += shift;
            }
            int cursor = suggestion.Start + suggestion.Replacement.Length;
            Select(doc, cursor, cursor);
        }

        private void GotoNext(Document doc)
        {
            Selection sel = doc.ActiveWindow.Selection;
            Suggestion next = Pending(doc).Find(s => s.Start >= sel.End);
            if (next != null)
                Select(doc, next.Start, next.End);
        }

        private static void Select(Document doc, int start, int end)
        {
            object rangeStart = start, rangeEnd = end;
            doc.Range(ref rangeStart, ref rangeEnd).Select();
        }
    }
}
