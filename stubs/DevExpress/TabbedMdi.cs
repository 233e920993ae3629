// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Tabbed MDI: the MDI children of MdiParent fill its client area, one shown at a time, chosen by a tab row.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraTab
{
    public enum TabButtons { None }

    public enum TabButtonShowMode { Default, WhenNeeded }
}

namespace DevExpress.XtraTabbedMdi
{
    public class XtraMdiTabPage
    {
        internal XtraMdiTabPage(Form mdiChild) { MdiChild = mdiChild; }

        public Form MdiChild { get; }
    }

    /// <summary>Adds a tab row above MdiParent's client area. Each MDI child gets a page (in the order
    /// the children were added) and a tab, and fills the client area without a border. Only the
    /// selected page's child is visible, so it is the active one: choosing a tab shows its child
    /// (which activates it), and activating a child selects its tab. The first page is selected when
    /// the parent loads.</summary>
    public class XtraTabbedMdiManager : Component, ISupportInitialize
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Top, TabStop = false };
        private readonly List<XtraMdiTabPage> pages = new List<XtraMdiTabPage>();
        private Form mdiParent;
        private MdiClient client;
        private bool initializing;
        private bool presenting;

        public XtraTabbedMdiManager(IContainer container)
        {
            container?.Add(this);
            tabs.Height = tabs.Font.Height + 16;   // the tab row and a thin empty page
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (!presenting && tabs.SelectedIndex >= 0) Present(pages[tabs.SelectedIndex].MdiChild);
            };
            tabs.SizeChanged += (s, e) => { tabs.PerformLayout(); tabs.Invalidate(); };
        }

        public List<XtraMdiTabPage> Pages { get { return pages; } }
        public DefaultBoolean AllowDragDrop { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarAndDockingController Controller { get; set; }
        public XtraTab.TabButtons HeaderButtons { get; set; }
        public XtraTab.TabButtonShowMode HeaderButtonsShowMode { get; set; }

        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                mdiParent = value;
                // subscribed here, before the form's own Load handlers
                if (value != null) value.Load += MdiParent_Load;
                if (!initializing) Attach();
            }
        }

        void ISupportInitialize.BeginInit() { initializing = true; }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            Attach();
        }

        private void Attach()
        {
            if (mdiParent == null || client != null) return;
            foreach (Control control in mdiParent.Controls)
                if (control is MdiClient) client = (MdiClient)control;
            if (client == null) return;
            mdiParent.Controls.Add(tabs);
            mdiParent.Controls.SetChildIndex(tabs, 0);   // docked last: below the bars, above the children
            client.ControlAdded += (s, e) => AddChild(e.Control as Form);
            client.ControlRemoved += (s, e) => RemoveChild(e.Control as Form);
            mdiParent.MdiChildActivate += MdiParent_MdiChildActivate;
            foreach (Form child in mdiParent.MdiChildren) AddChild(child);
        }

        /// <summary>Before the form's Load handlers: creates the children (shown or not, as Mono
        /// would only after Load) and shows the first page.</summary>
        private void MdiParent_Load(object sender, EventArgs e)
        {
            if (pages.Count == 0) return;
            for (int i = 1; i < pages.Count; i++)
                if (!pages[i].MdiChild.IsHandleCreated) pages[i].MdiChild.Handle.ToString();
            Present(pages[0].MdiChild);
        }

        /// <summary>An activated child (Mono puts it first among the client's controls, even when
        /// hidden) becomes the shown page.</summary>
        private void MdiParent_MdiChildActivate(object sender, EventArgs e)
        {
            if (presenting) return;
            Form child = client.Controls.Count > 0 ? client.Controls[0] as Form : null;
            if (child == null) child = mdiParent.ActiveMdiChild;
            if (child != null) Present(child);
        }

        /// <summary>Shows the child, hides the other children and selects its tab.</summary>
        private void Present(Form child)
        {
            int index = pages.FindIndex(p => p.MdiChild == child);
            if (index < 0 || presenting) return;
            presenting = true;
            try
            {
                child.Visible = true;
                child.BringToFront();
                foreach (XtraMdiTabPage page in pages)
                    if (page.MdiChild != child) page.MdiChild.Visible = false;
                tabs.SelectedIndex = index;
                tabs.Invalidate();
            }
            finally
            {
                presenting = false;
            }
        }

        private void AddChild(Form child)
        {
            if (child == null || pages.Exists(p => p.MdiChild == child)) return;
            child.FormBorderStyle = FormBorderStyle.None;
            child.Dock = DockStyle.Fill;
            pages.Add(new XtraMdiTabPage(child));
            TabPage tab = new TabPage(child.Text);
            child.TextChanged += (s, e) => tab.Text = child.Text;
            presenting = true;
            tabs.TabPages.Add(tab);
            presenting = false;
        }

        private void RemoveChild(Form child)
        {
            int index = pages.FindIndex(p => p.MdiChild == child);
            if (index < 0) return;
            pages.RemoveAt(index);
            presenting = true;
            tabs.TabPages.RemoveAt(index);
            presenting = false;
        }
    }
}
