// Stand-in for AutoCAD's COM interop: the enums that CadDraw passes to it. Only their names matter here.
namespace AutoCAD
{
    public enum AcWindowState { acNorm, acMin, acMax }
    public enum AcBooleanType { acUnion, acIntersection, acSubtraction }
    /// <summary>
    /// Holds only precisions zero to two, unlike AutoCAD, whose AcDimPrecision runs on to eight.
    /// </summary>
    public enum AcDimPrecision { acDimPrecisionZero, acDimPrecisionOne, acDimPrecisionTwo }
    public enum AcViewportScale { acVpScaleToFit }
    public enum AcRegenType { acActiveViewport, acAllViewports }
    public enum AcSaveAsType { ac2004_dwg, ac2004_dxf }
    public enum AcShadePlot { acShadePlotAsDisplayed, acShadePlotWireframe, acShadePlotHidden, acShadePlotRendered }
    public enum AcPlotType { acDisplay, acExtents, acLimits, acView, acWindow, acLayout }
    public enum AcPlotScale { acScaleToFit }
    public enum AcPlotPaperUnits { acInches, acMillimeters, acPixels }
    public enum AcPlotRotation { ac0degrees, ac90degrees, ac180degrees, ac270degrees }
    public enum AcActiveSpace { acPaperSpace, acModelSpace }
    public enum ACAD_COLOR { acByBlock = 0, acRed = 1, acYellow = 2, acGreen = 3, acCyan = 4, acBlue = 5, acMagenta = 6, acWhite = 7, acByLayer = 256 }
}
