// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Look-and-feel, skin and appearance settings: accepted and ignored, except where a caller reads them back.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Far }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Appearance settings. Only a grid column's cell BackColor is used (to grey out
    /// disabled columns); the rest is kept and ignored.</summary>
    public class AppearanceObject
    {
        private Color backColor;
        internal event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void Reset()
        {
            Font = null;
            BackColor = Color.Empty;
        }
    }

    /// <summary>Tooltip settings of the editors; super tips are not shown.</summary>
    public class ToolTipController : Component
    {
        public ToolTipController(IContainer container) { container?.Add(this); }

        public void SetSuperTip(Control control, object superTip) { }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { container?.Add(this); }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}

// Namespaces the program imports without using anything from them.
namespace DevExpress.Skins { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Repository { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Registrator { internal static class NamespaceMarker { } }
