/*
 * Defines serializable data holders for one chart entry. ColorPair keeps a left and a right color.
 * ChartItem bundles a file type, total size, size and label texts, an icon, chart and bar values,
 * a drawing rectangle, a gradient brush and a color pair. Every member is plain get/set storage,
 * so whatever draws the chart must fill CRectangle and LGBrushChart itself.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Gartelix.Client.UI
{
    [Serializable()]
    public class ColorPair
    {
        private Color _colorLeft;
        private Color _colorRight;
        public Color ColorLeft
        {
            get { return _colorLeft; }
            set { _colorLeft = value; }
        }
        public Color ColorRight
        {
            get { return _colorRight; }
            set { _colorRight = value; }
        }
        public ColorPair(Color colorLeft, Color colorRight)
        {
            _colorLeft = colorLeft;
            _colorRight = colorRight;
        }
    }

    [Serializable()]
    public class ChartItem
    {
        private FileType _fileType;
        private ulong _totalSize;
        private string _sizeText;
        private string _labelText;
        private Image _fileTypeImage;
        private ulong _chartValue;
        private ulong _barValue;
        private RectangleF _rectangleF;
        /// <summary>
        /// Only a reference to the brush is kept; ChartItem neither creates nor disposes it.
        /// </summary>
        private LinearGradientBrush _lgBrushChart;
        /// <summary>
        /// A new ChartItem starts with White on the left and Black on the right until ChartColors
        /// is replaced, and each item gets its own ColorPair instance.
        /// </summary>
        private ColorPair _chartColors = new ColorPair(Color.White, Color.Black);

        public FileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }
        public ulong TotalSize
        {
            get { return _totalSize; }
            set { _totalSize = value; }
        }
        public string SizeText
        {
            get { return _sizeText; }
            set { _sizeText = value; }
        }
        public string LabelText
        {
            get { return _labelText; }
            set { _labelText = value; }
        }
        public Image FileTypeImage
        {
            get { return _fileTypeImage; }
            set { _fileTypeImage = value; }
        }
        public ulong ChartValue
        {
            get { return _chartValue; }
            set { _chartValue = value; }
        }
        public ColorPair ChartColors
        {
            get { return _chartColors; }
            set { _chartColors = value; }
        }
        public ulong BarValue
        {
            get { return _barValue; }
            set { _barValue = value; }
        }
        public RectangleF CRectangle
        {
            get { return _rectangleF; }
            set { _rectangleF = value; }
        }
        public LinearGradientBrush LGBrushChart
        {
            get { return _lgBrushChart; }
            set { _lgBrushChart = value; }
        }

        /// <summary>
        /// The remaining fields keep their defaults: null for the string, image and brush, zero for
        /// the numbers, and an empty rectangle.
        /// </summary>
        public ChartItem()
        {
        }


    }
}
