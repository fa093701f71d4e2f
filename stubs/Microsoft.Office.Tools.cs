// Stand-in for the VSTO runtime's custom task panes (Microsoft.Office.Tools): a collection that keeps the
// panes added to it until they are removed, and panes whose Visible raises VisibleChanged. Nothing is drawn.
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    public class CustomTaskPane
    {
        /// <summary>
        /// Visible raises VisibleChanged only when the value actually changes.
        /// </summary>
        private bool _visible;

        public event EventHandler VisibleChanged;

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                if (VisibleChanged != null)
                    VisibleChanged(this, EventArgs.Empty);
            }
        }

        public MsoCTPDockPosition DockPosition { get; set; }

        public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

        public int Width { get; set; }
    }

    public class CustomTaskPaneCollection
    {
        private readonly List<CustomTaskPane> _panes = new List<CustomTaskPane>();

        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title)
        {
            return Add(control, title, null);
        }

        public CustomTaskPane Add(System.Windows.Forms.UserControl control, string title, object window)
        {
            // The control, title and window are ignored here; VSTO hosts the control in a pane
            // with that title.
            CustomTaskPane pane = new CustomTaskPane();
            _panes.Add(pane);
            return pane;
        }

        public bool Remove(CustomTaskPane taskPane)
        {
            return _panes.Remove(taskPane);
        }
    }
}
