/*
 * Keeps a SkiaSharp color in a mutable class so its four channels can be read and set one at a
 * time, and converts implicitly to and from SKColor.
 */
namespace Landeno.PhotometrySuite.Charts.DataInterface {
    public class SKColorWrapper {

        private SkiaSharp.SKColor _color;

        public byte Alpha {
            get { return _color.Alpha; }
            // SKColor cannot be changed in place, so each setter builds a color with only that
            // channel replaced and stores it back.
            set { _color = _color.WithAlpha(value); }
        }
        public byte Red {
            get { return _color.Red; }
            set { _color = _color.WithRed(value); }
        }
        public byte Green {
            get { return _color.Green; }
            set { _color = _color.WithGreen(value); }
        }
        public byte Blue {
            get { return _color.Blue; }
            set { _color = _color.WithBlue(value); }
        }

        public SKColorWrapper() {
            // Empty has every channel at zero, so this wrapper starts as fully transparent black.
            _color = SkiaSharp.SKColor.Empty;
        }

        public SKColorWrapper(SkiaSharp.SKColor color) {
            _color = color;
        }

        public SKColorWrapper(byte red, byte green, byte blue) {
            _color = new SkiaSharp.SKColor(red, green, blue);
        }

        public SKColorWrapper(byte red, byte green, byte blue, byte alpha) {
            _color = new SkiaSharp.SKColor(red, green, blue, alpha);
        }

        public static implicit operator SkiaSharp.SKColor(SKColorWrapper d) {
            return d._color;
        }

        public static implicit operator SKColorWrapper(SkiaSharp.SKColor d) {
            // The wrapper holds a copy of the struct, so later channel changes leave the caller's
            // SKColor value unchanged.
            return new SKColorWrapper(d);
        }

    }
}
