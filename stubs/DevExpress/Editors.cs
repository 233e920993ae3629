// Stand-in for the DevExpress WinForms controls used by this program (own code written from its callers).
// Forms, buttons, labels, group boxes and the value editors, each a System.Windows.Forms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }

    public class XtraUserControl : UserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class SimpleButton : Button
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public enum LineLocation { Default, Bottom }

    /// <summary>A label that sizes itself to its text.</summary>
    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LineLocation LineLocation { get; set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public BorderStyles BorderStyle { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>What the editors share: after the Validating handlers have cancelled, raise
    /// InvalidValue and show its ErrorText (a tip under the editor, then an error mark beside it
    /// whose tooltip holds the text); clear it once a validation passes.</summary>
    internal sealed class EditorValidation
    {
        internal const string DefaultErrorText = "Invalid value";
        private readonly Control editor;
        private ErrorProvider errorProvider;
        private ToolTip errorTip;

        internal EditorValidation(Control editor)
        {
            this.editor = editor;
            editor.Disposed += (s, e) => { errorProvider?.Dispose(); errorTip?.Dispose(); };
        }

        internal void AfterValidating(CancelEventArgs e, InvalidValueExceptionEventHandler invalidValue)
        {
            if (!e.Cancel)
            {
                errorProvider?.SetError(editor, string.Empty);
                return;
            }
            InvalidValueExceptionEventArgs args = new InvalidValueExceptionEventArgs(DefaultErrorText);
            invalidValue?.Invoke(editor, args);
            if (args.ExceptionMode == ExceptionMode.DisplayError)
            {
                string text = args.ErrorText ?? DefaultErrorText;
                if (errorProvider == null)
                {
                    errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                    errorTip = new ToolTip();
                }
                errorProvider.SetError(editor, text);
                errorTip.Show(text, editor, 0, editor.Height, 3000);
            }
        }
    }

    public class TextEdit : TextBox
    {
        private readonly EditorValidation validation;

        public TextEdit()
        {
            validation = new EditorValidation(this);
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        /// <summary>The text; set from any value's text.</summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        public ToolTipController ToolTipController { get; set; }

        public event EventHandler EditValueChanged;
        public event InvalidValueExceptionEventHandler InvalidValue;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            validation.AfterValidating(e, InvalidValue);
        }
    }

    /// <summary>A multi-line text box.</summary>
    public class MemoEdit : TextBox
    {
        public MemoEdit()
        {
            Multiline = true;
            Properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public RepositoryItemMemoEdit Properties { get; } = new RepositoryItemMemoEdit();

        private void ApplyProperties()
        {
            ReadOnly = Properties.ReadOnly;
            ScrollBars = Properties.ScrollBars;
        }
    }

    /// <summary>A numeric up-down box; MinValue/MaxValue of its Properties set the range.</summary>
    public class SpinEdit : NumericUpDown
    {
        private readonly EditorValidation validation;

        public SpinEdit()
        {
            validation = new EditorValidation(this);
            Properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        /// <summary>The value; one outside the range is brought to its nearer limit.</summary>
        public new decimal Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public object EditValue
        {
            get { return Value; }
            set { Value = Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        public event EventHandler EditValueChanged;
        public event InvalidValueExceptionEventHandler InvalidValue;

        /// <summary>Runs the validation as leaving the editor does; true when it passed.</summary>
        public bool DoValidate()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnValidating(e);
            if (!e.Cancel) OnValidated(EventArgs.Empty);
            return !e.Cancel;
        }

        private void ApplyProperties()
        {
            bool limited = Properties.MinValue != 0 || Properties.MaxValue != 0;
            Minimum = decimal.MinValue;
            Maximum = limited ? Properties.MaxValue : decimal.MaxValue;
            Minimum = limited ? Properties.MinValue : decimal.MinValue;
            DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && Properties.ValidateOnEnterKey) DoValidate();
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Mono keeps the typed text apart from Value until it is parsed: take it first.
            ValidateEditText();
            base.OnValidating(e);
            validation.AfterValidating(e, InvalidValue);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        private readonly EditorValidation validation;

        public ComboBoxEdit()
        {
            validation = new EditorValidation(this);
            Properties = new RepositoryItemComboBox(Items);
            Properties.Changed += (s, e) =>
                DropDownStyle = Properties.TextEditStyle == TextEditStyles.HideTextEditor
                    ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>The selected item, else the text.</summary>
        public object EditValue
        {
            get { return SelectedItem ?? Text; }
            set
            {
                if (value != null && Items.Contains(value)) SelectedItem = value;
                else Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        public event EventHandler EditValueChanged;
        public event InvalidValueExceptionEventHandler InvalidValue;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            validation.AfterValidating(e, InvalidValue);
        }
    }

    /// <summary>A panel of radio buttons, one per item; EditValue is the checked item's Value.
    /// With no value set, the first item is checked.</summary>
    public class RadioGroup : Panel
    {
        private const int ItemHeight = 22;
        private readonly EditorValidation validation;
        private object editValue;
        private bool updating;

        public RadioGroup()
        {
            validation = new EditorValidation(this);
            Properties.Changed += (s, e) => BuildButtons();
        }

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                CheckButtons();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;
        public event InvalidValueExceptionEventHandler InvalidValue;

        private void BuildButtons()
        {
            SuspendLayout();
            while (Controls.Count > 0) Controls[0].Dispose();
            foreach (RadioGroupItem item in Properties.Items)
            {
                RadioButton button = new RadioButton { Text = item.Description, Tag = item, AutoSize = false };
                button.CheckedChanged += (s, e) =>
                {
                    if (!updating && button.Checked) EditValue = ((RadioGroupItem)button.Tag).Value;
                };
                Controls.Add(button);
            }
            ResumeLayout();
            if (editValue == null && Properties.Items.Count > 0) EditValue = Properties.Items[0].Value;
            else CheckButtons();
        }

        private void CheckButtons()
        {
            updating = true;
            foreach (RadioButton button in Controls)
                button.Checked = Equals(((RadioGroupItem)button.Tag).Value, editValue);
            updating = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int count = Controls.Count;
            if (count == 0) return;
            Rectangle area = DisplayRectangle;
            bool vertical = area.Height >= count * ItemHeight;
            for (int i = 0; i < count; i++)
            {
                if (vertical)
                    Controls[i].SetBounds(area.X + 2, area.Y + i * area.Height / count, area.Width - 4, area.Height / count);
                else
                    Controls[i].SetBounds(area.X + i * area.Width / count, area.Y, area.Width / count, area.Height);
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            validation.AfterValidating(e, InvalidValue);
        }
    }

    /// <summary>A progress bar; Properties.Maximum and Step set its range and step.</summary>
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties.Changed += (s, e) => { Maximum = Properties.Maximum; Step = Properties.Step; };
        }

        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();

        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }
}
