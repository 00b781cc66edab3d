// Stand-in for the NationalInstruments.UI graph library, which no package registry serves: a
// plain graph control that keeps what PlotY, PlotYAppend and ClearData give it and draws it, with
// its visible cursors, against the axes' ranges. Only the members the program sets or calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace NationalInstruments.UI
{
    public enum AnalogWaveformPlotDisplayMode { Line }
    public enum AnalogWaveformPlotScaleMode { Raw }
    public enum AnalogWaveformPlotTimingMode { TimeScaled }
    public enum AxisMode { Fixed, AutoScaleVisibleLoose, ScopeChart }
    public enum Border { Default, None }
    public enum CursorCrosshairMode { Full, None }
    public enum CursorSnapMode { NearestPoint, Floating }
    public enum FormatStringMode { Numeric, DateTime }
    [Flags] public enum GraphInteractionModes { None = 0, DragCursor = 1 }
    public enum LineStyle { Solid, Dot, Dash }
    public enum LineStep { None, CenteredXYStep }
    public enum PlotFillMode { None, FillFromBase }
    public enum PointStyle { None, Cross, SolidTriangleDown, SolidTriangleRight }
    public enum ScaleInteractionMode { None }
    public enum XYCursorLabelDisplay { None, YLabel }

    public class AnalogWaveformPlotOptions
    {
        public AnalogWaveformPlotOptions(AnalogWaveformPlotDisplayMode displayMode, AnalogWaveformPlotScaleMode scaleMode, AnalogWaveformPlotTimingMode timingMode)
        {
        }
    }

    public class FormatString
    {
        private readonly FormatStringMode mode;
        private readonly string format;

        public FormatString(FormatStringMode mode, string format)
        {
            this.mode = mode;
            this.format = format;
        }

        /// <summary>
        /// Numbers are written with the format; a DateTime format reads the value as seconds.
        /// </summary>
        public string FormatDouble(double value)
        {
            if (mode == FormatStringMode.DateTime)
                return new DateTime(Math.Max(0, (long)(value * TimeSpan.TicksPerSecond))).ToString(format, CultureInfo.CurrentCulture);
            return value.ToString(format, CultureInfo.CurrentCulture);
        }
    }

    public class Range
    {
        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
    }

    public class AxisDivisions
    {
        public double Base { get; set; }
        public double Interval { get; set; }
        public Color GridColor { get; set; }
        public bool GridVisible { get; set; }
        public Font LabelFont { get; set; }
        public Color LabelForeColor { get; set; }
        public FormatString LabelFormat { get; set; }
        public bool LabelVisible { get; set; }
        public Color TickColor { get; set; }
    }

    public abstract class Axis
    {
        protected Axis()
        {
            Range = new Range(0, 10);
            MajorDivisions = new AxisDivisions { LabelVisible = true, Interval = 1, LabelFormat = new FormatString(FormatStringMode.Numeric, "G4") };
            MinorDivisions = new AxisDivisions();
        }

        public AxisMode Mode { get; set; }
        public Range Range { get; set; }
        public string Caption { get; set; }
        public Color CaptionForeColor { get; set; }
        public bool AutoSpacing { get; set; }
        public Color BaseLineColor { get; set; }
        public ScaleInteractionMode InteractionMode { get; set; }
        public AxisDivisions MajorDivisions { get; private set; }
        /// <summary>
        /// Minor divisions are never drawn in this stub, while the library draws their ticks and
        /// grid when they are set visible.
        /// </summary>
        public AxisDivisions MinorDivisions { get; private set; }
        public object Tag { get; set; }
    }

    public class XAxis : Axis
    {
    }

    public class YAxis : Axis
    {
    }

    public class WaveformPlot
    {
        internal readonly List<PointF> Points = new List<PointF>();

        public WaveformPlot()
        {
            LineColor = Color.Yellow;
            HistoryCapacity = 1000;
        }

        public double BaseYValue { get; set; }
        public double DefaultIncrement { get; set; }
        public double DefaultStart { get; set; }
        public AnalogWaveformPlotOptions DefaultWaveformPlotOptions { get; set; }
        public PlotFillMode FillMode { get; set; }
        public int HistoryCapacity { get; set; }
        public Color LineColor { get; set; }
        public LineStep LineStep { get; set; }
        public FormatString ToolTipXFormat { get; set; }
        public XAxis XAxis { get; set; }
        public YAxis YAxis { get; set; }
        public Color XErrorHighLineColor { get; set; }
    }

    public class XYCursor : Component, ISupportInitialize
    {
        public XYCursor()
        {
            Visible = true;
            Color = Color.White;
        }

        public Color Color { get; set; }
        public float HorizontalCrosshairLength { get; set; }
        public CursorCrosshairMode HorizontalCrosshairMode { get; set; }
        public float VerticalCrosshairLength { get; set; }
        public CursorCrosshairMode VerticalCrosshairMode { get; set; }
        public XYCursorLabelDisplay LabelDisplay { get; set; }
        public Color LabelForeColor { get; set; }
        /// <summary>
        /// Cursor labels are never drawn here, whatever LabelVisible, LabelDisplay and the label
        /// formats say; the library shows the cursor's value beside it.
        /// </summary>
        public bool LabelVisible { get; set; }
        public FormatString LabelXFormat { get; set; }
        public FormatString LabelYFormat { get; set; }
        public LineStyle LineStyle { get; set; }
        public WaveformPlot Plot { get; set; }
        public Size PointSize { get; set; }
        /// <summary>
        /// Points are never marked, so PointStyle and PointSize change nothing here; the library
        /// draws the chosen marker at the cursor.
        /// </summary>
        public PointStyle PointStyle { get; set; }
        /// <summary>
        /// The cursor is always drawn at XPosition and YPosition as set, and is never moved to the
        /// nearest plot point as the library's NearestPoint mode does.
        /// </summary>
        public CursorSnapMode SnapMode { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; }
        public double XPosition { get; set; }
        public double YPosition { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace NationalInstruments.UI.WindowsForms
{
    public class InstrumentControlStrip : ToolStrip
    {
    }

    public class WaveformGraph : Control, ISupportInitialize
    {
        private const int MarginLeft = 60, MarginRight = 15, MarginTop = 30, MarginBottom = 40;
        private readonly Timer repaint = new Timer();

        public WaveformGraph()
        {
            Cursors = new List<XYCursor>();
            Plots = new List<WaveformPlot>();
            XAxes = new List<XAxis>();
            YAxes = new List<YAxis>();
            CaptionFont = Font;
            DoubleBuffered = true;
            // Cursors and axes are changed from the sensor thread too, so the graph is redrawn
            // on a timer rather than on each change.
            repaint.Interval = 200;
            repaint.Tick += delegate { Invalidate(); };
            repaint.Start();
        }

        public Border Border { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// This colour is never painted: the caption is drawn on BackColor, whereas the library
        /// fills the caption area with it.
        /// </summary>
        public Color CaptionBackColor { get; set; }
        public Font CaptionFont { get; set; }
        public Color CaptionForeColor { get; set; }
        public List<XYCursor> Cursors { get; private set; }
        /// <summary>
        /// No mouse input is handled, so DragCursor lets no cursor be dragged here, unlike the
        /// library, where it lets the user move cursors with the mouse.
        /// </summary>
        public GraphInteractionModes InteractionMode { get; set; }
        public List<WaveformPlot> Plots { get; private set; }
        public Color SelectionColor { get; set; }
        public List<XAxis> XAxes { get; private set; }
        public List<YAxis> YAxes { get; private set; }
        public bool ZoomAnimation { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void ClearData()
        {
            foreach (WaveformPlot plot in Plots)
                lock (plot.Points) plot.Points.Clear();
            Rescale();
        }

        /// <summary>
        /// Replaces the first plot's data: point i is drawn at x = start + i * increment.
        /// </summary>
        public void PlotY(double[] yData, double start, double increment)
        {
            WaveformPlot plot = Plots[0];
            lock (plot.Points)
            {
                plot.Points.Clear();
                for (int i = 0; i < yData.Length; i++)
                    plot.Points.Add(new PointF((float)(start + i * increment), (float)yData[i]));
            }
            Rescale();
        }

        /// <summary>
        /// Appends one point, increment after the last one (DefaultStart for the first). Past the
        /// end of a ScopeChart X axis the range moves on by one span and the older points go.
        /// </summary>
        public void PlotYAppend(double yValue, double increment)
        {
            WaveformPlot plot = Plots[0];
            lock (plot.Points)
            {
                double x = plot.Points.Count == 0 ? plot.DefaultStart : plot.Points[plot.Points.Count - 1].X + increment;
                XAxis axis = plot.XAxis;
                if (axis != null && axis.Mode == AxisMode.ScopeChart && x > axis.Range.Maximum)
                {
                    double span = axis.Range.Maximum - axis.Range.Minimum;
                    double min = axis.Range.Maximum;
                    while (x > min + span) min += span;
                    axis.Range = new Range(min, min + span);
                    plot.Points.RemoveAll(p => p.X < min);
                }
                plot.Points.Add(new PointF((float)x, (float)yValue));
                if (plot.Points.Count > plot.HistoryCapacity)
                    plot.Points.RemoveAt(0);
            }
            Rescale();
        }

        /// <summary>
        /// A Y axis in AutoScaleVisibleLoose mode takes the range of its plots' data, widened to
        /// whole steps of a round size.
        /// </summary>
        private void Rescale()
        {
            foreach (YAxis axis in YAxes)
            {
                if (axis.Mode != AxisMode.AutoScaleVisibleLoose) continue;
                double min = double.MaxValue, max = double.MinValue;
                foreach (WaveformPlot plot in Plots)
                {
                    if (plot.YAxis != axis) continue;
                    lock (plot.Points)
                        foreach (PointF p in plot.Points)
                        {
                            min = Math.Min(min, p.Y);
                            max = Math.Max(max, p.Y);
                        }
                }
                if (min > max) continue;
                if (max - min < 1e-9) { min -= 1; max += 1; }
                double step = Math.Pow(10, Math.Floor(Math.Log10((max - min) / 5)));
                axis.Range = new Range(Math.Floor(min / step) * step, Math.Ceiling(max / step) * step);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Rectangle area = new Rectangle(MarginLeft, MarginTop, Math.Max(1, Width - MarginLeft - MarginRight), Math.Max(1, Height - MarginTop - MarginBottom));
            using (Brush captionBrush = new SolidBrush(CaptionForeColor))
                g.DrawString(Caption, CaptionFont, captionBrush, MarginLeft, 2);
            if (XAxes.Count == 0 || YAxes.Count == 0) return;
            // Only the first X and Y axes are drawn, and every plot and cursor is placed against
            // them whatever axes a plot names; the library draws all axes and places each plot
            // against its own.
            XAxis xAxis = XAxes[0];
            YAxis yAxis = YAxes[0];
            Func<double, float> toX = v => area.Left + (float)((v - xAxis.Range.Minimum) / Span(xAxis) * area.Width);
            Func<double, float> toY = v => area.Bottom - (float)((v - yAxis.Range.Minimum) / Span(yAxis) * area.Height);

            DrawDivisions(g, xAxis, area, true, toX);
            DrawDivisions(g, yAxis, area, false, toY);
            using (Pen frame = new Pen(Color.DimGray))
                g.DrawRectangle(frame, area);

            g.SetClip(area);
            foreach (WaveformPlot plot in Plots)
                DrawPlot(g, plot, area, toX, toY);
            foreach (XYCursor cursor in Cursors)
            {
                if (!cursor.Visible) continue;
                using (Pen pen = new Pen(cursor.Color))
                {
                    if (cursor.LineStyle == LineStyle.Dot) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    if (cursor.LineStyle == LineStyle.Dash) pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    if (cursor.VerticalCrosshairMode == CursorCrosshairMode.Full)
                        g.DrawLine(pen, toX(cursor.XPosition), area.Top, toX(cursor.XPosition), area.Bottom);
                    if (cursor.HorizontalCrosshairMode == CursorCrosshairMode.Full)
                        g.DrawLine(pen, area.Left, toY(cursor.YPosition), area.Right, toY(cursor.YPosition));
                }
            }
            g.ResetClip();
        }

        private static double Span(Axis axis)
        {
            double span = axis.Range.Maximum - axis.Range.Minimum;
            return span == 0 ? 1 : span;
        }

        private void DrawDivisions(Graphics g, Axis axis, Rectangle area, bool horizontal, Func<double, float> map)
        {
            AxisDivisions div = axis.MajorDivisions;
            double interval = div.Interval > 0 && Span(axis) / div.Interval <= 20 ? div.Interval : Span(axis) / 10;
            double first = div.Base + Math.Ceiling((axis.Range.Minimum - div.Base) / interval - 1e-9) * interval;
            Font font = div.LabelFont ?? Font;
            using (Pen grid = new Pen(div.GridColor.IsEmpty ? Color.DimGray : div.GridColor))
            using (Brush label = new SolidBrush(div.LabelForeColor.IsEmpty ? ForeColor : div.LabelForeColor))
            using (Brush caption = new SolidBrush(axis.CaptionForeColor.IsEmpty ? ForeColor : axis.CaptionForeColor))
            {
                for (double v = first; v <= axis.Range.Maximum + interval * 1e-6; v += interval)
                {
                    float p = map(v);
                    if (Math.Abs(v) < interval * 1e-6) v = 0;
                    string text = div.LabelFormat == null ? v.ToString("G4") : div.LabelFormat.FormatDouble(v);
                    if (horizontal)
                    {
                        if (div.GridVisible) g.DrawLine(grid, p, area.Top, p, area.Bottom);
                        if (div.LabelVisible) g.DrawString(text, font, label, p - g.MeasureString(text, font).Width / 2, area.Bottom + 2);
                    }
                    else
                    {
                        if (div.GridVisible) g.DrawLine(grid, area.Left, p, area.Right, p);
                        if (div.LabelVisible) g.DrawString(text, font, label, area.Left - g.MeasureString(text, font).Width - 2, p - font.Height / 2);
                    }
                }
                if (horizontal)
                    g.DrawString(axis.Caption, Font, caption, area.Left + area.Width / 2 - g.MeasureString(axis.Caption, Font).Width / 2, area.Bottom + 20);
                else
                    g.DrawString(axis.Caption, Font, caption, 2, area.Top - 16);
            }
        }

        private static void DrawPlot(Graphics g, WaveformPlot plot, Rectangle area, Func<double, float> toX, Func<double, float> toY)
        {
            PointF[] points;
            lock (plot.Points) points = plot.Points.ToArray();
            if (points.Length == 0) return;
            // A stepped plot draws each sample one increment wide, centred on its x; filled from
            // the base, each sample is a bar.
            float half = points.Length > 1 ? (points[points.Length - 1].X - points[0].X) / (points.Length - 1) / 2 : 0.5f;
            List<PointF> line = new List<PointF>();
            using (Brush fill = new SolidBrush(plot.LineColor))
            using (Pen pen = new Pen(plot.LineColor, 2))
            {
                foreach (PointF p in points)
                {
                    if (plot.LineStep == LineStep.None)
                    {
                        line.Add(new PointF(toX(p.X), toY(p.Y)));
                        continue;
                    }
                    float left = toX(p.X - half), right = toX(p.X + half), y = toY(p.Y);
                    line.Add(new PointF(left, y));
                    line.Add(new PointF(right, y));
                    if (plot.FillMode == PlotFillMode.FillFromBase)
                    {
                        float baseY = toY(plot.BaseYValue);
                        RectangleF bar = RectangleF.FromLTRB(left, Math.Min(y, baseY), right, Math.Max(y, baseY));
                        g.FillRectangle(fill, bar);
                        g.DrawRectangle(Pens.Black, bar.X, bar.Y, bar.Width, bar.Height);
                    }
                }
                if (plot.FillMode == PlotFillMode.FillFromBase && plot.LineStep != LineStep.None) return;
                if (line.Count == 1) line.Add(new PointF(line[0].X + 1, line[0].Y));
                g.DrawLines(pen, line.ToArray());
            }
        }
    }
}
