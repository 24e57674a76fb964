/*
 * Shows a tracking log as a read-only grid with one row per line of the file, lets the user check
 * rows, and exports them to an Excel workbook. On Load the form parses Track.csv from the folder
 * in TrackingMain.Tracking. It fills grid cells and Tags, the capture list of camera frame numbers
 * and the Solder table of soldering conditions, and keeps all three index-aligned with the grid
 * rows, including when rows with equal DATE text are merged. Clicking a row asks the open Camera
 * form to highlight that row's frame and moves the open graph form's cursor to the row. Clicking
 * the CAP header starts a worker thread that builds the workbook on the UI thread, asks for a file
 * name and opens the saved file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;


namespace TrackingView
{
    /// <summary>
    /// The form shares state with TrackingMain through static members. It reads Tracking, LCID,
    /// form_move, form_ini, FB_dialog, camera, graph and ext, and it writes ini, track and
    /// TrackListCreated.
    /// </summary>
    public class TrackList : Form
    {
        /// <summary>
        /// Runs InitializeComponent first, so the settings below override the designer values
        /// rather than being overwritten by them.
        /// </summary>
        public TrackList()
        {
            InitializeComponent();

            // WINDOWS 7の場合、DoubleBufferedがDatagridviewにないので、↓のコードでは赤線が出るが、
            //dataGridView1.DoubleBuffered = true;とすると WINDOWS 7の時はエラーでプログラムが終了してしまう。

            // つまりWINDOWS7にはDoubleBufferedがないので、自力でダブルバッファリングを有効にして書く。
            // とりあえずこれでWINDOW7/WINDOWS 10でも完全に同じように動く。

            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // DisableResizing keeps the header height at the value set below. DataGridView1_Paint
            // splits that height to draw band titles above the column titles.
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            // DataGridView1_Paint reads these header colors back to fill the band rectangles, so
            // changing them here recolors the bands as well.
            this.dataGridView1.RowHeadersDefaultCellStyle.BackColor = Color.DarkBlue;
            this.dataGridView1.RowHeadersDefaultCellStyle.ForeColor = Color.Yellow;
            this.dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkBlue;
            this.dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Color.Yellow;
            // 20 × 4 gives an 80-pixel header, and the upper half of it holds the band titles
            // drawn in DataGridView1_Paint.
            this.dataGridView1.ColumnHeadersHeight = 20;
            // Ｚ行目が24mmになるので４倍の高さにしておく
            this.dataGridView1.ColumnHeadersHeight *= 4;
            // Paint fires after the grid has drawn itself, so the band titles are drawn over the
            // upper part of the column header cells.
            this.dataGridView1.Paint += new System.Windows.Forms.PaintEventHandler(this.DataGridView1_Paint);
            // After a user resize, the window height is snapped to the grid height.
            this.ResizeEnd += new System.EventHandler(TrackList_ResizeEnd);
            
            // フォーム名にパスファイル名を表示させる
            string[] tracking = TrackingMain.Tracking.Split(Path.DirectorySeparatorChar);
            // The title is the last segment of the tracking folder path; for example, a\b\prog1
            // gives prog1. pName keeps it because timer1_Tick rewrites Text from pName on every
            // tick.
            pName=this.Text = tracking[tracking.Count() - 1];
            // On disposal, the window geometry is written back to TrackingMain.ini.
            this.Disposed += new System.EventHandler(TrackList_Disposed);
       
            // Single clicks are routed to DataGridView1_CellDoubleClick with a non-null sender, so
            // only its camera and graph part runs. The scroll-and-select part runs only for
            // callers that pass a null sender.
            dataGridView1.CellClick += DataGridView1_CellDoubleClick;

            // CellPainting replaces the default row header drawing with 1-based row numbers.
            dataGridView1.CellPainting += new DataGridViewCellPaintingEventHandler(DataGridView1_CellPainting);
            // DoubleBuffered is a protected member of Control, so it is reached by reflection with
            // NonPublic | Instance binding flags.
            Type dgvType = typeof(DataGridView);
            PropertyInfo pi = dgvType.GetProperty(
                "DoubleBuffered",
                    BindingFlags.NonPublic | BindingFlags.Instance);

            // Turning on double buffering cuts flicker from the custom row number and band header
            // painting.
            pi.SetValue(dataGridView1, true, null);

        }
        
        // DataGridView 行番号の表示
        private void DataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            //セルが行ヘッダー列にあるか調べる
            if (e.ColumnIndex < 0 && e.RowIndex >=0)
            {
                // Paints the whole header cell in its normal look first, so the number is drawn on
                // top of the background, border and selection glyph.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);

                //行番号を表示する領域を決める
                Rectangle indexRect = e.CellBounds;
                // Shrinks the text area by 2 pixels on each side so the right-aligned digits stay
                // off the cell border.
                indexRect.Inflate(-2, -2);

                // TextFormatFlags.VerticalCenter → 縦方向中央
                // TextFormatFlags.Right         → 横方向右
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),        //行番号
                e.CellStyle.Font,
                indexRect, e.CellStyle.ForeColor,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter);

                //描画が完了したことを知らせる
                e.Handled = true;
            }
        }

        /// <summary>
        /// Holds five anchor cells, one for each camera frame placed on an exported sheet. The
        /// frame loop in _export2excel indexes this array with col from 0 to 4, so its length must
        /// stay at 5.
        /// </summary>
        public static string[] CELL = { "B2","G2", "L2", "Q2", "V2" };
        /// <summary>
        /// With a null sender the grid scrolls so the row sits about mid-view, and then the row is
        /// selected. For example, with 20 visible rows and RowIndex 50, the first shown row becomes
        /// 40. For any row other than the header row, the method then asks the Camera form to
        /// highlight the row's frame from capture and updates the graph through _viewTemp.
        /// </summary>
        public void DataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == null)
            {
                // Layout is suspended so clearing the selection, scrolling and selecting again
                // repaint only once at ResumeLayout.
                dataGridView1.SuspendLayout();

                // Deselects everything first, so only the target row ends up selected.
                foreach (DataGridViewRow r in dataGridView1.SelectedRows)
                { r.Selected = false; }

                int r_index = e.RowIndex;

                // An index past the last row is clamped to the last row before scrolling.
                if (!(r_index < dataGridView1.Rows.Count))
                    r_index = dataGridView1.Rows.Count - 1;
                
                // Subtracts half the visible row count to center the row, and stops at 0 near the
                // top of the list.
                if ((r_index -= dataGridView1.DisplayedRowCount(false) / 2) < 0)
                    r_index = 0;
                
                dataGridView1.FirstDisplayedScrollingRowIndex = r_index;
                dataGridView1.Rows[e.RowIndex >= dataGridView1.Rows.Count ? dataGridView1.Rows.Count - 1 : e.RowIndex].Selected = true;

                dataGridView1.ResumeLayout(false);

            }

            if (e.RowIndex != -1)
            {
                // The Camera form is fetched from OpenForms by the name "Camera" and receives the
                // frame number stored in capture for this row. capture must therefore have an
                // entry at RowIndex.
                if (TrackingMain.camera != null && !TrackingMain.camera.IsDisposed)
                {
                    Camera cam = ((Camera)System.Windows.Forms.Application.OpenForms["Camera"]);
                    cam.highlightFrame(capture[e.RowIndex]);
                }
                _viewTemp(e.RowIndex);
            }
        }

        /// <summary>
        /// Moves the open graph's X cursor to row × 0.5 and its Y cursor to the row's first Y
        /// value. It scrolls the X view so the cursor sits 15 units from the left edge where
        /// possible. For example, row 100 gives x 50 and a view start of 35. If the axis Maximum is
        /// 60, the start is capped at 30; if Maximum is 30 or less, the start stays 0.
        /// </summary>
        public void _viewTemp(int row)
        {
            if (TrackingMain.graph!=null && !TrackingMain.graph.IsDisposed)
            { 
                // Clamps an out-of-range row to the last grid row.
                if (!(row < dataGridView1.Rows.Count))
                    row = dataGridView1.Rows.Count - 1;

                // Load sets this Tag for -1 lines and for lines with a non-empty field 7. A row
                // without the Tag leaves the graph unchanged.
                if (dataGridView1.Rows[row].Cells["TEMP"].Tag != null)
                {
                    double x = row * 0.5;
                    Graph g = ((Graph)System.Windows.Forms.Application.OpenForms["graph"]);

                    g.chart.SuspendLayout();

                    // The view starts 15 before the cursor once x passes 30. Below that, the view
                    // starts at 0.
                    double x0 = x>30 ? x-15 : 0;

                    // The view start may not exceed Maximum − 30, so the cursor near the end of
                    // the data still has a full 30-unit window.
                    double maximum = g.chart.ChartAreas[0].AxisX.Maximum - 30;

                    if (maximum <= 0)
                        x0 = 0;
                    else if (maximum < x0)
                        x0 = maximum;

                    g.chart.ChartAreas[0].AxisX.ScaleView.Position = x0;
                    g.chart.ChartAreas[0].CursorX.Position = x;
                    // Series[0] is indexed by grid row, so the graph must hold at least as many
                    // points as the grid has rows.
                    g.chart.ChartAreas[0].CursorY.Position = g.chart.Series[0].Points[row].YValues[0];
                    g._chart_range(g.chart.ChartAreas[0].CursorY.Position,false);
                    // Keeps the first word of the graph title and appends the value and the
                    // 1-based row. For example, row 11 with value 235 gives "Title Temp = 235℃
                    // (12)".
                    g.Text = g.Text.Split(' ')[0] +" Temp = "+ g.chart.Series[0].Points[row].YValues[0].ToString() +"℃"+ (row+1).ToString(" (0)");
                    g.chart.ResumeLayout();
                    // Refresh repaints the graph immediately instead of waiting for the next paint
                    // message.
                    g.Refresh();
   
                }
            }
        }

        /// <summary>
        /// Saves the form geometry as "track,X,Y,W,H", for example "track,100,200,800,600". It
        /// writes into the first ini entry that starts with "track" and appends an entry if none
        /// exists, then clears TrackingMain.track.
        /// </summary>
        private void TrackList_Disposed(object sender, EventArgs e)
        {
            int index = Array.FindIndex(TrackingMain.ini, t => t.StartsWith("track"));
            if (index < 0)
            {
                // Array.Resize grows the array by one null slot, and the line below fills that
                // slot.
                Array.Resize(ref TrackingMain.ini, TrackingMain.ini.Count() + 1);
                index = TrackingMain.ini.Count() - 1;
            }
            TrackingMain.ini[index] = string.Format("{4},{0},{1},{2},{3}", this.Location.X, this.Location.Y, this.Size.Width, this.Size.Height,"track");
            TrackingMain.track = null;
        }

        /// <summary>
        /// Holds one row per grid row, with the 17 double columns named in TrackList_Load.
        /// _export2excel reads it by grid row index, so it must stay aligned with the grid through
        /// parsing and merging.
        /// </summary>
        private DataTable Solder = new DataTable();
        /// <summary>
        /// Holds one camera frame number per grid row, or 0 when the line carried none.
        /// highlightFrame and the export pictures read it by row index.
        /// </summary>
        public List<int> capture = new List<int>();

        /// <summary>
        /// The export worker thread. _export2excel refuses to start a new one while this one is
        /// alive, and timer1_Tick animates the title while it runs.
        /// </summary>
        private Thread ex = null;
        // 実行ボタンを押してからの時間を100ms単位でカウント
        private long _100ms = 0;
        /// <summary>
        /// Rewrites the title on each tick. While the export thread runs, the suffix shows only
        /// when bit 2 of the counter is set, which is 4 ticks out of every 8 (counts 4–7 shown,
        /// 8–11 hidden), so the suffix blinks. This also replaces the suffix that _export2excel
        /// appends.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            _100ms++;
            // フォーム名にパスファイル名を表示する
            this.Text = pName;

            if (ex != null && ex.IsAlive)
            {
                if ((_100ms & 0x04) != 0)
                {
                    // エクセルファイルを作っている場合、アニメーション表示する
                    this.Text += "  " + _resources.GetString("CREATE2.Text");
                }
            }
        }

        // 以下の処理により、キャプション非表示時に、タスクバーが隠れてしまう不具合を修正した
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {

            const int WM_SYSCOMMAND = 0x0112;
            const long SC_MOVE = 0xF010L;

            // The low four bits of WM_SYSCOMMAND's WParam are used by the system, so they are
            // masked off before comparing with SC_MOVE and SC_CLOSE.
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt64() & 0xFFF0L) == SC_MOVE)
            {
                // ↓の処理だと、ドラッグ移動飲みを拒否しているように見えるが、
                // 実際に拒否しているのはウィンドウマネージャであって、
                // windowsでは移動拒否する方法はWM_NCHITTESTで HTCAPTIONを拒否してやるくらし
                // 無いので、form_move が false ならドラッグ移動を許可しないようにしている。 

                if (!TrackingMain.form_move)
                {
                    // Returning without calling base.WndProc drops the move command, so the window
                    // cannot be dragged while TrackingMain.form_move is false.
                    m.Result = System.IntPtr.Zero;
                    return;
                }
                
            }


            const long SC_CLOSE = 0xF060L;

            // SC_CLOSE is swallowed the same way, so the close box, Alt+F4 and the system menu's
            // Close do not close this form.
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt64() & 0xFFF0L) == SC_CLOSE)
            {
                /* マスクしたW引数とSC_CLOSEの値を比較 */
                /* Closeは行わない                     */
            }

            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Disposes the designer container, which owns timer1, before the base form releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DATE;
        private System.Windows.Forms.DataGridViewTextBoxColumn TEMP;
        private System.Windows.Forms.DataGridViewTextBoxColumn STEP;
        private System.Windows.Forms.DataGridViewTextBoxColumn X0;
        private System.Windows.Forms.DataGridViewTextBoxColumn Y0;
        private System.Windows.Forms.DataGridViewTextBoxColumn Z0;
        private System.Windows.Forms.DataGridViewTextBoxColumn W0;
        private System.Windows.Forms.DataGridViewTextBoxColumn X1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Y1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Z1;
        private System.Windows.Forms.DataGridViewTextBoxColumn W1;
        private System.Windows.Forms.DataGridViewTextBoxColumn SP;
        private System.Windows.Forms.DataGridViewTextBoxColumn SM;
        private System.Windows.Forms.DataGridViewTextBoxColumn SS;
        /// <summary>
        /// A button column whose cell text toggles between empty and a check mark. Each checked row
        /// becomes its own sheet in the export.
        /// </summary>
        private System.Windows.Forms.DataGridViewButtonColumn CAP;

        /// <summary>
        /// Builds the 15 columns in a fixed order: DATE, TEMP, STEP, X0–W0 at indexes 3–6, X1–W1 at
        /// 7–10, SP, SM and SS at 11–13, and CAP at 14. Other code uses these indexes directly, so
        /// reordering columns breaks the band headers, position Tags and export. All columns except
        /// CAP are read-only, and timer1 is enabled here, so it ticks from construction on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.DATE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TEMP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.STEP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.X0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Y0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Z0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.W0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.X1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Y1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Z1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.W1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CAP = new System.Windows.Forms.DataGridViewButtonColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 10.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DATE,
            this.TEMP,
            this.STEP,
            this.X0,
            this.Y0,
            this.Z0,
            this.W0,
            this.X1,
            this.Y1,
            this.Z1,
            this.W1,
            this.SP,
            this.SM,
            this.SS,
            this.CAP});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Name = "dataGridView1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.Height = 33;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // DATE
            // 
            this.DATE.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomCenter;
            this.DATE.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.DATE, "DATE");
            this.DATE.Name = "DATE";
            this.DATE.ReadOnly = true;
            // 
            // TEMP
            // 
            this.TEMP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.TEMP, "TEMP");
            this.TEMP.Name = "TEMP";
            this.TEMP.ReadOnly = true;
            // 
            // STEP
            // 
            this.STEP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.STEP, "STEP");
            this.STEP.Name = "STEP";
            this.STEP.ReadOnly = true;
            // 
            // X0
            // 
            this.X0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.X0, "X0");
            this.X0.Name = "X0";
            this.X0.ReadOnly = true;
            this.X0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Y0
            // 
            this.Y0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Y0, "Y0");
            this.Y0.Name = "Y0";
            this.Y0.ReadOnly = true;
            this.Y0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Z0
            // 
            this.Z0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Z0, "Z0");
            this.Z0.Name = "Z0";
            this.Z0.ReadOnly = true;
            this.Z0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // W0
            // 
            this.W0.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.W0, "W0");
            this.W0.Name = "W0";
            this.W0.ReadOnly = true;
            this.W0.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // X1
            // 
            this.X1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.X1, "X1");
            this.X1.Name = "X1";
            this.X1.ReadOnly = true;
            this.X1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Y1
            // 
            this.Y1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Y1, "Y1");
            this.Y1.Name = "Y1";
            this.Y1.ReadOnly = true;
            this.Y1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Z1
            // 
            this.Z1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.Z1, "Z1");
            this.Z1.Name = "Z1";
            this.Z1.ReadOnly = true;
            this.Z1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // W1
            // 
            this.W1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.W1, "W1");
            this.W1.Name = "W1";
            this.W1.ReadOnly = true;
            this.W1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SP
            // 
            this.SP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.SP.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.SP, "SP");
            this.SP.Name = "SP";
            this.SP.ReadOnly = true;
            this.SP.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SM
            // 
            this.SM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.SM.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.SM, "SM");
            this.SM.Name = "SM";
            this.SM.ReadOnly = true;
            this.SM.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // SS
            // 
            this.SS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomRight;
            this.SS.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.SS, "SS");
            this.SS.Name = "SS";
            this.SS.ReadOnly = true;
            this.SS.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // CAP
            // 
            this.CAP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("MS UI Gothic", 10.125F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.CAP.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.CAP, "CAP");
            this.CAP.Name = "CAP";
            this.CAP.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TrackList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TrackList";
            this.Load += new System.EventHandler(this.TrackList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Refreshes the grid so the band headers repaint at the new size. It then sets the client
        /// height to the grid's height and keeps the width the user chose.
        /// </summary>
        internal void TrackList_ResizeEnd(object sender, EventArgs e)
        {
            dataGridView1.Refresh();
            ClientSize = new Size(ClientSize.Width, dataGridView1.Height);
        }

        /// <summary>
        /// Draws three band titles above the column headers: the start position over columns 3–6,
        /// the end position over 7–10 and solder over 11–13. Each band spans its columns' header
        /// rectangles and takes the upper half of the header minus 2 pixels, so the 80-pixel header
        /// gives 38-pixel bands. Header texts and fixed widths are also reapplied on every paint.
        /// </summary>
        private void DataGridView1_Paint(object sender, PaintEventArgs e)
        {
            // While TrackingMain.FB_dialog is set, the handler only sleeps 100 ms on the UI thread
            // and draws no bands.
            if (TrackingMain.FB_dialog)
            {
                Thread.Sleep(100);
            }
            else
            {
                // The resource manager is rebuilt on each paint, so GetString returns texts for
                // the thread's current UI culture.
                _resources = new System.Resources.ResourceManager(this.GetType());
                dataGridView1.SuspendLayout();
                string[] t = new string[] { _resources.GetString("START_POSITION.Text"), _resources.GetString("END_POSITION.Text"), _resources.GetString("SOLDER.Text") };
                // col takes the first column of each band in turn: 3, then 7, then 11 (set at the
                // end of the loop).
                int col = 3;
                for (int i = 0; i < 3; i++)
                {
                    Rectangle r = dataGridView1.GetCellDisplayRectangle(col, -1, true);

                    r.X += 1;
                    r.Y += 1;
                    // Adds the next two columns' widths, and bands other than the last add a
                    // third. This gives four-column position bands and a three-column solder band.
                    // A column scrolled out of view returns an empty rectangle and adds no width.
                    r.Width += dataGridView1.GetCellDisplayRectangle(col + 1, -1, true).Width;
                    r.Width += dataGridView1.GetCellDisplayRectangle(col + 2, -1, true).Width;

                    if (col != 11)
                    {
                        r.Width += dataGridView1.GetCellDisplayRectangle(col + 3, -1, true).Width;
                        r.Height = (r.Height / 2) - 2;

                    }
                    else
                    {
                        r.Height = (r.Height / 2) - 2;
                    }

                    // Together with the X shift of 1, trimming 2 pixels keeps the fill inside the
                    // header cell borders.
                    r.Width -= 2;
                    using (SolidBrush back = new SolidBrush(dataGridView1.RowHeadersDefaultCellStyle.BackColor))
                        e.Graphics.FillRectangle(back, r);

                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    var FontUI = dataGridView1.RowHeadersDefaultCellStyle.Font;
                    // Uses an 11-point font of the row header family, and disposes it after
                    // drawing.
                    FontUI = new Font(FontUI.FontFamily, 11.0f);
                    using (SolidBrush fore = new SolidBrush(dataGridView1.RowHeadersDefaultCellStyle.ForeColor))
                        e.Graphics.DrawString(t[i], FontUI, fore, r, sf);
                    FontUI.Dispose();
                    sf.Dispose();

                    // The dark gray line under each band separates the band from the column titles
                    // below it.
                    e.Graphics.DrawLine(Pens.DarkGray, new Point(r.X,r.Bottom), new Point(r.X+r.Width,r.Bottom));

                    if (i == 0)
                        col = 7;
                    else if (i == 1)
                        col = 11;
                }

                dataGridView1.TopLeftHeaderCell.Value = _resources.GetString("TOPLEFTHEADERCELL2.Text");
                dataGridView1.Columns["DATE"].HeaderText = _resources.GetString("DATE.HeaderText");
                dataGridView1.Columns["TEMP"].HeaderText = _resources.GetString("TEMP.HeaderText");
                dataGridView1.Columns["STEP"].HeaderText = _resources.GetString("STEP.HeaderText");

                // These widths replace the ones set during Load every time the grid paints,
                // including the 150 that Load gives the position columns.
                dataGridView1.RowHeadersWidth = 100;
                dataGridView1.Columns["X0"].Width = 80;
                dataGridView1.Columns["Y0"].Width = 80;
                dataGridView1.Columns["Z0"].Width = 80;
                dataGridView1.Columns["W0"].Width = 80;
                dataGridView1.Columns["X1"].Width = 80;
                dataGridView1.Columns["Y1"].Width = 80;
                dataGridView1.Columns["Z1"].Width = 80;
                dataGridView1.Columns["W1"].Width = 80;
                dataGridView1.Columns["SP"].Width = 80;
                dataGridView1.Columns["SM"].Width = 80;
                dataGridView1.Columns["SS"].Width = 80;
                dataGridView1.Columns["CAP"].HeaderText = _resources.GetString("CAP.Text");
                dataGridView1.Columns["CAP"].Width = 80;
                dataGridView1.Columns["CAP"].ReadOnly = false;

                dataGridView1.ResumeLayout(false);

            }
        }

        /// <summary>
        /// When a CAP button is clicked, this toggles the cell between empty text drawn white and a
        /// check mark drawn royal blue. Any exception, such as a CAP cell whose Value is null, is
        /// swallowed and leaves the cell unchanged.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            //ヘッダー以外のセルがクリックされたかを調べる
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                //CAP列のときだけチェックを切り替える
                if (dataGridView1.Rows[e.RowIndex].Cells["CAP"].ColumnIndex == e.ColumnIndex)
                {
                    try
                    {
                        var rclick = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        if (rclick.Value.ToString() == "")
                        {
                            rclick.Value = "✔";
                            rclick.Style.ForeColor = Color.RoyalBlue;
                        }
                        else
                        {
                            rclick.Value = "";
                            rclick.Style.ForeColor = Color.White;
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Created in Load and created again on every paint and on the export thread. All of these
        /// read strings by resource name.
        /// </summary>
        private System.Resources.ResourceManager _resources;
        /// <summary>
        /// Restores the window geometry, builds the Solder table and parses Track.csv line by line,
        /// splitting each line on '|'. Field 0 is a point number or -1, field 1 holds date ticks,
        /// field 2 a 0-based step, fields 3 and 4 comma lists of start and end positions in
        /// thousandths, fields 6 and 7 fill TEMP, field 8 a frame number and field 9 a 17-value
        /// soldering condition. Afterwards, rows whose DATE text is equal are merged.
        /// </summary>
        private void TrackList_Load(object sender, EventArgs e)
        {
            _resources = new System.Resources.ResourceManager(this.GetType());
            
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(TrackingMain.form_ini[(int)TrackingMain.FORM.TRACK, 0], TrackingMain.form_ini[(int)TrackingMain.FORM.TRACK, 1]);
            this.Size = new Size(TrackingMain.form_ini[(int)TrackingMain.FORM.TRACK, 2],
                                 TrackingMain.form_ini[(int)TrackingMain.FORM.TRACK, 3]);
            // Equal minimum and maximum sizes stop resizing, while WndProc blocks moving.
            if (!TrackingMain.form_move)
            {
                this.MaximumSize = this.Size;
                this.MinimumSize = this.Size;
            }

            // The 17 Solder columns. The export reads indexes 2–16 as three groups of five;
            // indexes 0 and 1 are not read there.
            var colName = new string[] { "PNO", "TEMP", 
                                         "1F.mm", "1F.mm/s", "1B.mm", "1B.mm/s", "1F.sec",
                                         "2F.mm", "2F.mm/s", "2B.mm", "2B.mm/s", "2F.sec",
                                         "3F.mm", "3F.mm/s", "3B.mm", "3B.mm/s", "3F.sec" };

            int i = 0;
            int j;
            // Parser state carried across lines. step is the current 1-based step, STEP is the
            // step whose solder rows were filled last, and s is the step last met in field 2. ecap
            // is the highest point number seen in field 8 lines. _n and _st are the last rows that
            // carried a step and a condition. solder records whether a -1 line gave a solder pair
            // since the last step change.
            long step = 0;
            long STEP = 0;
            long s = 0;
            long ecap = 0;
            int _st = -1, _n = -1;
            bool solder = false;
            // ハンダ条件のテーブルを作る
            for (j = 0; j < colName.Count(); j++)
            {
                // Type.GetType("System.Double") yields typeof(double), which matches the (double)
                // cast used in the export.
                Solder.Columns.Add(colName[j], System.Type.GetType("System.Double"));
            }

            // データグリッドビューの全ての行について並び替え機能を無効にする
            foreach (DataGridViewColumn c in dataGridView1.Columns)
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            
            // ヘッダーがクリックされたときのイベントハンドラを追加する
            this.dataGridView1.ColumnHeaderMouseClick += 
                new DataGridViewCellMouseEventHandler(this.DataGridView1_ColumnHeaderMouseClick);

            // datagridviewコントロールのプロパティを設定します。
            dataGridView1.MultiSelect = false;
            dataGridView1.TopLeftHeaderCell.Value = _resources.GetString("TOPLEFTHEADERCELL2.Text");
            dataGridView1.TopLeftHeaderCell.Style.Font = new Font(
                dataGridView1.ColumnHeadersDefaultCellStyle.Font.FontFamily,9);
            dataGridView1.SuspendLayout();
            // datagridviewに読み込むファイルパスを作る
            string trackFile = TrackingMain.Tracking + Path.DirectorySeparatorChar + "Track.csv";

            // Without the file the grid stays empty, but TrackListCreated is still set.
            if (File.Exists(trackFile ))
            {
                // ファイルの全行を読み込む
                string[] l = File.ReadAllLines(trackFile);
                long tmp;
                string[] set;
                double dec;

                string _start = "", _end = "";
                // row holds the last soldering condition, and -1 lines add a copy of it so Solder
                // keeps one entry per grid row. Until a field 9 is parsed, its columns are DBNull,
                // and the export's double cast then fails for those rows.
                DataRow row = Solder.NewRow();
                // Points collects the highest field 0 value among lines that are not -1 lines.
                Points = 0;
                int cnt = 0;
                // ファイルに書かれている行数だけ、データグリッド行を作る
                foreach (var line in l)
                {
                    // データグリッドをコードから作るには、一度行インスタンスを作ってそこに列を
                    // 書いていってからでないと、データグリッドに行を追加することができない。
                    DataGridViewRow r = new DataGridViewRow();
                    r.CreateCells(dataGridView1);
                    // 行の高さはこの場，可変にできない。
                    r.Height = 22;

                    // datagridviewに行を追加する
                    int a = dataGridView1.Rows.Add(r);

                    // cnt ends as the index of the last added row, which is where the trailing
                    // zeroing loop starts.
                    cnt = a;
                    string[] items = line.Split('|');
                    for (int dt = 0; dt < items.Count(); dt++)
                    {
                        // A field that fails to parse leaves tmp at 0, because TryParse sets the
                        // out value to 0 on failure.
                        long.TryParse(items[dt], out tmp);

                        switch (dt)
                        {
                            case 0: // 日付
                                // A -1 line is read in one pass from fixed fields 1 to 5, and then
                                // the field loop is ended.
                                if (tmp == -1)
                                {
                                    if (long.TryParse(line.Split('|')[1], out tmp))
                                    {
                                        if (tmp != 0)
                                        {
                                            // Ticks are 100 ns, so adding 500000 and dividing by
                                            // 1000000 rounds to tenths of a second. The tenths
                                            // digit is then lowered to 0 or 5, so times fall on
                                            // half seconds. For example, 1237 tenths (123.7 s) has
                                            // digit 7 and becomes 1235, which is 123.5 s.
                                            tmp += 500000;
                                            tmp /= 1000000;

                                            long _tmp = tmp % 10;
                                            if (_tmp < 5)
                                                tmp -= _tmp;
                                            else
                                                tmp -= (_tmp-5);

                                            tmp *= 1000000;
                                            dataGridView1["DATE", a].Value = new DateTime(tmp).ToString("yyyy/MM/dd HH:mm:ss.f");

                                        }
                                    }

                                    // The Tag gets the rounded ticks, or 0 when field 1 is 0 or
                                    // not a number.
                                    dataGridView1["DATE", a].Tag = tmp;
                                    // 改行-1のときは、ハンダ条件の追加または、ポイントのみであるので
                                    // それぞれに合った処理する。
                                    // ハンダ条件を入力する
                                    var sp = line.Split('|')[3].Split(',');
                                    if (sp.Count() == 2)
                                    {
                                        // double.TryParse without a culture uses the thread's
                                        // current culture, so for LCID 1046 the dots are turned
                                        // into commas first.
                                        if (TrackingMain.LCID == 1046)
                                        {
                                            sp[0] = sp[0].Replace('.', ',');
                                            sp[1] = sp[1].Replace('.', ',');
                                        }
                                        double.TryParse(sp[0], out dec);

                                        dataGridView1[dec < 0 ? "SM" : "SP", a].Value = dec.ToString("0.0  ");
                                        dataGridView1["SP", a].Style.Alignment = DataGridViewContentAlignment.BottomRight;
                                        dataGridView1["SM", a].Style.Alignment = DataGridViewContentAlignment.BottomRight;
                                        dataGridView1["SS", a].Style.Alignment = DataGridViewContentAlignment.BottomRight;
                                        double.TryParse(sp[1], out dec);
                                        dataGridView1["SS", a].Value = dec.ToString("0.0  ");
                                        solder = true;
                                    }
                                    // 温度を入力する
                                    long.TryParse(line.Split('|')[4], out tmp);
                                    dataGridView1["TEMP", a].Value = tmp.ToString();
                                    dataGridView1["TEMP", a].Style.Alignment = DataGridViewContentAlignment.BottomRight;

                                    long.TryParse(line.Split('|')[2], out tmp);
                                    // For -1 lines the frame number comes from field 2, not field
                                    // 8.
                                    capture.Add((int)tmp);

                                    long.TryParse(line.Split('|')[5], out tmp);
                                    dataGridView1["TEMP", a].Tag = tmp;
                                    // キャプション有無
                                    dataGridView1["CAP", a].Value = "";
                                    // CAP, STEP and position Tags inherit the parser's running
                                    // values, so a -1 line belongs to the current step and carries
                                    // the last start and end strings.
                                    dataGridView1["CAP", a].Tag = ecap;
                                    // ステップ番号を保存する
                                    dataGridView1["STEP", a].Tag = step;
                                    dataGridView1[3, a].Tag = _start;
                                    dataGridView1[7, a].Tag = _end;
                                    // Adds a copy of the current condition, so Solder also gains
                                    // one row for this grid row.
                                    if (row != null)
                                        Solder.Rows.Add(row.ItemArray);

                                    // Moving dt to the last index ends the field loop after this
                                    // pass, so the later switch cases never see a -1 line.
                                    dt = line.Split('|').Count() - 1;
                                }
                                else
                                {
                                    // For other lines, field 0 only raises Points.
                                    if (Points < tmp)
                                        Points = (int)tmp;
                                }
                                break;

                            case 1: // 日付
                                if (tmp != 0)
                                {
                                    tmp += 500000;
                                    tmp /= 1000000;
                                    long _tmp = tmp % 10;
                                    if (_tmp < 5)
                                        tmp -= _tmp;
                                    else
                                        tmp -= (_tmp - 5);

                                    tmp *= 1000000;
                                    dataGridView1["DATE", a].Value = new DateTime(tmp).ToString("yyyy/MM/dd HH:mm:ss.f");
                                    dataGridView1["DATE", a].Tag = tmp;

                                }
                                break;

                            case 2: // ステップ
                                // Adds 1 to field 2, so the displayed steps start at 1.
                                step = tmp+1;
                                // On a new step, rows added since the last step line whose DATE
                                // differs from that line get the new step and lose their position
                                // Tags. The start and end strings carried into -1 lines are
                                // cleared as well.
                                if (s != step)
                                {
                                    s = step;
                                    for (int c = _n + 1; c < a; c++)
                                    { 
                                        if (_n == -1 || dataGridView1["DATE", _n].Value.ToString() != dataGridView1["DATE", c].Value.ToString())
                                        {
                                            dataGridView1["STEP", c].Tag = step;

                                            dataGridView1[3, c].Tag = dataGridView1[7, c].Tag = "";
                                        }
                                    }
                                    _start = _end = "";
                                }
                                _n = a;

                                dataGridView1["STEP", a].Value = step.ToString();
                                dataGridView1["STEP", a].Tag = step;
                                break;

                            case 3: //第１区間
                                set = line.Split('|')[dt].Split(',');

                                // Both position Tags are cleared first, so a row whose start field
                                // does not have four parts keeps no stale text.
                                dataGridView1[3, a].Tag = dataGridView1[7, a].Tag = "";

                                if (set.Count() == 4)
                                {
                                    // _start is kept so that the following -1 lines get it as
                                    // their column 3 Tag.
                                    _start = line.Split('|')[dt];
                                    dataGridView1[3, a].Tag = _start;
                                    for (int c = 0; c < set.Count(); c++)
                                    {
                                        long.TryParse(set[c], out tmp);
                                        // Values in thousandths are shown with three decimals and
                                        // padded to 7 characters; for example, 12345 shows as "
                                        // 12.345".
                                        dataGridView1[dt + c, a].Value = (tmp / 1000.0).ToString("0.000").PadLeft(7);
                                        dataGridView1.Columns[dt + c].Width = 150;

                                    }
                                }
                                break;

                            case 4:
                                set = line.Split('|')[dt].Split(',');
                                // The end Tag takes the raw field even when it does not have four
                                // parts. _end and the cells change only for a four-part field.
                                dataGridView1[7, a].Tag = line.Split('|')[dt];

                                if (set.Count() == 4)
                                {
                                    _end = line.Split('|')[dt];

                                    // 終了位置を各セルにセットする
                                    for (int c = 0; c < set.Count(); c++)
                                    {
                                        long.TryParse(set[c], out tmp);
                                        // End values land in columns 7–10, computed as dt + 3 + c
                                        // with dt equal to 4.
                                        dataGridView1[dt + 3 + c, a].Value = (tmp / 1000.0).ToString("0.000").PadLeft(7);
                                        dataGridView1.Columns[dt + c + 3].Width = 150;
                                    }
                                }
                                break;

                            case 6: // エラー
                                // TEMP text is set only when field 6 is non-empty, and an
                                // unparsable value shows as "0".
                                if (line.Split('|')[6] != "")
                                    dataGridView1["TEMP", a].Value = tmp.ToString();
                                dataGridView1["TEMP", a].Style.Alignment = DataGridViewContentAlignment.BottomRight;
                                break;

                            case 7: // 温度読み取り温度
                                if (line.Split('|')[7] != "")
                                {

                                    dataGridView1["TEMP", a].Tag = tmp;
                                }
                                break;

                            case 8: // キャプション有無
                                capture.Add((int)tmp);
                                dataGridView1["CAP", a].ReadOnly = false;
                                dataGridView1["CAP", a].Value = "";
                                // ecap keeps the maximum of field 0 across field 8 lines.
                                // Convert.ToInt32 throws FormatException on a non-integer field 0,
                                // which aborts the rest of Load.
                                if (!(ecap > Convert.ToInt32(line.Split('|')[0])))
                                    ecap = Convert.ToInt32(line.Split('|')[0]);
                                dataGridView1["CAP", a].Tag = Convert.ToInt32(ecap);

                                // 同じTable_StepのＴable_規格に ECAP を書く
                                for (int aa = a; aa >= 0; aa--)
                                {
                                    if (dataGridView1["STEP", a].Tag.ToString() == dataGridView1["STEP", aa].Tag.ToString())
                                    {
                                        dataGridView1["CAP", aa].Tag = Convert.ToInt32(ecap);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }

                                break;

                            case 9: // ハンダ条件
                                set = line.Split('|')[dt].Split(',');
                                row = Solder.NewRow();
                                // 古いデータの場合、正常なsolder_dataがない場合がある。
                                if (set.Count() == colName.Count())
                                {
                                    for (int c = 0; c < colName.Count(); c++)
                                    {
                                        if (TrackingMain.LCID == 1046)
                                            set[c] = set[c].Replace('.', ',');
                                        
                                        if (!double.TryParse(set[c], out dec))
                                            dec = -1;

                                        row[c] = dec;
                                    }
                                }
                                else if (Solder.Rows.Count > 1)
                                {
                                    DataRow prerow = Solder.Rows[Solder.Rows.Count-2];

                                    for (int c = 0; c < colName.Count(); c++)
                                    { 
                                        row[c] = prerow[c]; 
                                    }
                                }

                                Solder.Rows.Add(row);

                                // When the step differs from the one filled last: if the previous
                                // step got no solder pair from a -1 line, all its rows' conditions
                                // are zeroed. Then rows after the last condition row, with a DATE
                                // different from that row, take this line's condition, so -1 lines
                                // before it inherit it.
                                if (STEP != step)
                                {
                                    if (_st != -1 && solder==false)
                                    {
                                        for (int aa = 0; aa < a; aa++)
                                        {
                                            // The cast expects a boxed long, which is what Load
                                            // stores in STEP Tags.
                                            if ((long)dataGridView1["STEP", aa].Tag == STEP)
                                            {
                                                for (int c = 0; c < colName.Count(); c++)
                                                {
                                                    Solder.Rows[aa][c] = 0;
                                                }
                                            }
                                        }
                                    }
                                    STEP = step;
                                    for (int c = _st + 1; c < a; c++)
                                    {
                                        if (_st == -1 || dataGridView1["DATE", _st].Value.ToString() != dataGridView1["DATE", c].Value.ToString())
                                        {
                                            for (int c2 = 0; c2 < colName.Count(); c2++)
                                            {
                                                Solder.Rows[c][c2] = row[c2];
                                            }
                                        }
                                    }
                                    solder = false;
                                }
                                // _st marks this row as the last one that carried a soldering
                                // condition.
                                _st = a;
                                break;
                        }
                    }
                    // 各行のＥＣＡＰをセットしたデータを作る
                    if (capture.Count()<dataGridView1.Rows.Count)
                        capture.Add(0);

                    i++;
                }
                // If the final step got no solder pair, its trailing rows are zeroed, walking back
                // from the last row until the STEP Tag changes. When _st is -1 or solder is true,
                // the loop runs down to row 0 without changing anything.
                for (int aa = cnt; aa >= 0; aa--)
                {
                    if (_st != -1 && solder == false)
                    {
                        if ((long)dataGridView1["STEP", aa].Tag == STEP)
                        {
                            for (int c = 0; c < colName.Count(); c++)
                            {
                                Solder.Rows[aa][c] = 0;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Merges each row into the previous one while their DATE texts match. Non-empty
                // values and Tags move up, except a CAP Tag that is not above 0, and then the
                // later row and its capture entry are removed. For example, rows 4 and 5 both at
                // 12:00:01.5 leave one row 4 holding row 5's non-empty cells.
                i = 1;
                while (i < dataGridView1.Rows.Count)
                {
                    if (dataGridView1.Rows[i - 1].Cells["DATE"].Value.ToString() == dataGridView1.Rows[i].Cells["DATE"].Value.ToString())
                    {
                        for (j = 0; j < dataGridView1.Rows[i].Cells.Count; j++)
                        {
                            if (dataGridView1.Rows[i].Cells[j].Value != null && dataGridView1.Rows[i].Cells[j].Value.ToString() != "")
                            {
                                dataGridView1.Rows[i - 1].Cells[j].Value = dataGridView1.Rows[i].Cells[j].Value;
                            }
                            if (dataGridView1.Rows[i].Cells[j].Tag != null && dataGridView1.Rows[i].Cells[j].Tag.ToString() != "")
                            {
                                if (dataGridView1.Rows[i].Cells[j] != dataGridView1.Rows[i].Cells["CAP"] || ((IConvertible)dataGridView1.Rows[i].Cells["CAP"].Tag).ToInt32(null) > 0)
                                    dataGridView1.Rows[i - 1].Cells[j].Tag = dataGridView1.Rows[i].Cells[j].Tag;
                            }
                            // The later row's frame number replaces the earlier one.
                            capture[i - 1] = capture[i];

                        }
                        dataGridView1.Rows.Remove(dataGridView1.Rows[i]);
                        capture.RemoveAt(i);
                        // Deleting a DataRow that was added and never accepted removes it from the
                        // table. The later line's condition therefore shifts to index i − 1 and
                        // stays aligned with the kept grid row.
                        Solder.Rows[i - 1].Delete();

                        // Stepping back compares the same position again with the row that moved
                        // into it, so runs of three or more equal dates collapse into one row.
                        i--;
                    }
                    i++;
                }

            }

            dataGridView1.ResumeLayout(false);


            // Set whether or not the file existed, after layout has resumed.
            TrackingMain.TrackListCreated = true;
        }

        /// <summary>
        /// The toggle for DataGridView1_CellClick: false means the next call checks rows, true
        /// means it clears them.
        /// </summary>
        private bool allSelectEnd;

        /// <summary>
        /// Runs when called with a null sender or on a click of the top-left header cell. It checks
        /// or clears CAP on every row that has column 7 text and a CAP Tag above 0, and
        /// allSelectEnd flips on each call, so the first call checks and the next one clears.
        /// </summary>
        internal void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == null || (e.ColumnIndex == -1 && e.RowIndex == -1))
            {
                foreach (DataGridViewRow r in dataGridView1.Rows)
                    if (r.Cells[7].Value != null && r.Cells[7].Value.ToString() != "" &&
                        ((IConvertible)dataGridView1.Rows[r.Index].Cells["CAP"].Tag).ToInt32(null) > 0)
                        r.Cells["CAP"].Value = (allSelectEnd) ? "" : "✔";
                allSelectEnd = !allSelectEnd;


            }
        }

        // ヘッダーマウスクリックイベントハンドラ
        private void DataGridView1_ColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
        {
            // CAP列がクリックされた場合はエクセル出力を行う
            if (e.ColumnIndex == CAP.Index)
            {
                // トラッキングファイルが選択されているときのみ
                if (TrackingMain.track != null && TrackingMain.Tracking != "")
                    _export2excel();
            }
        }

        /// <summary>
        /// The window title taken from the tracking folder name. timer1_Tick restores it on each
        /// tick.
        /// </summary>
        private string pName;
        /// <summary>
        /// The highest point number from field 0, shown as the denominator of POINT in the export.
        /// </summary>
        private int Points;
        /// <summary>
        /// Builds the workbook on a single-threaded-apartment worker thread, but fills the sheets
        /// and shows the save dialog through Invoke on the UI thread. With checked rows, each one
        /// becomes a sheet named by its 1-based row number in four digits (row 9 gives "0010"). The
        /// worker then saves the file and opens it.
        /// </summary>
        public void _export2excel(bool csv = false)
        {
            // Only one export can run at a time, and a second call while the thread is alive does
            // nothing.
            if (ex != null && ex.IsAlive)
                return;

            int cnt = 0;

            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (row.Cells["CAP"].Value.ToString() != "")
                    cnt++;
            }
            // The table layout is used when the caller asks for it or when no CAP cell is checked.
            if (cnt == 0) csv = true;

            string[] tracking = TrackingMain.Tracking.Split(Path.DirectorySeparatorChar);
            string prgName = tracking[tracking.Count() - 1];

            string title = this.Text; // 変換済みを示すタイトル
            // timer1_Tick replaces this suffix at its next tick. The saved title is put back when
            // the thread finishes.
            this.Text += "  " + _resources.GetString("CREATE.Text");

            ex = new Thread(delegate ()
            {
                // Sets both cultures from LCID, so the resource strings and number formats on the
                // sheets follow that locale.
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture =
                                                         new System.Globalization.CultureInfo(TrackingMain.LCID);

                _resources = new System.Resources.ResourceManager(this.GetType());

                // Event tracking is off. The workbook is disposed when the worker leaves the using
                // block, after the save attempt.
                using (ClosedXML.Excel.XLWorkbook wb = new ClosedXML.Excel.XLWorkbook(ClosedXML.Excel.XLEventTracking.Disabled))
                {
                    wb.RowHeight = 15;

                    // 表とカメラの画像はUIスレッドで読む
                    this.Invoke((MethodInvoker)delegate
                    {
                    foreach (DataGridViewRow row in dataGridView1.Rows)
                    {
                        // In sheet-per-row mode, unchecked rows are skipped.
                        if (!csv && row.Cells["CAP"].Value.ToString() == "")
                            continue;

                        var sheet = wb.AddWorksheet((row.Index + 1).ToString("0000"));
                        sheet.Style.Font.FontName = "MS UI Gothic";
                        sheet.RowHeight = 15;
                        sheet.PageSetup.PageOrientation = ClosedXML.Excel.XLPageOrientation.Landscape;
                        sheet.PageSetup.PaperSize = ClosedXML.Excel.XLPaperSize.A4Paper;

                        sheet.Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Right;
                        sheet.Style.NumberFormat.Format = "@";
                        // In table mode, the first grid row's pass writes headers in rows 1–2 and
                        // then every grid row from sheet row 3, covering all columns before CAP.
                        // The break ends the row loop, so the workbook has a single sheet named
                        // "0001".
                        if (csv)
                        {
                            if (row.Index == 0)
                            {
                                sheet.Column(1).Width *= 2.5;
                                sheet.Column(1).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

                                // start & end

                                sheet.Cell(2, 1).Value = _resources.GetString("DATE.HeaderText");
                                sheet.Cell(2,2).Value = _resources.GetString("TEMP.HeaderText");
                                sheet.Cell(2, 3).Value = _resources.GetString("STEP.HeaderText");
                                sheet.Cell(2, 4).Value = "X";
                                sheet.Cell(2, 5).Value = "Y";
                                sheet.Cell(2, 6).Value = "Z";
                                sheet.Cell(2, 7).Value = "θ";
                                sheet.Cell(2, 8).Value = "X";
                                sheet.Cell(2, 9).Value = "Y";
                                sheet.Cell(2, 10).Value = "Z";
                                sheet.Cell(2, 11).Value = "θ";
                                // The merged cells in row 1 repeat the on-screen bands: start over
                                // 4–7, end over 8–11 and solder over 12–14.
                                sheet.Range(1, 4, 1, 7).Merge(true);
                                sheet.Range(1, 8, 1, 11).Merge(true);

                                sheet.Cell(1, 4).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;
                                sheet.Cell(1, 8).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

                                sheet.Cell(1, 4).Value = _resources.GetString("START_POSITION.Text");
                                sheet.Cell(1, 8).Value = _resources.GetString("END_POSITION.Text");

                                sheet.Range(1, 12, 1, 14).Merge(true);
                                sheet.Cell(2, 12).Value = "mm(+)";
                                sheet.Cell(2, 13).Value = "mm(-)";
                                sheet.Cell(2, 14).Value = "mm/s";
                                sheet.Range(2, 2, 2, 14).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

                                sheet.Cell(1, 12).Value = _resources.GetString("SOLDER.Text");
                                sheet.Cell(1, 12).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Center;

                            }
                            foreach (DataGridViewRow rowtu in dataGridView1.Rows)
                            {
                                // Cell values are written as text, and null cells leave the sheet
                                // cell empty.
                                for (int i = 0; i < CAP.Index; i++)
                                if (rowtu.Cells[i].Value!=null)
                                    sheet.Cell(rowtu.Index + 3, i + 1).Value = rowtu.Cells[i].Value.ToString();
                            }
                            sheet.PageSetup.Header.Left.AddText("HU-200 TRACKING REPORT");
                            sheet.PageSetup.Footer.Left.AddText("www.daltelio.com");
                            // The footer shows the local time followed by the first word of the
                            // local time zone's display name.
                            sheet.PageSetup.Footer.Right.AddText(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") +
                                                                       System.TimeZoneInfo.Local.DisplayName.Split(' ')[0]);

                            break;
                        }
                        // ２枚外、１枚前付近、カメラフォーカス画像
                        System.Drawing.Bitmap cap = null;
                        // Places five frames, from the stored number minus 3 through plus 1, in
                        // CELL order. For example, capture 10 gives frames 7, 8, 9, 10 and 11 at
                        // B2 to V2. Negative frame numbers are skipped.
                        int after = capture[row.Index] - 1 - 2;

                        for (int col = 0; col < 5; col++, after++)
                        {
                            if (after >= 0)
                            {
                                // The ?. operator yields null when no Camera form is open, and
                                // then no picture is added.
                                cap = ((Camera)(System.Windows.Forms.Application.OpenForms["Camera"]))?._get_Frame(after);
                                System.IO.MemoryStream ms2 = new System.IO.MemoryStream();
                                if (cap != null)
                                {
                                    cap.Save(ms2, System.Drawing.Imaging.ImageFormat.Bmp);

                                    // The picture is scaled to 320 pixels wide and named by its
                                    // frame number in four digits.
                                    sheet.AddPicture(ms2).MoveTo(sheet.Cell(CELL[col])).Scale(320 / (double)cap.Width, false).Name = after.ToString("0000");
                                    // The bitmap is disposed only when TrackingMain.ext is not the
                                    // MPG value.
                                    if (TrackingMain.ext != (int)TrackingMain.EXT.MPG) cap.Dispose();
                                }
                            }
                        }
                        
                        sheet.Range(16, 5, 31, 5).Style.NumberFormat.Format = "@";


                        sheet.Cell(16, 2).Value = "Program Name";
                        sheet.Cell(16, 5).Value = prgName;

                        sheet.Cell(17, 2).Value = "Soldering Date&Time";
                        sheet.Cell(17, 5).Value = row.Cells["DATE"].Value;

                        sheet.Cell(18, 2).Value = "Soldering Sequence";
                        // Shows the CAP Tag over Points and the step number, for example "POINT =
                        // 3/  12       Program Step =    2".
                        sheet.Cell(18, 5).Value = "POINT = " + ((IConvertible)row.Cells["CAP"].Tag).ToInt32(null).ToString().PadLeft(4) + "/" +
                                                                Points.ToString().PadLeft(4) + "       " +
                                                                "Program Step = " + ((long)row.Cells["STEP"].Tag).ToString().PadLeft(4);


                        sheet.Cell(19, 2).Value = "Soldering Temperature";
                        // Shows the TEMP text followed by its Tag in parentheses, for example
                        // "235(240) ℃".
                        sheet.Cell(19, 5).Value = row.Cells["TEMP"].Value + "(" + row.Cells["TEMP"].Tag + ") ℃";

                        string[] _STR = { "", "", "" };
                        int fcnt = 0;

                        double[] _Solder = null;
                        try
                        {
                            // Each item is cast to double. A DBNull entry or a missing row throws,
                            // and the catch leaves _Solder null, so no condition lines are
                            // written.
                            _Solder = Solder.Rows[row.Index].ItemArray.Select(d => (double)d).ToArray();
                        }
                        catch
                        {

                        }

                        if (_Solder != null)
                        {
                            for (int c = 2; c < Solder.Rows[row.Index].ItemArray.Length; c++)
                            {
                                if (c == 7)
                                    fcnt = 1;
                                if (c == 12)
                                    fcnt = 2;
                                _STR[fcnt] += (fcnt + 1).ToString("0") + "F =" + (_Solder[c] >= 0 ? _Solder[c].ToString("0.0mm").PadLeft(6) : "      ") + "," + (_Solder[++c] >= 0 ? _Solder[c].ToString("0.0mm/s").PadLeft(8) : "        ");
                                _STR[fcnt] += "," + (fcnt + 1).ToString("0") + "B =" + (_Solder[++c] >= 0 ? _Solder[c].ToString("0.0mm").PadLeft(6) : "      ") + "," + (_Solder[++c] >= 0 ? _Solder[c].ToString("0.0mm/s").PadLeft(8) : "        ");
                                _STR[fcnt] += "," + (fcnt + 1).ToString("0") + "H =" + (_Solder[++c] >= 0 ? _Solder[c].ToString("0.0sec").PadLeft(7) : "       ");
                            }
                        }

                        sheet.Range(20, 5, 22, 5).Style.Font.FontName = "MS Gothic";

                        sheet.Cell(20, 2).Value = "Soldering Condition";
                        sheet.Cell(20, 5).Value = _STR[0];
                        sheet.Cell(21, 5).Value = _STR[1];
                        sheet.Cell(22, 5).Value = _STR[2];

                        // Position lines start right after the three condition lines. Only the
                        // positions that are present take a line.
                        int rcnt = 23;

                        for (int f = 0; f < 2; f++)
                        {
                            // The column 3 and 7 Tags hold the raw comma strings from the file. A
                            // null Tag is skipped, and only four-part strings are written.
                            if ((row.Cells[(f == 0 ? 3 : 7)].Tag) == null)
                                continue;

                            var part = row.Cells[(f == 0 ? 3 : 7)].Tag.ToString().Split(',');

                            if (part.Length == 4)
                            {

                                double[] R = new double[4];

                                for (int c = 0; c < 4; c++)
                                    double.TryParse(part[c], out R[c]);

                                sheet.Cell(rcnt, 2).Value = (f == 0 ? "Start" : "End") + " Position";
                                // Values in thousandths are shown with three decimals and empty
                                // parts are shown blank. For example, "12345,-500,,90000" gives X
                                // 12.345, Y -0.500, a blank Z and θ 90.000.
                                sheet.Cell(rcnt, 5).Value =
                                    "X = " + ((part[0] == "") ? " " : (R[0] / 1000.0).ToString("0.000")).PadLeft(8) + "mm, " +
                                    "Y = " + ((part[1] == "") ? " " : (R[1] / 1000.0).ToString("0.000")).PadLeft(8) + "mm, " +
                                    "Z = " + ((part[2] == "") ? " " : (R[2] / 1000.0).ToString("0.000")).PadLeft(8) + "mm, " +
                                    "θ = " + ((part[3] == "") ? " " : (R[3] / 1000.0).ToString("0.000")).PadLeft(8) + "°";

                                sheet.Cell(rcnt, 5).Style.Font.FontName = "MS Gothic";
                                rcnt++;
                            }

                        }

                        sheet.PageSetup.Header.Left.AddText("HU-200 TRACKING REPORT");
                        sheet.PageSetup.Footer.Left.AddText("www.daltelio.com");
                        sheet.PageSetup.Footer.Right.AddText(System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") +
                                                                System.TimeZoneInfo.Local.DisplayName.Split(' ')[0]);

                    }
                    });
                    // The dialog is created on the worker and shown through Invoke with this form
                    // as owner. Invoke returns the boxed DialogResult.
                    System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();

                    sfd.InitialDirectory = TrackingMain.Tracking;
                    // Proposes the tracking folder name with .xlsx, inside that folder.
                    sfd.FileName = prgName + ".xlsx";

                    sfd.Filter = "xlsx File|*.xlsx| All Files|*.*";

                    sfd.FilterIndex = 1;

                    DialogResult result = (DialogResult)this.Invoke(new Func<DialogResult>(() => sfd.ShowDialog(this)));

                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            // When the file cannot be written, the catch below reports the message
                            // on the UI thread, unless the form is already disposed.
                            wb.SaveAs(sfd.FileName);

                            try
                            {
                                // 保存したファイルを開く
                                System.Diagnostics.Process.Start(sfd.FileName);
                                // After the viewer opens, activating the form and toggling TopMost
                                // brings it back to the front. Errors from opening the file are
                                // ignored.
                                this.Invoke((MethodInvoker)delegate
                                {
                                    this.Activate();
                                    this.TopMost = true;
                                    this.TopMost = false;
                                });
                            }
                            catch
                            {
                            }
                        }
                        catch (Exception err)
                        {
                            // 保存できないとき（他で開いている、書き込めない）は知らせる
                            if (!this.IsDisposed)
                                this.Invoke((MethodInvoker)delegate { MessageBox.Show(this, err.Message, "CAUTION", MessageBoxButtons.OK, MessageBoxIcon.Hand); });
                        }
                    }
                }
                // The title is restored after a save, a failure or a cancelled dialog alike,
                // unless the form was disposed meanwhile.
                if (!this.IsDisposed)
                    this.Invoke((MethodInvoker)delegate { this.Text = title; });
            });
            // The apartment state must be set before Start, because it cannot be changed once the
            // thread is running.
            ex.SetApartmentState(ApartmentState.STA);
            ex.Start();
        }
    }
}
