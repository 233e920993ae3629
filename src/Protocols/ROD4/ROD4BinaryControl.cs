/*
 * Edits the start, stop and resolution of a ROD4 binary protocol through three spin editors and
 * writes changes back to a Configuration. Initialize must run first: it stores the configuration,
 * which every Validated handler reads, and loads the protocol's current values into the editors.
 * When an editor's value passes validation, its Validated handler compares that one value with the
 * protocol's and, if they differ, sends all three values together through
 * SetBinaryOutputParameters. Validating handlers keep start no greater than stop, and ValidateData
 * lets a caller run the same checks on all editors.
 */
using System;
using BriviNex.Config;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;

namespace BriviNex.Protocols.ROD4
{
	public class ROD4BinaryControl : XtraUserControl
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.GroupControl groupControlBinaryRod4;
		private DevExpress.XtraEditors.SpinEdit spinEditGap;
		private DevExpress.XtraEditors.SpinEdit spinEditStop;
		private DevExpress.XtraEditors.SpinEdit spinEditStart;
		private DevExpress.XtraEditors.LabelControl labelControlSegment;
		private DevExpress.XtraEditors.LabelControl labelControlGap;
		private DevExpress.XtraEditors.LabelControl labelControlStart;
    /// <summary>
    /// Null until Initialize runs; the Validated handlers use it without a null check.
    /// </summary>
    private Configuration configuration;
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		#endregion
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ROD4BinaryControl));
      this.spinEditGap = new DevExpress.XtraEditors.SpinEdit();
      this.groupControlBinaryRod4 = new DevExpress.XtraEditors.GroupControl();
      this.spinEditStop = new DevExpress.XtraEditors.SpinEdit();
      this.spinEditStart = new DevExpress.XtraEditors.SpinEdit();
      this.labelControlSegment = new DevExpress.XtraEditors.LabelControl();
      this.labelControlGap = new DevExpress.XtraEditors.LabelControl();
      this.labelControlStart = new DevExpress.XtraEditors.LabelControl();
      DevExpress.XtraEditors.LabelControl labelControlStop = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditGap.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlBinaryRod4)).BeginInit();
      this.groupControlBinaryRod4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditStop.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditStart.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // labelControlStop
      // 
      labelControlStop.AccessibleDescription = null;
      labelControlStop.AccessibleName = null;
      resources.ApplyResources(labelControlStop, "labelControlStop");
      labelControlStop.Name = "labelControlStop";
      // 
      // spinEditGap
      // 
      resources.ApplyResources(this.spinEditGap, "spinEditGap");
      this.spinEditGap.BackgroundImage = null;
      this.spinEditGap.Name = "spinEditGap";
      this.spinEditGap.Properties.AccessibleDescription = null;
      this.spinEditGap.Properties.AccessibleName = null;
      this.spinEditGap.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditGap.Properties.AutoHeight")));
      this.spinEditGap.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditGap.Properties.IsFloatValue = false;
      this.spinEditGap.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinEditGap.Properties.Mask.AutoComplete")));
      this.spinEditGap.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spinEditGap.Properties.Mask.BeepOnError")));
      this.spinEditGap.Properties.Mask.EditMask = resources.GetString("spinEditGap.Properties.Mask.EditMask");
      this.spinEditGap.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditGap.Properties.Mask.IgnoreMaskBlank")));
      this.spinEditGap.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditGap.Properties.Mask.MaskType")));
      this.spinEditGap.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spinEditGap.Properties.Mask.PlaceHolder")));
      this.spinEditGap.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEditGap.Properties.Mask.SaveLiteral")));
      this.spinEditGap.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditGap.Properties.Mask.ShowPlaceHolders")));
      this.spinEditGap.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditGap.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spinEditGap.Properties.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
      this.spinEditGap.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.spinEditGap.Properties.ValidateOnEnterKey = true;
      this.spinEditGap.Validated += new System.EventHandler(this.spinEditGap_Validated);
      // 
      // groupControlBinaryRod4
      // 
      this.groupControlBinaryRod4.AccessibleDescription = null;
      this.groupControlBinaryRod4.AccessibleName = null;
      resources.ApplyResources(this.groupControlBinaryRod4, "groupControlBinaryRod4");
      this.groupControlBinaryRod4.BackgroundImage = null;
      this.groupControlBinaryRod4.Controls.Add(this.spinEditGap);
      this.groupControlBinaryRod4.Controls.Add(this.spinEditStop);
      this.groupControlBinaryRod4.Controls.Add(this.spinEditStart);
      this.groupControlBinaryRod4.Controls.Add(this.labelControlSegment);
      this.groupControlBinaryRod4.Controls.Add(this.labelControlGap);
      this.groupControlBinaryRod4.Controls.Add(labelControlStop);
      this.groupControlBinaryRod4.Controls.Add(this.labelControlStart);
      this.groupControlBinaryRod4.Name = "groupControlBinaryRod4";
      // 
      // spinEditStop
      // 
      resources.ApplyResources(this.spinEditStop, "spinEditStop");
      this.spinEditStop.BackgroundImage = null;
      this.spinEditStop.Name = "spinEditStop";
      this.spinEditStop.Properties.AccessibleDescription = null;
      this.spinEditStop.Properties.AccessibleName = null;
      this.spinEditStop.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditStop.Properties.AutoHeight")));
      this.spinEditStop.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditStop.Properties.IsFloatValue = false;
      this.spinEditStop.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinEditStop.Properties.Mask.AutoComplete")));
      this.spinEditStop.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spinEditStop.Properties.Mask.BeepOnError")));
      this.spinEditStop.Properties.Mask.EditMask = resources.GetString("spinEditStop.Properties.Mask.EditMask");
      this.spinEditStop.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditStop.Properties.Mask.IgnoreMaskBlank")));
      this.spinEditStop.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditStop.Properties.Mask.MaskType")));
      this.spinEditStop.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spinEditStop.Properties.Mask.PlaceHolder")));
      this.spinEditStop.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEditStop.Properties.Mask.SaveLiteral")));
      this.spinEditStop.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditStop.Properties.Mask.ShowPlaceHolders")));
      this.spinEditStop.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditStop.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spinEditStop.Properties.MaxValue = new decimal(new int[] {
            528,
            0,
            0,
            0});
      this.spinEditStop.Properties.ValidateOnEnterKey = true;
      this.spinEditStop.Validating += new System.ComponentModel.CancelEventHandler(this.spinEditStop_Validating);
      this.spinEditStop.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.spinEditStop_InvalidValue);
      this.spinEditStop.Validated += new System.EventHandler(this.spinEditStop_Validated);
      // 
      // spinEditStart
      // 
      resources.ApplyResources(this.spinEditStart, "spinEditStart");
      this.spinEditStart.BackgroundImage = null;
      this.spinEditStart.Name = "spinEditStart";
      this.spinEditStart.Properties.AccessibleDescription = null;
      this.spinEditStart.Properties.AccessibleName = null;
      this.spinEditStart.Properties.AutoHeight = ((bool)(resources.GetObject("spinEditStart.Properties.AutoHeight")));
      this.spinEditStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.spinEditStart.Properties.IsFloatValue = false;
      this.spinEditStart.Properties.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("spinEditStart.Properties.Mask.AutoComplete")));
      this.spinEditStart.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("spinEditStart.Properties.Mask.BeepOnError")));
      this.spinEditStart.Properties.Mask.EditMask = resources.GetString("spinEditStart.Properties.Mask.EditMask");
      this.spinEditStart.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditStart.Properties.Mask.IgnoreMaskBlank")));
      this.spinEditStart.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditStart.Properties.Mask.MaskType")));
      this.spinEditStart.Properties.Mask.PlaceHolder = ((char)(resources.GetObject("spinEditStart.Properties.Mask.PlaceHolder")));
      this.spinEditStart.Properties.Mask.SaveLiteral = ((bool)(resources.GetObject("spinEditStart.Properties.Mask.SaveLiteral")));
      this.spinEditStart.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("spinEditStart.Properties.Mask.ShowPlaceHolders")));
      this.spinEditStart.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("spinEditStart.Properties.Mask.UseMaskAsDisplayFormat")));
      this.spinEditStart.Properties.MaxValue = new decimal(new int[] {
            528,
            0,
            0,
            0});
      this.spinEditStart.Properties.ValidateOnEnterKey = true;
      this.spinEditStart.Validating += new System.ComponentModel.CancelEventHandler(this.spinEditStart_Validating);
      this.spinEditStart.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.spinEditStart_InvalidValue);
      this.spinEditStart.Validated += new System.EventHandler(this.spinEditStart_Validated);
      // 
      // labelControlSegment
      // 
      this.labelControlSegment.AccessibleDescription = null;
      this.labelControlSegment.AccessibleName = null;
      resources.ApplyResources(this.labelControlSegment, "labelControlSegment");
      this.labelControlSegment.Name = "labelControlSegment";
      // 
      // labelControlGap
      // 
      this.labelControlGap.AccessibleDescription = null;
      this.labelControlGap.AccessibleName = null;
      resources.ApplyResources(this.labelControlGap, "labelControlGap");
      this.labelControlGap.Name = "labelControlGap";
      // 
      // labelControlStart
      // 
      this.labelControlStart.AccessibleDescription = null;
      this.labelControlStart.AccessibleName = null;
      resources.ApplyResources(this.labelControlStart, "labelControlStart");
      this.labelControlStart.Name = "labelControlStart";
      // 
      // ROD4BinaryControl
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.Controls.Add(this.groupControlBinaryRod4);
      this.Name = "ROD4BinaryControl";
      ((System.ComponentModel.ISupportInitialize)(this.spinEditGap.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControlBinaryRod4)).EndInit();
      this.groupControlBinaryRod4.ResumeLayout(false);
      this.groupControlBinaryRod4.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditStop.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spinEditStart.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
		#endregion
		
		public ROD4BinaryControl()
		{
			InitializeComponent();
	   
		}

    /// <summary>
    /// Throws ArgumentException when the protocol is not a ROD4BinaryProtocol, after the
    /// configuration field has already been set.
    /// </summary>
    public void Initialize(Configuration configuration)
    {
      this.configuration = configuration;

      ROD4BinaryProtocol protocol = configuration.Protocol as ROD4BinaryProtocol;
      if (protocol == null)
        throw new System.ArgumentException("Configuration.Protocol is not an instance of ROD4BinaryProtocol");

      Start = protocol.Start;
      Stop = protocol.Stop;
      Resolution = protocol.Resolution;
    }

    /// <summary>
    /// The editors disallow fractions (IsFloatValue is false), so the cast to int drops nothing;
    /// Start and Stop are capped at 528, and Resolution spans 1 to 8.
    /// </summary>
    private int Start
    {
      get { return (int)spinEditStart.Value; }
      set { spinEditStart.Value = value; }
    }

    private int Stop
    {
      get { return (int)spinEditStop.Value; }
      set { spinEditStop.Value = value; }
    }

    private int Resolution
    {
      get{ return (int)spinEditGap.Value; }
      set { spinEditGap.Value = value; }
    }
    
    /// <summary>
    /// Any exception from the configuration is caught and shown in a message box, not rethrown, so
    /// the editors keep the new values even when the write fails.
    /// </summary>
    private void SetBinaryOutputParameters(int start, int stop, int resolution)
    {
      try
      {
        configuration.SetBinaryOutputParameters(start, stop, resolution);

      }
      catch (System.Exception)
      {
        System.Windows.Forms.MessageBox.Show(UIMessages.MsgErrorOpeningConfigPort, UIMessages.MsgError,
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Because of ||, checking stops at the first editor that fails, and the caller only learns
    /// that some value was invalid.
    /// </summary>
    public void ValidateData()
    {
      if (!spinEditGap.DoValidate() ||
          !spinEditStart.DoValidate() ||
          !spinEditStop.DoValidate() 
        ) 
      {
        throw new System.Exception("Invalid Configuration");
      }
    }

    #region Spin edit events

    /// <summary>
    /// Example: start 300 with stop 200 cancels validation, so the editor keeps focus and raises
    /// InvalidValue, whose handler below shows the start error text.
    /// </summary>
    private void spinEditStart_Validating(object sender, CancelEventArgs e)
    {
      if (spinEditStart.Value > spinEditStop.Value)
        e.Cancel = true;
    }

    private void spinEditStart_InvalidValue(object sender, InvalidValueExceptionEventArgs e)
    {
      e.ExceptionMode = ExceptionMode.DisplayError;
      e.ErrorText = UIMessages.MsgStartValueInvalid;
    }

    private void spinEditStop_Validating(object sender, CancelEventArgs e)
    {
      if (spinEditStop.Value < spinEditStart.Value)
        e.Cancel = true;
    }

    private void spinEditStop_InvalidValue(object sender, InvalidValueExceptionEventArgs e)
    {
      e.ExceptionMode = ExceptionMode.DisplayError;
      e.ErrorText = UIMessages.MsgStopValueInvalid;
    }

    /// <summary>
    /// Comparing with the protocol's stored value avoids a configuration write when focus leaves
    /// without a change.
    /// </summary>
    private void spinEditGap_Validated(object sender, System.EventArgs e)
    {
      ROD4BinaryProtocol protocol = configuration.Protocol as ROD4BinaryProtocol;

      if (protocol != null)
      {
        if (Resolution != protocol.Resolution)
          SetBinaryOutputParameters(Start, Stop, Resolution);
      }
    }

    private void spinEditStop_Validated(object sender, System.EventArgs e)
    {
      ROD4BinaryProtocol protocol = configuration.Protocol as ROD4BinaryProtocol;

      if (protocol != null)
      {
        if (Stop != protocol.Stop)
          SetBinaryOutputParameters(Start, Stop, Resolution);
      }
    }

    private void spinEditStart_Validated(object sender, System.EventArgs e)
    {
      ROD4BinaryProtocol protocol = configuration.Protocol as ROD4BinaryProtocol;

      if (protocol != null)
      {
        if (Start != protocol.Start)
          SetBinaryOutputParameters(Start, Stop, Resolution);
      }
    }

    #endregion
  }
}
