/*
 * Plots the TEMP cell Tag of each track list row against its row index in a chart window, and
 * places and sizes that window from form_ini when it loads. The constructor fills the series and
 * the X axis, then lets Y span all the data through _chart_range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TrackingView
{
    public class Graph : Form
    {
        public Graph()
        {
            InitializeComponent();

            // トラックリストの各行の測定温度を0.5秒間隔でプロットする
            DataGridView grid = ((TrackList)TrackingMain.track).dataGridView1;
            foreach (DataGridViewRow r in grid.Rows)
            {
                object t = r.Cells["TEMP"].Tag;
                // Rows whose TEMP Tag is null are plotted as 0.
                chart.Series[0].Points.AddXY(r.Index * 0.5, t != null ? Convert.ToDouble(t) : 0);
            }
            chart.ChartAreas[0].AxisX.Minimum = 0;
            // For example, 61 rows give X from 0 to 30, which fits inside the 30-wide view; with
            // no rows, Max keeps the maximum at 0.
            chart.ChartAreas[0].AxisX.Maximum = Math.Max(0, grid.Rows.Count - 1) * 0.5;
            chart.ChartAreas[0].AxisX.ScaleView.Size = 30;
            _chart_range(0, true);
        }

        /// <summary>
        /// Y軸の範囲を温度領域(y ± tempZone)にする。ALLのときは全データ
        /// </summary>
        public void _chart_range(double y, bool all)
        {
            Axis axisY = chart.ChartAreas[0].AxisY;
            // NaN limits let the chart fit Y to the data. Otherwise, y 25 with a tempZone[tempZ]
            // of 5 gives a range of 20 to 30.
            if (all || TrackingMain.tempZ == 0)
            {
                axisY.Minimum = axisY.Maximum = double.NaN;
            }
            else
            {
                axisY.Minimum = y - TrackingMain.tempZone[TrackingMain.tempZ];
                axisY.Maximum = y + TrackingMain.tempZone[TrackingMain.tempZ];
            }
        }

        private void Graph_Load(object sender, EventArgs e)
        {
            StartPosition = FormStartPosition.Manual;
            Location = new Point(TrackingMain.form_ini[(int)TrackingMain.FORM.GRAPH, 0], TrackingMain.form_ini[(int)TrackingMain.FORM.GRAPH, 1]);
            Size = new Size(TrackingMain.form_ini[(int)TrackingMain.FORM.GRAPH, 2], TrackingMain.form_ini[(int)TrackingMain.FORM.GRAPH, 3]);

            // Unless form_move is set, making the minimum and maximum sizes equal stops the window
            // from being resized.
            if (!TrackingMain.form_move)
            {
                MaximumSize = Size;
                MinimumSize = Size;
            }
        }

        #region Windows フォーム デザイナで生成されたコード

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        System.ComponentModel.IContainer components = null;

        public Chart chart;

        private void InitializeComponent()
        {
            this.chart = new Chart();
            this.SuspendLayout();
            //
            //chart
            //
            this.chart.ChartAreas.Add(new ChartArea());
            this.chart.Series.Add(new Series());
            this.chart.BackColor = System.Drawing.Color.White;
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Name = "chart";
            //
            //Graph
            //
            this.ClientSize = new System.Drawing.Size(600, 260);
            this.Controls.Add(this.chart);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "graph";
            this.Text = "Graph";
            this.Load += new System.EventHandler(this.Graph_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
