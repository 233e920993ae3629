/*
 * A WinForms control that shows the scanner's segments as a fixed set of
 * ROD4plusAsciiProtocol.MAX_SEGMENTS rows in an editable DevExpress grid. The grid is bound to a
 * typed SegmentDataSet. The constructor creates one row per segment, numbered from 1.
 * UpdateSegmentTable copies a SegmentList into those rows and enables or greys out the value-bound
 * columns. ValidateSegmentsInput checks the min/max pairs of active rows, and UpdateSegmentList
 * writes the edited rows back into the same SegmentList. Rows are matched to segments purely by
 * index, so row i always pairs with segmentList[i].
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using System.Text;
using BriviNex.Config;

namespace BriviNex.Protocols.ROD4plus {
    /// <summary>
    /// Keeps no segment state of its own besides mSegmentDataSet; callers supply the SegmentList
    /// for every transfer in either direction.
    /// </summary>
    public class ControlSegments : XtraUserControl {

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private System.Windows.Forms.BindingSource segmentDataTableBindingSource;
        /// <summary>
        /// The only data holder; segmentDataTableBindingSource feeds its SegmentDataTable to the
        /// grid with AllowNew false, so the grid cannot add rows beyond those created in the
        /// constructor.
        /// </summary>
        private BriviNex.Config.SegmentDataSet mSegmentDataSet;
        /// <summary>
        /// The spin editors set the edit ranges: Start and Stop up to 528, gap 1 to 8, scan gap up
        /// to 11. The grid gap is the Segment gap plus one, which is why its minimum is 1.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemGap;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemStart;
        private DevExpress.XtraGrid.Columns.GridColumn colNummer;
        private DevExpress.XtraGrid.Columns.GridColumn colStart;
        private DevExpress.XtraGrid.Columns.GridColumn colStop;
        private DevExpress.XtraGrid.Columns.GridColumn colLücke;
        private DevExpress.XtraGrid.Columns.GridColumn colAktiv;
        private DevExpress.XtraGrid.Columns.GridColumn colScanLücke;
        private DevExpress.XtraGrid.Columns.GridColumn colExtremwerte;
        private DevExpress.XtraGrid.Columns.GridColumn colMinX;
        private DevExpress.XtraGrid.Columns.GridColumn colMaxX;
        private DevExpress.XtraGrid.Columns.GridColumn colMinY;
        private DevExpress.XtraGrid.Columns.GridColumn colMaxY;
        private DevExpress.XtraGrid.Columns.GridColumn colMinRadius;
        private DevExpress.XtraGrid.Columns.GridColumn colMaxRadius;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemStop;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemScanGap;

        /// <summary>
        /// Disposing components also releases the binding source, which was created inside that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns are declared explicitly (AutoPopulateColumns false), and sorting, filtering and
        /// grouping are off, so every table row stays visible. The two editor event handlers are
        /// attached here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSegments));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.segmentDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.mSegmentDataSet = new BriviNex.Config.SegmentDataSet();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colNummer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStart = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemStart = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colStop = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemStop = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colLücke = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemGap = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colAktiv = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScanLücke = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemScanGap = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.colExtremwerte = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMinRadius = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxRadius = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.segmentDataTableBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSegmentDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemScanGap)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.DataSource = this.segmentDataTableBindingSource;
            resources.ApplyResources(this.gridControl1, "gridControl1");
            this.gridControl1.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.Edit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.First.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.Last.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.NextPage.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.PrevPage.Visible = false;
            this.gridControl1.EmbeddedNavigator.Name = "";
            this.gridControl1.EmbeddedNavigator.TextStringFormat = resources.GetString("gridControl1.EmbeddedNavigator.TextStringFormat");
            this.gridControl1.LookAndFeel.SkinName = "iMaginary";
            this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemGap,
            this.repositoryItemStart,
            this.repositoryItemStop,
            this.repositoryItemScanGap});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // segmentDataTableBindingSource
            // 
            this.segmentDataTableBindingSource.AllowNew = false;
            this.segmentDataTableBindingSource.DataMember = "SegmentDataTable";
            this.segmentDataTableBindingSource.DataSource = this.mSegmentDataSet;
            // 
            // mSegmentDataSet
            // 
            this.mSegmentDataSet.DataSetName = "SegmentDataSet";
            this.mSegmentDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colNummer,
            this.colStart,
            this.colStop,
            this.colLücke,
            this.colAktiv,
            this.colScanLücke,
            this.colExtremwerte,
            this.colMinX,
            this.colMaxX,
            this.colMinY,
            this.colMaxY,
            this.colMinRadius,
            this.colMaxRadius});
            this.gridView1.CustomizationFormBounds = new System.Drawing.Rectangle(668, 616, 208, 168);
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsFilter.AllowFilterEditor = false;
            this.gridView1.OptionsMenu.EnableColumnMenu = false;
            this.gridView1.OptionsMenu.EnableFooterMenu = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.OptionsView.ShowIndicator = false;
            this.gridView1.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.gridView1_InvalidValueException);
            this.gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView1_ValidatingEditor);
            // 
            // colNummer
            // 
            resources.ApplyResources(this.colNummer, "colNummer");
            this.colNummer.FieldName = "Nummer";
            this.colNummer.MinWidth = 31;
            this.colNummer.Name = "colNummer";
            this.colNummer.OptionsColumn.AllowEdit = false;
            this.colNummer.OptionsColumn.AllowMove = false;
            this.colNummer.OptionsColumn.ReadOnly = true;
            // 
            // colStart
            // 
            resources.ApplyResources(this.colStart, "colStart");
            this.colStart.ColumnEdit = this.repositoryItemStart;
            this.colStart.FieldName = "Start";
            this.colStart.MinWidth = 50;
            this.colStart.Name = "colStart";
            this.colStart.OptionsColumn.AllowMove = false;
            // 
            // repositoryItemStart
            // 
            this.repositoryItemStart.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemStart.IsFloatValue = false;
            this.repositoryItemStart.Mask.EditMask = resources.GetString("repositoryItemStart.Mask.EditMask");
            this.repositoryItemStart.MaxValue = new decimal(new int[] {
            528,
            0,
            0,
            0});
            this.repositoryItemStart.Name = "repositoryItemStart";
            resources.ApplyResources(this.repositoryItemStart, "repositoryItemStart");
            // 
            // colStop
            // 
            resources.ApplyResources(this.colStop, "colStop");
            this.colStop.ColumnEdit = this.repositoryItemStop;
            this.colStop.FieldName = "Stop";
            this.colStop.MinWidth = 50;
            this.colStop.Name = "colStop";
            this.colStop.OptionsColumn.AllowMove = false;
            // 
            // repositoryItemStop
            // 
            this.repositoryItemStop.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemStop.IsFloatValue = false;
            this.repositoryItemStop.Mask.EditMask = resources.GetString("repositoryItemStop.Mask.EditMask");
            this.repositoryItemStop.MaxValue = new decimal(new int[] {
            528,
            0,
            0,
            0});
            this.repositoryItemStop.Name = "repositoryItemStop";
            resources.ApplyResources(this.repositoryItemStop, "repositoryItemStop");
            // 
            // colLücke
            // 
            resources.ApplyResources(this.colLücke, "colLücke");
            this.colLücke.ColumnEdit = this.repositoryItemGap;
            this.colLücke.FieldName = "Lücke";
            this.colLücke.MinWidth = 50;
            this.colLücke.Name = "colLücke";
            this.colLücke.OptionsColumn.AllowMove = false;
            // 
            // repositoryItemGap
            // 
            this.repositoryItemGap.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemGap.IsFloatValue = false;
            this.repositoryItemGap.Mask.EditMask = resources.GetString("repositoryItemGap.Mask.EditMask");
            this.repositoryItemGap.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.repositoryItemGap.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemGap.Name = "repositoryItemGap";
            resources.ApplyResources(this.repositoryItemGap, "repositoryItemGap");
            // 
            // colAktiv
            // 
            resources.ApplyResources(this.colAktiv, "colAktiv");
            this.colAktiv.FieldName = "Aktiv";
            this.colAktiv.Name = "colAktiv";
            this.colAktiv.OptionsColumn.AllowMove = false;
            // 
            // colScanLücke
            // 
            resources.ApplyResources(this.colScanLücke, "colScanLücke");
            this.colScanLücke.ColumnEdit = this.repositoryItemScanGap;
            this.colScanLücke.FieldName = "Scan Lücke";
            this.colScanLücke.Name = "colScanLücke";
            this.colScanLücke.OptionsColumn.AllowMove = false;
            // 
            // repositoryItemScanGap
            // 
            this.repositoryItemScanGap.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemScanGap.IsFloatValue = false;
            this.repositoryItemScanGap.Mask.EditMask = resources.GetString("repositoryItemScanGap.Mask.EditMask");
            this.repositoryItemScanGap.MaxValue = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.repositoryItemScanGap.Name = "repositoryItemScanGap";
            resources.ApplyResources(this.repositoryItemScanGap, "repositoryItemScanGap");
            // 
            // colExtremwerte
            // 
            resources.ApplyResources(this.colExtremwerte, "colExtremwerte");
            this.colExtremwerte.FieldName = "Extremwerte";
            this.colExtremwerte.Name = "colExtremwerte";
            this.colExtremwerte.OptionsColumn.AllowMove = false;
            // 
            // colMinX
            // 
            resources.ApplyResources(this.colMinX, "colMinX");
            this.colMinX.FieldName = "MinX";
            this.colMinX.Name = "colMinX";
            this.colMinX.OptionsColumn.AllowMove = false;
            // 
            // colMaxX
            // 
            resources.ApplyResources(this.colMaxX, "colMaxX");
            this.colMaxX.FieldName = "MaxX";
            this.colMaxX.Name = "colMaxX";
            this.colMaxX.OptionsColumn.AllowMove = false;
            // 
            // colMinY
            // 
            resources.ApplyResources(this.colMinY, "colMinY");
            this.colMinY.FieldName = "MinY";
            this.colMinY.Name = "colMinY";
            this.colMinY.OptionsColumn.AllowMove = false;
            // 
            // colMaxY
            // 
            resources.ApplyResources(this.colMaxY, "colMaxY");
            this.colMaxY.FieldName = "MaxY";
            this.colMaxY.Name = "colMaxY";
            this.colMaxY.OptionsColumn.AllowMove = false;
            // 
            // colMinRadius
            // 
            resources.ApplyResources(this.colMinRadius, "colMinRadius");
            this.colMinRadius.FieldName = "MinRadius";
            this.colMinRadius.Name = "colMinRadius";
            this.colMinRadius.OptionsColumn.AllowMove = false;
            // 
            // colMaxRadius
            // 
            resources.ApplyResources(this.colMaxRadius, "colMaxRadius");
            this.colMaxRadius.FieldName = "MaxRadius";
            this.colMaxRadius.Name = "colMaxRadius";
            this.colMaxRadius.OptionsColumn.AllowMove = false;
            // 
            // ControlSegments
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gridControl1);
            this.Name = "ControlSegments";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.segmentDataTableBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSegmentDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemScanGap)).EndInit();
            this.ResumeLayout(false);
        }

        public ControlSegments() {
            InitializeComponent();

            // Creates exactly MAX_SEGMENTS rows; both Update methods index rows 0 to
            // MAX_SEGMENTS-1 and rely on this count.
            for(int i = 0; i < ROD4plusAsciiProtocol.MAX_SEGMENTS; i++) {
                SegmentDataSet.SegmentDataTableRow newRow = mSegmentDataSet.SegmentDataTable.NewSegmentDataTableRow();
                newRow.Nummer = i + 1;
                mSegmentDataSet.SegmentDataTable.AddSegmentDataTableRow(newRow);
            }
        }

        /// <summary>
        /// Copies nothing unless segmentList holds exactly MAX_SEGMENTS entries; the caller gets no
        /// signal that the copy was skipped.
        /// </summary>
        public void UpdateSegmentList(SegmentList segmentList) {
            if(segmentList.Count == ROD4plusAsciiProtocol.MAX_SEGMENTS) {
                for(int i = 0; i < ROD4plusAsciiProtocol.MAX_SEGMENTS; i++) {
                    // Commits any pending cell edit in the binding source so the row values read
                    // below include the user's last input.
                    segmentDataTableBindingSource.EndEdit();
                    SegmentDataSet.SegmentDataTableRow row = mSegmentDataSet.SegmentDataTable[i];
                    Segment segment = segmentList[i];
                    segment.Active = row.Aktiv;
                    // Reverses the offset applied in UpdateSegmentTable, for example Lücke 3
                    // becomes Gap 2.
                    segment.Gap = row.Lücke - 1;
                    segment.Number = row.Nummer;
                    segment.ScanGap = row.Scan_Lücke;
                    segment.Start = row.Start;
                    segment.Stop = row.Stop;
                    //Command value bounds
                    segment.ExtremeValuesActive = row.Extremwerte;
                    // A null column becomes a null object and a set column a boxed value, matching
                    // the null checks UpdateSegmentTable performs on the way in.
                    segment.MinX = (row.IsMinXNull()) ? null : (object)row.MinX;
                    segment.MaxX = (row.IsMaxXNull()) ? null : (object)row.MaxX;
                    segment.MinY = (row.IsMinYNull()) ? null : (object)row.MinY;
                    segment.MaxY = (row.IsMaxYNull()) ? null : (object)row.MaxY;
                    segment.MinRadius = (row.IsMinRadiusNull()) ? null : (object)row.MinRadius;
                    segment.MaxRadius = (row.IsMaxRadiusNull()) ? null : (object)row.MaxRadius;
                }
            }
        }

        /// <summary>
        /// Unlike UpdateSegmentList, this reads segmentList[0] to segmentList[MAX_SEGMENTS-1]
        /// without checking Count first.
        /// </summary>
        public void UpdateSegmentTable(SegmentList segmentList, Rod4plusCapabilities capabilities, CoordinateType coordinateType) {
            //Fill grid
            for(int i = 0; i < ROD4plusAsciiProtocol.MAX_SEGMENTS; i++) {
                SegmentDataSet.SegmentDataTableRow row = mSegmentDataSet.SegmentDataTable[i];
                Segment segment = segmentList[i];
                row.Aktiv = segment.Active;
                // The grid shows the gap one higher, so Gap 0 appears as 1, the lowest value
                // repositoryItemGap allows.
                row.Lücke = segment.Gap + 1;
                row.Nummer = segment.Number;
                row.Scan_Lücke = segment.ScanGap;
                row.Start = segment.Start;
                row.Stop = segment.Stop;
                //Command value bounds
                row.Extremwerte = segment.ExtremeValuesActive;
                // The unboxing cast requires segment.MinX to hold a boxed int; a boxed value of
                // any other numeric type throws InvalidCastException. The same applies to MaxX,
                // MinY and MaxY.
                if(segment.MinX != null) {
                    row.MinX = ((int)segment.MinX);
                } else {
                    row.SetMinXNull();
                }
                if(segment.MaxX != null) {
                    row.MaxX = ((int)segment.MaxX);
                } else {
                    row.SetMaxXNull();
                }
                if(segment.MinY != null) {
                    row.MinY = ((int)segment.MinY);
                } else {
                    row.SetMinYNull();
                }
                if(segment.MaxY != null) {
                    row.MaxY = ((int)segment.MaxY);
                } else {
                    row.SetMaxYNull();
                }
                // The radius values must be boxed ushort for these casts to succeed.
                if(segment.MinRadius != null) {
                    row.MinRadius = ((ushort)segment.MinRadius);
                } else {
                    row.SetMinRadiusNull();
                }
                if(segment.MaxRadius != null) {
                    row.MaxRadius = ((ushort)segment.MaxRadius);
                } else {
                    row.SetMaxRadiusNull();
                }
            }
            //Update UI 
            bool enabled = capabilities.CommandValueBounds && coordinateType==CoordinateType.Cartesian;
            // The value-bound columns are editable only when the device reports CommandValueBounds
            // and coordinates are Cartesian. Otherwise the rows keep their values, which
            // UpdateSegmentList still copies back.
            UpdateColumn(colExtremwerte, enabled);
            UpdateColumn(colMinX, enabled);
            UpdateColumn(colMinY, enabled);
            UpdateColumn(colMaxX, enabled);
            UpdateColumn(colMaxY, enabled);
            UpdateColumn(colMinRadius, enabled);
            UpdateColumn(colMaxRadius, enabled);         
            // Lays the grid out again so the changed column states and colours are drawn.
            gridControl1.PerformLayout();
        }

        /// <summary>
        /// Disabling makes the column read-only, unfocusable and light grey; enabling calls Reset,
        /// which removes the grey background again.
        /// </summary>
        private void UpdateColumn(DevExpress.XtraGrid.Columns.GridColumn column, bool enabledState) {
            column.OptionsColumn.ReadOnly = !enabledState;
            column.OptionsColumn.AllowFocus = enabledState;
            if(enabledState)
                column.AppearanceCell.Reset();
            else
                column.AppearanceCell.BackColor = Color.LightGray;
        }

        /// <summary>
        /// Checks every active row and collects one message line per failing min/max pair. It shows
        /// a single warning listing them all and returns false; inactive rows are never checked.
        /// </summary>
        public bool ValidateSegmentsInput() {
            StringBuilder buf = new StringBuilder();
            string template = UIMessages.MsgMinMaxInvalidSegment;
            bool validInput = true;
            // Walks the rows in view order; the row number in the message comes from Nummer, not
            // from the loop index.
            for (int i = 0; i < gridView1.RowCount; i++) {
                int handle = gridView1.GetRowHandle(i);
                SegmentDataSet.SegmentDataTableRow curRow = gridView1.GetDataRow(handle)
                   as SegmentDataSet.SegmentDataTableRow;
                if (curRow.Aktiv) {
                    // Start and Stop are checked as a pair, so Start 400 with Stop 100 is reported
                    // under the angle label.
                    if (!CheckMinSmallerMaxValueColumns(curRow, colStart, colStop)) {
                        buf.AppendLine(string.Format(template, curRow.Nummer, UIMessages.LabelAngle));
                        validInput = false;
                    }
                    if (!CheckMinSmallerMaxValueColumns(curRow, colMinX, colMaxX)) {
                        buf.AppendLine(string.Format(template, curRow.Nummer, UIMessages.LabelX));
                        validInput = false;
                    }
                    if(!CheckMinSmallerMaxValueColumns(curRow, colMinY, colMaxY)) {
                        buf.AppendLine(string.Format(template, curRow.Nummer, UIMessages.LabelY));
                        validInput = false;
                    }
                    if(!CheckMinSmallerMaxValueColumns(curRow,colMinRadius, colMaxRadius)) {
                        buf.AppendLine(string.Format(template, curRow.Nummer, UIMessages.LabelRadius));
                        validInput = false;
                    }
                }
            }
            if (!validInput) {
                string message = UIMessages.MsgInvalidSegments + Environment.NewLine + 
                    Environment.NewLine + buf + Environment.NewLine;
                MessageBox.Show(message, UIMessages.MsgErroneousSegmentsCaption,
                              MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return validInput;
        }

        /// <summary>
        /// Passes when either value is null or DBNull, so a half-filled pair is accepted; only both
        /// present with min greater than max fails. For example, min 5 and max 5 is valid, while
        /// min 6 and max 5 is not. Values are compared after converting their text form with
        /// int.Parse.
        /// </summary>
        private bool CheckMinSmallerMaxValueColumns(SegmentDataSet.SegmentDataTableRow row, DevExpress.XtraGrid.Columns.GridColumn minColumn, DevExpress.XtraGrid.Columns.GridColumn maxColumn) {
            bool valid = true;
            if (row[minColumn.FieldName] != null && row[minColumn.FieldName] != DBNull.Value &&
                row[maxColumn.FieldName] != null && row[maxColumn.FieldName] != DBNull.Value) {
             int minValue = int.Parse(row[minColumn.FieldName].ToString());
             int maxValue = int.Parse(row[maxColumn.FieldName].ToString());
             if (minValue > maxValue) {
                  valid = false;
             }
            }
            return valid;
        }

        /// <summary>
        /// Handles only the six value-bound columns; clearing one of their cells yields an empty
        /// string, which is stored as DBNull and accepted instead of failing conversion.
        /// </summary>
        private void gridView1_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e) {
            string fieldName = gridView1.FocusedColumn.FieldName;
            if (fieldName == colMinX.FieldName || fieldName == colMaxX.FieldName ||
                fieldName == colMinY.FieldName || fieldName == colMaxY.FieldName ||
                fieldName == colMinRadius.FieldName || fieldName == colMaxRadius.FieldName) {
                    if (string.Empty.Equals(e.Value)) {
                        e.Value = DBNull.Value;
                        e.Valid = true;
                    }
            }
        }

        /// <summary>
        /// Any other rejected editor value is reported to the user as an error in the grid.
        /// </summary>
        private void gridView1_InvalidValueException(object sender, InvalidValueExceptionEventArgs e) {
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

    }
}
