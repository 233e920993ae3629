// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Bar manager: its bars become a MenuStrip (main menu), ToolStrips (toolbars) and a StatusStrip (status bar).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { Default, Check }
    public enum BarDockStyle { Top, Bottom }
    public enum BarCanDockStyle { All, Bottom }
    public enum BarItemLinkAlignment { Default, Right }
    public enum BarStaticItemSize { Content, None }
    public enum BarLinkUserDefines { None, PaintStyle }
    public enum BarItemPaintStyle { Standard, CaptionGlyph }
    public enum AnimationType { Default, System }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A category of bar items; a resource string converts to one of that name.</summary>
    [Serializable]
    [TypeConverter(typeof(BarManagerCategoryConverter))]
    public class BarManagerCategory
    {
        public BarManagerCategory(string name) { Name = name; }

        public string Name { get; }
    }

    public class BarManagerCategoryConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            return name != null ? new BarManagerCategory(name) : base.ConvertFrom(context, culture, value);
        }
    }

    public class BarAndDockingControllerPropertiesBar
    {
        public bool AllowLinkLighting { get; set; }
        public AnimationType MenuAnimationType { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController(IContainer container) { container?.Add(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public string PaintStyleName { get; set; }
        public BarAndDockingControllerPropertiesBar PropertiesBar { get; } = new BarAndDockingControllerPropertiesBar();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>One of the four edge areas of a bar manager's form: the top one holds the menu and
    /// toolbars, the bottom one the status bar.</summary>
    public class BarDockControl : Panel { }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }

        public BarItem Item { get; }
    }

    /// <summary>A link of a bar or sub-menu to an item; beginGroup puts a separator before it.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }

        public LinkPersistInfo(BarItem item, bool beginGroup)
        {
            Link = new BarItemLink(item);
            BeginGroup = beginGroup;
        }

        /// <summary>
        /// This stub ignores userDefine and paintStyle, so the link keeps the item's default look;
        /// DevExpress applies the given paint style to the link, such as CaptionGlyph showing both
        /// caption and image.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { }

        internal BarItemLink Link { get; }
        internal bool BeginGroup { get; }
    }

    public abstract class BarItem : Component
    {
        private string caption;
        internal readonly List<ToolStripItem> StripItems = new List<ToolStripItem>();

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                foreach (ToolStripItem stripItem in StripItems) stripItem.Text = value;
            }
        }

        public int Id { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string Name { get; set; }
        public Guid CategoryGuid { get; set; }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Redraws the item now.</summary>
        public void Refresh()
        {
            foreach (ToolStripItem stripItem in StripItems)
            {
                stripItem.Invalidate();
                stripItem.Owner?.Update();
            }
        }

        internal virtual void OnClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        /// <summary>The strip item showing this item in a menu (inMenu) or in a tool or status bar.</summary>
        internal virtual ToolStripItem CreateStripItem(BarManager manager, bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
        }

        internal ToolStripItem Show(BarManager manager, BarItemLink link, bool inMenu)
        {
            ToolStripItem stripItem = CreateStripItem(manager, inMenu);
            stripItem.Text = caption;
            ImageList images = manager.Images as ImageList;
            if (images != null && ImageIndex >= 0 && ImageIndex < images.Images.Count)
                stripItem.Image = images.Images[ImageIndex];
            stripItem.Click += (s, e) => OnClick(link);
            StripItems.Add(stripItem);
            return stripItem;
        }
    }

    /// <summary>A command; with ButtonStyle Check a click toggles Down.</summary>
    public class BarButtonItem : BarItem
    {
        private bool down;

        public BarButtonStyle ButtonStyle { get; set; }
        public bool AllowAllUp { get; set; }
        public bool ActAsDropDown { get; set; }

        public bool Down
        {
            get { return down; }
            set
            {
                down = value;
                foreach (ToolStripItem stripItem in StripItems)
                {
                    ToolStripButton button = stripItem as ToolStripButton;
                    if (button != null) button.Checked = value;
                    ToolStripMenuItem menuItem = stripItem as ToolStripMenuItem;
                    if (menuItem != null) menuItem.Checked = value;
                }
            }
        }

        internal override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check) Down = !Down;
            base.OnClick(link);
        }

        internal override ToolStripItem CreateStripItem(BarManager manager, bool inMenu)
        {
            ToolStripItem stripItem = base.CreateStripItem(manager, inMenu);
            if (inMenu) ((ToolStripMenuItem)stripItem).Checked = down;
            else ((ToolStripButton)stripItem).Checked = down;
            return stripItem;
        }
    }

    /// <summary>A sub-menu of the links in LinksPersistInfo.</summary>
    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        internal override ToolStripItem CreateStripItem(BarManager manager, bool inMenu)
        {
            ToolStripMenuItem stripItem = new ToolStripMenuItem();
            BarManager.AddLinks(manager, stripItem.DropDownItems, LinksPersistInfo, true, false);
            return stripItem;
        }
    }

    /// <summary>A text field; in the status bar, right-aligned items are pushed to the right edge.
    /// AutoSize None gives a fixed width, Border a sunken frame.</summary>
    public class BarStaticItem : BarItem
    {
        public BarItemLinkAlignment Alignment { get; set; }
        public BarStaticItemSize AutoSize { get; set; }
        public BorderStyles Border { get; set; }
        public StringAlignment TextAlignment { get; set; }

        internal override ToolStripItem CreateStripItem(BarManager manager, bool inMenu)
        {
            ToolStripStatusLabel label = new ToolStripStatusLabel();
            if (Border != BorderStyles.NoBorder && Border != BorderStyles.Default)
            {
                label.BorderSides = ToolStripStatusLabelBorderSides.All;
                label.BorderStyle = Border3DStyle.SunkenOuter;
            }
            label.TextAlign = TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight
                : TextAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
            if (AutoSize == BarStaticItemSize.None)
            {
                label.AutoSize = false;
                // A fixed 60 pixels in this stub; DevExpress takes the width from the item's Width
                // property when AutoSize is None.
                label.Width = 60;
            }
            return label;
        }
    }

    /// <summary>
    /// In this stub the item appears as a plain button or menu item with no entries; in DevExpress
    /// it lists the manager's toolbars so the user can show or hide them.
    /// </summary>
    public class BarToolbarsListItem : BarItem { }

    public class BarEditItem : BarItem
    {
        /// <summary>
        /// Edit is stored but never used here, so the item appears as a plain button or menu item;
        /// DevExpress shows the repository item's editor inside the bar.
        /// </summary>
        public RepositoryItem Edit { get; set; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        internal ToolStrip Strip;

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public List<BarItemLink> ItemLinks
        {
            // Builds a new list on each call, so adding to or removing from it changes nothing; in
            // DevExpress ItemLinks is the bar's live link collection.
            get { return LinksPersistInfo.ConvertAll(info => info.Link); }
        }

        public void BeginUpdate() { Strip?.SuspendLayout(); }
        public void EndUpdate() { Strip?.ResumeLayout(); }
        public void Invalidate() { Strip?.Invalidate(); }
    }

    /// <summary>Shows its bars in the form's bar dock controls (added in the order top, bottom,
    /// left, right): MainMenu as a MenuStrip, StatusBar as a StatusStrip, other bars as ToolStrips.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container?.Add(this); }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public BarAndDockingController Controller { get; set; }
        public Docking.DockManager DockManager { get; set; }
        public Control Form { get; set; }
        public object Images { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool ShowScreenTipsInToolbars { get; set; }
        public bool UseAltKeyForMenu { get; set; }
        public bool UseF10KeyForMenu { get; set; }

        void ISupportInitialize.BeginInit() { }

        /// <summary>
        /// This stub builds the strips once, here, from the bars and links present at this moment,
        /// and never reads the customization options. Bars or links added later are not shown,
        /// whereas DevExpress shows later changes and honours those options.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            DockStyle[] edges = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
            for (int i = 0; i < DockControls.Count && i < edges.Length; i++)
            {
                DockControls[i].Dock = edges[i];
                DockControls[i].Size = Size.Empty;
            }
            foreach (Bar bar in Bars)
            {
                ToolStrip strip = bar == MainMenu ? new MenuStrip()
                    : bar == StatusBar ? new StatusStrip() : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                strip.Dock = DockStyle.Top;
                if (bar == StatusBar) strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.Text = bar.Text;
                AddLinks(this, strip.Items, bar.LinksPersistInfo, bar == MainMenu, bar == StatusBar);
                bar.Strip = strip;
                BarDockControl dock = DockControls.Count > 1 && bar.DockStyle == BarDockStyle.Bottom ? DockControls[1]
                    : DockControls.Count > 0 ? DockControls[0] : null;
                if (dock == null) continue;
                dock.Controls.Add(strip);
                dock.Controls.SetChildIndex(strip, 0);   // later bars below earlier ones
                dock.Height += strip.Height;
                if (bar == MainMenu && Form is Form) ((Form)Form).MainMenuStrip = (MenuStrip)strip;
            }
        }

        /// <summary>Adds the links' strip items; beginGroup puts a separator (in the status bar a gap)
        /// before an item, and right-aligned status items go to the right edge in their order.</summary>
        internal static void AddLinks(BarManager manager, ToolStripItemCollection target, List<LinkPersistInfo> links, bool inMenu, bool statusBar)
        {
            List<ToolStripItem> right = new List<ToolStripItem>();
            foreach (LinkPersistInfo info in links)
            {
                ToolStripItem stripItem = info.Link.Item.Show(manager, info.Link, inMenu);
                BarStaticItem staticItem = info.Link.Item as BarStaticItem;
                if (statusBar)
                {
                    if (info.BeginGroup) stripItem.Margin = new Padding(16, 0, 0, 0);
                    if (staticItem != null && staticItem.Alignment == BarItemLinkAlignment.Right)
                    {
                        stripItem.Alignment = ToolStripItemAlignment.Right;
                        right.Insert(0, stripItem);   // laid out from the right edge
                        continue;
                    }
                }
                else if (info.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                target.Add(stripItem);
            }
            foreach (ToolStripItem stripItem in right) target.Add(stripItem);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonPageGroup : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonPage : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
    }
}
