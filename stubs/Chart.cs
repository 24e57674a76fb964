// Stand-in for the Chart of System.Windows.Forms.DataVisualization.Charting (Mono's throws NotImplementedException
// once a ChartArea is added): the members TraceView calls. It paints Series[0] of ChartAreas[0] as a line within
// the X view and the Y range (the data's range where none is set), the two cursor lines and the Y range's bounds.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class AxisScaleView
    {
        public double Position = double.NaN;
        public double Size = double.NaN;
    }

    public class Axis
    {
        public double Minimum = double.NaN;
        public double Maximum = double.NaN;
        public AxisScaleView ScaleView = new AxisScaleView();
    }

    public class Cursor
    {
        public double Position = double.NaN;
    }

    public class ChartArea
    {
        public Axis AxisX = new Axis();
        public Axis AxisY = new Axis();
        public Cursor CursorX = new Cursor();
        public Cursor CursorY = new Cursor();
    }

    public class DataPoint
    {
        public double XValue;
        public double[] YValues;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public void AddXY(double x, double y)
        {
            Add(new DataPoint { XValue = x, YValues = new[] { y } });
        }
    }

    public class Series
    {
        public DataPointCollection Points = new DataPointCollection();
    }

    public class Chart : Control
    {
        public Collection<ChartArea> ChartAreas = new Collection<ChartArea>();
        public Collection<Series> Series = new Collection<Series>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // An empty Series[0] paints nothing in this stub, where the library's Chart still
            // draws its empty area and axes.
            if (Series[0].Points.Count == 0) return;
            ChartArea area = ChartAreas[0];
            var points = Series[0].Points;
            // Only ChartAreas[0] and Series[0] are drawn, unlike the library, which draws all of
            // them. An unset view position starts at the data's minimum, not at AxisX.Minimum as
            // it does in the library.
            double x0 = double.IsNaN(area.AxisX.ScaleView.Position) ? points.Min(p => p.XValue) : area.AxisX.ScaleView.Position;
            double x1 = double.IsNaN(area.AxisX.ScaleView.Size) ? points.Max(p => p.XValue) : x0 + area.AxisX.ScaleView.Size;
            double y0 = double.IsNaN(area.AxisY.Minimum) ? points.Min(p => p.YValues[0]) : area.AxisY.Minimum;
            double y1 = double.IsNaN(area.AxisY.Maximum) ? points.Max(p => p.YValues[0]) : area.AxisY.Maximum;
            if (x1 <= x0) x1 = x0 + 1;
            if (y1 <= y0) y1 = y0 + 1;
            Rectangle r = new Rectangle(50, 10, Math.Max(1, Width - 60), Math.Max(1, Height - 20));
            Func<double, float> X = x => (float)(r.Left + (x - x0) * r.Width / (x1 - x0));
            Func<double, float> Y = y => (float)(r.Bottom - (y - y0) * r.Height / (y1 - y0));
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Gray, r);
            g.SetClip(r);
            PointF[] line = points.Where(p => p.XValue >= x0 && p.XValue <= x1).Select(p => new PointF(X(p.XValue), Y(p.YValues[0]))).ToArray();
            if (line.Length > 1) g.DrawLines(Pens.Blue, line);
            if (!double.IsNaN(area.CursorX.Position)) g.DrawLine(Pens.Red, X(area.CursorX.Position), r.Top, X(area.CursorX.Position), r.Bottom);
            if (!double.IsNaN(area.CursorY.Position)) g.DrawLine(Pens.Red, r.Left, Y(area.CursorY.Position), r.Right, Y(area.CursorY.Position));
            g.ResetClip();
            g.DrawString(y1.ToString("0.#"), Font, Brushes.Black, 2, r.Top);
            g.DrawString(y0.ToString("0.#"), Font, Brushes.Black, 2, r.Bottom - Font.Height);
        }
    }
}
