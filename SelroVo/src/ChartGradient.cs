using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace SelroVo {
    /// <summary>
    /// ChartGradient groups the properties and methods that allow linear gradients (multiple color blending) to be created.
    /// </summary>
    public class ChartGradient:ChartObj {
        /// <summary>
        /// Angle in degrees passed to LinearGradientBrush; the default of -90 runs the blend bottom
        /// to top.
        /// </summary>
        internal int gradientDirection=-90;
        internal Color[] gradientColors=new Color[] {Color.White, Color.White};
        internal double[] gradientBreakpoints=new double[] {0.0, 1.0};
        internal LinearGradientBrush currentGradientBrush=null;
        internal Rectangle gradientRectangle=new Rectangle(0, 0, 1, 1);
        /// <summary>
        /// Chooses how MakeGradientBrush turns breakpoints into blend positions. Modes 0, 1, 2, 4
        /// and 5 are handled; any other value leaves the interior positions at zero.
        /// </summary>
        internal int gradientMode=1;
        /// <summary>
        /// Dereferenced without a check in mode 2, so it must be set there. Modes 4 and 5 fall back
        /// to a 100 by 100 rectangle when it is null.
        /// </summary>
        internal PhysicalCoordinates chartObjScale=null;
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient() { }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(Color[] gradcolors) {
            gradientColors = gradcolors;
            // Spacing divides by the color count, not the count minus one, so four colors give 0,
            // 0.25, 0.5 and 1.0. The last entry is always pinned to 1.
            gradientBreakpoints = new double[gradientColors.Length];
            if (gradcolors != null) {
                gradientBreakpoints[0] = 0.0;
                for (int i = 1; i < (gradientColors.Length - 1); i++) {
                    gradientBreakpoints[i] = ((double)i) / ((double)gradientColors.Length);
                }
                gradientBreakpoints[gradientColors.Length - 1] = 1.0;
            }
        }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(Color[] gradcolors, int graddir) {
            gradientDirection = graddir;
            gradientColors = gradcolors;
            gradientBreakpoints = new double[gradientColors.Length];
            if (gradcolors != null) {
                gradientBreakpoints[0] = 0.0;
                for (int i = 1; i < (gradientColors.Length - 1); i++) {
                    gradientBreakpoints[i] = ((double)i) / ((double)gradientColors.Length);
                }
                gradientBreakpoints[gradientColors.Length - 1] = 1.0;
            }
        }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(Color[] gradcolors, double[] gradbreak, int graddir) {
            // Breakpoints are taken as given; MakeGradientBrush later forces the first and last
            // positions to 0 and 1.
            gradientDirection = graddir;
            gradientColors = gradcolors;
            gradientBreakpoints = gradbreak;
        }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(PhysicalCoordinates transform, Color[] gradcolors, double[] gradbreak, int graddir) {
            gradientDirection = graddir;
            gradientColors = gradcolors;
            gradientBreakpoints = gradbreak;
            chartObjScale = transform;
        }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(int gradmode, Color[] gradcolors, double[] gradbreak, int graddir) {
            gradientDirection = graddir;
            gradientMode = gradmode;
            gradientColors = gradcolors;
            gradientBreakpoints = gradbreak;
        }
        /// <summary>
        /// Constructor for instance of ChartGradient.
        /// </summary>
        public ChartGradient(PhysicalCoordinates transform, int gradmode, Color[] gradcolors, double[] gradbreak, int graddir) {
            gradientDirection = graddir;
            gradientMode = gradmode;
            gradientColors = gradcolors;
            gradientBreakpoints = gradbreak;
            chartObjScale = transform;
        }
        /// <summary>
        /// Copies the contents of a ChartGradient object into this one.
        /// </summary>
        public void Copy(ChartGradient source) {
            if (source != null) {
                gradientDirection = source.gradientDirection;
                // The color and breakpoint arrays are shared with the source, so editing an
                // element in one object changes both. The brush and the scale are cloned instead.
                gradientColors = source.gradientColors;
                gradientBreakpoints = source.gradientBreakpoints;
                currentGradientBrush = source.currentGradientBrush != null ? (LinearGradientBrush) source.currentGradientBrush.Clone() : null;
                gradientRectangle = source.gradientRectangle;
                gradientMode = source.gradientMode;
                chartObjScale = source.chartObjScale != null ? (PhysicalCoordinates) source.chartObjScale.Clone() : null;
            }
        }
        /// <summary>
        /// Makes the gradient brush. Use the gradient brush to color specific regions using the current settings for the gradient.
        /// </summary>
        /// <returns>Returns the gradient brush based on the current settings. You can then use the gradient brush to color specific regions of the chart.</returns>
        public LinearGradientBrush MakeGradientBrush() {
            // With no colors the brush is a solid white fill, and with one color it is a solid
            // fill of that color. Breakpoints are not used in either case.
            if (gradientColors.Length == 0)
                currentGradientBrush = new LinearGradientBrush(gradientRectangle, Color.White, Color.White,
                    ((float)gradientDirection));
            else if (gradientColors.Length == 1)
                currentGradientBrush = new LinearGradientBrush(gradientRectangle, gradientColors[0], gradientColors[0],
                    ((float)gradientDirection));
            else {
                // Working copy, so normalizing the angle for mode 2 leaves gradientDirection
                // unchanged; gradientDirection still sets the brush angle.
                int degGradDir = gradientDirection;
                if (gradientColors.Length >= 2) {
                    int interpColorLength = Math.Min(gradientColors.Length, gradientBreakpoints.Length);
                    ColorBlend colorBlend = new ColorBlend(interpColorLength);
                    // Both arrays are cut to the shorter of the two lengths, since
                    // InterpolationColors accepts them only when the two have equal length.
                    Color[] blendColors = gradientColors;
                    Array.Resize(ref blendColors, interpColorLength);
                    colorBlend.Colors = blendColors;
                    float[] blendPositions = new float[gradientBreakpoints.Length];
                    int i;
                    switch (gradientMode) {
                        // Every position is set to the first breakpoint. Once the ends are forced
                        // to 0 and 1 below, all interior colors sit at that single position.
                        case 0:
                            for (i = 0; i < gradientBreakpoints.Length; i++)
                                blendPositions[i] = ((float)gradientBreakpoints[0]);
                            break;
                        // Breakpoints are used directly as fractions of the gradient rectangle.
                        case 1:
                            for (i = 0; i < gradientBreakpoints.Length; i++)
                                blendPositions[i] = ((float)gradientBreakpoints[i]);
                            break;
                        // Breakpoints here are physical axis values, rescaled to 0..1 over the
                        // axis range. The angle is wrapped into 0..360 and rounded down to a
                        // multiple of 90 to pick the axis, so -90 becomes 270 and 100 becomes 90.
                        case 2:
                            if (degGradDir < 0) {
                                do {
                                    degGradDir += 360;
                                } while (degGradDir < 0);
                            }
                            if (degGradDir > 360) {
                                degGradDir %= 360;
                            }
                            degGradDir = ((degGradDir / 90) * 90);
                            for (i = 0; i < gradientBreakpoints.Length; i++) {
                                switch (degGradDir) {
                                    case 0:
                                        // Horizontal blend: with ScaleMinX 10 and ScaleMaxX 50, a
                                        // breakpoint of 20 maps to 0.25. An equal min and max
                                        // gives a non-finite position.
                                        blendPositions[i] = ((float)((gradientBreakpoints[i] - chartObjScale.ScaleMinX) / (chartObjScale.ScaleMaxX - chartObjScale.ScaleMinX)));
                                        break;
                                    case 90:
                                        // The vertical blend uses the Y scale range the same way;
                                        // angles 90 and 270 both land here.
                                        blendPositions[i] = ((float)((gradientBreakpoints[i] - chartObjScale.ScaleMinY) / (chartObjScale.ScaleMaxY - chartObjScale.ScaleMinY)));
                                        break;
                                    case 180:
                                        blendPositions[i] = ((float)((gradientBreakpoints[i] - chartObjScale.ScaleMinX) / (chartObjScale.ScaleMaxX - chartObjScale.ScaleMinX)));
                                        break;
                                    case 270:
                                        blendPositions[i] = ((float)((gradientBreakpoints[i] - chartObjScale.ScaleMinY) / (chartObjScale.ScaleMaxY - chartObjScale.ScaleMinY)));
                                        break;
                                    default:
                                        // Reached only by 360, since larger angles were reduced
                                        // and the rest rounded to 0, 90, 180 or 270. It uses the X
                                        // range.
                                        blendPositions[i] =((float)((gradientBreakpoints[i] - chartObjScale.ScaleMinX) / (chartObjScale.ScaleMaxX - chartObjScale.ScaleMinX)));
                                        break;
                                }
                            }
                            // The brush spans the plot area so that normalized positions line up
                            // with the axis ends. This overwrites any GradientRectangle set
                            // earlier.
                            gradientRectangle = chartObjScale.GetPlotRect().GetRectangle();
                            break;
                        // Mode 4 spans the plot rectangle and mode 5 the whole graph rectangle. In
                        // both, breakpoints are used as given.
                        case 4:
                            for (i = 0; i < gradientBreakpoints.Length; i++) {
                                blendPositions[i] = (float)gradientBreakpoints[i];
                            }
                            if (chartObjScale != null)
                                gradientRectangle = chartObjScale.GetPlotRect().GetRectangle();
                            else
                                gradientRectangle = new Rectangle(0, 0, 100, 100);
                            break;
                        case 5:
                            for (i = 0; i < gradientBreakpoints.Length; i++) {
                                blendPositions[i] = (float)gradientBreakpoints[i];
                            }
                            if (chartObjScale != null)
                                gradientRectangle = chartObjScale.GetGraphRect().GetRectangle();
                            else
                                gradientRectangle = new Rectangle(0, 0, 100, 100);
                            break;
                    }
                    // The two start colors only seed the brush; the InterpolationColors assignment
                    // below replaces them with the full blend.
                    currentGradientBrush = new LinearGradientBrush(gradientRectangle, gradientColors[0], gradientColors[1],
                        ((float)gradientDirection));
                    // GDI+ rejects a color blend whose positions do not start at 0 and end at 1,
                    // so the ends are forced regardless of mode or supplied breakpoints.
                    Array.Resize(ref blendPositions, interpColorLength);
                    blendPositions[0] = 0.0F;
                    blendPositions[blendPositions.Length - 1] = 1.0F;
                    colorBlend.Positions = blendPositions;
                    currentGradientBrush.InterpolationColors = colorBlend;
                }
            }
            // Also cached in currentGradientBrush, which GradientBrush returns until the next
            // call.
            return currentGradientBrush;
        }
        /// <summary>
        /// Clones this ChartGradient object.
        /// </summary>
        /// <returns>Cloned ChartGradient object.</returns>
        public override object Clone() {
            // Goes through Copy, so the clone shares the color and breakpoint arrays with this
            // object.
            ChartGradient obj = new ChartGradient();
            obj.Copy(this);
            return obj;
        }
        /// <summary>
        /// ChartGradient.GradientDirection - Get or set the angular direction of the gradient in degrees (i.e., one of the angles in ChartGradientAlign.Angles, -90 for bottom to top).
        /// </summary>
        public int GradientDirection {
            get {
                return (gradientDirection);
            }
            set{
                gradientDirection=value;
            }
        }
        /// <summary>
        /// ChartGradient.GradientColors - Get or set the colors used in the gradient. For a two color gradient (a basic gradient), set this array to be the start and end colors of the gradient.
        /// </summary>
        public Color[] GradientColors {
            get {
                // Returns the stored array itself; changes to its elements take effect at the next
                // MakeGradientBrush.
                return (gradientColors);
            }
            set {
                gradientColors = value;
            }
        }
        /// <summary>
        /// ChartGradient.GradientBreakpoints - Get or set the positions of the colors in the gradient. Positions are zeroed at the zero scale ends of the (x or y) axis and go to one at the max scale ends.
        /// </summary>
        public double[] GradientBreakpoints {
            get {
                return (gradientBreakpoints);
            }
            set {
                gradientBreakpoints = value;
            }
        }
        /// <summary>
        /// ChartGradient.GradientBrush - Get the current gradient brush. Use the MakeGradientBrush method to regenerate this current gradient brush, or it may not be up-to-date.
        /// </summary>
        public LinearGradientBrush GradientBrush {
            get {
                // Null until MakeGradientBrush has run, and not refreshed when other properties
                // change.
                return (currentGradientBrush);
            }
        }
        /// <summary>
        /// ChartGradient.GradientRectangle - Get or set the rectangle occupied by the gradient. The gradient repeats in the direction of the GradientDirection, regardless of whether the gradient rectangle is smaller than the region it colors.
        /// </summary>
        public Rectangle GradientRectangle {
            get {
                return (gradientRectangle);
            }
            set {
                // Modes 2, 4 and 5 replace this value when the brush is made.
                gradientRectangle = value;
            }
        }
        /// <summary>
        /// ChartGradient.ChartObjScale - This property is only used by the ChartGradient class. Do not use it for anything else. ChartGradient objects are created internally by the ChartBarAttributes and ChartLineAttributes objects.
        /// </summary>
        public PhysicalCoordinates ChartObjScale {
            get {
                return (chartObjScale);
            }
            set {
                chartObjScale = value;
            }
        }
        /// <summary>
        /// ChartGradient.GradientMode - Set the type of color blending performed by the gradient.
        /// </summary>
        public int GradientMode {
            get {
                return (gradientMode);
            }
            set {
                // Takes effect only at the next MakeGradientBrush call.
                gradientMode = value;
            }
        }
    }
}
