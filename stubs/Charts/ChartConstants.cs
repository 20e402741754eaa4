// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): the constant and enumeration holders its callers use. Values are chosen to
// agree with the engine classes here (position kinds, justification, formats, round modes, enable
// states) and with the callers in SelroVo and JalleRio.UI.
using System;

namespace SelroVo
{
    public static class ChartConstants
    {
        public const int X = 0;
        public const int Y = 1;
        public const int Y_MAJOR_TICK = 0;
        public const int Y_MINOR_TICK = 1;
        public const int ENABLE = 1;
        public const int AXIS_TICK_UP = 0;
        public const int SCALE_LINEAR = 0;
        public const int SCALE_LOG = 1;
        public const int SCALE_PROBABILITY = 2;
        public const int ROUND_USE_VALUE = AutoScale.ROUND_NONE;
        public const int ANTENNA_ANNOTATION = 60;
        public const int ANTENNA_AXES = 61;
        public const int PROBABILITY_SIGMA_AXIS = 62;
        public const int NORM_PROBABILITY_SCALE_OBJ = 63;
        public const int PROBABILITY_COORDINATES = 64;
        /// <summary>Out-of-control flag bits of a data row: control limits (x and range).</summary>
        public const int OOCControlMask = 0x0000000F;
        /// <summary>Rising or falling trends.</summary>
        public const int OOCTrendMask = 0x00003000;
        /// <summary>Runs on one side of the centre line.</summary>
        public const int OOCRunRuleMask = 0x000FC000;
        /// <summary>Zone rules (2 of 3, 4 of 5).</summary>
        public const int OOCZone1Mask = 0x00F00000;
    }

    public static class NBarPlot
    {
        public const int ORIENTATION_HORIZONTAL = 0;
        public const int ORIENTATION_VERTICAL = 1;
        public const int X_IND = 0;
        public const int Y_IND = 1;
    }

    public static class Position2D
    {
        public const int JUST_LEFT = ChartObj.LEFTJUST;
        public const int JUST_CENTER = ChartObj.CENTERJUST;
        public const int JUST_RIGHT = ChartObj.RIGHTJUST;
        public const int JUST_BOTTOM = ChartObj.BOTTOMJUST;
        public const int JUST_MIDDLE = ChartObj.CENTERJUST;
        public const int JUST_TOP = ChartObj.TOPJUST;
        public const int POSITION_RELATIVE_Y = PhysicalTransform.PHYS_POS;
    }

    /// <summary>x scale kind of the SPC charts (also the x scale type of a CartesianCoordinates: 0 linear, 1 log, 2 time; the time charts set XScaleMode = 2).</summary>
    public enum ChartModeSelect
    {
        LinearMode = 0,
        TimeMode = 2
    }

    /// <summary>y scale kind (the y scale type of a CartesianCoordinates).</summary>
    public enum YModeSelect
    {
        LinearMode = 0,
        LogMode = 1
    }

    public enum HorizontalAlignEnum
    {
        LeftJust = ChartObj.LEFTJUST,
        CenterJust = ChartObj.CENTERJUST,
        RightJust = ChartObj.RIGHTJUST
    }

    public enum VerticalAlignEnum
    {
        BottomJust = ChartObj.BOTTOMJUST,
        MidJust = ChartObj.CENTERJUST,
        TopJust = ChartObj.TOPJUST
    }

    /// <summary>Background kinds (graph, plot) and the position kinds they share numbers with.</summary>
    public enum PhysicalCoordinateSelect
    {
        GraphBorderTransform = 0,
        PlotFrameTransform = PhysicalTransform.PHYS_POS,
        DeviceTransform = PhysicalTransform.NORM_GRAPH_POS
    }

    public enum CoordinateTypeEnum
    {
        WORLD = PhysicalTransform.DEV_POS,
        PHYSICAL = PhysicalTransform.PHYS_POS
    }

    public static class PlotWorldCoordType
    {
        public const int WORLD = PhysicalTransform.DEV_POS;
        public const int AXES = PhysicalTransform.PHYS_POS;
    }

    public static class SurfaceLocation
    {
        public const int DEFAULT = PhysicalTransform.DEV_POS;
        public const int TOP_LEFT = PhysicalTransform.NORM_GRAPH_POS;
    }

    public static class TextPositionType
    {
        public const int PSHOLDTEXT = PhysicalTransform.PHYS_POS;
    }

    public enum GraphObjconstants
    {
        PARTIAL_ENABLED_AS_NEEDED = 2,
        TIME_COORD_TYPE = 70,
        /// <summary>Plot kinds of the group versa plots (multi-line, bar) and the bar kind of the simple multi plots.</summary>
        SIMPLE_MULTILINEPLOT = 24,
        SIMPLE_MULTIBARPLOT = 21,
        BARPLOT = 3
    }

    public static class NumericFormat
    {
        public const int NUMBER_FORMAT = ChartSupport.NUMBERFORMAT;
        public const int PERCENT_FORMAT = ChartSupport.PERCENTFORMAT;
    }

    public enum NumericFormats
    {
        DECIMAL = ChartSupport.DECIMALFORMAT,
        NUMBER = ChartSupport.NUMBERFORMAT
    }

    public enum NumberFormat
    {
        FixedPoint_1E = ChartSupport.SCIENTIFICFORMAT
    }

    public enum TickMarkFormatCode
    {
        UNADVANCED_FORMATTING = ChartSupport.DECIMALFORMAT,
        NO_FORMATTING = ChartSupport.GENERALFORMAT
    }

    public static class NAxisLabels
    {
        public const int PERCENT_AXIS = ChartSupport.PERCENTFORMAT;
        /// <summary>Labels on the other side of the axis (above an x axis, right of a y axis).</summary>
        public const int COMPASS_EAST = 2;
    }

    public static class NLinearAxis
    {
        /// <summary>Ticks toward larger physical values (up from an x axis, right of a y axis).</summary>
        public const int POSITION_RIGHT_OR_ABOVE = 0;
    }

    public enum TickMarkDirections
    {
        OutDir = 0,
        CenteredDir = 1,
        InDir = 2
    }

    public static class DataValueLabel
    {
        public const int POSITION_ABOVE = 1;
        public const int JUSTIFY_CENTERED = 1;
    }

    public enum CalValTypeSelect
    {
        SAMPLEDVALUE = 0,
        CALCULATEDVALUE = 1
    }

    /// <summary>Round modes for the x scale of time/batch charts.</summary>
    public enum AutoScaleRangeMode
    {
        X2SCALERANGE = AutoScale.ROUND_NONE
    }

    public enum RoundModeEnum
    {
        RoundNoRound = AutoScale.ROUND_NONE,
        POINTSMODE = AutoScale.ROUND_NEAR,
        NEARMODE = AutoScale.ROUND_FAR
    }

    public enum BarOrientEnum
    {
        HORIZONTAL = 0,
        VERTICAL = 1
    }

    public enum BarJustEnum
    {
        START = 0,
        HALF_WIDTH = 1,
        EXTEND_UP = 2
    }

    public static class ChartElementPosition
    {
        public const int Center = 1;
        public const int Maximize = 2;
    }

    public enum BarPlotEnum
    {
        BarHorzGroupPlot = 0
    }

    public enum ChartAxisCode
    {
        X_AXISCODE = 0,
        Y_AXISCODE = 1
    }

    public enum OverlapLabelMode
    {
        NoTicksRemoved = 0,
        HPAndVPTicksAdjusted = 1,
        HPTicksAdjustedVPTicksRemoved = 2,
        HPTicksAdjustedVPNotAdjusted = 3
    }

    public enum XAxisStringLabelsEnum
    {
        NoStringLabels = 0,
        TimeValueStringLabels = 1,
        CategoryStringLabels = 2
    }

    public enum XStringOverlapMode
    {
        JustAll = 0,
        SomeOverlap = 1,
        NoOverlap = 1,
        SelectOverlap = 2
    }

    public enum JustTextEnum
    {
        LEFT = ChartObj.LEFTJUST,
        VCENTER = ChartObj.CENTERJUST
    }

    public static class MoveableTypeEnum
    {
        public const int SEGMENT = 1;
        public const int ALLPOINTS = 2;
    }

    public enum TextTypeEnumerator
    {
        MainTitleStringType = 0,
        SubTitleStringType = 1,
        FooterTitleStringType = 2,
        Sub3TitleStringType = 3
    }

    public static class CLIP
    {
        public const int DISABLE = 0;
        public const int ENABLE = 1;
    }

    /// <summary>Clipping: 0 none, 1 the whole view, 2 the plot area.</summary>
    public static class Clip
    {
        public const int CoordSystemClipping = 2;
    }

    public enum ClipTypeEnum
    {
        NONE = 0,
        GRAPH = 1,
        PLOT = 2
    }

    public static class ClippingType
    {
        public const int xy = 2;
    }

    public enum ChartObjectTypeEnum
    {
        PLOT = 20
    }

    public static class GroupChartType
    {
        public const int GroupVersaPlot = 21;
    }

    public static class GroupPosition
    {
        public const int SetInGroup = 2;
    }

    public enum DrawEnableModeEnum
    {
        OFF = 0,
        ON = 1
    }

    public enum ObjEnable
    {
        eFalse = 0,
        eTrue = 1
    }

    public enum ChartObject
    {
        OBJ_DISABLED = 0,
        OBJ_ENABLED = 1,
        /// <summary>Fast-clip mode that keeps the whole dataset when fewer than two points would remain.</summary>
        NO_SINGLE_POINT_CLIP = 2
    }

    public static class TextObj
    {
        public const int YJUST_BOTTOM = ChartObj.BOTTOMJUST;

        public enum eXJustType
        {
            XJUST_LEFT = ChartObj.LEFTJUST,
            XJUST_CENTER = ChartObj.CENTERJUST,
            XJUST_RIGHT = ChartObj.RIGHTJUST
        }
    }

    public static class XScaleType
    {
        public const int ProcessVariableNum = (int)ChartModeSelect.LinearMode;
    }

    /// <summary>Kinds of the simple multi plots: line, line with markers, bars, markers.</summary>
    public enum plotType
    {
        LinePlot = 1,
        LineMarkerPlot = 2,
        BarPlot = 3,
        ScatterPlot = 5
    }

    public enum YScaleType
    {
        ScaleLinear = 0,
        ScaleLogBase10 = 1
    }

    public enum AngleType
    {
        VMaxText = 0
    }

    public static class DrawingTools
    {
        public const int Belsavel_None = 0;
    }

    public enum ImageObjectSizeEnumerator
    {
        ImageWidthBasedOnGraphBorderHeight = ChartImage.IMAGE_SIZE_MODE.SIZE_MODE_HEIGHT
    }

    public static class SpecialSymbols
    {
        public const int SolidDiamond = ChartSymbol.DIAMOND + 1;
    }

    public enum TextRotationEnum
    {
        Horizontal = 0,
        Vertical = 90
    }

    public enum TimeFormatCodes
    {
        SSsstt = 7
    }

    public enum ChartOrientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum chartsideconstants
    {
        CENTERINDEX = 0,
        LCLINDEX = 1,
        UCLINDEX = 2
    }

    public enum spcControlLimitTypeConstants
    {
        spcNoSpecsIndex = 0,
        spcSpecsLimitIndex = 3
    }

    /// <summary>Data tooltip formats: x then y, or y then x.</summary>
    public static class ToolTip
    {
        public const int X_Y = 1;
        public const int Y_X = 2;
    }
}
