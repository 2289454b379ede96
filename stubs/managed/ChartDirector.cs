// Stand-in for the ChartDirector chart renderer (a commercial library, not served by any
// package registry). Written from this program's callers only (FrmXYZoomScroll.cs/.Designer.cs
// and Graph_Battery_Simu*.cs): an XYChart collects axes and series, and WinChartViewer draws
// them as plain lines, curves or dots on the plot area with System.Drawing. Zooming, scrolling
// by mouse, hot spots and image maps are not done; the members exist so the callers run.
// Colours are ints 0xAARRGGBB where AA is transparency (00 opaque, FF fully transparent);
// -1 means "no colour".
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ChartDirector
{
    public enum WinChartMouseUsage { Default, ScrollOnDrag, ZoomIn, ZoomOut }

    public enum WinChartDirection { Horizontal, Vertical, HorizontalVertical }

    public class WinHotSpotEventArgs : MouseEventArgs
    {
        public WinHotSpotEventArgs(MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { }
    }

    public delegate void WinHotSpotEventHandler(object sender, WinHotSpotEventArgs e);

    public class WinViewPortEventArgs : EventArgs
    {
        public bool NeedUpdateChart { get; private set; }
        public bool NeedUpdateImageMap { get; private set; }

        public WinViewPortEventArgs(bool needUpdateChart, bool needUpdateImageMap)
        {
            NeedUpdateChart = needUpdateChart;
            NeedUpdateImageMap = needUpdateImageMap;
        }
    }

    public delegate void WinViewPortEventHandler(object sender, WinViewPortEventArgs e);

    /// <summary>Constants and helpers shared by all charts.</summary>
    public class Chart
    {
        // Alignments, laid out like a numeric keypad.
        public const int BottomLeft = 1;
        public const int Bottom = 2;
        public const int BottomRight = 3;
        public const int Left = 4;
        public const int Center = 5;
        public const int Right = 6;
        public const int TopLeft = 7;
        public const int Top = 8;
        public const int TopRight = 9;

        public const int Transparent = unchecked((int)0xff000000);

        // Shapes for scatter layers.
        public const int CircleShape = 7;
        public const int CrossShape = 10;

        public static void setLicenseCode(string code) { }

        public static int CColor(Color c)
        {
            return ((255 - c.A) << 24) | (c.R << 16) | (c.G << 8) | c.B;
        }

        public static int Cross2Shape() { return CrossShape; }

        internal static Color ToColor(int c)
        {
            if (c == -1) return Color.Empty;
            int alpha = 255 - ((c >> 24) & 0xff);
            return Color.FromArgb(alpha, (c >> 16) & 0xff, (c >> 8) & 0xff, c & 0xff);
        }

        internal static Font MakeFont(string name, double size)
        {
            FontStyle style = FontStyle.Regular;
            string family = string.IsNullOrEmpty(name) ? "Arial" : name;
            if (family.EndsWith(" Bold"))
            {
                style = FontStyle.Bold;
                family = family.Substring(0, family.Length - 5);
            }
            return new Font(family, (float)(size > 0 ? size : 8), style);
        }

        // Text may carry "<*...*>" markup; only a bgColor in it is kept (as a box behind the text).
        internal static string StripMarkup(string text, out int bgColor)
        {
            bgColor = -1;
            if (text == null) return "";
            Match m = Regex.Match(text, @"bgColor=([0-9A-Fa-f]{6,8})");
            if (m.Success) bgColor = int.Parse(m.Groups[1].Value, NumberStyles.HexNumber);
            return Regex.Replace(text, @"<\*[^>]*\*>", "");
        }

        internal static PointF AlignText(SizeF size, int x, int y, int alignment)
        {
            float left = x, top = y;
            switch (alignment)
            {
                case TopLeft: case Left: case BottomLeft: left = x; break;
                case Top: case Center: case Bottom: left = x - size.Width / 2; break;
                default: left = x - size.Width; break;
            }
            switch (alignment)
            {
                case TopLeft: case Top: case TopRight: top = y; break;
                case Left: case Center: case Right: top = y - size.Height / 2; break;
                default: top = y - size.Height; break;
            }
            return new PointF(left, top);
        }

        internal static void DrawText(Graphics g, string text, string font, double size, int color, int x, int y, int alignment)
        {
            int bg;
            string plain = StripMarkup(text, out bg);
            using (Font f = MakeFont(font, size))
            using (Brush b = new SolidBrush(ToColor(color)))
            {
                SizeF sz = g.MeasureString(plain, f);
                PointF p = AlignText(sz, x, y, alignment);
                if (bg != -1)
                {
                    using (Brush bb = new SolidBrush(ToColor(bg)))
                        g.FillRectangle(bb, p.X - 2, p.Y - 1, sz.Width + 4, sz.Height + 2);
                    g.DrawRectangle(Pens.Black, p.X - 2, p.Y - 1, sz.Width + 4, sz.Height + 2);
                }
                g.DrawString(plain, f, b, p);
            }
        }
    }

    /// <summary>Common part of all charts: size, background and rendering to a bitmap.</summary>
    public abstract class BaseChart
    {
        protected int width;
        protected int height;
        protected int bgColor;

        internal DrawArea dynamicLayer;

        protected BaseChart(int width, int height, int bgColor)
        {
            this.width = width;
            this.height = height;
            this.bgColor = bgColor;
        }

        public int getWidth() { return width; }
        public int getHeight() { return height; }

        /// <summary>No hot spots are made; returns an empty map.</summary>
        public string getHTMLImageMap(string url, string queryFormat = "", string extraAttr = "")
        {
            return "";
        }

        /// <summary>Renders the chart and saves it; the file extension chooses the format.</summary>
        public bool makeChart(string filename)
        {
            try
            {
                using (Bitmap bmp = makeImage())
                {
                    string ext = System.IO.Path.GetExtension(filename).ToLowerInvariant();
                    ImageFormat fmt = ImageFormat.Png;
                    if (ext == ".jpg" || ext == ".jpeg") fmt = ImageFormat.Jpeg;
                    else if (ext == ".gif") fmt = ImageFormat.Gif;
                    else if (ext == ".bmp") fmt = ImageFormat.Bmp;
                    bmp.Save(filename, fmt);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public Bitmap makeImage()
        {
            Bitmap bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Brush b = new SolidBrush(Chart.ToColor(bgColor)))
                    g.FillRectangle(b, 0, 0, width, height);
                render(g);
            }
            return bmp;
        }

        protected abstract void render(Graphics g);

        public DrawArea initDynamicLayer()
        {
            dynamicLayer = new DrawArea();
            return dynamicLayer;
        }
    }

    /// <summary>Things drawn over the chart image, e.g. a cross hair or track line.</summary>
    public class DrawArea
    {
        private readonly List<Action<Graphics>> ops = new List<Action<Graphics>>();

        public int dashLineColor(int color, int dashPattern) { return color; }

        public void vline(int y1, int y2, int x, int color)
        {
            ops.Add(g => { using (Pen p = new Pen(Chart.ToColor(color))) g.DrawLine(p, x, y1, x, y2); });
        }

        public void hline(int x1, int x2, int y, int color)
        {
            ops.Add(g => { using (Pen p = new Pen(Chart.ToColor(color))) g.DrawLine(p, x1, y, x2, y); });
        }

        public TTFText text(string str, string font, double fontSize)
        {
            return new TTFText(this, str, font, fontSize);
        }

        internal void add(Action<Graphics> op) { ops.Add(op); }

        internal void paint(Graphics g)
        {
            foreach (Action<Graphics> op in ops) op(g);
        }
    }

    public class TTFText
    {
        private readonly DrawArea area;
        private readonly string str;
        private readonly string font;
        private readonly double size;

        internal TTFText(DrawArea area, string str, string font, double size)
        {
            this.area = area;
            this.str = str;
            this.font = font;
            this.size = size;
        }

        public void draw(int x, int y, int color, int alignment = Chart.TopLeft)
        {
            area.add(g => Chart.DrawText(g, str, font, size, color, x, y, alignment));
        }
    }

    public class PlotArea
    {
        internal int x, y, w, h;
        internal int bgColor, altBgColor, edgeColor, hGridColor, vGridColor;

        public int getLeftX() { return x; }
        public int getTopY() { return y; }
        public int getRightX() { return x + w; }
        public int getBottomY() { return y + h; }
        public int getWidth() { return w; }
        public int getHeight() { return h; }
    }

    public class LegendBox
    {
        internal int x, y;
        internal bool vertical;
        internal string font;
        internal double fontSize;
        internal int alignment = Chart.TopLeft;
        internal int bgColor = Chart.Transparent;
        internal int fontColor = 0x000000;

        public void setAlignment(int alignment) { this.alignment = alignment; }
        public void setBackground(int color) { bgColor = color; }
        public void setFontColor(int color) { fontColor = color; }
    }

    public class Axis
    {
        // Where the axis stands: Chart.Bottom (x axis), Chart.Left or Chart.Right, with an
        // offset in pixels outwards from the plot area edge.
        internal int side;
        internal int offset;
        internal bool isX;

        internal string title = "";
        internal string titleFont = "Arial Bold";
        internal double titleSize = 8;
        internal int titleColor = 0x000000;
        internal string labelFont = "Arial";
        internal double labelSize = 8;
        internal int labelColor = 0x000000;
        internal int axisColor = 0x000000;
        internal int lineWidth = 1;
        internal int tickDensity = 50;

        internal bool fixedScale;
        internal double fixedMin, fixedMax, fixedStep;

        // Set by WinChartViewer.syncLinearAxisWithViewPort.
        internal double fullMin, fullMax;
        internal double vpStart = 0, vpLength = 1;

        // Result of the layout, valid after rendering.
        internal double min = 0, max = 1, step = 0.1;
        internal bool used;

        internal Axis(int side, int offset, bool isX)
        {
            this.side = side;
            this.offset = offset;
            this.isX = isX;
        }

        public void setTitle(string text) { title = text ?? ""; }

        public void setTitle(string text, string font, double fontSize, int fontColor)
        {
            title = text ?? "";
            titleFont = font;
            titleSize = fontSize;
            titleColor = fontColor;
        }

        public void setWidth(int width) { lineWidth = width; }

        public void setTickDensity(int majorTickSpacing, int minorTickSpacing = -1)
        {
            if (majorTickSpacing > 0) tickDensity = majorTickSpacing;
        }

        public void setColors(int axisColor) { this.axisColor = axisColor; }

        public void setColors(int axisColor, int labelColor, int titleColor = -1)
        {
            this.axisColor = axisColor;
            this.labelColor = labelColor;
            if (titleColor != -1) this.titleColor = titleColor;
        }

        public void setLabelStyle(string font, double fontSize)
        {
            labelFont = font;
            labelSize = fontSize;
        }

        public void setLabelStyle(string font, double fontSize, int fontColor)
        {
            setLabelStyle(font, fontSize);
            labelColor = fontColor;
        }

        public void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc = 0)
        {
            fixedScale = true;
            fixedMin = lowerLimit;
            fixedMax = upperLimit;
            fixedStep = majorTickInc;
        }

        internal static double NiceStep(double span, int ticks)
        {
            if (span <= 0 || double.IsNaN(span) || double.IsInfinity(span)) return 1;
            double raw = span / Math.Max(1, ticks);
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double norm = raw / mag;
            double nice = norm < 1.5 ? 1 : norm < 3 ? 2 : norm < 7 ? 5 : 10;
            return nice * mag;
        }

        internal void layout(double dataMin, double dataMax, int pixels)
        {
            int ticks = Math.Max(2, pixels / Math.Max(10, tickDensity));
            double lo, hi;
            if (fixedScale && fixedMax > fixedMin)
            {
                lo = fixedMin;
                hi = fixedMax;
            }
            else if (fullMax > fullMin)
            {
                lo = fullMin;
                hi = fullMax;
            }
            else
            {
                if (double.IsNaN(dataMin) || double.IsNaN(dataMax)) { dataMin = 0; dataMax = 1; }
                if (dataMax == dataMin) { dataMin -= 1; dataMax += 1; }
                double s = NiceStep(dataMax - dataMin, ticks);
                lo = Math.Floor(dataMin / s) * s;
                hi = Math.Ceiling(dataMax / s) * s;
            }
            double span = hi - lo;
            min = lo + vpStart * span;
            max = min + vpLength * span;
            if (max <= min) max = min + 1;
            step = (fixedScale && fixedStep > 0 && vpLength >= 1) ? fixedStep : NiceStep(max - min, ticks);
        }
    }

    /// <summary>One series: plain line, curve through the points, or dots.</summary>
    public class LineLayer
    {
        internal enum Kind { Line, Spline, Scatter }

        internal Kind kind;
        internal double[] xData;
        internal double[] yData;
        internal string name;
        internal int color;
        internal int shape;
        internal int symbolSize;
        internal int lineWidth = 1;
        internal Axis yAxis;
        internal XYChart chart;

        internal LineLayer(XYChart chart, Kind kind, double[] xData, double[] yData, string name, int color)
        {
            this.chart = chart;
            this.kind = kind;
            this.xData = xData ?? new double[0];
            this.yData = yData ?? new double[0];
            this.name = name ?? "";
            this.color = color;
            yAxis = chart.yAxis();
        }

        public void setUseYAxis2() { yAxis = chart.yAxis2(); }

        public void setUseYAxis(Axis a) { if (a != null) yAxis = a; }

        public void setLineWidth(int width) { lineWidth = width; }
    }

    public class XYChart : BaseChart
    {
        private readonly PlotArea plotArea = new PlotArea();
        private readonly Axis x = new Axis(Chart.Bottom, 0, true);
        private readonly Axis y = new Axis(Chart.Left, 0, false);
        private readonly Axis y2 = new Axis(Chart.Right, 0, false);
        private readonly List<Axis> extraAxes = new List<Axis>();
        private readonly List<LineLayer> layers = new List<LineLayer>();
        private LegendBox legend;
        private bool clipping;

        public XYChart(int width, int height) : this(width, height, 0xffffff) { }

        public XYChart(int width, int height, int bgColor) : base(width, height, bgColor)
        {
            plotArea.x = 50;
            plotArea.y = 30;
            plotArea.w = Math.Max(10, width - 100);
            plotArea.h = Math.Max(10, height - 80);
            plotArea.bgColor = -1;
            plotArea.altBgColor = -1;
            plotArea.edgeColor = -1;
            plotArea.hGridColor = 0xc0c0c0;
            plotArea.vGridColor = Chart.Transparent;
        }

        public PlotArea setPlotArea(int x, int y, int width, int height, int bgColor = -1, int altBgColor = -1,
            int edgeColor = -1, int hGridColor = 0xc0c0c0, int vGridColor = Chart.Transparent)
        {
            plotArea.x = x;
            plotArea.y = y;
            plotArea.w = width;
            plotArea.h = height;
            plotArea.bgColor = bgColor;
            plotArea.altBgColor = altBgColor;
            plotArea.edgeColor = edgeColor;
            plotArea.hGridColor = hGridColor;
            plotArea.vGridColor = vGridColor;
            return plotArea;
        }

        public PlotArea getPlotArea() { return plotArea; }

        public void setClipping(int margin = 0) { clipping = true; }

        public LegendBox addLegend(int x, int y, bool vertical = true, string font = "", double fontSize = 8)
        {
            legend = new LegendBox();
            legend.x = x;
            legend.y = y;
            legend.vertical = vertical;
            legend.font = font;
            legend.fontSize = fontSize;
            return legend;
        }

        public Axis xAxis() { return x; }
        public Axis yAxis() { return y; }
        public Axis yAxis2() { return y2; }

        public Axis addAxis(int alignment, int offset)
        {
            Axis a = new Axis(alignment == Chart.Left ? Chart.Left : Chart.Right, offset, false);
            extraAxes.Add(a);
            return a;
        }

        public LineLayer addLineLayer(double[] xData, double[] yData, string name, int color)
        {
            return addLayer(new LineLayer(this, LineLayer.Kind.Line, xData, yData, name, color));
        }

        public LineLayer addSplineLayer(double[] xData, double[] yData, string name, int color)
        {
            return addLayer(new LineLayer(this, LineLayer.Kind.Spline, xData, yData, name, color));
        }

        public LineLayer addScatterLayer(double[] xData, double[] yData, string name, int symbol, int symbolSize, int color)
        {
            LineLayer l = new LineLayer(this, LineLayer.Kind.Scatter, xData, yData, name, color);
            l.shape = symbol;
            l.symbolSize = symbolSize;
            return addLayer(l);
        }

        private LineLayer addLayer(LineLayer l)
        {
            layers.Add(l);
            return l;
        }

        public string formatValue(double value, string format)
        {
            Match m = Regex.Match(format ?? "", @"\|P(\d+)");
            string text = m.Success ? value.ToString("G" + m.Groups[1].Value) : value.ToString("G6");
            return Regex.Replace(format ?? "{value}", @"\{value[^}]*\}", text);
        }

        // Pixel <-> value mapping, valid after the chart has been rendered.
        public double getXValue(int xCoor)
        {
            return x.min + (xCoor - plotArea.x) * (x.max - x.min) / Math.Max(1, plotArea.w);
        }

        public double getYValue(int yCoor, Axis axis)
        {
            Axis a = axis ?? y;
            return a.min + (plotArea.y + plotArea.h - yCoor) * (a.max - a.min) / Math.Max(1, plotArea.h);
        }

        public int getXCoor(double v)
        {
            return (int)Math.Round(plotArea.x + (v - x.min) * plotArea.w / (x.max - x.min));
        }

        public int getYCoor(double v, Axis axis)
        {
            Axis a = axis ?? y;
            return (int)Math.Round(plotArea.y + plotArea.h - (v - a.min) * plotArea.h / (a.max - a.min));
        }

        private void layoutAxes()
        {
            double xmin = double.NaN, xmax = double.NaN;
            Dictionary<Axis, double[]> yr = new Dictionary<Axis, double[]>();
            foreach (LineLayer l in layers)
            {
                int n = Math.Min(l.xData.Length, l.yData.Length);
                if (!yr.ContainsKey(l.yAxis)) yr[l.yAxis] = new double[] { double.NaN, double.NaN };
                double[] r = yr[l.yAxis];
                for (int i = 0; i < n; i++)
                {
                    double xv = l.xData[i], yv = l.yData[i];
                    if (double.IsNaN(xv) || double.IsNaN(yv) || double.IsInfinity(xv) || double.IsInfinity(yv)) continue;
                    if (double.IsNaN(xmin) || xv < xmin) xmin = xv;
                    if (double.IsNaN(xmax) || xv > xmax) xmax = xv;
                    if (double.IsNaN(r[0]) || yv < r[0]) r[0] = yv;
                    if (double.IsNaN(r[1]) || yv > r[1]) r[1] = yv;
                }
            }
            x.layout(xmin, xmax, plotArea.w);
            x.used = true;
            foreach (Axis a in allYAxes())
            {
                double[] r;
                a.used = yr.TryGetValue(a, out r) || a == y || a.fixedScale || a.title != "";
                if (r == null) r = new double[] { double.NaN, double.NaN };
                a.layout(r[0], r[1], plotArea.h);
            }
        }

        private IEnumerable<Axis> allYAxes()
        {
            yield return y;
            yield return y2;
            foreach (Axis a in extraAxes) yield return a;
        }

        protected override void render(Graphics g)
        {
            layoutAxes();
            Rectangle pa = new Rectangle(plotArea.x, plotArea.y, plotArea.w, plotArea.h);

            if (plotArea.bgColor != -1)
                using (Brush b = new SolidBrush(Chart.ToColor(plotArea.bgColor))) g.FillRectangle(b, pa);

            // Grid lines at the major ticks of the x axis and the main y axis.
            if (plotArea.hGridColor != -1)
                using (Pen p = new Pen(Chart.ToColor(plotArea.hGridColor)))
                    foreach (double v in ticks(y)) g.DrawLine(p, pa.Left, getYCoor(v, y), pa.Right, getYCoor(v, y));
            if (plotArea.vGridColor != -1)
                using (Pen p = new Pen(Chart.ToColor(plotArea.vGridColor)))
                    foreach (double v in ticks(x)) g.DrawLine(p, getXCoor(v), pa.Top, getXCoor(v), pa.Bottom);
            if (plotArea.edgeColor != -1)
                using (Pen p = new Pen(Chart.ToColor(plotArea.edgeColor))) g.DrawRectangle(p, pa);

            drawXAxis(g);
            foreach (Axis a in allYAxes())
                if (a.used) drawYAxis(g, a);

            GraphicsState st = g.Save();
            if (clipping) g.SetClip(pa);
            foreach (LineLayer l in layers) drawLayer(g, l);
            g.Restore(st);

            if (legend != null) drawLegend(g);
        }

        private IEnumerable<double> ticks(Axis a)
        {
            if (a.step <= 0) yield break;
            double first = Math.Ceiling(a.min / a.step - 1e-9) * a.step;
            for (int i = 0; i < 200; i++)
            {
                double v = first + i * a.step;
                if (v > a.max + a.step * 1e-9) yield break;
                yield return Math.Abs(v) < a.step * 1e-9 ? 0 : v;
            }
        }

        private void drawXAxis(Graphics g)
        {
            int yb = plotArea.y + plotArea.h;
            using (Pen p = new Pen(Chart.ToColor(x.axisColor), x.lineWidth))
                g.DrawLine(p, plotArea.x, yb, plotArea.x + plotArea.w, yb);
            foreach (double v in ticks(x))
            {
                int xc = getXCoor(v);
                using (Pen p = new Pen(Chart.ToColor(x.axisColor))) g.DrawLine(p, xc, yb, xc, yb + 4);
                Chart.DrawText(g, v.ToString("G6"), x.labelFont, x.labelSize, x.labelColor, xc, yb + 5, Chart.Top);
            }
            if (x.title != "")
                Chart.DrawText(g, x.title, x.titleFont, x.titleSize, x.titleColor, plotArea.x + plotArea.w / 2, yb + 22, Chart.Top);
        }

        private void drawYAxis(Graphics g, Axis a)
        {
            bool left = a.side == Chart.Left;
            int xa = left ? plotArea.x - a.offset : plotArea.x + plotArea.w + a.offset;
            using (Pen p = new Pen(Chart.ToColor(a.axisColor), a.lineWidth))
                g.DrawLine(p, xa, plotArea.y, xa, plotArea.y + plotArea.h);
            float widest = 0;
            foreach (double v in ticks(a))
            {
                int yc = getYCoor(v, a);
                using (Pen p = new Pen(Chart.ToColor(a.axisColor))) g.DrawLine(p, xa, yc, left ? xa - 4 : xa + 4, yc);
                string s = v.ToString("G6");
                using (Font f = Chart.MakeFont(a.labelFont, a.labelSize)) widest = Math.Max(widest, g.MeasureString(s, f).Width);
                Chart.DrawText(g, s, a.labelFont, a.labelSize, a.labelColor, left ? xa - 5 : xa + 5, yc, left ? Chart.Right : Chart.Left);
            }
            if (a.title != "")
            {
                int tx = left ? xa - 8 - (int)widest : xa + 8 + (int)widest;
                int ty = plotArea.y + plotArea.h / 2;
                GraphicsState st = g.Save();
                g.TranslateTransform(tx, ty);
                g.RotateTransform(left ? -90 : 90);
                Chart.DrawText(g, a.title, a.titleFont, a.titleSize, a.titleColor, 0, 0, Chart.Bottom);
                g.Restore(st);
            }
        }

        private void drawLayer(Graphics g, LineLayer l)
        {
            int n = Math.Min(l.xData.Length, l.yData.Length);
            Color col = Chart.ToColor(l.color);
            List<PointF> run = new List<PointF>();
            using (Pen p = new Pen(col, l.lineWidth))
            {
                for (int i = 0; i <= n; i++)
                {
                    bool ok = i < n && !double.IsNaN(l.xData[i]) && !double.IsNaN(l.yData[i]);
                    if (ok)
                    {
                        PointF pt = new PointF(getXCoor(l.xData[i]), getYCoor(l.yData[i], l.yAxis));
                        if (l.kind == LineLayer.Kind.Scatter) drawSymbol(g, p, col, pt, l.shape, l.symbolSize);
                        else run.Add(pt);
                        continue;
                    }
                    // A gap (NaN) or the end closes the current run of points.
                    if (run.Count >= 2)
                    {
                        if (l.kind == LineLayer.Kind.Spline) g.DrawCurve(p, run.ToArray());
                        else g.DrawLines(p, run.ToArray());
                    }
                    else if (run.Count == 1)
                        g.FillEllipse(new SolidBrush(col), run[0].X - 1.5f, run[0].Y - 1.5f, 3, 3);
                    run.Clear();
                }
            }
        }

        private static void drawSymbol(Graphics g, Pen p, Color col, PointF pt, int shape, int size)
        {
            float h = Math.Max(1, size) / 2f;
            if (shape == Chart.CrossShape)
            {
                g.DrawLine(p, pt.X - h, pt.Y - h, pt.X + h, pt.Y + h);
                g.DrawLine(p, pt.X - h, pt.Y + h, pt.X + h, pt.Y - h);
            }
            else
                using (Brush b = new SolidBrush(col)) g.FillEllipse(b, pt.X - h, pt.Y - h, 2 * h, 2 * h);
        }

        private void drawLegend(Graphics g)
        {
            List<LineLayer> named = layers.FindAll(l => l.name != "");
            if (named.Count == 0) return;
            using (Font f = Chart.MakeFont(legend.font, legend.fontSize))
            {
                float lineH = f.GetHeight(g) + 2;
                float w = 0, h = 0;
                List<SizeF> sizes = new List<SizeF>();
                foreach (LineLayer l in named)
                {
                    SizeF s = g.MeasureString(l.name, f);
                    s.Width += 14;
                    sizes.Add(s);
                    if (legend.vertical) { w = Math.Max(w, s.Width); h += lineH; }
                    else { w += s.Width + 6; h = lineH; }
                }
                PointF o = Chart.AlignText(new SizeF(w + 6, h + 4), legend.x, legend.y, legend.alignment);
                if (legend.bgColor != -1)
                    using (Brush b = new SolidBrush(Chart.ToColor(legend.bgColor))) g.FillRectangle(b, o.X, o.Y, w + 6, h + 4);
                float cx = o.X + 3, cy = o.Y + 2;
                for (int i = 0; i < named.Count; i++)
                {
                    using (Brush b = new SolidBrush(Chart.ToColor(named[i].color))) g.FillRectangle(b, cx, cy + lineH / 2 - 4, 8, 8);
                    using (Brush b = new SolidBrush(Chart.ToColor(legend.fontColor))) g.DrawString(named[i].name, f, b, cx + 12, cy);
                    if (legend.vertical) cy += lineH; else cx += sizes[i].Width + 6;
                }
            }
        }
    }

    /// <summary>
    /// Control that shows a chart: the chart is rendered into Image, and the dynamic layer of
    /// the chart (if any) is drawn over it. Raises MouseMovePlotArea while the mouse moves over
    /// the plot area.
    /// </summary>
    public class WinChartViewer : Control, ISupportInitialize
    {
        private BaseChart chart;
        private Bitmap image;
        private readonly Dictionary<string, double[]> fullRanges = new Dictionary<string, double[]>();
        private bool clearOnMouseLeave;

        public event WinHotSpotEventHandler ClickHotSpot;
        public event MouseEventHandler MouseMovePlotArea;
        public event WinViewPortEventHandler ViewPortChanged;

        public WinChartViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            ViewPortLeft = 0;
            ViewPortWidth = 1;
            MouseWheelZoomRatio = 1;
        }

        public void BeginInit() { }
        public void EndInit() { }

        public BaseChart Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                Bitmap old = image;
                image = chart != null ? chart.makeImage() : null;
                ImageMap = null;
                if (old != null) old.Dispose();
                Invalidate();
            }
        }

        public Image Image { get { return image; } }

        public string ImageMap { get; set; }
        public Cursor HotSpotCursor { get; set; }
        public WinChartMouseUsage MouseUsage { get; set; }
        public double MouseWheelZoomRatio { get; set; }
        public WinChartDirection ScrollDirection { get; set; }
        public WinChartDirection ZoomDirection { get; set; }

        public double ViewPortLeft { get; set; }
        public double ViewPortWidth { get; set; }

        public bool IsInMouseMoveEvent { get; private set; }
        public bool IsMouseOnPlotArea { get; private set; }
        public bool IsMouseDragging { get; private set; }
        public int PlotAreaMouseX { get; private set; }
        public int PlotAreaMouseY { get; private set; }

        /// <summary>Raises ViewPortChanged with the given flags.</summary>
        public void updateViewPort(bool needUpdateChart, bool needUpdateImageMap)
        {
            ViewPortChanged?.Invoke(this, new WinViewPortEventArgs(needUpdateChart, needUpdateImageMap));
        }

        /// <summary>Full range of an axis ("x" or "y"); min == max lets it scale to the data.</summary>
        public void setFullRange(string id, double minValue, double maxValue)
        {
            fullRanges[id] = new double[] { minValue, maxValue };
        }

        public void syncLinearAxisWithViewPort(string id, Axis axis)
        {
            if (axis == null) return;
            double[] r;
            if (fullRanges.TryGetValue(id, out r)) { axis.fullMin = r[0]; axis.fullMax = r[1]; }
            if (id == "x")
            {
                axis.vpStart = Math.Max(0, Math.Min(1, ViewPortLeft));
                axis.vpLength = ViewPortWidth > 0 ? Math.Min(1, ViewPortWidth) : 1;
            }
        }

        /// <summary>Shows the chart's current dynamic layer.</summary>
        public void updateDisplay() { Invalidate(); }

        /// <summary>Clears the dynamic layer when the mouse leaves the plot area.</summary>
        public void removeDynamicLayer(string eventName)
        {
            if (eventName == "MouseLeavePlotArea") clearOnMouseLeave = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            if (image != null) e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            if (chart != null && chart.dynamicLayer != null)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                chart.dynamicLayer.paint(e.Graphics);
            }
        }

        private bool onPlotArea(int mx, int my)
        {
            XYChart c = chart as XYChart;
            if (c == null) return false;
            PlotArea p = c.getPlotArea();
            return mx >= p.getLeftX() && mx <= p.getRightX() && my >= p.getTopY() && my <= p.getBottomY();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool on = onPlotArea(e.X, e.Y);
            if (on)
            {
                IsMouseOnPlotArea = true;
                PlotAreaMouseX = e.X;
                PlotAreaMouseY = e.Y;
                IsInMouseMoveEvent = true;
                try { MouseMovePlotArea?.Invoke(this, e); }
                finally { IsInMouseMoveEvent = false; }
            }
            else if (IsMouseOnPlotArea)
                leavePlotArea();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (IsMouseOnPlotArea) leavePlotArea();
        }

        private void leavePlotArea()
        {
            IsMouseOnPlotArea = false;
            if (clearOnMouseLeave && chart != null)
            {
                clearOnMouseLeave = false;
                chart.dynamicLayer = null;
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && onPlotArea(e.X, e.Y))
                ClickHotSpot?.Invoke(this, new WinHotSpotEventArgs(e));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && image != null)
            {
                image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }
    }
}

namespace ChartDirector_BS
{
}
