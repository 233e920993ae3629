// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Dock panels: docked to an edge of the form with a caption; an auto-hidden panel folds to a narrow strip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Right }

    /// <summary>Visible: shown docked. AutoHide: docked but folded to a strip until its strip is
    /// clicked. Hidden: not shown.</summary>
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public class DockingOptions
    {
        public bool CloseActiveTabOnly { get; set; }
        public bool HideImmediatelyOnAutoHide { get; set; }
    }

    public class DockPanelOptions
    {
        public bool ShowCloseButton { get; set; }
    }

    /// <summary>Keeps the form's dock panels: on EndInit the panels of the auto-hide containers
    /// move to the form itself, and hidden panels join the form when they are first shown.</summary>
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager(IContainer container) { container?.Add(this); }

        public List<AutoHideContainer> AutoHideContainers { get; } = new List<AutoHideContainer>();
        public List<DockPanel> HiddenPanels { get; } = new List<DockPanel>();
        public List<string> TopZIndexControls { get; } = new List<string>();
        public int AutoHideSpeed { get; set; }
        public BarAndDockingController Controller { get; set; }
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public ContainerControl Form { get; set; }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit()
        {
            foreach (DockPanel panel in HiddenPanels) panel.Manager = this;
            foreach (AutoHideContainer container in AutoHideContainers)
            {
                Control parent = container.Parent ?? Form;
                if (parent == null) continue;
                int index = container.Parent != null ? parent.Controls.GetChildIndex(container) : 0;
                foreach (DockPanel panel in new List<DockPanel>(GetPanels(container)))
                {
                    panel.Manager = this;
                    parent.Controls.Add(panel);
                    parent.Controls.SetChildIndex(panel, index);
                }
                container.Visible = false;
            }
        }

        private static IEnumerable<DockPanel> GetPanels(Control container)
        {
            foreach (Control control in container.Controls)
                if (control is DockPanel) yield return (DockPanel)control;
        }

        internal void Show(DockPanel panel)
        {
            if (panel.Parent == null && Form != null)
            {
                Form.Controls.Add(panel);
                Form.Controls.SetChildIndex(panel, 0);
            }
        }
    }

    /// <summary>The edge strip of auto-hidden panels; its panels are shown by the form itself.</summary>
    public class AutoHideContainer : Panel { }

    /// <summary>The client area of a dock panel.</summary>
    public class ControlContainer : Panel { }

    public class DockPanel : Panel
    {
        private const int StripWidth = 24;
        private readonly Panel captionBar = new Panel { Dock = System.Windows.Forms.DockStyle.Top, Height = 22 };
        private readonly Label captionLabel = new Label { Dock = System.Windows.Forms.DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button foldButton = new Button { Dock = System.Windows.Forms.DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat, Text = "\u2012", TabStop = false };
        private readonly FoldedStrip strip;
        private DockingStyle dock = DockingStyle.Float;
        private DockVisibility visibility = DockVisibility.Visible;
        private bool folded;
        private int openWidth;
        internal DockManager Manager;

        public DockPanel()
        {
            strip = new FoldedStrip(this) { Dock = System.Windows.Forms.DockStyle.Fill, Visible = false };
            captionBar.BackColor = SystemColors.ActiveCaption;
            captionLabel.ForeColor = SystemColors.ActiveCaptionText;
            foldButton.ForeColor = SystemColors.ActiveCaptionText;
            foldButton.Click += (s, e) => SetFolded(true);
            captionBar.Controls.Add(captionLabel);
            captionBar.Controls.Add(foldButton);
            Controls.Add(strip);
            Controls.Add(captionBar);
        }

        public new DockingStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                base.Dock = value == DockingStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.None;
            }
        }

        public Size FloatSize { get; set; }
        public Guid ID { get; set; }
        public DockPanelOptions Options { get; } = new DockPanelOptions();
        public DockingStyle SavedDock { get; set; }
        public int SavedIndex { get; set; }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                if (value != DockVisibility.Hidden) Manager?.Show(this);
                Visible = value != DockVisibility.Hidden;
                foldButton.Visible = value == DockVisibility.AutoHide;
                SetFolded(value == DockVisibility.AutoHide);
            }
        }

        /// <summary>Folds an auto-hidden panel back to its strip at once.</summary>
        public void HideImmediately()
        {
            if (visibility == DockVisibility.AutoHide) SetFolded(true);
        }

        private void SetFolded(bool fold)
        {
            if (fold == folded) return;
            folded = fold;
            SuspendLayout();
            foreach (Control child in Controls) child.Visible = fold ? child == strip : child != strip;
            if (fold)
            {
                openWidth = Width;
                Width = StripWidth;
            }
            else if (openWidth > StripWidth)
            {
                Width = openWidth;
            }
            ResumeLayout();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            captionLabel.Text = Text;
            strip.Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer)
            {
                e.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                e.Control.Visible = !folded;
                e.Control.BringToFront();
            }
        }

        /// <summary>The folded panel: its caption written downwards; a click unfolds the panel.</summary>
        private sealed class FoldedStrip : Control
        {
            private readonly DockPanel panel;

            internal FoldedStrip(DockPanel panel)
            {
                this.panel = panel;
                BackColor = SystemColors.ControlDark;
                Cursor = Cursors.Hand;
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                panel.SetFolded(false);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                e.Graphics.TranslateTransform(Width - 4, 6);
                e.Graphics.RotateTransform(90);
                using (Brush brush = new SolidBrush(SystemColors.ControlLightLight))
                    e.Graphics.DrawString(panel.Text, Font, brush, 0, 0);
            }
        }
    }
}
