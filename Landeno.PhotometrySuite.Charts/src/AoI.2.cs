using System;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// Area of Interest (AoI), "free drawing space" inside the Diagram, where actual Diagram Objects could be drawn inside 
    /// </summary>
    internal class AoI
    {
        /// <summary>
        /// The centre is half the extension shifted by the origin. For example, extension 400x300
        /// at origin (10,20) gives centre (210,170). The corners run from the origin to the origin
        /// plus the extension.
        /// </summary>
        public AoI(Size2D extension,Point2D origin, double frameThickness, bool drawFrame)
        {
            Origin = origin;
            Extension = extension;
            Centre = new Point2D(Extension.Width / 2, Extension.Height / 2);
            Centre.X += origin.X;
            Centre.Y += origin.Y;
            LeftCorner = new Point2D(origin.X,origin.Y);
            RightCorner = new Point2D(extension.Width + origin.X, extension.Height + origin.Y);
            // This must run after LeftCorner and RightCorner are set, because the border corners
            // start as copies of them.
            GetCornersForFrameBorder(frameThickness,drawFrame);
        }
        /// <summary>
        /// The origin is fixed at (0,0), so the corners run from (0,0) to the extension.
        /// </summary>
        public AoI(Size2D extension,double frameThickness, bool drawFrame)
        {
            Extension = extension;
            Origin = new Point2D(0, 0);
            Centre = new Point2D(Extension.Width / 2, Extension.Height / 2);
            Centre.X += Origin.X;
            Centre.Y += Origin.Y;

            LeftCorner = new Point2D(Origin.X,Origin.Y);
            RightCorner = new Point2D(Extension.Width + Origin.X, Extension.Height + Origin.Y);

            GetCornersForFrameBorder(frameThickness,drawFrame);
        }
        public Point2D Origin { get; }
        public Point2D Centre { get; }
        public Size2D Extension { get; }
        public Point2D LeftCorner { get; }
        public Point2D RightCorner { get; }
        public Point2D LeftBorderCorner { get; private set; }
        public Point2D RightBorderCorner { get; private set; }

        
        //                 /
        //                /
        //               /
        //              /            
        //   Frame det /   />  
        //            /       /
        //           /       / Frame Band
        //  ________/_______/_________
        // |       /      /         |
        // |      /      /          |
        // |     /      /           |
        // |    /      /            |
        // |   /      /             |
        // |  /      /              |
        // |_/______/_______________|
        //  <  AoI   >
        // -----------------------------
        // ________                                              ________       
        //          \                                            /
        //   o       Left Corner    AoI: Borders   Right Corner /              
        //            -----------O----------------O-------------
        //                /     /              /     /
        //               /     /              /     /
        //              /     /              /     /
        //             O     /              O     /
        //            Left  /              Right /        
        //           Border /             Border /
        //          Corner /              Corner/  
        //  ______________/______________________/________
        //       Ink               Paper          Ink 
        //  ______________________________________________
        
        /// <summary>
        /// When we draw a Frame inside the AoI, we need to check the  
        /// distance between the Frame and the AoI to avoid overlapping
        /// </summary>
        /// <param name="frameThickness"></param>
        /// <param name="drawFrame"></param>
        private void GetCornersForFrameBorder(double frameThickness, bool drawFrame)
        {
            // The border corners default to the AoI corners, so they are set even when no frame is
            // drawn.
            LeftBorderCorner = LeftCorner;
            RightBorderCorner = RightCorner;
            if(!drawFrame) return;

            double det = frameThickness / 2;
            // The inset is half the frame thickness, never below 1, and rounded to even by
            // Convert.ToInt32. Thickness 1 gives 1, 5 gives 2 and 7 gives 4.
            var frameDistance = det < 1 ? 1 : Convert.ToInt32(det);
            LeftBorderCorner = new Point2D(LeftCorner.X + frameDistance, LeftCorner.Y + frameDistance);
            // The origin is not added here. A width of 400 with an inset of 2 gives 396.
            RightBorderCorner = new Point2D(Extension.Width - 2 * frameDistance, Extension.Height - 2 * frameDistance);
        }
    }
}
