// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Editor settings objects ("Properties"), repository items, editor buttons, masks and validation event types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat }

    public enum TextEditStyles { Standard, HideTextEditor }

    public enum ButtonPredefines { Combo }

    /// <summary>What an editor does with a value its validation refused: DisplayError keeps the
    /// focus in the editor and shows the error text.</summary>
    public enum ExceptionMode { DisplayError }

    /// <summary>A button of a button editor (drop-down, spin); drawn by the WinForms control itself.</summary>
    public class EditorButton
    {
        public EditorButton() { }
        /// <summary>
        /// The kind argument is ignored here, unlike DevExpress, where this constructor sets the
        /// button's Kind so that the button is drawn as, for example, a combo drop-down arrow.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public class RadioGroupItem
    {
        private string description;
        internal event EventHandler Changed;

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            this.description = description;
        }

        public object Value { get; }

        public string Description
        {
            get { return description; }
            set { description = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items) Add(item);
        }

        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            item.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Items of a combo box editor: the list of its ComboBox, or its own list when the
    /// settings object stands alone.</summary>
    public class ComboBoxItemCollection
    {
        private readonly IList list;

        internal ComboBoxItemCollection(IList list) { this.list = list; }

        public void AddRange(object[] items)
        {
            foreach (object item in items) list.Add(item);
        }

        public bool Contains(object item) { return list.Contains(item); }

        public void Clear() { list.Clear(); }
    }

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText) { ErrorText = errorText; }

        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    /// <summary>A value about to be written by an editor: handlers may replace it or refuse it.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum AutoCompleteType { Default }

    public enum MaskType { None, Numeric }

    /// <summary>Edit mask settings: kept, not enforced (the program checks its values in Validating).</summary>
    public class MaskProperties
    {
        public AutoCompleteType AutoComplete { get; set; }
        public bool BeepOnError { get; set; }
        public string EditMask { get; set; }
        public bool IgnoreMaskBlank { get; set; }
        public MaskType MaskType { get; set; }
        public char PlaceHolder { get; set; }
        public bool SaveLiteral { get; set; }
        public bool ShowPlaceHolders { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor: an editor's "Properties", a grid column's editor or a
    /// stand-alone item of a bar manager.</summary>
    public abstract class RepositoryItem : Component, ISupportInitialize
    {
        internal event EventHandler Changed;

        public string Name { get; set; }
        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        private bool readOnly;
        private ScrollBars scrollBars = ScrollBars.Vertical;

        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }
        public ScrollBars ScrollBars { get { return scrollBars; } set { scrollBars = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemComboBox() : this(new ArrayList()) { }
        internal RepositoryItemComboBox(IList items) { Items = new ComboBoxItemCollection(items); }

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public ComboBoxItemCollection Items { get; }
        public DefaultBoolean AllowNullInput { get; set; }
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; OnChanged(); }
        }
    }

    /// <summary>Spin editor settings. MinValue and MaxValue both 0 means no limits.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        private decimal minValue, maxValue;
        private bool isFloatValue = true;

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public decimal MinValue { get { return minValue; } set { minValue = value; OnChanged(); } }
        public decimal MaxValue { get { return maxValue; } set { maxValue = value; OnChanged(); } }
        public bool IsFloatValue { get { return isFloatValue; } set { isFloatValue = value; OnChanged(); } }
        public bool ValidateOnEnterKey { get; set; }

        internal decimal Clamp(decimal value)
        {
            if (minValue == 0 && maxValue == 0) return value;
            return Math.Max(minValue, Math.Min(maxValue, value));
        }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RepositoryItemRadioGroup()
        {
            Items.Changed += (s, e) => OnChanged();
        }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public BorderStyles BorderStyle { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int maximum = 100;
        private int step = 10;

        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public int Step { get { return step; } set { step = value; OnChanged(); } }
    }

    /// <summary>
    /// This stub has no settings of its own, unlike the DevExpress track bar item, which carries
    /// Minimum, Maximum and tick options.
    /// </summary>
    public class RepositoryItemTrackBar : RepositoryItem { }
}
