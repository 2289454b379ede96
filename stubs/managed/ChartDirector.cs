// Stand-in for the ChartDirector chart renderer (a commercial library, not served by any
// package registry). Written from this program's callers only (Graph_Battery_Simu*.cs and
// FrmXYZoomScroll.cs/.Designer.cs). A plain stand-in: WinChartViewer draws the line and scatter
// layers of an XYChart as plain lines or dots scaled into the plot area, in the layer's colour,
// with the min and max value of each axis as labels and the axis titles, with System.Drawing,
// and over them the lines and texts of the chart's dynamic layer. It raises MouseMovePlotArea
// while the mouse moves inside the plot area, and converts between values and pixels with the
// scales that it draws with. The rest (legend, axis styles, view port, image map, image files;
// mostly used by FrmXYZoomScroll, which no screen opens) only compiles and is ignored.
// Colours are ints 0xRRGGBB.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ChartDirector
{
    public enum WinChartMouseUsage { ScrollOnDrag, ZoomIn, ZoomOut }

    public enum WinChartDirection { Horizontal, HorizontalVertical }

    public class WinHotSpotEventArgs : EventArgs
    {
    }

    public delegate void WinHotSpotEventHandler(object sender, WinHotSpotEventArgs e);

    public class WinViewPortEventArgs : EventArgs
    {
        public bool NeedUpdateChart { get; }
        public bool NeedUpdateImageMap { get; }
    }

    public delegate void WinViewPortEventHandler(object sender, WinViewPortEventArgs e);

    public class Chart
    {
        // Alignments, laid out like a numeric keypad.
        public const int Left = 4;
        public const int Right = 6;
        public const int Top = 8;
        public const int TopRight = 9;

        public const int Transparent = unchecked((int)0xff000000);
        public const int CircleShape = 7;

        public static void setLicenseCode(string code) { }
        public static int CColor(Color c) { return c.ToArgb() & 0xffffff; }
        public static int Cross2Shape() { return 0; }
    }

    public abstract class BaseChart
    {
        public string getHTMLImageMap(string url, string queryFormat, string extraAttr) { return ""; }
        public bool makeChart(string filename) { return false; }

        internal abstract void paint(Graphics g);
    }

    // The dynamic layer: the lines and texts drawn on it, in order, drawn over the chart.
    public class DrawArea
    {
        internal readonly List<Action<Graphics>> items = new List<Action<Graphics>>();

        public int dashLineColor(int color, int dashPattern) { return color; }
        public void vline(int y1, int y2, int x, int color) { line(x, y1, x, y2, color); }
        public void hline(int x1, int x2, int y, int color) { line(x1, y, x2, y, color); }
        public TTFText text(string str, string font, double fontSize) { return new TTFText { area = this, str = str, fontSize = fontSize }; }

        private void line(int x1, int y1, int x2, int y2, int color)
        {
            items.Add(g =>
            {
                using (Pen pen = new Pen(XYChart.color(color)))
                    g.DrawLine(pen, x1, y1, x2, y2);
            });
        }
    }

    public class TTFText
    {
        internal DrawArea area;
        internal string str;
        internal double fontSize;
        private int x, y, color, alignment;

        // The alignment tells which point of the text stands at (x, y).
        public void draw(int x, int y, int color, int alignment)
        {
            this.x = x;
            this.y = y;
            this.color = color;
            this.alignment = alignment;
            area.items.Add(paint);
        }

        private void paint(Graphics g)
        {
            StringAlignment[] side = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            using (Font font = new Font("Arial", (float)fontSize, FontStyle.Bold))
            using (SolidBrush brush = new SolidBrush(XYChart.color(color)))
                XYChart.text(g, str, font, brush, x, y, side[(alignment - 1) % 3], side[2 - (alignment - 1) / 3]);
        }
    }

    public class LegendBox
    {
        public void setAlignment(int alignment) { }
        public void setBackground(int color) { }
    }

    public class PlotArea
    {
        internal Rectangle rect;
        internal int edgeColor;

        public int getLeftX() { return rect.Left; }
        public int getTopY() { return rect.Top; }
        public int getRightX() { return rect.Right; }
        public int getBottomY() { return rect.Bottom; }
    }

    public class Axis
    {
        // A y axis stands left or right of the plot area, offset pixels outwards.
        internal bool right;
        internal int offset;
        internal string title = "";
        internal int color;
        // The fixed scale (if upper > lower) and the range drawn.
        internal double lower, upper, min, max;

        public void setTitle(string text) { title = text; }

        public void setTitle(string text, string font, double fontSize, int fontColor)
        {
            title = text;
            color = fontColor;
        }

        public void setWidth(int width) { }
        public void setTickDensity(int majorTickSpacing, int minorTickSpacing) { }
        public void setColors(int axisColor) { }
        public void setLabelStyle(string font, double fontSize) { }

        public void setLinearScale(double lowerLimit, double upperLimit, double majorTickInc)
        {
            lower = lowerLimit;
            upper = upperLimit;
        }

        // Pixel of value v on an axis drawn from pixel start over length pixels, and back.
        internal float pixel(double v, int start, int length)
        {
            return (float)(start + (v - min) * length / (max - min));
        }

        internal double value(int pixel, int start, int length)
        {
            return min + (pixel - start) * (max - min) / length;
        }
    }

    public class LineLayer
    {
        internal double[] xData;
        internal double[] yData;
        internal int color;
        // 0 for a line; a scatter layer draws dots of this size.
        internal int symbolSize;
        internal Axis axis;

        public void setUseYAxis2() { }
        public void setUseYAxis(Axis a) { axis = a; }
    }

    public class XYChart : BaseChart
    {
        private readonly int width;
        private readonly int bgColor;
        private readonly PlotArea plotArea = new PlotArea();
        private readonly Axis x = new Axis();
        private readonly Axis y = new Axis();
        private readonly Axis y2 = new Axis { right = true };
        private readonly List<LineLayer> layers = new List<LineLayer>();
        private readonly DrawArea dynamicLayer = new DrawArea();
        // The y axes laid out, once all layers are added; null until then.
        private List<Axis> axes;

        public XYChart(int width, int height, int bgColor)
        {
            this.width = width;
            this.bgColor = bgColor;
        }

        public PlotArea setPlotArea(int x, int y, int width, int height, int bgColor, int altBgColor, int edgeColor, int hGridColor, int vGridColor)
        {
            plotArea.rect = new Rectangle(x, y, width, height);
            plotArea.edgeColor = edgeColor;
            return plotArea;
        }

        public PlotArea getPlotArea() { return plotArea; }
        public void setClipping(int margin = 0) { }
        public LegendBox addLegend(int x, int y, bool vertical, string font, double fontSize) { return new LegendBox(); }
        public Axis xAxis() { return x; }
        public Axis yAxis() { return y; }
        public Axis yAxis2() { return y2; }
        public Axis addAxis(int alignment, int offset) { return new Axis { right = alignment == Chart.Right, offset = offset }; }
        public string formatValue(double value, string format) { return value.ToString(); }
        public double getYValue(int yCoor, Axis axis) { return 0; }

        public double getXValue(int xCoor)
        {
            layout();
            return x.value(xCoor, plotArea.rect.Left, plotArea.rect.Width);
        }

        public int getXCoor(double v)
        {
            layout();
            return (int)Math.Round(x.pixel(v, plotArea.rect.Left, plotArea.rect.Width));
        }

        public int getYCoor(double v, Axis yAxis)
        {
            layout();
            return (int)Math.Round(yAxis.pixel(v, plotArea.rect.Bottom, -plotArea.rect.Height));
        }

        // Clears the dynamic layer.
        public DrawArea initDynamicLayer()
        {
            dynamicLayer.items.Clear();
            return dynamicLayer;
        }

        public LineLayer addLineLayer(double[] xData, double[] yData, string name, int color)
        {
            return addScatterLayer(xData, yData, name, 0, 0, color);
        }

        public LineLayer addScatterLayer(double[] xData, double[] yData, string name, int symbol, int symbolSize, int color)
        {
            LineLayer layer = new LineLayer { xData = xData, yData = yData, color = color, symbolSize = symbolSize, axis = y };
            layers.Add(layer);
            axes = null;
            return layer;
        }

        internal override void paint(Graphics g)
        {
            Rectangle pa = plotArea.rect;
            List<Axis> axes = layout();

            using (Font font = new Font("Arial", 8, FontStyle.Bold))
            using (SolidBrush brush = new SolidBrush(color(bgColor)))
            using (Pen pen = new Pen(color(plotArea.edgeColor), 2))
            {
                g.Clear(brush.Color);
                g.DrawRectangle(pen, pa);

                // Time axis: min and max under the plot area, the title below them.
                brush.Color = color(x.color);
                text(g, x.min.ToString("G6"), font, brush, pa.Left, pa.Bottom + 3, StringAlignment.Near, StringAlignment.Near);
                text(g, x.max.ToString("G6"), font, brush, pa.Right, pa.Bottom + 3, StringAlignment.Far, StringAlignment.Near);
                text(g, x.title, font, brush, pa.Left + pa.Width / 2, pa.Bottom + 20, StringAlignment.Center, StringAlignment.Near);

                // Y axes: a line with max at the top and min at the bottom; the titles one after
                // the other along the top of the chart.
                float titleX = 4;
                float titleY = 2;
                foreach (Axis a in axes)
                {
                    int axisX = a.right ? pa.Right + a.offset : pa.Left - a.offset;
                    int labelX = a.right ? axisX + 3 : axisX - 3;
                    StringAlignment side = a.right ? StringAlignment.Near : StringAlignment.Far;
                    pen.Color = brush.Color = color(a.color);
                    g.DrawLine(pen, axisX, pa.Top, axisX, pa.Bottom);
                    text(g, a.max.ToString("G6"), font, brush, labelX, pa.Top, side, StringAlignment.Near);
                    text(g, a.min.ToString("G6"), font, brush, labelX, pa.Bottom, side, StringAlignment.Far);

                    SizeF size = g.MeasureString(a.title, font);
                    if (titleX > 4 && titleX + size.Width > width)
                    {
                        titleX = 4;
                        titleY += size.Height;
                    }
                    text(g, a.title, font, brush, titleX, titleY, StringAlignment.Near, StringAlignment.Near);
                    titleX += size.Width + 10;
                }

                // Layers inside the plot area only.
                g.SetClip(pa);
                foreach (LineLayer layer in layers)
                {
                    PointF[] points = new PointF[Math.Min(layer.xData.Length, layer.yData.Length)];
                    for (int i = 0; i < points.Length; i++)
                        points[i] = new PointF(x.pixel(layer.xData[i], pa.Left, pa.Width), layer.axis.pixel(layer.yData[i], pa.Bottom, -pa.Height));
                    pen.Color = brush.Color = color(layer.color);
                    float size = layer.symbolSize;
                    if (size > 0)
                    {
                        foreach (PointF p in points)
                            g.FillEllipse(brush, p.X - size / 2, p.Y - size / 2, size, size);
                    }
                    else if (points.Length > 1)
                        g.DrawLines(pen, points);
                }
                g.ResetClip();
            }
            foreach (Action<Graphics> item in dynamicLayer.items)
                item(g);
        }

        // The y axes drawn are those of the layers. Each axis shows its fixed scale, or else the
        // range of its values. Laid out once for painting and the value/pixel conversions.
        private List<Axis> layout()
        {
            if (axes != null)
                return axes;
            axes = new List<Axis>();
            x.min = double.MaxValue;
            x.max = double.MinValue;
            foreach (LineLayer layer in layers)
            {
                if (!axes.Contains(layer.axis))
                {
                    axes.Add(layer.axis);
                    layer.axis.min = double.MaxValue;
                    layer.axis.max = double.MinValue;
                }
                for (int i = 0; i < Math.Min(layer.xData.Length, layer.yData.Length); i++)
                {
                    x.min = Math.Min(x.min, layer.xData[i]);
                    x.max = Math.Max(x.max, layer.xData[i]);
                    layer.axis.min = Math.Min(layer.axis.min, layer.yData[i]);
                    layer.axis.max = Math.Max(layer.axis.max, layer.yData[i]);
                }
            }
            scale(x);
            foreach (Axis a in axes)
                scale(a);
            return axes;
        }

        // The range drawn: the fixed scale, or else the range of the values, widened when flat.
        private static void scale(Axis a)
        {
            if (a.upper > a.lower)
            {
                a.min = a.lower;
                a.max = a.upper;
            }
            if (a.max < a.min)
                a.min = a.max = 0;
            if (a.max == a.min)
            {
                a.min -= 1;
                a.max += 1;
            }
        }

        internal static Color color(int rgb)
        {
            return Color.FromArgb(255, Color.FromArgb(rgb));
        }

        internal static void text(Graphics g, string s, Font font, Brush brush, float x, float y, StringAlignment alignment, StringAlignment lineAlignment)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = alignment;
                format.LineAlignment = lineAlignment;
                g.DrawString(s, font, brush, x, y, format);
            }
        }
    }

    public class WinChartViewer : Control, ISupportInitialize
    {
        private BaseChart chart;

        public event WinHotSpotEventHandler ClickHotSpot;
        public event MouseEventHandler MouseMovePlotArea;
        public event WinViewPortEventHandler ViewPortChanged;

        public WinChartViewer()
        {
            DoubleBuffered = true;
        }

        public BaseChart Chart
        {
            get { return chart; }
            set
            {
                chart = value;
                Invalidate();
            }
        }

        public string ImageMap { get; set; }
        public Cursor HotSpotCursor { get; set; }
        public WinChartMouseUsage MouseUsage { get; set; }
        public double MouseWheelZoomRatio { get; set; }
        public WinChartDirection ScrollDirection { get; set; }
        public WinChartDirection ZoomDirection { get; set; }
        public double ViewPortLeft { get; set; }
        public double ViewPortWidth { get; set; }
        public bool IsInMouseMoveEvent { get; }
        public bool IsMouseOnPlotArea { get; private set; }
        public bool IsMouseDragging { get; }
        public int PlotAreaMouseX { get; private set; }
        public int PlotAreaMouseY { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }
        public void updateViewPort(bool needUpdateChart, bool needUpdateImageMap) { }
        public void setFullRange(string id, double minValue, double maxValue) { }
        public void syncLinearAxisWithViewPort(string id, Axis axis) { }
        public void updateDisplay() { Invalidate(); }
        public void removeDynamicLayer(string eventName) { }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            XYChart c = chart as XYChart;
            IsMouseOnPlotArea = c != null && c.getPlotArea().rect.Contains(e.Location);
            if (IsMouseOnPlotArea)
            {
                PlotAreaMouseX = e.X;
                PlotAreaMouseY = e.Y;
                MouseMovePlotArea?.Invoke(this, e);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            IsMouseOnPlotArea = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (chart != null)
                chart.paint(e.Graphics);
        }
    }
}

namespace ChartDirector_BS
{
}
