// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Navigation bar: groups stacked top to bottom, each a header button over its item links or its control container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraNavBar
{
    /// <summary>
    /// Shows navigation groups top to bottom in a scrolling panel made of plain WinForms buttons
    /// and labels, and NavBarControl.Rebuild recreates all of them when a caption, visibility,
    /// enabled state or expanded state changes. An element triggers that rebuild only after EndInit
    /// has set its Owner, so groups and items added after EndInit do not redraw the bar when they
    /// change. OnLayout stacks the visible rows at their fixed heights, and the scroll height is
    /// their total.
    /// </summary>
    public enum NavBarGroupStyle { Default, ControlContainer }

    public enum SkinExplorerBarViewScrollStyle { Default, ScrollBar }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }

        public NavBarItemLink Link { get; }
    }

    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);

    /// <summary>Base of groups and items: a caption and a visibility that re-lay the bar out.</summary>
    public abstract class NavElement : Component
    {
        private string caption;
        private bool visible = true;
        internal NavBarControl Owner;

        public string Name { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Owner?.Rebuild(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Owner?.Rebuild(); }
        }
    }

    /// <summary>A command shown as a link; LinkPressed on mouse-down, LinkClicked on click.</summary>
    public class NavBarItem : NavElement
    {
        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Owner?.Rebuild(); }
        }

        public event NavBarLinkEventHandler LinkClicked;
        public event NavBarLinkEventHandler LinkPressed;

        internal void RaiseLinkPressed(NavBarItemLink link) { LinkPressed?.Invoke(this, new NavBarLinkEventArgs(link)); }
        internal void RaiseLinkClicked(NavBarItemLink link) { LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link)); }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }

        public NavBarItem Item { get; }
    }

    /// <summary>The client area of a group with GroupStyle ControlContainer.</summary>
    public class NavBarGroupControlContainer : Panel { }

    public class NavBarGroup : NavElement
    {
        private bool expanded;

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; Owner?.Rebuild(); }
        }

        public List<NavBarItemLink> ItemLinks { get; } = new List<NavBarItemLink>();
        public NavBarGroupControlContainer ControlContainer { get; set; }
        public int GroupClientHeight { get; set; } = 100;
        public NavBarGroupStyle GroupStyle { get; set; }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
    }

    /// <summary>Shows every visible group: a header button that folds the group, then the group's
    /// visible item links or its control container (GroupClientHeight high). Scrolls when long.</summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        private const int HeaderHeight = 24;
        private const int LinkHeight = 22;
        private readonly List<Control> generated = new List<Control>();
        private readonly List<KeyValuePair<Control, int>> rows = new List<KeyValuePair<Control, int>>();
        private bool initializing;
        private Font headerFont;

        public NavBarControl() { AutoScroll = true; }

        public List<NavBarGroup> Groups { get; } = new List<NavBarGroup>();
        public List<NavBarItem> Items { get; } = new List<NavBarItem>();
        public NavBarGroup ActiveGroup { get; set; }
        public string ContentButtonHint { get; set; }
        /// <summary>
        /// This stub stores LookAndFeel and never reads it, so the bar is drawn in system colours.
        /// In DevExpress, the chosen skin paints the control.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public SkinExplorerBarViewScrollStyle SkinExplorerBarViewScrollStyle { get; set; }

        void ISupportInitialize.BeginInit() { initializing = true; }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            foreach (NavBarItem item in Items) item.Owner = this;
            foreach (NavBarGroup group in Groups)
            {
                group.Owner = this;
                foreach (NavBarItemLink link in group.ItemLinks) link.Item.Owner = this;
            }
            Rebuild();
        }

        /// <summary>Recreates the headers and links after a change of groups or items.</summary>
        internal void Rebuild()
        {
            if (initializing) return;
            SuspendLayout();
            foreach (Control control in generated)
            {
                Controls.Remove(control);
                control.Dispose();
            }
            generated.Clear();
            rows.Clear();
            if (headerFont == null) headerFont = new Font(Font, FontStyle.Bold);
            foreach (NavBarGroup group in Groups)
            {
                bool shown = group.Visible;
                NavBarGroup thisGroup = group;
                Button header = new Button
                {
                    Text = (group.Expanded ? "\u25BE " : "\u25B8 ") + group.Caption,
                    TextAlign = ContentAlignment.MiddleLeft,
                    FlatStyle = FlatStyle.Flat,
                    BackColor = SystemColors.ControlDark,
                    ForeColor = SystemColors.ControlLightLight,
                    Font = headerFont,
                    TabStop = false,
                    Visible = shown
                };
                header.Click += (s, e) => thisGroup.Expanded = !thisGroup.Expanded;
                AddRow(header, HeaderHeight, shown);
                if (group.GroupStyle == NavBarGroupStyle.ControlContainer)
                {
                    if (group.ControlContainer != null)
                    {
                        bool open = shown && group.Expanded;
                        group.ControlContainer.Visible = open;
                        if (open) rows.Add(new KeyValuePair<Control, int>(group.ControlContainer, group.GroupClientHeight));
                    }
                    continue;
                }
                foreach (NavBarItemLink link in group.ItemLinks)
                {
                    NavBarItemLink thisLink = link;
                    Label label = new Label
                    {
                        Text = link.Item.Caption,
                        Enabled = link.Item.Enabled,
                        ForeColor = SystemColors.HotTrack,
                        Cursor = Cursors.Hand,
                        Padding = new Padding(16, 0, 0, 0),
                        TextAlign = ContentAlignment.MiddleLeft
                    };
                    label.MouseDown += (s, e) =>
                    {
                        if (e.Button == MouseButtons.Left) thisLink.Item.RaiseLinkPressed(thisLink);
                    };
                    label.Click += (s, e) => thisLink.Item.RaiseLinkClicked(thisLink);
                    bool linkShown = shown && group.Expanded && link.Item.Visible;
                    label.Visible = linkShown;
                    AddRow(label, LinkHeight, linkShown);
                }
            }
            ResumeLayout();
            PerformLayout();
        }

        private void AddRow(Control control, int height, bool shown)
        {
            generated.Add(control);
            Controls.Add(control);
            if (shown) rows.Add(new KeyValuePair<Control, int>(control, height));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int total = 0;
            foreach (KeyValuePair<Control, int> row in rows) total += row.Value;
            AutoScrollMinSize = new Size(0, total);
            int y = AutoScrollPosition.Y;
            int width = ClientSize.Width;
            foreach (KeyValuePair<Control, int> row in rows)
            {
                row.Key.SetBounds(0, y, width, row.Value);
                y += row.Value;
            }
        }
    }
}
