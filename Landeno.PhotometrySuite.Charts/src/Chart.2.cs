using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using System;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// This class provide standard functionality to any derived class that create a chart, like the 
    /// Diagram class or the Test Chart class 
    /// </summary>
    internal abstract class Chart : IChart
    {
        public abstract bool IsAvailable();
        public abstract void ValidateAndThrow();
        protected abstract void DrawLegend();
        protected abstract int GetLegendHeight();
        protected abstract void GetCoordinateSystem(int legendHeight);
        protected abstract void DrawCoordinateSystem();

        protected Chart(IMessageHandler msgHandler, ISettings settings)
        {
            Settings = settings;
            MsgHandler = msgHandler;
            // The canvas size must be set before GetFrameDistance, because that method reads it.
            this.CanvasWidth = settings.Dimensions.Width;
            this.CanvasHeight = settings.Dimensions.Height;
            FrameDistance = GetFrameDistance();
        }
        
        public AoI AoI { get; set; } = null;
        public int FrameDistance { get; }
        /// <summary>
        /// This truncates toward zero, so a FrameDistance of 5 gives 2.
        /// </summary>
        public int HalfLineSpacing => (int) (0.5*this.FrameDistance);

        protected int CanvasWidth { get; }
        protected int CanvasHeight { get; }
        protected DialColorWrapper StdFontColor => DialColors.Black;
        protected DialColorWrapper StdTransparent => DialColors.Transparent;
        protected DialColorWrapper StdBackground => Settings.FrameFillColor;
        protected string StdMeasureText => "HHHHHH";
        protected ISettings Settings { get; }
        protected IMessageHandler MsgHandler { get; }
        protected IStrokeAndFillStyle BackgroundBrush { get; private set; }
      
        /// <summary>
        /// For caching intermediate data structures, a Gfx Object must be created
        /// before the actual drawing starts. Some of the drawing tasks create slightly
        /// different Gfx Objects (f.i. SVG or EPS)
        /// </summary>
        public GfxFactory Gfx { get; private set;} = null;
        
        /// <summary>
        /// The Canvas Must be initialized each time before starting drawing 
        /// </summary>
        public IViewport Canvas { get; private set; } = null;

        /// <summary>
        /// This sets Gfx and BackgroundBrush, which DrawFrame and InitializeCanvas use, so call it
        /// before either of them. The base class returns no bitmap.
        /// </summary>
        public virtual IBitmapWrapper Create(GfxFormat gfxFormat)
        {
            Gfx = new GfxFactory(gfxFormat);
            this.BackgroundBrush = Gfx.StrokeAndFillStyle(0, DialColors.Transparent, DialColors.White);
            return null;
        }

        /// <summary>
        /// When the frame is on, Canvas and AoI must already be set. The rectangle uses the AoI
        /// border corners, which include the frame inset.
        /// </summary>
        protected void DrawFrame()
        {
            if (!Settings.DrawFrame) return;
            var frameFrameStyle = Gfx.StrokeAndFillStyle(Settings.FrameWidth, Settings.FrameColor, DialColors.Transparent);
            Canvas.Childrens.Add(Gfx.Rectangle(AoI.LeftBorderCorner.X,AoI.LeftBorderCorner.Y,
                AoI.RightBorderCorner.X,AoI.RightBorderCorner.Y,frameFrameStyle, null));
        }

        protected void InitializeCanvas()
        {
            // We draw first a depression colored rectangle 
            var bgStyle = Gfx.StrokeAndFillStyle(1, DialColors.Transparent, Settings.FrameFillColor);
            // Each call creates a new Canvas, so children added to the previous one are not part
            // of it.
            Canvas = Gfx.Viewport(CanvasWidth,CanvasHeight,CanvasWidth,CanvasHeight,Settings.Unit, 0, 0);
            Canvas.Childrens.Add(Gfx.Rectangle(-1,-1,CanvasWidth+1,CanvasHeight+1,bgStyle,null));
        }
        
        protected void InitializeCanvas(int canvasWidth,int canvasHeight, double viewBoxX = 0, double viewBoxY = 0)
        {
            // We draw first a depression colored rectangle 
            var bgStyle = Gfx.StrokeAndFillStyle(1, DialColors.Transparent, Settings.FrameFillColor);
            Canvas = Gfx.Viewport(canvasWidth,canvasHeight,canvasWidth,canvasHeight,Settings.Unit, viewBoxX, viewBoxY);
            // The background rectangle follows the view box offset and starts one unit before it
            // on both axes.
            Canvas.Childrens.Add(Gfx.Rectangle(viewBoxX-1,viewBoxY-1,canvasWidth+1,canvasHeight+1, bgStyle, null));
        }
        
        /// <summary>
        /// Measure the bounding box of the text that will be written with the given style 
        /// </summary>
        /// <param name="text">Text to be written</param>
        /// <param name="fontFamily">Name of the font</param>
        /// <param name="fontSize">Font Size</param>
        /// <param name="fontType">Font Type</param>
        /// <param name="fontWeight">Font Weight</param>
        /// <returns></returns>
        public static SKSize MeasureText(string text,string fontFamily,double fontSize,FontType fontType = FontType.Normal,FontWeight fontWeight = FontWeight.Normal)
        {
            // Any weight other than Normal maps to Bold, and any font type other than Normal maps
            // to Italic.
            var skFontWeight = fontWeight == FontWeight.Normal ? SKFontStyleWeight.Normal : SKFontStyleWeight.Bold;
            var skFontType = fontType == FontType.Normal ? SKFontStyleSlant.Upright : SKFontStyleSlant.Italic;
            // The size 12 is replaced by fontSize below. Scale 1 and skew 0 keep the glyphs
            // unstretched.
            using (var skFont = new SKFont(SKTypeface.FromFamilyName(fontFamily, skFontWeight,SKFontStyleWidth.Normal, skFontType),12,1,0))
            {
                skFont.Size = (float) fontSize;
                // The width is the advance width, and the height is twice the ink bounds height of
                // this text. For example, bounds 9 high give 18, and empty text measures 0 by 0.
                var size = new SKSize(skFont.MeasureText(text,out var bounds),bounds.Height*2);
                return size;
            }
        }
        
        public static SKSize MeasureText(string text,TextStyle textStyle)
        {
            return MeasureText(text, textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);
        }
        
        private int GetFrameDistance()
        {
            int val = CanvasHeight;
            if (CanvasWidth < CanvasHeight)
                val = CanvasWidth;
            // This is one hundredth of the smaller canvas side, with halves rounded up. 800x600
            // gives 6, a side of 250 gives 3, and any side under 50 gives 0.
            int detDistance = (int)Math.Round(val /100.0, MidpointRounding.AwayFromZero);
            return detDistance;
        }
    }
}
