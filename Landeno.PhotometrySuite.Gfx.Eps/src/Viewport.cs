/*
 * Builds an Encapsulated PostScript document as a string from a view box and a collection of
 * drawable children. Transform writes the sections in a fixed order into one StringBuilder: a DSC
 * header, re-encoded Helvetica fonts, short procedure aliases, a clipping rectangle and then each
 * child's drawing output, produced through a GfxDevice that is handed that same builder. Before
 * any of this it stores the view box height in the static CoordinateHelper.DefaultHeight. It also
 * sets static ColorTransformation flags while drawing, so these values persist between calls and
 * are shared by every Viewport.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps;

/// <summary>
/// EPS implementation of a viewport. The ViewBox values drive the bounding box, the clipping
/// rectangle and the device size, and Childrens supplies the content that Transform draws.
/// </summary>
public class Viewport : IViewport, INonDrawable
{
    /// <summary>
    /// Left edge of the view box. It is written to the bounding box and is the clip rectangle's
    /// start X, and it is truncated to int for the device.
    /// </summary>
    public double ViewBoxX { get; set; }
    /// <summary>
    /// Bottom or top edge of the view box. It is passed through CoordinateHelper.TransformY before
    /// being used as the clip start Y.
    /// </summary>
    public double ViewBoxY { get; set; }
    /// <summary>
    /// Width of the view box. It is used as the bounding box's third value and as the horizontal
    /// run of the clip rectangle.
    /// </summary>
    public double ViewBoxWidth { get; set; }
    /// <summary>
    /// Height of the view box. It also becomes CoordinateHelper.DefaultHeight at the start of every
    /// Transform call.
    /// </summary>
    public double ViewBoxHeight { get; set; }
    public double RenderWidth { get; set; }
    public double RenderHeight { get; set; }
    public RenderingUnit UnitForRendering { get; set; }
    /// <summary>
    /// Children drawn by Transform in enumeration order, so later children paint over earlier ones.
    /// The setter is public, and a null collection makes Transform throw when it reaches the data
    /// section.
    /// </summary>
    public ICollection<IDrawable> Childrens { get; set; }
    public ICollection<INonDrawable> Definitions { get; set; }

    /// <summary>
    /// Returns the complete EPS program as a string, boxed as object to satisfy the interface.
    /// </summary>
    public object Transform()
    {
        // Assigned first, so that anything reading the static height during this call sees this
        // viewport's value. Because the field is static, the value stays in place after the call
        // and applies to every viewport.
        CoordinateHelper.DefaultHeight = ViewBoxHeight;

        StringBuilder sb = new();
        // Casting to int truncates toward zero, so a 500.7 wide view box gives the device 500
        // while the header and clip still use 500.7.
        GfxDevice gfxDevice = new(sb, (int)ViewBoxX, (int)ViewBoxY, (int)ViewBoxWidth, (int)ViewBoxHeight);

        // The order matters. The header must open the file, and fonts and procedure aliases must
        // be defined before the data section calls them. The clip must be set before drawing so
        // that the children are clipped.
        AppendHeader(sb);
        AppendFontDefinitions(sb);
        AppendFunctionDefinitions(sb);
        AppendClipPath(sb);
        AppendData(sb, gfxDevice);
        
        // "gr" closes the "gs" opened at the start of the clipping section, removing the clip.
        // "sp" then prints the page. No newline follows.
        sb.Append("gr sp");
        return sb.ToString();
    }

    /// <summary>
    /// Writes the DSC comment block and the initial graphics state.
    /// </summary>
    private void AppendHeader(StringBuilder builder)
    {
        builder.AppendLine("%!PS-Adobe-3.0 EPSF-3.0");
        builder.AppendLine("%%Document-Fonts: Tahoma");
        // Invariant formatting keeps a point as the decimal separator whatever the current
        // culture, so a value like 12.5 is not written as 12,5, which PostScript would misparse.
        builder.AppendLine(FormattableString.Invariant($"%%BoundingBox: {ViewBoxX} {ViewBoxY} {ViewBoxWidth} {ViewBoxHeight}"));
        builder.AppendLine("%%Creator: Northwind Graphics");
        // Formatted with the current culture, so the month abbreviation follows the machine's
        // language.
        builder.AppendLine($"%%CreationDate: {DateTime.Now:yyyy-MMM-dd}");
        builder.AppendLine("%%Pages: 1");
        builder.AppendLine("%%LanguageLevel: 1");
        builder.AppendLine("%%EndComments");
        builder.AppendLine("%%BeginProlog");
        builder.AppendLine("%%EndProlog");
        // Black is set before "save", so it becomes the default colour for anything drawn without
        // its own colour, including the clip outline stroked later.
        builder.AppendLine("0.0000 0.0000 0.0000 setrgbcolor");
        builder.AppendLine("save");
        builder.AppendLine("true setoverprint");
    }

    /// <summary>
    /// Defines three Latin-1 encoded copies of Helvetica (regular, oblique, bold) under the names
    /// HelveticaIL1, HelveticaIL1-Oblique and HelveticaIL1-Bold.
    /// </summary>
    private void AppendFontDefinitions(StringBuilder builder)
    {
        builder.AppendLine("%Font definitions");
        // Standard re-encoding idiom. It copies every entry of the font dictionary except FID,
        // replaces Encoding with ISOLatin1Encoding, and registers the result under a new name.
        // Text shown with the new font then maps accented Latin-1 byte values to the right glyphs.
        builder.AppendLine("/Helvetica findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1 exch definefont pop");
        builder.AppendLine("/Helvetica-Oblique findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1-Oblique exch definefont pop");
        builder.AppendLine("/Helvetica-Bold findfont dup length dict begin {1 index /FID ne {def} {pop pop} ifelse} forall /Encoding ISOLatin1Encoding def currentdict end /HelveticaIL1-Bold exch definefont pop");
        builder.AppendLine("");
    }

    /// <summary>
    /// Defines the short procedure names used by later sections and by drawable output. The short
    /// names keep the generated file small, and bind resolves the operators once when each
    /// procedure is defined.
    /// </summary>
    private void AppendFunctionDefinitions(StringBuilder builder)
    {
        builder.AppendLine("% Function definitions");
        // Expects the string on the stack and leaves it there for a following show. For a string
        // 40 units wide, stringwidth pop -2 div yields -20, so the current point moves 20 left and
        // the text ends up centred.
        builder.AppendLine("/align-center { dup stringwidth pop -2 div 0 rmoveto } def");
        // Same pattern as align-center with -1 div. A 40-unit string shifts 40 left, so it ends at
        // the original point.
        builder.AppendLine("/align-right { dup stringwidth pop -1 div 0 rmoveto } def");
        builder.AppendLine("/gs { gsave } bind def");
        builder.AppendLine("/gr { grestore } bind def");
        builder.AppendLine("/np { newpath } bind def");
        builder.AppendLine("/npmt { np moveto } bind def");
        builder.AppendLine("/s { show } bind def");
        builder.AppendLine("/cp { closepath } bind def");
        builder.AppendLine("/sk { stroke } bind def");
        builder.AppendLine("/fi { fill } bind def");
        builder.AppendLine("/srgb { setrgbcolor } bind def");
        builder.AppendLine("/sf { selectfont } bind def");
        builder.AppendLine("/lto { lineto } bind def");
        builder.AppendLine("/rlt { rlineto } bind def");
        builder.AppendLine("/slw { setlinewidth } bind def");
        builder.AppendLine("/rs { restore } bind def");
        builder.AppendLine("/sp { showpage } bind def");
        // Takes ten operands. The top two are the start point for moveto, then four relative
        // offset pairs are consumed from the top down, so the pair pushed just below the start
        // point is drawn first. The path is then closed.
        builder.AppendLine("/rectangle { npmt rlt rlt rlt rlt cp } bind def");
        // Operands are x2 y2 x1 y1. It moves to x1 y1, draws a line to x2 y2 and closes the path
        // back.
        builder.AppendLine("/line { npmt lto cp } bind def");
        builder.AppendLine();
    }

    private void AppendColorFunctionDefinitions(StringBuilder builder)
    {
        builder.AppendLine("%Color function definitions");
        builder.AppendLine(@"
                /randomrgbget {   % usage: [ red black grey ] randomrgbget
                  5 dict begin
                  dup length 3.0 div 0.01 add floor  rand exch round cvi mod  3 mul /i exch def
                  dup i get exch   dup i 1 add get exch   i 2 add get
                  end
                } bind def

                /randomrgb { randomrgbget } def    % for back-compatibility

                /randomrgbgetn {   % usage: [ red black grey ] 2 randomrgbgetn -> [ red grey ]
                  10 dict begin [ /n /arr_in ] { exch def } forall
                  n arr_in rgblength ge {
                    arr_in
                  } {
                    /already n dict def [
                    n {
                      {
                        /i  rand arr_in rgblength mod def
                        /candidate arr_in i rgbget rgbdef
                        already i known not { already i true put candidate exit } if
                      } loop
                    } repeat
                  ] } ifelse
                  end
                } bind def

                /rgbget {   % usage: [ red black grey ] 1 rgbget  ->  black
                  5 dict begin
                  /i exch 3 mul def
                  dup i get exch   dup i 1 add get exch   i 2 add get
                  end
                } bind def

                /rgblength {   % usage: [ red black grey ] rgblength  ->  3
                  length 3 div cvi
                } bind def

                % perhaps rgbforall ?

                /rgbmix { % usage : colour1 weight1 colour2 weight2 rgbmix
                  10 dict begin
                  [ /w2 /b2 /g2 /r2  /w1 /b1 /g1 /r1 ] { exch def } forall
                  % normalise weights ...
                  w1 0.0 lt { /w1 0.0 def } if
                  w2 0.0 lt { /w2 0.0 def } if
                  /tot w1 w2 add def
                  /w1 w1 tot div def
                  /w2 w2 tot div def
                  % leave mixed colour on stack ...
                  r1 dup mul w1 mul r2 dup mul w2 mul add sqrt
                  g1 dup mul w1 mul g2 dup mul w2 mul add sqrt
                  b1 dup mul w1 mul b2 dup mul w2 mul add sqrt
                  end
                } bind def

                /rgbinterpolate {  % usage: [ a1 colour1 .. aN colourN ] a rgbinterpolate
	                % It is expected that a1,a2..aN are in ascending order !
	                % If a is a1 or less, colour1 will be returned,
	                % if a is between a1 and a2, rgbmix is used to interpolate between them,
	                % If a is a2 colour2 will be returned,
	                % if a is between a2 and a3, rgbmix is used to interpolate between them,
	                % if a is aN or more, colourN will be returned.  eg:
	                % [ .5 paleblue .51 white 1.0 mediumgray ] z rgbinterpolate setrgbcolor
	                % would transform a brownian landscape into sky with clouds ...
	                /colours_a exch def /colours_array exch def
	                /colours_n colours_array length def 
	                colours_a colours_array 0 get le {
		                colours_array 1 get colours_array 2 get colours_array 3 get
	                } {
		                colours_a colours_array colours_n 4 sub get ge {
			                colours_array colours_n 3 sub get
			                colours_array colours_n 2 sub get
			                colours_array colours_n 1 sub get
		                } {
			                /colours_i 0 def {
				                colours_i colours_n ge { exit } if
				                colours_a colours_array colours_i get ge
				                colours_a colours_array colours_i 4 add get le and {
					                colours_array colours_i 1 add get
					                colours_array colours_i 2 add get
					                colours_array colours_i 3 add get
					                colours_array colours_i 4 add get colours_a sub
					                colours_array colours_i 5 add get
					                colours_array colours_i 6 add get
					                colours_array colours_i 7 add get
					                colours_a colours_array colours_i get sub
					                rgbmix exit
				                } if
				                /colours_i colours_i 4 add def
			                } loop
		                } ifelse
	                } ifelse
                } bind def

                % currentcolorspace 0 get 256 string cvs % e.g. DeviceGray or DeviceRGB

                /nonlinearise { % usage: weight halfpoint nonlinearise
	                % weight is 0..1   halfpoint is 0..1
	                % weight=0 returns 0   weight=halfpoint returns 0.5   weight=1 returns 1
	                0.5 ln exch abs ln div exp
	                % BUG must defend exp against out-of-range args
                } bind def

                /nonlinearrgbmix { % usage : colour1 colour2 weight halfpoint nonlinearrgbmix
	                % eg. red blue weight .75 nonlinearrgbmix   produces mostly reddish
	                %     red blue weight .25 nonlinearrgbmix   produces mostly blueish
	                nonlinearise dup 3 1 roll 1.0 exch sub rgbmix
                } bind def

                /rgbdef { % usage: /name_of_colour r g b rgbdef
	                /rgbdef_b exch def /rgbdef_g exch def /rgbdef_r exch def
	                % This is Really Ugly stuff; Postscript is not made for string handling.
	                % there must be better ways ...
	                /rgbdef_s 60 string def
	                (                                                            )
 	                rgbdef_s copy
	                0 rgbdef_r 60 string cvs dup length /rgbdef_l exch def putinterval
	                rgbdef_s 20 rgbdef_g 40 string cvs putinterval
	                rgbdef_s 40 rgbdef_b 20 string cvs putinterval
	                rgbdef_s 60 string copy cvx def
                } bind def

                /callibrate_rgb2gray 0.15 def  % user-settable 0..1

                /rgb2gray { % usage: /equivalentgray r g b rgb2gray def
                  callibrate_rgb2gray 0.0 eq {
                    .11 mul 3 1 roll .59 mul 3 1 roll .3 mul add add
                  } {
                    5 dict begin
                    [ /b /g /r ] { exch def } forall
                    r g ge  r b ge  and {
                      /g r g sub callibrate_rgb2gray mul g add def
                      /b r b sub callibrate_rgb2gray mul b add def
                    } {
                      g r ge g b ge and {
                        /r g r sub callibrate_rgb2gray mul r add def
                        /b g b sub callibrate_rgb2gray mul b add def
                      } {
                        /r b r sub callibrate_rgb2gray mul r add def
                        /g b g sub callibrate_rgb2gray mul g add def
                      } ifelse
                    } ifelse
                    r .3 mul g .59 mul b .11 mul add add
  	                end
	                } ifelse
                } bind def

                /rgbdup { % usage: r g b rgbdup -> r g b r g b
	                3 copy
                } bind def

                /adjustbrightness { % usage: r g b graylevel adjustbrightness
                  10 dict begin
                  % find rgb2gray, and scale. If any component is >1, then scale back
                  % to set it =1, then mix with white to get desired graylevel.
                  [ /gray /b /g /r ] { exch def } forall
                  gray 1.0  gt { /gray 1.0  def } if
                  gray 0.01 lt { /gray 0.01 def } if
                  r g b rgb2gray gray div /a exch def
                  a 0.01 lt { /a 0.01 def } if
                  /b b a div def   /g g a div def   /r r a div def

                  /max r def
                  max g lt { /max g def } if
                  max b lt { /max b def } if
                  max 1.0 gt {  % we must decrease the saturation (mix with white)
                    /r r max div def
                    /g g max div def
                    /b b max div def
                    % we mix linearly :-(
                    % could also 2) binary search using rgbmix or 3) explicitly
                    callibrate_rgb2gray .98 gt { /callibrate_rgb2gray .98 def } if
                    /w 1.0 gray sub
                    1.0 0.3 r mul .59 g mul .11 b mul add add sub
                    div 1.0 callibrate_rgb2gray sub div def
                    /r r w mul 1.0 add w sub def
                    /g g w mul 1.0 add w sub def
                    /b b w mul 1.0 add w sub def
                  } if
                  r g b % return
                  end
                } def  % not bind in case the user wants to overwrite rgb2gray ...

                % 20140703
                % interpolation is quadratic in x (0<x<1) : convexity*x*x + (1-convexity)*x
                /rectgradientinterp {   % convexity x rectgradientinterp => a*x*x + (1-a)*x
	                dup dup mul              %  convexity x x*x
	                3 2 roll dup             % x x*x convexity convexity
	                neg 1.0 add 4 1 roll mul % convexity-1 x  convexity*x*x
	                3 1 roll mul add         % convexity*x*x + (1-convexity)*x
                } def
                /rectgradientfill {
                  % x y width height startrgb endrgb vertical? convexity rectgradientfill
                  20 dict begin
                  [ /convexity /vertical  /end_b /end_g /end_r
                    /start_b /start_g /start_r  /height /width ] { exch def } forall
                  convexity  1.0 gt { /convexity  1.0 def } if
                  convexity -1.0 lt { /convexity -1.0 def } if
                  gsave translate
                    width height scale
                    end_r end_g end_b setrgbcolor
                    % steps chosen so fastest-changing RGB component increments by 0.005
                    /big end_b start_b sub abs def
                    /tmp end_g start_g sub abs def
                    tmp big gt { /big tmp def } if   % find biggest change
                    /tmp end_r start_r sub abs def
                    tmp big gt { /big tmp def } if
                    /n big 0.005 div ceiling def % num of steps
                    /i 0 def {   % 20160425   0 not 1
                      /z i n div def  % 0<=z<1
                      /r start_r  end_r start_r sub z mul  add def
                      /g start_g  end_g start_g sub z mul  add def
                      /b start_b  end_b start_b sub z mul  add def
                      r g b setrgbcolor
                      /thisf  convexity z  rectgradientinterp def
                      /nextf  convexity i 1 add n div  rectgradientinterp 0.005 add def
                      nextf 1 gt { /nextf 1.0 def } if
                        vertical { 0 thisf 1.0 nextf thisf sub rectfill
                      } {
                        thisf 0 nextf thisf sub 1.0 rectfill
                      } ifelse
                      /i i 1 add def
                      i n gt { exit } if
                    } loop
	                grestore
                  end
                } bind def
                % 20160623: apart from rectgradientfill also do a radialgradientfill
                /radialgradientfill { % x y r1 r2 startrgb endrgb convexity radialgradientfill
                  20 dict begin
                    [ /convexity /end_b /end_g /end_r
                      /start_b /start_g /start_r  /r2 /r1 ] { exch def } forall
                    convexity  1.0 gt { /convexity  1.0 def } if
                    convexity -1.0 lt { /convexity -1.0 def } if
                    /dr r2 r1 sub def
                    gsave translate
                      end_r end_g end_b setrgbcolor
                      /big end_b start_b sub abs def
                      /tmp end_g start_g sub abs def
                      tmp big gt { /big tmp def } if   % find biggest change
                      /tmp end_r start_r sub abs def
                      tmp big gt { /big tmp def } if
                      /n big 0.005 div ceiling def % num of steps
                      /i 0 def {
                        /z i n div def  % 0<=z<1
                        /r start_r  end_r start_r sub z mul  add def
                        /g start_g  end_g start_g sub z mul  add def
                        /b start_b  end_b start_b sub z mul  add def
                        r g b setrgbcolor
                        /thisf  convexity z  rectgradientinterp def
                        /nextf  convexity i 1 add n div  rectgradientinterp 0.005 add def
                        nextf 1 gt { /nextf 1.0 def } if
                        newpath
                        0 0  r1 dr thisf mul add  0 360 arc
                        r1 dr nextf mul add  0  moveto
                        0 0  r1 dr nextf mul add  360 0 arcn
                        closepath fill
                        /i i 1 add def
                        i n gt { exit } if
                      } loop
                    grestore
                  end
                } bind def

                /pathbboxwh where { pop } {  % might also be set by text.ps ...
                  /pathbboxwh {
                    % returns llx lly width height, for rectfill or rectgradientfill
                    pathbbox 2 index sub exch 3 index sub exch
                  } bind def
                } ifelse
                ");
    }

    /// <summary>
    /// Opens a graphics state, builds the view box rectangle, strokes its outline and then clips to
    /// it. The state stays open until the final "gr" in Transform.
    /// </summary>
    private void AppendClipPath(StringBuilder builder)
    {
        builder.AppendLine("% Clipping");
        // With W=500 and H=500 the rectangle procedure receives 0 500 -500 0 0 -500 500 0 X Y'. It
        // moves to (X, Y'), then goes 500 right, 500 down, 500 left and 500 up. The stroke runs
        // inside "gs ... gr" because stroke consumes the current path, and grestore brings the
        // path back so clip can still use it.
        builder.AppendLine(FormattableString.Invariant($"gs {0} {ViewBoxHeight} -{ViewBoxWidth} {0} {0} -{ViewBoxHeight} {ViewBoxWidth} {0} {ViewBoxX} {CoordinateHelper.TransformY(ViewBoxY, ViewBoxHeight)} rectangle gs sk gr clip"));
        builder.AppendLine();
    }

    /// <summary>
    /// Draws every child through the shared device, then clears the static background colour.
    /// </summary>
    private void AppendData(StringBuilder builder, IGfxDevice gfxDevice)
    {
        builder.AppendLine("% Data");
        // An empty collection leaves only the "% Data" comment between the clip and the closing
        // "gr sp".
        foreach (IDrawable drawable in Childrens)
        {
            // The flag is static and is only ever set to true here. After the first polygon it
            // stays true for all later children and for later Transform calls.
            if (drawable is IPolygon)
                ColorTransformation.IsPolygon = true;
                
            drawable.Draw(gfxDevice);
        }

        // Reset after all children are drawn, so a background colour set during this rendering
        // does not carry into the next one.
        ColorTransformation.BackgroundColor = Landeno.PhotometrySuite.Core.DataInterface.DialColors.Empty;
    }

    /// <summary>
    /// Performs no scaling, so one point maps to one unit. The cast truncates toward zero: 10.9
    /// becomes 10 and -1.5 becomes -1.
    /// </summary>
    public int PtToPx(double fontSizeInPt)
    {
        return (int)fontSizeInPt;
    }

    /// <summary>
    /// Default viewport is a 500 by 500 view box at the origin, rendered at 500 by 500 in user
    /// units, with empty child and definition lists.
    /// </summary>
    public Viewport()
    {
        ViewBoxX = 0;
        ViewBoxY = 0;
        ViewBoxWidth = 500;
        ViewBoxHeight = 500;
        RenderWidth = 500;
        RenderHeight = 500;
        UnitForRendering = RenderingUnit.User;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }

    /// <summary>
    /// Stores the arguments as given with no validation. Negative or zero sizes pass straight into
    /// the header, clip and device. The lists always start empty.
    /// </summary>
    public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight,
        double renderWidth, double renderHeight, RenderingUnit unit)
    {
        ViewBoxX = viewBoxX;
        ViewBoxY = viewBoxY;
        ViewBoxWidth = viewBoxWidth;
        ViewBoxHeight = viewBoxHeight;
        RenderWidth = renderWidth;
        RenderHeight = renderHeight;
        UnitForRendering = unit;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }
}
