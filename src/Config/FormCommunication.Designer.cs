namespace BriviNex.Config
{
    partial class FormCommunication
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private System.Windows.Forms.ToolStripContentPanel ContentPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private ChannelUsage channelUsage;
        private DevExpress.XtraEditors.GroupControl groupControlChannelConfig;
        private DevExpress.XtraEditors.GroupControl groupControlRODplus;
        private BriviNex.Ports.Ethernet.EthernetControl ethernetControlY2;
        private BriviNex.Ports.Serial.SerialControlROD serialControlY4;
        private BriviNex.Ports.Serial.SerialControlROD serialControlY3;
        private DevExpress.XtraEditors.GroupControl groupControlPC;
        private BriviNex.Ports.Ethernet.NetworkInterfacesControl networkInterfacesControl;
        private BriviNex.Ports.Serial.SerialControlPC serialControlPCY4;
        private BriviNex.Ports.Serial.SerialControlPC serialControlPCY3;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCommunication));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.channelUsage = new BriviNex.Config.ChannelUsage();
            this.groupControlChannelConfig = new DevExpress.XtraEditors.GroupControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupControlRODplus = new DevExpress.XtraEditors.GroupControl();
            this.ethernetControlY2 = new BriviNex.Ports.Ethernet.EthernetControl();
            this.serialControlY4 = new BriviNex.Ports.Serial.SerialControlROD();
            this.serialControlY3 = new BriviNex.Ports.Serial.SerialControlROD();
            this.groupControlPC = new DevExpress.XtraEditors.GroupControl();
            this.networkInterfacesControl = new BriviNex.Ports.Ethernet.NetworkInterfacesControl();
            this.serialControlPCY4 = new BriviNex.Ports.Serial.SerialControlPC();
            this.serialControlPCY3 = new BriviNex.Ports.Serial.SerialControlPC();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.ContentPanel = new System.Windows.Forms.ToolStripContentPanel();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlChannelConfig)).BeginInit();
            this.groupControlChannelConfig.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRODplus)).BeginInit();
            this.groupControlRODplus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPC)).BeginInit();
            this.groupControlPC.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.BottomToolStripPanel, "toolStripContainer1.BottomToolStripPanel");
            // 
            // toolStripContainer1.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel);
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.LeftToolStripPanel, "toolStripContainer1.LeftToolStripPanel");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.RightToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.RightToolStripPanel, "toolStripContainer1.RightToolStripPanel");
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.TopToolStripPanel, "toolStripContainer1.TopToolStripPanel");
            this.toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.channelUsage, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.groupControlChannelConfig, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // channelUsage
            // 
            resources.ApplyResources(this.channelUsage, "channelUsage");
            this.channelUsage.Name = "channelUsage";
            this.channelUsage.ParameterizationChannel = BriviNex.Ports.YChannel.Y3;
            this.channelUsage.ProcessDataChannel = BriviNex.Ports.YChannel.Y2;
            // 
            // groupControlChannelConfig
            // 
            resources.ApplyResources(this.groupControlChannelConfig, "groupControlChannelConfig");
            this.tableLayoutPanel.SetColumnSpan(this.groupControlChannelConfig, 3);
            this.groupControlChannelConfig.Controls.Add(this.splitContainer1);
            this.groupControlChannelConfig.Name = "groupControlChannelConfig";
            this.tableLayoutPanel.SetRowSpan(this.groupControlChannelConfig, 4);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.groupControlRODplus);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.groupControlPC);
            // 
            // groupControlRODplus
            // 
            resources.ApplyResources(this.groupControlRODplus, "groupControlRODplus");
            this.groupControlRODplus.Controls.Add(this.ethernetControlY2);
            this.groupControlRODplus.Controls.Add(this.serialControlY4);
            this.groupControlRODplus.Controls.Add(this.serialControlY3);
            this.groupControlRODplus.Name = "groupControlRODplus";
            // 
            // ethernetControlY2
            // 
            resources.ApplyResources(this.ethernetControlY2, "ethernetControlY2");
            this.ethernetControlY2.IPAddress = ((System.Net.IPAddress)(resources.GetObject("ethernetControlY2.IPAddress")));
            this.ethernetControlY2.LookAndFeel.SkinName = "iMaginary";
            this.ethernetControlY2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.ethernetControlY2.Name = "ethernetControlY2";
            this.ethernetControlY2.SubnetMask = ((System.Net.IPAddress)(resources.GetObject("ethernetControlY2.SubnetMask")));
            // 
            // serialControlY4
            // 
            resources.ApplyResources(this.serialControlY4, "serialControlY4");
            this.serialControlY4.IsY3 = false;
            this.serialControlY4.Name = "serialControlY4";
            this.serialControlY4.BaudrateChanged += new BriviNex.Ports.Serial.SerialControlROD.BaudrateChangedEventHandler(this.serialControlY4_BaudrateChanged);
            // 
            // serialControlY3
            // 
            resources.ApplyResources(this.serialControlY3, "serialControlY3");
            this.serialControlY3.IsY3 = true;
            this.serialControlY3.Name = "serialControlY3";
            // 
            // groupControlPC
            // 
            resources.ApplyResources(this.groupControlPC, "groupControlPC");
            this.groupControlPC.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.groupControlPC.Controls.Add(this.networkInterfacesControl);
            this.groupControlPC.Controls.Add(this.serialControlPCY4);
            this.groupControlPC.Controls.Add(this.serialControlPCY3);
            this.groupControlPC.Name = "groupControlPC";
            // 
            // networkInterfacesControl
            // 
            resources.ApplyResources(this.networkInterfacesControl, "networkInterfacesControl");
            this.networkInterfacesControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.networkInterfacesControl.Name = "networkInterfacesControl";
            // 
            // serialControlPCY4
            // 
            resources.ApplyResources(this.serialControlPCY4, "serialControlPCY4");
            this.serialControlPCY4.Name = "serialControlPCY4";
            // 
            // serialControlPCY3
            // 
            resources.ApplyResources(this.serialControlPCY3, "serialControlPCY3");
            this.serialControlPCY3.Name = "serialControlPCY3";
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // ContentPanel
            // 
            resources.ApplyResources(this.ContentPanel, "ContentPanel");
            // 
            // FormCommunication
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "FormCommunication";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlChannelConfig)).EndInit();
            this.groupControlChannelConfig.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRODplus)).EndInit();
            this.groupControlRODplus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlPC)).EndInit();
            this.groupControlPC.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
