/*
 * Holds the shared colours for tag text, dimension lines and extension lines, each starting as
 * red.
 */
using AutoCAD;

namespace CadDraw
{
    /// <summary>
    /// 标注颜色
    /// </summary>
    public static class AppSetting
    {
        public static ACAD_COLOR TaggingColor = ACAD_COLOR.acRed;
        public static ACAD_COLOR DimensionLineColor = ACAD_COLOR.acRed;
        public static ACAD_COLOR ExtensionLineColor = ACAD_COLOR.acRed;
    }
}
