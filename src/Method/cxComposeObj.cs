/*
 * Turns one parsed order group into AutoCAD drawings. The constructor copies the group's size,
 * insertion point and turn angle. Draw first adds elevation and plan dimensions for the group,
 * with helper lines, to AcadDoc. It then builds each rack in JGJsingle in a fresh document opened
 * from a template, turning each part whose cclass it recognises into a box, inserted block,
 * extruded bar or swept solid, and tallying part sizes into a per-rack material list. Each rack
 * document then gets its labels, viewport directions and plot settings, is saved as a DWG under
 * savepath, plotted to a PDF beside it, and closed. Draw also reads AcadDoc, savepath, XMLpath,
 * OrderCode, ComposeGroupList and SpecialPanelJGJ, so the caller assigns them between construction
 * and the call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using AutoCAD;
using System.Xml;
using Model;
namespace CadDraw.Method
{
    /// <summary>
    /// 组合类
    /// </summary>
    public class cxComposeObj : Model.cxObjectPart
    {
        public List<Model.Object> CPanelList;
        /// <summary>
        /// 酒格架
        /// </summary>
        public List<Model.SingleGroup> JGJsingle;
         /// <summary>
        /// 酒格铁
        /// </summary>
        public List<Model.Object> SpecialPanelJGJ;
        /// <summary>
        /// 组合列表
        /// </summary>
        public List<Model.ComposeGroup> ComposeGroupList;
        /// <summary>
        /// CAD文档
        /// </summary>
        public AcadDocument AcadDoc { get; set; }
        /// <summary>
        /// 保存路径
        /// </summary>
        public string savepath;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderCode;
        /// <summary>
        /// XML订单路径
        /// </summary>
        public string XMLpath;

        /// <summary>
        /// Turn in degrees passed with origin to every RotateMethod call that places group
        /// entities. The constructor may rewrite the value it is given, and the model-part branch
        /// tests angle % 180 on the rewritten value.
        /// </summary>
        public double angle;
        /// <summary>
        /// Awidth, Alength and Aheight come from the group Transform's width, length and height.
        /// Draw dimensions Awidth along x, Alength as the depth along y, and uses Aheight for the
        /// elevation dimensions.
        /// </summary>
        public double Awidth;
        public double Alength;
        public double Aheight;
        // 放样图的坐标数据记录用于面投影
        private double lfx = 0.0;
        /// <summary>
        /// lfx, lfy, lfw and lfd start at 0. When loftface is true, Draw uses them in place of the
        /// 0, 0 start corner and the Awidth and Alength extents.
        /// </summary>
        private double lfw = 0.0;
        private double lfy = 0.0;
        private double lfd = 0.0;

        /// <summary>
        /// Running number appended to each saved rack DWG and PDF name. It starts at 1, rises by
        /// one after each rack document is closed, and is never reset by Draw, so a second Draw on
        /// the same object keeps counting from where the first stopped.
        /// </summary>
        public int dwtcount = 1;
        /// <summary>
        /// When true, Draw takes its dimension start point and both extents from the lf fields
        /// instead of 0, 0, Awidth and Alength.
        /// </summary>
        public bool loftface = false;

        /// <summary>
        /// Group insertion point x, y, z taken from the group's Transform. It is the pivot for
        /// every RotateMethod call that uses angle, and it supplies the starting x, y and z of each
        /// rack part before a branch overwrites them.
        /// </summary>
        public double[] origin = new double[3];

        /// <summary>
        /// 组合类
        /// </summary>
        /// <param name="compose">组合</param>
        /// <param name="state"></param>
        public cxComposeObj(Model.ComposeGroup compose, double angle1, Boolean state = true)
        {
            angle = angle1;
            Awidth = Convert.ToDouble(compose.Transform.width);
            Alength = Convert.ToDouble(compose.Transform.length);
            Aheight = Convert.ToDouble(compose.Transform.height);
            origin[0] = Convert.ToDouble(compose.Transform.x);
            origin[1] = Convert.ToDouble(compose.Transform.y);
            origin[2] = Convert.ToDouble(compose.Transform.z);
            // 如果组合的角度不符合要求的，需要重新转型
            if(state){
                // This rewrite runs only when state is true. An angle that is not a whole multiple
                // of 90 is negated, and a multiple of 90 that is not a multiple of 180 gets 180
                // added. Examples: 30 becomes -30, 90 becomes 270, and -90 becomes 90, while 0 and
                // 180 pass through unchanged.
                if (angle % 90.0 != 0) angle = -angle;
                else if (angle % 180.0 != 0) angle = angle + 180.0;
            }
        }
        /// <summary>
        /// 绘制组合
        /// </summary>
        public override void Draw()
        {
            // The group document's layer collection is captured here because Draw walks it at the
            // end to choose the active layer. AcadDoc must be assigned before Draw runs, since
            // every step in the group part goes through it.
            AcadLayers Layers = AcadDoc.Layers;
            // 绘制组合 绘制立面尺寸
            double[] LpTwoPropos = new double[3];
            double[] PointText1 = new double[3];
            double[] PointText2 = new double[3];
            // 得到宽度的总长
            double width_temp = Alength;
            double px1 = 0, py1 = 0;
            double pw = Awidth;
            double pd = width_temp;
            // 需要去判断一下
            if (loftface)
            {
                // With loftface set, the start corner and both extents come from the lf fields
                // instead.
                px1 = lfx;
                py1 = lfy;
                pw = lfw;
                pd = lfd;
            }
            // The view is switched to back before the elevation dimensions and to top before the
            // plan ones. The elevation points share y = py1 and vary only in x and z, so those
            // dimensions lie in a vertical plane.
            AcadDoc.SendCommand("-view _back ");
            // ConvertPoint receives the start corner, the far corner and the midpoint, each at
            // height Aheight + 100. With px1 = 0, Awidth = 600 and Aheight = 2000, these points
            // span x 0 to 600 at z 2100, with the text at x 300.
            Model.SetPoint.ConvertPoint(px1, py1, 0 + Aheight+100, LpTwoPropos);
            Model.SetPoint.ConvertPoint(px1+pw, 0, 0 + Aheight + 100, PointText1);
            Model.SetPoint.ConvertPoint(px1+pw / 2, 0, 0 + Aheight + 100, PointText2);
            // 宽度的径向尺寸
            AcadDimAligned objDimAligned1 = AcadDoc.ModelSpace.AddDimAligned(LpTwoPropos, PointText1, PointText2);
            // ScaleFactor 20 enlarges the dimension's text, arrows and gaps by 20. Zero precision
            // shows whole numbers, so 599.6 reads as 600. The other three group dimensions repeat
            // both settings.
            objDimAligned1.ScaleFactor = 20;
            objDimAligned1.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
            // Every dimension and helper line is built in the unrotated group frame, then turned
            // about origin by angle. A new entity added here needs the same call or it will not
            // line up with the rest.
            BuiltMethod.RotateMethod(origin, angle, objDimAligned1);   
            // 加个辅助线
            
            double[] underPoint1 = new double[3];
            // Two helper lines drop from the ends of the width dimension to the top of the group
            // at z = Aheight, each 100 long. They act as extension lines and are turned the same
            // way as the dimension.
            Model.SetPoint.ConvertPoint(px1, py1, 0 + Aheight, underPoint1);
            AcadLine line1 = AcadDoc.ModelSpace.AddLine(LpTwoPropos, underPoint1);
            BuiltMethod.RotateMethod(origin, angle, line1);
            double[] underPoint2 = new double[3];
            Model.SetPoint.ConvertPoint(px1+pw, py1, 0 + Aheight, underPoint2);
            AcadLine line2 = AcadDoc.ModelSpace.AddLine(PointText1, underPoint2);
            BuiltMethod.RotateMethod(origin, angle, line2);
            // 高度的索引尺寸
            Model.SetPoint.ConvertPoint(px1-150, py1, 0, LpTwoPropos);
            Model.SetPoint.ConvertPoint(px1-150, py1, 0 + Aheight, PointText1);
            Model.SetPoint.ConvertPoint(px1 - 150, py1, 0 + Aheight/2, PointText2);
            // 高度的线性标注
            AcadDimAligned objDimAligned2 = AcadDoc.ModelSpace.AddDimAligned(LpTwoPropos, PointText1, PointText2);
            objDimAligned2.ScaleFactor = 20;
            objDimAligned2.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
            BuiltMethod.RotateMethod(origin, angle, objDimAligned2);
            // 加个辅助线
            double[] underPoint11 = new double[3];
            // These two lines, each 150 long, join the offset height dimension back to the group
            // edge at x = px1, one at the floor and one at z = Aheight.
            Model.SetPoint.ConvertPoint(px1, py1, 0, underPoint11);
            AcadLine line11 = AcadDoc.ModelSpace.AddLine(LpTwoPropos, underPoint11);
            BuiltMethod.RotateMethod(origin, angle, line11);
            double[] underPoint22 = new double[3];

            Model.SetPoint.ConvertPoint(px1, py1, 0 + Aheight, underPoint22);
            AcadLine line22 = AcadDoc.ModelSpace.AddLine(PointText1, underPoint22);
            BuiltMethod.RotateMethod(origin, angle, line22);
            // Plan dimensions follow at z = 0 in the top view. The width runs along x, 100 below
            // py1, and the depth runs along y, 150 left of px1.
            AcadDoc.SendCommand("-view _top ");
            // 绘制平面尺寸
            double[] LpTwoPropos1 = new double[3];
            double[] PointText11 = new double[3];
            double[] PointText21 = new double[3];
            // 宽度的尺寸
            Model.SetPoint.ConvertPoint(px1, py1 - 100, 0, LpTwoPropos1);
            Model.SetPoint.ConvertPoint(px1+pw, py1 - 100, 0, PointText11);
            Model.SetPoint.ConvertPoint(px1 + pw / 2, py1 - 100, 0, PointText21);
            // 宽度的径向尺寸
            AcadDimAligned objDimAligned11 = AcadDoc.ModelSpace.AddDimAligned(LpTwoPropos1, PointText11, PointText21);
            objDimAligned11.ScaleFactor = 20;
            objDimAligned11.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

            BuiltMethod.RotateMethod(origin, angle, objDimAligned11);
            // 加个辅助线
            double[] underPoint111 = new double[3];
            // Helper lines run from both ends of the plan width dimension up to the group's front
            // edge at y = py1, each 100 long.
            Model.SetPoint.ConvertPoint(px1, py1, 0, underPoint111);
            AcadLine line111 = AcadDoc.ModelSpace.AddLine(LpTwoPropos1, underPoint111);
            BuiltMethod.RotateMethod(origin, angle, line111);
            double[] underPoint222 = new double[3];
            Model.SetPoint.ConvertPoint(px1+pw, py1, 0, underPoint222);
            AcadLine line222 = AcadDoc.ModelSpace.AddLine(PointText11, underPoint222);
            BuiltMethod.RotateMethod(origin, angle, line222);
            // 高度的索引尺寸
            Model.SetPoint.ConvertPoint(px1 - 150, py1, 0, LpTwoPropos1);
            Model.SetPoint.ConvertPoint(px1 - 150, py1 + pd, 0, PointText11);
            Model.SetPoint.ConvertPoint(px1 - 150, py1 + pd / 2, 0, PointText21);
            // 高度的线性标注
            AcadDimAligned objDimAligned21 = AcadDoc.ModelSpace.AddDimAligned(LpTwoPropos1, PointText11, PointText21);
            objDimAligned21.ScaleFactor = 20;
            objDimAligned21.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
            BuiltMethod.RotateMethod(origin, angle, objDimAligned21);
            // 加个辅助线
            double[] underPoint211 = new double[3];
            // Closing helper lines join the depth dimension's ends to the group's left edge at y =
            // py1 and y = py1 + pd.
            Model.SetPoint.ConvertPoint(px1, py1, 0, underPoint211);
            AcadLine line211 = AcadDoc.ModelSpace.AddLine(LpTwoPropos1, underPoint211);
            BuiltMethod.RotateMethod(origin, angle, line211);
            double[] underPoint221 = new double[3];

            Model.SetPoint.ConvertPoint(px1, py1+pd, 0, underPoint221);
            AcadLine line221 = AcadDoc.ModelSpace.AddLine(PointText11, underPoint221);
            BuiltMethod.RotateMethod(origin, angle, line221);
            #region 插入钢材酒格架
            try
            {
                // When JGJsingle is null or empty, the rack section is skipped and Draw goes
                // straight to choosing the active layer. Any exception inside this block ends the
                // loop for every remaining rack.
                if (JGJsingle != null && JGJsingle.Count > 0)
                {
                    // Each rack gets its own document, opened from zenroro1.dwt in the program
                    // folder. It is saved, plotted and closed before the next rack starts, so
                    // nothing carries between racks except dwtcount.
                    for (int iii = 0; iii < JGJsingle.Count; iii++)
                    {
                        // 遍历单挂
                        string basename = JGJsingle[iii].Name;
                        // The rack's width, height and length are kept for the labels drawn after
                        // its parts. az, ax and ay start from the rack and are overwritten by
                        // whichever part branch runs.
                        double width = Convert.ToDouble(JGJsingle[iii].Transform.width);
                        double height = Convert.ToDouble(JGJsingle[iii].Transform.height);
                        double length = Convert.ToDouble(JGJsingle[iii].Transform.length);
                        double az = JGJsingle[iii].Transform == null ? 0 : Convert.ToDouble(JGJsingle[iii].Transform.az);
                        double ax = JGJsingle[iii].Transform == null ? 0 : Convert.ToDouble(JGJsingle[iii].Transform.ax);
                        double ay = JGJsingle[iii].Transform == null ? 0 : Convert.ToDouble(JGJsingle[iii].Transform.ay);
                        // 用一个新的文档
                        AcadDocument oldAcadDocument = AcadDoc;
                        AcadDocument newAcadDocument ;
                        // Application here is the Windows Forms class, so StartupPath is the
                        // folder of the running program. The rack document is opened through
                        // AcadDoc's AutoCAD application. From here on, all rack geometry goes into
                        // newAcadDocument and the group document is left as it is.
                        string filename = Application.StartupPath + "\\zenroro1.dwt";
                        newAcadDocument = AcadDoc.Application.Documents.Add(filename);
                        double halfBoardH = 0;
                        string halfBoardPartlist = "";
                        int NeedHalf = 1;
                        int scountbox = 0;
                        int RowBox = 0;
                        // specialCount is the rounded-up quarter of the special panel count; for
                        // example, 5 entries give Math.Ceiling(1.25) = 2. SpecialPanelJGJ must be
                        // non-null here, because reading Count on null throws into the outer
                        // catch.
                        int specialCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(SpecialPanelJGJ.Count) /4));
                        List<Model.Object> panelLista1 = new List<Model.Object>();
                        string basecode = "";
                        string basecolor = "";
                        // plates is created anew for each rack, so each material list counts only
                        // that rack's parts.
                        List<BuiltMethod.SinglePlate> plates = new List<BuiltMethod.SinglePlate>();
                        double[] Paper = new double[3];
                        // Paper (300, 0, 0) is the pivot for the part rotations below, and Paper2
                        // is the zero point. Move(Paper, Paper2) shifts by -300 in x, so (300, 50,
                        // 0) lands on (0, 50, 0). Both arrays are refilled after the part loop for
                        // the rack's size lines.
                        Paper[0] = 300;
                        Paper[1] = 0;
                        Paper[2] = 0;
                        double[] Paper2 = new double[3];
                        Paper2[0] = 0;
                        Paper2[1] = 0;
                        Paper2[2] = 0;
                        // One red colour object, made through GetInterfaceObject, is set as the
                        // TrueColor of every part dimension in this rack.
                        AcadAcCmColor color = newAcadDocument.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                        color.SetRGB(255, 0, 0);
                        // 遍历钢材转换CAD的对象
                        foreach(Model.Object cObject in JGJsingle[iii].Object)
                        {
                            // dim belongs to the current part only. Branches that add no
                            // dimensions, or that find Shape null, leave it null, and the rotation
                            // calls that take dim then receive null.
                            AcadDimAligned[] dim = null;// 一定需要初始化
                            AcadDimAligned dim1 = null;// 一定需要初始化

                                // Values read before the branches act as defaults: x, y and z
                                // start at the group origin, and the sizes come from the part's
                                // transform. A cclass that matches none of the else-if branches
                                // draws nothing, yet still reaches the size key and tally with
                                // these defaults.
                                Model.Transform t1 = cObject.Transform;
                                double x = 0 + origin[0];
                                double y = 0 + origin[1];
                                double z = 0 + origin[2];
                                AcadLWPolyline polylineBox = null;// 初始化
                                Acad3DSolid solidbox = null;
                                // shapedata holds the section as x,y,z triples split by ';' and
                                // ','. pathdata holds the sweep path in the same form. The
                                // branches that use these values read them again from the
                                // transform.
                                string shapedata = t1.shapedata;// 达到自定义的断面
                                string pathdata = t1.pathdata;
                                int closed = t1.closed;
                                int PosType = t1.PosType;
                                int Side = t1.Side;
                                double length1 = Convert.ToDouble(t1.length);
                                double width1 = Convert.ToDouble(t1.width);
                                double height1 = Convert.ToDouble(t1.height);
                                BuiltMethod.SinglePlate plate = new BuiltMethod.SinglePlate();
                                // basecode and basecolor are overwritten by every part, so the
                                // rack heading drawn after the loop shows the values of the last
                                // part processed.
                                basecode =  cObject.Material.BaseName;
                                basecolor = cObject.Material.ColorName;
                                // 统计钢板的数量
                                #region 面板材料
                                if (cObject.cclass == "panel" || cObject.cclass == "tilemodel")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // Panels and tile models become a plain box with four edge
                                    // dimensions. x, y and z are read here, but the box is placed
                                    // at the second point x2, y2, z2.
                                    x = Convert.ToDouble(t1.x);
                                    y = Convert.ToDouble(t1.y);
                                    z = Convert.ToDouble(t1.z);
                                    // 长宽高确定
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);
                                    height1 = Convert.ToDouble(t1.height);
                                    // 布局确定
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    // 备用查找的
                                    string mapdir = cObject.Material.MapDir;
                                    // 根据相应的旋转角度进行画图
                                    double[] width2P = new double[3];// 宽度
                                    width2P[0] = Convert.ToDouble(t1.x2);
                                    width2P[1] = Convert.ToDouble(t1.y2);
                                    width2P[2] = Convert.ToDouble(t1.z2);

                                    // The outline is the rectangle 0,0 / length1,0 /
                                    // length1,width1 / 0,width1. The loops below close it back to
                                    // the first corner, so each of the 4 edges gets a dimension.
                                    double[] points = { 0.0, 0.0, length1, 0.0, length1, width1, 0.0, width1 };
                                    // AddBox takes a point, then the size along x, the size along
                                    // y, and the height. width1 is passed as the x size and
                                    // length1 as the y size, while the outline above runs length1
                                    // along x.
                                    solidbox = newAcadDocument.ModelSpace.AddBox(width2P, width1, length1, height1);
                                    // 序号
                                    int n1 = 0;
                                    // Counting pass: with 8 outline values, i takes 0, 2, 4 and 6.
                                    // At 6 the wrap test pushes i past the end, so n2 = 4 and dim
                                    // gets one slot per edge.
                                    int n2 = 0;
                                    // 统计标注的数量
                                    for (int i = 0; i < points.Length; i = i + 2)
                                    {
                                        if (i + 2 >= points.Length)
                                        {
                                            i += points.Length;
                                        }
                                        n2++;
                                    }
                                    dim = new AcadDimAligned[n2];
                                    int n4 = 0;
                                    // 获取实体的坐标
                                    for (int i = 0; i < points.Length; i = i + 2)
                                    {
                                        // Drawing pass: each vertex pairs with the next, and the
                                        // last pairs with the first. For L = length1 and W =
                                        // width1 this gives edges (0,0)-(L,0), (L,0)-(L,W),
                                        // (L,W)-(0,W) and (0,W)-(0,0). n4 must end equal to n2
                                        // from the counting pass, or dim runs out of slots.
                                        double[] LpTwoPropos2 = new double[3];
                                        double[] PointText31 = new double[3];
                                        double[] PointText41 = new double[3];

                                        double px11 = points[i];
                                        double py11 = points[i + 1];
                                        double px21 = 0.0;
                                        double py21 = 0.0;
                                        if (i + 2 < points.Length)
                                        {
                                            px21 = points[i + 2];
                                            py21 = points[i + 3];
                                        }
                                        else
                                        { px21 = points[0]; py21 = points[1]; i += points.Length; }
                                        Model.SetPoint.ConvertPoint(px11, py11, 0, LpTwoPropos2);// 标记宽度
                                        
                                        Model.SetPoint.ConvertPoint(px21, py21, 0, PointText31);
                                        Model.SetPoint.ConvertPoint(px11, py11, 0, PointText41);// 标记宽度
                                        // AddDimAligned receives the edge start, the edge end, and
                                        // the edge start again as the text position. Each
                                        // dimension gets text height 20, arrows 15, lines in the
                                        // shared red colour and red text.
                                        dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                        dim[n4].TextHeight = 20;
                                        dim[n4].ArrowheadSize = 15;
                                        
                                        dim[n4].TrueColor = color;
                                        dim[n4].TextColor = ACAD_COLOR.acRed;
                                        // Rotate3D turns each dimension about its own edge, with
                                        // the two end points as the axis. This lifts it out of the
                                        // outline's plane while its end points stay where they
                                        // are.
                                        dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                        n4++;
                                    }
                                    // Dimensions and box get the same pair of RotateMethod calls
                                    // about Paper, one passing 90 and then one passing -90 as the
                                    // last argument. Both are moved afterwards, so changing one
                                    // side's calls without the other separates the labels from the
                                    // solid.
                                    BuiltMethod.RotateMethod(Paper, 90, dim, 0, 0);

                                    BuiltMethod.RotateMethod(Paper, 90, solidbox);
                                    BuiltMethod.RotateMethod(Paper, 0, solidbox, 0, -90);
                                    BuiltMethod.RotateMethod(Paper, 0, dim, 0, -90);
                                    // 单挂一起移动到Paper坐标
                                    // 如果是单个的那么此坐标需要重构
                                    for (int i = 0; i < dim.Length; i++)
                                    {
                                        // Every dimension, and then the box, is moved from Paper
                                        // to Paper2, a shift of -300 in x.
                                        dim[i].Move(Paper, Paper2);
                                    }
                                    solidbox.Move(Paper, Paper2);
                                }
                                #endregion
                                #region 模型
                                else if (cObject.cclass == "model")
                                {
                                    // Model parts are inserted from the drawing file named by
                                    // modelfile. When that path does not exist, it is rebuilt
                                    // before a second existence check.
                                    t1 = cObject.Transform;
                                    string modelfile = t1.modelfile;
                                    if (!File.Exists(modelfile))
                                    {
                                        string rege = "";
                                        // 得到文本
                                        BuiltMethod.GetRgeditMethod(out rege);
                                        // GetRgeditMethod fills rege with a prefix. The path is
                                        // cut after the four-character folder name 定制产品, and the
                                        // rest is appended to rege. For a path ending in
                                        // \定制产品\sub\part.ext with rege R, the result is
                                        // R\定制产品\sub\part.ext. Without that folder name, the path
                                        // is kept as it was.
                                        int a = modelfile.IndexOf("定制产品");
                                        if (a >= 0)
                                        {
                                            modelfile = rege + "\\定制产品" + modelfile.Substring(a + 4, modelfile.Length - (a + 4));
                                        }
                                        string name1 = Path.GetExtension(modelfile);
                                        // The extension is swapped for .dwg using String.Replace,
                                        // which replaces every occurrence of that extension text
                                        // in the path, not only the final one.
                                        modelfile = modelfile.Replace(name1, ".dwg");
                                    }
                                    // If the file is still missing, the part gets no geometry. It
                                    // still reaches the size key and tally below, with the sizes
                                    // read at the top of the loop.
                                    if (File.Exists(modelfile))
                                    {
                                        // 设置定位
                                        x = Convert.ToDouble(t1.x);
                                        y = Convert.ToDouble(t1.y);
                                        z = Convert.ToDouble(t1.z);
                                        double ax1 = Convert.ToDouble(t1.ax);
                                        double ay1 = Convert.ToDouble(t1.ay);
                                        double az1 = Convert.ToDouble(t1.az);
                                        double rotx = t1.rotx;
                                        double roty = t1.roty;
                                        double rotz = t1.rotz;
                                        length1 = Convert.ToDouble(t1.length);
                                        width1 = Convert.ToDouble(t1.width);
                                        height1 = Convert.ToDouble(t1.height);
                                        double[] pos = new double[3];
                                        // The insertion point is the centre of the part's box; for
                                        // example, x 100 with width 40 gives 120. Parts whose Name
                                        // contains 拉手 use the corner x and z instead and keep only
                                        // y centred.
                                        pos[0] = x+width1/2;
                                        pos[1] = y+length1/2;
                                        pos[2] = z+height1/2;
                                        // 针对于拉手
                                        if (cObject.Name.Contains("拉手"))
                                        { pos[0] = x; pos[1] = y +length1/2; pos[2] = z; }
                                        // 半坐标
                                        AcadPoint newpoint = newAcadDocument.ModelSpace.AddPoint(pos);
                                        // The point is added to the rack drawing, pos is read back
                                        // as its Coordinates, and the helper point is deleted so
                                        // nothing remains. The model file is then inserted as a
                                        // block at pos with unit scale and zero rotation.
                                        pos = newpoint.Coordinates;
                                        newpoint.Delete();
                                        // 插入到矩形内部
                                        AcadBlockReference ref1 = newAcadDocument.ModelSpace.InsertBlock(pos, modelfile, 1, 1, 1, 0);
                                        double[] minp = new double[3];



                                        // When Flip is 1, the block is mirrored across a line
                                        // through its bounding-box centre parallel to y, which
                                        // flips it in x. mp1 and mp2 lie length1 / 2 on either
                                        // side of that centre.
                                        if (cObject.Transform.Flip == 1) // 镜像
                                        {
                                            ref1.GetBoundingBox(out object mip, out object mxp);
                                            minp[0] = ((mxp as double[])[0] + (mip as double[])[0]) / 2;
                                            minp[1] = ((mxp as double[])[1] + (mip as double[])[1]) / 2;
                                            minp[2] = ((mxp as double[])[2] + (mip as double[])[2]) / 2;
                                            double[] mp1 = new double[3];
                                            mp1[0] = minp[0];
                                            mp1[1] = minp[1]-length1/2;
                                            mp1[2] = minp[2];
                                            double[] mp2 = new double[3];
                                            mp2[0] = minp[0];
                                            mp2[1] = minp[1] +length1/2;
                                            mp2[2] = minp[2];
                                            // Mirror returns a new reference and keeps the
                                            // original. The original is therefore deleted, and
                                            // ref1 switches to the copy before scaling.
                                            AcadBlockReference ref3 = ref1.Mirror(mp1,mp2);
                                            ref1.Delete();
                                            ref1 = ref3;
                                        }

                                        // The bounding box at the inserted scale sets each factor
                                        // as target size over current extent. A model 500 wide in
                                        // x with width1 250 gets XScaleFactor 0.5. The y factor is
                                        // matched to length1 and the z factor to height1 the same
                                        // way.
                                        ref1.GetBoundingBox(out object minPoint, out object maxPoint);
                                        // 缩放
                                        // 调整一下尺寸
                                        ref1.XScaleFactor = width1 / Math.Abs((Double)(maxPoint as double[])[0] - (Double)(minPoint as double[])[0]);
                                        ref1.YScaleFactor = length1 / Math.Abs((Double)(maxPoint as double[])[1] - (Double)(minPoint as double[])[1]);
                                        ref1.ZScaleFactor = height1 / Math.Abs((Double)(maxPoint as double[])[2] - (Double)(minPoint as double[])[2]);
                                        // After scaling, the bounding box is measured again and
                                        // its centre is stored in minp, which becomes the pivot
                                        // for the turns that follow.
                                        ref1.GetBoundingBox(out minPoint, out maxPoint);
                                        minp[0] = ((Double)(maxPoint as double[])[0] + (Double)(minPoint as double[])[0]) / 2;
                                        minp[1] = ((Double)(maxPoint as double[])[1] + (Double)(minPoint as double[])[1]) / 2;
                                        minp[2] = ((Double)(maxPoint as double[])[2] + (Double)(minPoint as double[])[2]) / 2;
                                        // 平移，以中心进行旋转处理
                                        ref1.GetBoundingBox(out minPoint, out maxPoint);
                                        minp[0] = ((Double)(maxPoint as double[])[0] + (Double)(minPoint as double[])[0]) / 2;
                                        minp[1] = ((Double)(maxPoint as double[])[1] + (Double)(minPoint as double[])[1]) / 2;
                                        minp[2] = ((Double)(maxPoint as double[])[2] + (Double)(minPoint as double[])[2]) / 2;
                                        // Unflipped models get a RotateMethod call about their
                                        // centre, passing 0 and true. When angle % 180 is 0 they
                                        // also get a half turn about that centre. After the
                                        // constructor's rewrite, a group at 0 or 180 gets the half
                                        // turn, while one at 90, stored as 270, does not.
                                        if (cObject.Transform.Flip != 1) // 镜像
                                        {
                                            // 模型
                                            BuiltMethod.RotateMethod(minp, 0, ref1, true);// 模型自身的问题
                                            if (angle % 180.0 == 0)
                                                ref1.Rotate(minp, Math.PI);
                                        }
                                        // 获取模型的坐标
                                        ref1.GetBoundingBox(out minPoint, out maxPoint);
                                        minp[0] = ((Double)(maxPoint as double[])[0] + (Double)(minPoint as double[])[0]) / 2;
                                        minp[1] = ((Double)(maxPoint as double[])[1] + (Double)(minPoint as double[])[1]) / 2;
                                        minp[2] = ((Double)(maxPoint as double[])[2] + (Double)(minPoint as double[])[2]) / 2;

                                    }
                                }
                                #endregion
                                #region 扁铁
                                else if (cObject.cclass == "vbar")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // Flat bars are placed from x1, y1 and z1 rather than from x,
                                    // y and z.
                                    x = Convert.ToDouble(t1.x1);
                                    y = Convert.ToDouble(t1.y1);
                                    z = Convert.ToDouble(t1.z1);
                                    // 长宽高确定
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);// 截面的长度
                                    height1 = Convert.ToDouble(t1.height);
                                    shapedata = t1.shapedata;
                                    string mapdir = cObject.Material.MapDir;// 材质的位置
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    double[] width2P = new double[3];// 绘制起始坐标
                                    width2P[0] = Convert.ToDouble(t1.x2);
                                    width2P[1] = Convert.ToDouble(t1.y2);
                                    width2P[2] = Convert.ToDouble(t1.z2);

                                    int Direction = BuiltMethod.Direction(width1, length1, height1);
                                    List<double[]> PlistTemp = new List<double[]>();
                                    List<double[,]> finalpList = new List<double[,]>();
                                    // 扁铁类型的绘制
                                    string[] psplit = shapedata.Split(';');
                                    // Each ';' entry of the section is one x,y,z point. Every
                                    // point keeps its x and y but takes the first point's z, so
                                    // the outline is flat. For "0,0,5;20,0,7;20,3,9", the polyline
                                    // gets (0,0,5), (20,0,5) and (20,3,5).
                                    int count = psplit.Length * 3;
                                    double[] pd1 = new double[count];
                                    int n = 0;
                                    double pz11 = 0;

                                    for (int i = 0; i < psplit.Length; i++)
                                    {
                                        string[] p1 = psplit[i].Split(',');
                                        double[] p = new double[4];
                                        p[0] = Convert.ToDouble(p1[0]);
                                        p[1] = Convert.ToDouble(p1[1]);
                                        p[2] = Convert.ToDouble(p1[2]);
                                        PlistTemp.Add(p);
                                        if (i == 0)
                                        {
                                            pz11 = p[2];
                                        }
                                        pd1[n] = p[0];
                                        n++;
                                        pd1[n] = p[1];
                                        n++;
                                        pd1[n] = pz11;
                                        n++;
                                    }
                                    // The closed 3D polyline becomes the profile region. If the
                                    // part has a Shape, this region is replaced by one built from
                                    // the Shape outline before extrusion.
                                    Acad3DPolyline pline = newAcadDocument.ModelSpace.Add3DPoly(pd1);
                                    pline.Closed = true;
                                    Acad3DPolyline[] plines = new Acad3DPolyline[1];
                                    plines[0] = pline;
                                    AcadRegion bottomRegion = newAcadDocument.ModelSpace.AddRegion(plines)[0];

                                    // Any exception while building the Shape or LoftShape geometry
                                    // is dropped here. Extrusion then goes on with whichever
                                    // region bottomRegion holds at that point, normally the one
                                    // from shapedata.
                                    try
                                    {
                                        // 板块绘制
                                        if (cObject.Transform.Shape != null)
                                        {
                                            // shape is filled by getShape2 with positions carrying
                                            // X, Y and R. The outline is drawn around the world
                                            // origin and moved into place later.
                                            List<Model.Position> shape = new List<Position>();
                                            BuiltMethod.getShape2(cObject.Transform.Shape, shape);
                                            // The lightweight polyline takes plain x,y pairs, so
                                            // the flat array holds two values per position.
                                            double[] polyLineSolidPoints = new double[shape.Count * 2];
                                            int num = 0;
                                            foreach (Model.Position point in shape)
                                            {
                                                polyLineSolidPoints[num] = point.X;
                                                num++;
                                                polyLineSolidPoints[num] = point.Y;
                                                num++;
                                            }
                                            polylineBox = newAcadDocument.ModelSpace.AddLightWeightPolyline(polyLineSolidPoints);
                                            polylineBox.Closed = true;

                                            // Counting pass for the Shape's dimensions. The for
                                            // step of 2 plus the i++ at the bottom advances i by 3
                                            // per pass, and by 6 more after each later dimension.
                                            // The drawing pass below repeats these steps and tests
                                            // exactly. It must keep doing so, because dim is sized
                                            // from n2 and filled through n4.
                                            int n1 = 0;
                                            int n2 = 0;
                                            // 获取实体的坐标
                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                // A vertex is used only when its x is neither 0 nor
                                                // height1, its y is not 0, and the next vertex's y
                                                // is not length1. The first such vertex gives one
                                                // dimension; later ones give a dimension when the
                                                // next vertex's x is neither 0 nor height1.
                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n1 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            n2++;
                                                        }
                                                        n1++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            n2++;
                                                            i += 6;
                                                        }
                                                    }

                                                }
                                                i++;
                                            }
                                            // dim gets exactly as many slots as the counting pass
                                            // found. An n2 of 0 gives an empty array and no
                                            // dimensions.
                                            dim = new AcadDimAligned[n2];
                                            int n3 = 0;
                                            int n4 = 0;
                                            // 获取实体的坐标
                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n3 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            // The first dimension takes the values at offsets i
                                                            // - 4 and i - 2 of the flat array as x positions on
                                                            // the x axis, with y and z at 0. Its text is placed
                                                            // at the start point.
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 2], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].TrueColor = color;// 颜色
                                                            // Shape dimensions use text height 17, arrow size 1
                                                            // and a '.' decimal separator, with red lines and
                                                            // text. They then get the same Rotate3D lift about
                                                            // their own line as the panel dimensions.
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                        }
                                                        n3++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            // Later dimensions take the values at offsets i + 2
                                                            // and i + 4. i then jumps 6 further, so the
                                                            // following vertices are not measured again.
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 4], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].TrueColor = color;// 颜色
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                            i += 6;
                                                        }
                                                    }

                                                }
                                                i++;
                                            }
                                            // Each nonzero R becomes the bulge of the segment
                                            // starting at that vertex. A bulge is the tangent of a
                                            // quarter of an arc's included angle, so R serves as
                                            // that angle in radians. For example, R = π gives
                                            // tan(π/4) = 1, a half circle.
                                            for (int i = 0; i < (shape.ToArray()).Length; i++)
                                            {
                                                if (shape.ToArray()[i].R != 0)
                                                    // 绘制一个1/4为凸度
                                                    polylineBox.SetBulge(i, Math.Tan(shape.ToArray()[i].R / 4));
                                            }
                                            // The outline and its dimensions move together from
                                            // the world origin to x1, y1, z1.
                                            double[] MoveP = new double[3];
                                            MoveP[0] = 0;
                                            MoveP[1] = 0;
                                            MoveP[2] = 0;
                                            double[] MoveP1 = new double[3];
                                            MoveP1[0] = x;
                                            MoveP1[1] = y;
                                            MoveP1[2] = z;
                                            polylineBox.Move(MoveP, MoveP1);
                                            for (int i = 0; i < dim.Length; i++)
                                            {
                                                dim[i].Move(MoveP, MoveP1);
                                            }
                                            AcadLWPolyline[] plines2 = new AcadLWPolyline[1];
                                            plines2[0] = polylineBox;
                                            // The moved outline becomes the new region. The
                                            // polyline and the shapedata region are deleted and
                                            // bottomRegion is repointed, so only one profile
                                            // reaches the extrusion.
                                            AcadRegion bottomRegion1 = newAcadDocument.ModelSpace.AddRegion(plines2)[0];
                                            polylineBox.Delete();
                                            bottomRegion.Delete();
                                            bottomRegion = bottomRegion1;
                                        }
                                        // 放样轮廓
                                        if (cObject.Transform.LoftShape != null)
                                        {
                                            // The loft outline is built like the Shape outline,
                                            // with bulges from R. It is not extruded and stays in
                                            // the drawing as a polyline.
                                            List<Model.Position> loftShape = new List<Position>();
                                            BuiltMethod.getShape2(cObject.Transform.LoftShape, loftShape);
                                            double[] loftPoints = new double[loftShape.Count * 2];
                                            int ln = 0;
                                            foreach (Model.Position point in loftShape)
                                            {
                                                loftPoints[ln] = point.X;
                                                ln++;
                                                loftPoints[ln] = point.Y;
                                                ln++;
                                            }
                                            AcadLWPolyline loftLine = newAcadDocument.ModelSpace.AddLightWeightPolyline(loftPoints);
                                            loftLine.Closed = true;
                                            for (int i = 0; i < (loftShape.ToArray()).Length; i++)
                                            {
                                                if (loftShape.ToArray()[i].R != 0)
                                                    // 绘制一个1/4为凸度
                                                    loftLine.SetBulge(i, Math.Tan(loftShape.ToArray()[i].R / 4));
                                            }
                                            double[] LoftBase = new double[3];
                                            LoftBase[0] = 0;
                                            LoftBase[1] = 0;
                                            LoftBase[2] = 0;
                                            double[] LoftPos = new double[3];
                                            LoftPos[0] = x;
                                            LoftPos[1] = y;
                                            LoftPos[2] = z;
                                            // Order matters here. The loft line and the dimensions
                                            // go through RotateMethod with LoftBase, the world
                                            // origin, plus az, ax and ay while still at the
                                            // origin. The line is then moved to x1, y1, z1 and
                                            // finally turned about the group origin by angle.
                                            // Swapping the turn and the move changes where the
                                            // line ends up.
                                            BuiltMethod.RotateMethod(LoftBase, az, loftLine, ax, ay);
                                            BuiltMethod.RotateMethod(LoftBase, az, dim, ax, ay);
                                            loftLine.Move(LoftBase, LoftPos);
                                            BuiltMethod.RotatePline(origin, angle, loftLine);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                    }
                                    double[] Direction1 = new double[3];
                                    // Extrusion follows the region's normal, so a downward normal
                                    // gets a negative height. With normal (0, 0, -1) and height
                                    // 20, the solid still grows 20 upward in z.
                                    Direction1 = bottomRegion.Normal;// 矢量向上为正，向下为负

                                    if (Direction1[2] < 0)
                                    {
                                        height1 = -height1;
                                    }
                                    // The profile region and the first polyline are deleted once
                                    // the solid exists.
                                    solidbox = newAcadDocument.ModelSpace.AddExtrudedSolid(bottomRegion, height1, 0.0);
                                    bottomRegion.Delete();
                                    pline.Delete();

                                    // Dimensions and solid share one RotateMethod call about
                                    // Paper, with 90 passed in the x position.
                                    BuiltMethod.RotateMethod(Paper, 0, dim, 90, 0);
                                    BuiltMethod.RotateMethod(Paper, 0, solidbox, 90, 0);
                                    // When shapewidth is nonzero, the flat section's bounds are
                                    // scanned. Despite the names, maxX ends as the smallest x and
                                    // max as the largest, so w is the section's x span; x values 0
                                    // and 20 give w = 20.
                                    if (!(cObject.Transform.shapewidth == 0))
                                    {
                                        double maxX = 9999999;
                                        double max = -9999999;
                                        double miny = 9999999;
                                        double maxy1 = -9999999;
                                        double minz = 9999999;
                                        double maxz = -9999999;

                                        for (int p = 0; p < count; p += 3)
                                        {
                                            if (pd1[p] > max) max = pd1[p];
                                            if (pd1[p] < (maxX)) maxX = pd1[p];
                                            if (pd1[p + 1] > maxy1) maxy1 = pd1[p + 1];
                                            if (pd1[p + 1] < (miny)) miny = pd1[p + 1];
                                            if (pd1[p + 2] > maxz) maxz = pd1[p + 2];
                                            if (pd1[p + 2] < (minz)) minz = pd1[p + 2];
                                        }
                                        double w = max - maxX;
                                        int num = Convert.ToInt32(Convert.ToDouble(cObject.Transform.width) / w);
                                    }

                                }
                                #endregion
                                #region 放样线条
                                else if (cObject.cclass == "loft")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // A loft line sweeps the shapedata section along the pathdata
                                    // path. The section is normalised, stood upright, reordered,
                                    // turned to face the first path segment and placed at the path
                                    // start. After the sweep, the solid is dropped onto z.
                                    x = Convert.ToDouble(t1.x);
                                    y = Convert.ToDouble(t1.y);
                                    z = Convert.ToDouble(t1.z);
                                    // 长宽高确定
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);
                                    height1 = Convert.ToDouble(t1.height);
                                    shapedata = t1.shapedata;
                                    pathdata = t1.pathdata;
                                    Side = t1.Side;
                                    PosType = t1.PosType;
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    // 截面
                                    string[] sectdata = shapedata.Split(';');
                                    // The section loop records the x and y bounds and sets offsetZ
                                    // to height1 minus the first point's y. With height1 100 and a
                                    // first y of 20, offsetZ is 80.
                                    int sectcount = sectdata.Length * 3;
                                    double[] sectPoints = new double[sectcount];
                                    int sn = 0;
                                    double[] SectStart = new double[3];
                                    double offsetZ = 0;
                                    double sminX = 9999999;
                                    double smaxX = -9999999;
                                    double sminY = 9999999;
                                    double smaxY = -9999999;
                                    for (int i = 0; i < sectdata.Length; i++)
                                    {
                                        string[] p1 = sectdata[i].Split(',');
                                        double[] p = new double[4];
                                        p[0] = Convert.ToDouble(p1[0]);
                                        p[1] = Convert.ToDouble(p1[1]);
                                        p[2] = Convert.ToDouble(p1[2]);
                                        if (p[0] < sminX) sminX = p[0];
                                        if (p[1] < sminY) sminY = p[1];
                                        if (p[0] > smaxX) smaxX = p[0];
                                        if (p[1] > smaxY) smaxY = p[1];
                                        if (i == 0) offsetZ = height1 - p[1];
                                        sectPoints[sn] = p[0];
                                        sn++;
                                        sectPoints[sn] = p[1];
                                        sn++;
                                        sectPoints[sn] = p[2];
                                        sn++;
                                    }
                                    // 截面移到原点
                                    for (int i = 0; i < sectcount; i += 3)
                                    {
                                        // Subtracting the minimums puts the section's lower-left
                                        // corner at 0, 0; x values from 5 to 25 become 0 to 20.
                                        sectPoints[i] -= sminX;
                                        sectPoints[i + 1] -= sminY;
                                    }
                                    double sectMinY = 999999999;
                                    for (int i = 0; i < sectPoints.Length; i += 3)
                                    {
                                        if (sectPoints[i + 1] < sectMinY)
                                        {
                                            sectMinY = sectPoints[i + 1];
                                        }
                                    }
                                    offsetZ += sectMinY;
                                    // 放样路径
                                    double[] PathStart = new double[3];
                                    // Path points are offset by the part's x and y and raised by
                                    // offsetZ. With x 100 and offsetZ 80, the path entry "0,0,0"
                                    // becomes (100, y, 80).
                                    string[] pathitems = pathdata.Split(';');
                                    int pathcount = pathitems.Length * 3;
                                    double[] pathPoints = new double[pathcount];
                                    int vn = 0;
                                    for (int i = 0; i < pathitems.Length; i++)
                                    {
                                        string[] p1 = pathitems[i].Split(',');
                                        pathPoints[vn] = Convert.ToDouble(p1[0]) + x;
                                        vn++;
                                        pathPoints[vn] = Convert.ToDouble(p1[1]) + y;
                                        vn++;
                                        pathPoints[vn] = Convert.ToDouble(p1[2]);
                                        if (i == 0)
                                        {
                                            PathStart[0] = Convert.ToDouble(p1[0]) + x;
                                            PathStart[1] = Convert.ToDouble(p1[1]) + y;
                                            PathStart[2] = Convert.ToDouble(p1[2]) + offsetZ;
                                        }
                                        pathPoints[vn] += offsetZ;
                                        vn++;
                                    }
                                    // The section's area is taken while it is still flat in x and
                                    // y. Only its sign is used, against the path area's sign, to
                                    // decide whether a closed path is reversed.
                                    double sectArea = BuiltMethod.get_pline_area(sectPoints);
                                    // 截面竖起来
                                    for (int i = 0; i < sectcount; i += 3)
                                    {
                                        // Swapping y and z stands the section up in the x-z plane,
                                        // so (10, 5, 0) becomes (10, 0, 5).
                                        double temp = sectPoints[i + 2];
                                        sectPoints[i + 2] = sectPoints[i + 1];
                                        sectPoints[i + 1] = temp;
                                    }
                                    // 路径起始段是否斜向
                                    bool slant = false;
                                    // The first path segment counts as slanted when it changes
                                    // both x and y. A segment from 0,0 to 100,100 is slanted; one
                                    // from 0,0 to 100,0 is not.
                                    if (pathPoints[0] != pathPoints[3] && pathPoints[1] != pathPoints[4]) slant = true;
                                    double lminX = 9999999;
                                    double lmaxX = -9999999;
                                    double lminY = 9999999;
                                    double lmaxY = -9999999;
                                    double lminZ = 9999999;
                                    double lmaxZ = -9999999;
                                    for (int i = 0; i < sectcount; i += 3)
                                    {
                                        // 封闭的直角路径按45度斜切
                                        if (cObject.Transform.closed == 1 && !slant)
                                        {
                                            // For a closed path whose first segment is not
                                            // slanted, each section x grows by √2; for example, 10
                                            // becomes about 14.14. The bounds are gathered after
                                            // this stretch.
                                            sectPoints[i] = sectPoints[i] * Math.Sqrt(2);
                                        }
                                        if (sectPoints[i] > lmaxX) lmaxX = sectPoints[i];
                                        if (sectPoints[i] < lminX) lminX = sectPoints[i];
                                        if (sectPoints[i + 1] > lmaxY) lmaxY = sectPoints[i + 1];
                                        if (sectPoints[i + 1] < lminY) lminY = sectPoints[i + 1];
                                        if (sectPoints[i + 2] > lmaxZ) lmaxZ = sectPoints[i + 2];
                                        if (sectPoints[i + 2] < lminZ) lminZ = sectPoints[i + 2];
                                    }
                                    int startIndex = 0;
                                    for (int i = 0; i < sectcount; i += 3)
                                    {
                                        // A two-point path mirrors x within its bounds, and every
                                        // path mirrors z. With x from 0 to 20, x = 5 becomes 15.
                                        if (pathitems.Length == 2) sectPoints[i] = lmaxX + lminX - sectPoints[i];
                                        sectPoints[i + 2] = lmaxZ + lminZ - sectPoints[i + 2];
                                        // startIndex marks the first point lying on the left edge.
                                        // If the section already starts on that edge, startIndex
                                        // stays 0.
                                        if (sectPoints[i] == lminX && startIndex == 0 && sectPoints[0] != lminX) startIndex = i;
                                    }
                                    // 以最左点为起点重新排列截面
                                    double[] sortedPoints = new double[sectcount];
                                    // The section is rotated in order so it starts at startIndex
                                    // and wraps around. Four points whose leftmost is the third
                                    // (startIndex 6) come out in the order 3, 4, 1, 2.
                                    int sortedcount = 0;
                                    for (int i = startIndex; i < sectcount; i += 3)
                                    {
                                        sortedPoints[i - startIndex] = sectPoints[i];
                                        sortedPoints[i - startIndex + 1] = sectPoints[i + 1];
                                        sortedPoints[i - startIndex + 2] = sectPoints[i + 2];
                                        sortedcount += 3;
                                    }
                                    for (int i = 0; i < startIndex; i += 3)
                                    {
                                        sortedPoints[sortedcount + i] = sectPoints[i];
                                        sortedPoints[sortedcount + i + 1] = sectPoints[i + 1];
                                        sortedPoints[sortedcount + i + 2] = sectPoints[i + 2];
                                    }
                                    Acad3DPolyline sectLine = newAcadDocument.ModelSpace.Add3DPoly(sortedPoints);
                                    sectLine.Closed = true;
                                    double pathArea = BuiltMethod.get_pline_area(pathPoints);
                                    // 路径方向与截面相反时反转路径
                                    if (cObject.Transform.closed == 1 && pathArea < 0 && sectArea > 0)
                                    {
                                        // Reversal keeps the first point and lists the rest
                                        // backwards, so A, B, C, D becomes A, D, C, B. It happens
                                        // only for a closed path with a negative area when the
                                        // section's area is positive.
                                        double[] reversed = new double[pathPoints.Length];
                                        for (int i = 0; i < pathPoints.Length / 3; i++)
                                        {
                                            if (i == 0)
                                            {
                                                reversed[0] = pathPoints[0];
                                                reversed[1] = pathPoints[1];
                                                reversed[2] = pathPoints[2];
                                            }
                                            else
                                            {
                                                reversed[3 * i] = pathPoints[pathPoints.Length - 3 * i];
                                                reversed[3 * i + 1] = pathPoints[pathPoints.Length - 3 * i + 1];
                                                reversed[3 * i + 2] = pathPoints[pathPoints.Length - 3 * i + 2];
                                            }
                                        }
                                        pathPoints = reversed;
                                    }
                                    pathArea = BuiltMethod.get_pline_area(pathPoints);
                                    // rotateAngle starts as the heading of the first path segment,
                                    // for example 0 for a run along +x. A closed path whose first
                                    // segment is not slanted adds an eighth turn; every other path
                                    // adds a quarter turn. The added turn is negated when the path
                                    // area is positive.
                                    double rotateAngle = Math.Atan2(pathPoints[4] - pathPoints[1], pathPoints[3] - pathPoints[0]);
                                    int sign = 1;
                                    if (pathArea > 0) sign = -1;
                                    if (cObject.Transform.closed == 1 && !slant) rotateAngle += sign * Math.PI / 4;
                                    else rotateAngle += sign * Math.PI / 2;
                                    // Side -1 adds a half turn. A 矩形截面 section with Side -1 on a
                                    // negative-area path removes it again, ending where Side 1
                                    // would.
                                    if (cObject.Transform.Side == -1) rotateAngle += Math.PI;
                                    if (cObject.Sect == "矩形截面" && cObject.Transform.Side == -1 && pathArea < 0) rotateAngle -= Math.PI;
                                    // The section turns about its own first vertex, the same point
                                    // that is later moved onto the path.
                                    SectStart = sectLine[0];
                                    sectLine.Rotate(SectStart, rotateAngle);
                                    // AddPolyline takes x,y,z triples. The path is closed only
                                    // when the transform's closed flag is 1.
                                    AcadPolyline pathLine = newAcadDocument.ModelSpace.AddPolyline(pathPoints);
                                    if (cObject.Transform.closed == 1)
                                    {
                                        pathLine.Closed = true;
                                    }
                                    double[] pathFirst = new double[3];
                                    pathFirst = pathLine[0];
                                    // Two moves place the section. First its first vertex goes
                                    // onto the path start; then, with pathFirst's z set to 0, it
                                    // goes onto that point at z 0. A path start of (100, 50, 80)
                                    // ends with the vertex at (100, 50, 0).
                                    sectLine.Move(SectStart, pathFirst);
                                    pathFirst[2] = 0;
                                    sectLine.Move(sectLine[0], pathFirst);
                                    Acad3DPolyline[] sectLines = new Acad3DPolyline[1];
                                    sectLines[0] = sectLine;
                                    AcadRegion sectRegion = newAcadDocument.ModelSpace.AddRegion(sectLines)[0];
                                    // 扫掠
                                    solidbox = newAcadDocument.ModelSpace.AddExtrudedSolidAlongPath(sectRegion, pathLine);
                                    // Path, region and section are helpers for the sweep, and all
                                    // three are deleted after it.
                                    pathLine.Delete();
                                    sectRegion.Delete();
                                    sectLine.Delete();
                                    // The solid's bottom centre is moved to the part's z, leaving
                                    // x and y unchanged. A bounding box from z 40 to 120 with z =
                                    // 0 moves the solid down 40.
                                    solidbox.GetBoundingBox(out object minPoint2, out object maxPoint2);
                                    double[] bottomCenter = new double[3];
                                    bottomCenter[0] = ((maxPoint2 as double[])[0] + (minPoint2 as double[])[0]) / 2;
                                    bottomCenter[1] = ((maxPoint2 as double[])[1] + (minPoint2 as double[])[1]) / 2;
                                    bottomCenter[2] = (minPoint2 as double[])[2];
                                    double[] target = new double[3];
                                    target[0] = ((maxPoint2 as double[])[0] + (minPoint2 as double[])[0]) / 2;
                                    target[1] = ((maxPoint2 as double[])[1] + (minPoint2 as double[])[1]) / 2;
                                    target[2] = z;
                                    solidbox.Move(bottomCenter, target);
                                    // Loft solids are also turned about the group origin by angle,
                                    // the same call used for the group's dimensions.
                                    BuiltMethod.RotateMethod(origin, angle, solidbox);
                                }
                                #endregion
                                #region 横铁
                                else if (cObject.cclass == "hbar")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // Horizontal bars are placed from x1, y1 and z1, and their
                                    // profile lies in a plane of constant x.
                                    x = Convert.ToDouble(t1.x1);
                                    y = Convert.ToDouble(t1.y1);
                                    z = Convert.ToDouble(t1.z1);
                                    // 长宽高确定
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);
                                    height1 = Convert.ToDouble(t1.height);
                                    shapedata = t1.shapedata;
                                    string mapdir = cObject.Material.MapDir;// 材质的位置
                                    double[] width2P = new double[3];
                                    width2P[0] = Convert.ToDouble(t1.x2);
                                    width2P[1] = Convert.ToDouble(t1.y2);
                                    width2P[2] = Convert.ToDouble(t1.z2);

                                    List<double[]> PlistTemp = new List<double[]>();
                                    List<double[,]> finalpList = new List<double[,]>();
                                    // 扁铁类型的绘制
                                    int Direction = BuiltMethod.Direction(width1, length1, height1);
                                    // Profile points take the first point's x, shift y by half the
                                    // length, and keep z. With length1 200 and a first x of 3,
                                    // "3,10,20" becomes (3, 110, 20).
                                    string[] psplit = shapedata.Split(';');
                                    int count = psplit.Length * 3;
                                    double[] pd1 = new double[count];
                                    int n = 0;
                                    double pz11 = 0;

                                    for (int i = 0; i < psplit.Length; i++)
                                    {
                                        string[] p1 = psplit[i].Split(',');
                                        double[] p = new double[4];
                                        p[0] = Convert.ToDouble(p1[0]);
                                        p[1] = Convert.ToDouble(p1[1]);
                                        p[2] = Convert.ToDouble(p1[2]);
                                        PlistTemp.Add(p);
                                        if (i == 0)
                                        {
                                            pz11 = p[0];
                                        }
                                        pd1[n] = pz11;
                                        n++;
                                        pd1[n] = p[1] + length1 / 2;
                                        n++;
                                        pd1[n] = p[2];
                                        n++;
                                    }
                                    Acad3DPolyline pline = newAcadDocument.ModelSpace.Add3DPoly(pd1);

                                    pline.Closed = true;
                                    Acad3DPolyline[] plines = new Acad3DPolyline[1];
                                    plines[0] = pline;
                                    bool isHybird = false;
                                    AcadRegion bottomRegion = null;
                                    try
                                    {
                                        // If AddRegion fails on the profile, the catch builds a
                                        // plain rectangle at x = pz11 spanning y to y + length1
                                        // and z to z + w. It moves the rectangle by x, y, z and
                                        // makes the region from it.
                                        bottomRegion = newAcadDocument.ModelSpace.AddRegion(plines)[0];
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // In this fallback the names are swapped: minz ends as the
                                        // largest z and maxz as the smallest, so w is the
                                        // profile's z span.
                                        double maxX = 9999999;
                                        double maxy = -9999999;
                                        double minX = 9999999;
                                        double miny = -9999999;
                                        double maxz = 9999999;
                                        double minz = -9999999;
                                        for (int p = 0; p < count; p += 3)
                                        {
                                            // 按照角度偏移
                                            pd1[p] = pd1[p] / Math.Sin(45);
                                            pd1[p] = -pd1[p];
                                            if (pd1[p] > maxy) maxy = pd1[p];
                                            if (pd1[p] < (maxX)) maxX = pd1[p];
                                            if (pd1[p + 1] > miny) miny = pd1[p + 1];
                                            if (pd1[p + 1] < (minX)) minX = pd1[p + 1];
                                            if (pd1[p + 2] > minz) minz = pd1[p + 2];
                                            if (pd1[p + 2] < (maxz)) maxz = pd1[p + 2];

                                        }
                                        double w = minz - maxz;
                                        double[] p1 = new double[12];
                                        p1[0] = pz11;
                                        p1[1] = y;
                                        p1[2] = z;
                                        p1[3] = pz11;
                                        p1[4] = y;
                                        p1[5] = z + w;
                                        p1[6] = pz11;
                                        p1[7] = y + length1;
                                        p1[8] = z + w;
                                        p1[9] = pz11;
                                        p1[10] = y + length1;
                                        p1[11] = z;
                                        Acad3DPolyline pline1 = newAcadDocument.ModelSpace.Add3DPoly(p1);
                                        pline1.Closed = true;
                                        double[] basePoint2 = new double[3];
                                        basePoint2[0] = 0;
                                        basePoint2[1] = 0;
                                        basePoint2[2] = 0;

                                        double[] f = new double[3];
                                        f[0] = x;
                                        f[1] = y;
                                        f[2] = z;
                                        pline1.Move(basePoint2, f);
                                        Acad3DPolyline[] plines1 = new Acad3DPolyline[1];
                                        plines1[0] = pline1;
                                        bottomRegion = newAcadDocument.ModelSpace.AddRegion(plines1)[0];
                                        pline1.Delete();
                                        isHybird = true;

                                    }
                                    try
                                    {
                                        // 板块绘制
                                        if (cObject.Transform.Shape != null)
                                        {
                                            List<Model.Position> shape = new List<Position>();
                                            // getShape2 receives an extra true argument here. The
                                            // outline it yields gets the ay-based rotation before
                                            // being moved.
                                            BuiltMethod.getShape2(cObject.Transform.Shape, shape, true);

                                            //按照shape的规则进行旋转和移动
                                            double[] polyLineSolidPoints = new double[shape.Count * 2];
                                            int num = 0;
                                            foreach (Model.Position point in shape)
                                            {
                                                polyLineSolidPoints[num] = point.X;
                                                num++;
                                                polyLineSolidPoints[num] = point.Y;
                                                num++;
                                            }
                                            polylineBox = newAcadDocument.ModelSpace.AddLightWeightPolyline(polyLineSolidPoints);//创建多线段
                                            polylineBox.Closed = true;
                                            // These are the same counting and drawing passes as
                                            // for flat bars. Both must keep identical steps and
                                            // tests, since dim is sized from n2.
                                            int n1 = 0;
                                            int n2 = 0;
                                            // 获取实体的坐标

                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n1 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            n2++;
                                                        }
                                                        n1++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            n2++;
                                                            i += 6;
                                                        }
                                                    }

                                                }
                                                i++;
                                            }
                                            dim = new AcadDimAligned[n2];
                                            int n3 = 0;
                                            int n4 = 0;
                                            // 获取实体的坐标
                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n3 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 2], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].TrueColor = color;// 颜色
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                        }
                                                        n3++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 4], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].TrueColor = color;// 颜色
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                            i += 6;
                                                        }
                                                    }

                                                }
                                                i++;
                                            }
                                            for (int i = 0; i < (shape.ToArray()).Length; i++)
                                            {
                                                if (shape.ToArray()[i].R != 0)
                                                    // 绘制一个1/4为凸度
                                                    polylineBox.SetBulge(i, Math.Tan(shape.ToArray()[i].R / 4));
                                            }
                                            // Before the move, the outline and dimensions get the
                                            // same RotateMethod call about MoveP, the world
                                            // origin, with ay mapped first. An ay of 0 becomes 90,
                                            // a negative ay gains 180 (so -30 becomes 150), and a
                                            // positive ay passes unchanged.
                                            double[] MoveP = new double[3];
                                            MoveP[0] = 0;
                                            MoveP[1] = 0;
                                            MoveP[2] = 0;
                                            double[] MoveP1 = new double[3];
                                            MoveP1[0] = x;
                                            MoveP1[1] = y;
                                            MoveP1[2] = z;
                                            // 利用值等于90和0是不一样
                                            if (ay == 0)
                                                BuiltMethod.RotateMethod(MoveP, az, polylineBox, ax, 90);
                                            else if (ay < 0)
                                                BuiltMethod.RotateMethod(MoveP, az, polylineBox, ax, ay + 180);
                                            else BuiltMethod.RotateMethod(MoveP, az, polylineBox, ax, ay);
                                            // xy进行旋转
                                            if (ay == 0)
                                                BuiltMethod.RotateMethod(MoveP, az, dim, ax, 90);
                                            else if (ay < 0)
                                                BuiltMethod.RotateMethod(MoveP, az, dim, ax, ay + 180);
                                            else BuiltMethod.RotateMethod(MoveP, az, dim, ax, ay);
                                            // The outline and every dimension then move together
                                            // to x1, y1, z1.
                                            polylineBox.Move(MoveP, MoveP1);
                                            for (int i = 0; i < dim.Length; i++)
                                            {
                                                dim[i].Move(MoveP, MoveP1);
                                            }
                                            AcadLWPolyline[] plines2 = new AcadLWPolyline[1];
                                            plines2[0] = polylineBox;
                                            AcadRegion bottomRegion1 = newAcadDocument.ModelSpace.AddRegion(plines2)[0];
                                            polylineBox.Delete();
                                            bottomRegion.Delete();
                                            bottomRegion = bottomRegion1;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                    }
                                    double[] Direction1 = new double[3];
                                    Direction1 = bottomRegion.Normal;// 矢量向左为正，向右为负

                                    // Extrusion runs along the region's normal in x. A normal
                                    // pointing toward -x makes the width negative, so the bar
                                    // still extends width1 toward +x.
                                    double extrudeWidth = width1;
                                    if (Direction1[0] < 0)
                                    {
                                        extrudeWidth = -width1;
                                    }
                                    solidbox = newAcadDocument.ModelSpace.AddExtrudedSolid(bottomRegion, extrudeWidth, 0.0);
                                    bottomRegion.Delete();
                                    pline.Delete();

                                    // 如果多个隔层
                                    if (!(cObject.Transform.shapewidth == 0))
                                    {
                                        // 水平的
                                        double maxX = 9999999;
                                        double max = -9999999;
                                        double miny = 9999999;
                                        double maxy1 = -9999999;
                                        double minz = 9999999;
                                        double maxz = -9999999;

                                        for (int p = 0; p < count; p += 3)
                                        {
                                            // 按照角度偏移
                                            pd1[p] = pd1[p] / Math.Sin(45);
                                            pd1[p] = -pd1[p];
                                            if (pd1[p] > max) max = pd1[p];
                                            if (pd1[p] < (maxX)) maxX = pd1[p];
                                            if (pd1[p + 1] > maxy1) maxy1 = pd1[p + 1];
                                            if (pd1[p + 1] < (miny)) miny = pd1[p + 1];
                                            if (pd1[p + 2] > maxz) maxz = pd1[p + 2];
                                            if (pd1[p + 2] < (minz)) minz = pd1[p + 2];
                                        }
                                        // Here the names match, so w is the profile's z span. num
                                        // is the part height over w, rounded by Convert.ToInt32 to
                                        // the nearest integer with ties to even; for example, 300
                                        // / 40 = 7.5 gives 8.
                                        double w = maxz - minz;
                                        int num = Convert.ToInt32(Convert.ToDouble(cObject.Transform.height) / w);
                                        // ArrayRectangular with one row, one column and num levels
                                        // leaves num copies stacked w apart in z, with the
                                        // original solid counting as the first.
                                        solidbox.ArrayRectangular(1, 1, num, 1, 1, w);
                                    }
                                    // Dimensions and bar share one RotateMethod call about Paper,
                                    // with 90 passed in the x position.
                                    BuiltMethod.RotateMethod(Paper, 0, dim, 90, 0);
                                    BuiltMethod.RotateMethod(Paper, 0, solidbox, 90, 0);

                                }
                                #endregion
                                #region 双层管
                                else if (cObject.cclass == "dbar")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // Double tubes read their position from x, y and z. Their
                                    // profile lies in a plane of constant y and is extruded along
                                    // y.
                                    x = Convert.ToDouble(t1.x);
                                    y = Convert.ToDouble(t1.y);
                                    z = Convert.ToDouble(t1.z);
                                    // 长宽高确定
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);
                                    height1 = Convert.ToDouble(t1.height);
                                    shapedata = t1.shapedata;
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    string mapdir = cObject.Material.MapDir;// 材质的位置
                                    // 根据相应的旋转角度进行画图
                                    double[] width2P = new double[3];
                                    width2P[0] = x+width1/2;
                                    width2P[1] = y-length1/2;
                                    width2P[2] = z+height1/2;
                                    int Direction = BuiltMethod.Direction(width1, length1, height1);
                                    List<double[]> PlistTemp = new List<double[]>();
                                    List<double[,]> finalpList = new List<double[,]>();

                                    // Each point keeps its x and uses its third value as z, but
                                    // takes the first point's y. "0,5,0;30,7,10" gives (0,5,0) and
                                    // (30,5,10).
                                    string[] psplit = shapedata.Split(';');
                                    int count = psplit.Length * 3;
                                    double[] pd1 = new double[count];
                                    int n = 0;
                                    double pz11 = 0;

                                    for (int i = 0; i < psplit.Length; i++)
                                    {
                                        string[] p1 = psplit[i].Split(',');
                                        double[] p = new double[4];
                                        p[0] = Convert.ToDouble(p1[0]);
                                        p[1] = Convert.ToDouble(p1[1]);
                                        p[2] = 0.0;
                                        p[3] = Convert.ToDouble(p1[2]);
                                        PlistTemp.Add(p);
                                        if (i == 0)
                                        {
                                            pz11 = p[1];
                                        }
                                        pd1[n] = p[0];
                                        n++;
                                        pd1[n] = pz11;
                                        n++;
                                        pd1[n] = p[3];
                                        n++;
                                    }
                                    Acad3DPolyline pline = null;
                                    Acad3DPolyline[] plines = null;
                                    AcadRegion bottomRegion = null;


                                    // The tube profile region has no fallback, so a failing
                                    // AddRegion here throws to the outer catch and ends the rack
                                    // loop.
                                    pline = newAcadDocument.ModelSpace.Add3DPoly(pd1);
                                    pline.Closed = true;
                                    plines = new Acad3DPolyline[1];
                                    plines[0] = pline;
                                    bottomRegion = newAcadDocument.ModelSpace.AddRegion(plines)[0];

                                    #region 模块化复杂板子
                                    try
                                    {
                                        // 板块绘制
                                        if (cObject.Transform.Shape != null)
                                        {
                                            List<Model.Position> shape = new List<Position>();
                                            BuiltMethod.getShape2(cObject.Transform.Shape, shape);

                                            //按照shape的规则进行旋转和移动
                                            double[] polyLineSolidPoints = new double[shape.Count * 2];
                                            int num = 0;
                                            foreach (Model.Position point in shape)
                                            {
                                                polyLineSolidPoints[num] = point.X;
                                                num++;
                                                polyLineSolidPoints[num] = point.Y;
                                                num++;
                                            }
                                            polylineBox = newAcadDocument.ModelSpace.AddLightWeightPolyline(polyLineSolidPoints);//创建多线段
                                            polylineBox.Closed = true;
                                            int n1 = 0;
                                            int n2 = 0;

                                            // 获取实体的坐标
                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n1 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            n2++;
                                                        }
                                                        n1++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            n2++;
                                                            i += 6;
                                                        }
                                                    }

                                                }
                                                i++;
                                            }
                                            dim = new AcadDimAligned[n2];
                                            int n3 = 0;
                                            int n4 = 0;
                                            // 获取实体的坐标
                                            for (int i = 0; i < polyLineSolidPoints.Length; i = i + 2)
                                            {
                                                double[] LpTwoPropos2 = new double[3];
                                                double[] PointText31 = new double[3];
                                                double[] PointText41 = new double[3];

                                                double px11 = polyLineSolidPoints[i];
                                                double py11 = polyLineSolidPoints[i + 1];
                                                double px21 = 0.0;
                                                double py21 = 0.0;
                                                if (i + 2 < polyLineSolidPoints.Length)
                                                {
                                                    px21 = polyLineSolidPoints[i + 2];
                                                    py21 = polyLineSolidPoints[i + 3];
                                                }
                                                else
                                                { px21 = polyLineSolidPoints[0]; py21 = polyLineSolidPoints[1]; i += polyLineSolidPoints.Length; }
                                                // 获取宽度和高度的起始和终止判断
                                                if (px11 != 0 && py11 != 0 && px11 != height1 && py21 != length1)
                                                {
                                                    // 计算长度的线性标注，注意标注的顺序
                                                    if (n3 == 0)
                                                    {
                                                        if (px11 != 0 && px11 != height1)
                                                        {
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 2], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i - 4], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].TrueColor = color;// 颜色
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                        }
                                                        n3++;
                                                    }
                                                    else
                                                    {
                                                        if (px21 != 0 && px21 != height1)
                                                        {
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, LpTwoPropos2);// 标记宽度
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 4], 0, 0, PointText31);
                                                            Model.SetPoint.ConvertPoint(polyLineSolidPoints[i + 2], 0, 0, PointText41);// 标记宽度
                                                            dim[n4] = newAcadDocument.ModelSpace.AddDimAligned(LpTwoPropos2, PointText31, PointText41);
                                                            dim[n4].TextHeight = 17;
                                                            dim[n4].ArrowheadSize = 1;
                                                            dim[n4].DecimalSeparator = ".";
                                                            dim[n4].TrueColor = color;// 颜色
                                                            dim[n4].TextColor = ACAD_COLOR.acRed;
                                                            dim[n4].Rotate3D(LpTwoPropos2, PointText31, 90);
                                                            n4++;
                                                            i += 6;
                                                        }
                                                    }
                                                }
                                                i++;
                                            }
                                            for (int i = 0; i < (shape.ToArray()).Length; i++)
                                            {
                                                if (shape.ToArray()[i].R != 0)
                                                    // 绘制一个1/4为凸度
                                                    polylineBox.SetBulge(i, Math.Tan(shape.ToArray()[i].R / 4));
                                            }
                                            double[] MoveP = new double[3];
                                            MoveP[0] = 0;
                                            MoveP[1] = 0;
                                            MoveP[2] = 0;
                                            double[] MoveP1 = new double[3];
                                            MoveP1[0] = x;
                                            MoveP1[1] = y;
                                            MoveP1[2] = z;
                                            // The Shape outline goes through RotateMethod with ax
                                            // reduced by 90 before it moves to x, y, z, and the
                                            // dimensions get the same call.
                                            BuiltMethod.RotateMethod(MoveP, az, polylineBox, ax - 90, ay);
                                            BuiltMethod.RotateMethod(MoveP, az, dim, ax - 90, ay);
                                            polylineBox.Move(MoveP, MoveP1);

                                            AcadLWPolyline[] plines2 = new AcadLWPolyline[1];
                                            plines2[0] = polylineBox;
                                            AcadRegion bottomRegion1 = newAcadDocument.ModelSpace.AddRegion(plines2)[0];
                                            polylineBox.Delete();
                                            bottomRegion.Delete();
                                            bottomRegion = bottomRegion1;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                    }
                                    #endregion
                                    double[] Direction1 = new double[3];
                                    Direction1 = bottomRegion.Normal;
                                    // A normal pointing toward -y makes the extrusion length
                                    // negative, so the tube still runs length1 toward +y.
                                    if (Direction1[1] < 0)
                                    {
                                        length1 = -length1;
                                    }
                                    solidbox = newAcadDocument.ModelSpace.AddExtrudedSolid(bottomRegion, length1, 0.0);
                                    bottomRegion.Delete();
                                    pline.Delete();
                                    // From here tubes follow the panel steps: the same two
                                    // RotateMethod calls about Paper for dimensions and solid,
                                    // then a -300 shift in x.
                                    BuiltMethod.RotateMethod(Paper, 90, dim, 0, 0);
                                    BuiltMethod.RotateMethod(Paper, 90, solidbox);
                                    BuiltMethod.RotateMethod(Paper, 0, solidbox, 0, -90);
                                    BuiltMethod.RotateMethod(Paper, 0, dim, 0, -90);
                                    // 单挂一起移动到Paper坐标
                                    // 如果是单个的那么此坐标需要重构
                                    for (int i = 0; i < dim.Length; i++)
                                    {
                                        dim[i].Move(Paper, Paper2);
                                    }
                                    solidbox.Move(Paper, Paper2);
                                }
                                #endregion
                                #region 放样
                                else if(cObject.cclass=="loftframe")
                                {
                                    // 获取坐标备用
                                    t1 = cObject.Transform;
                                    // Loft frames sweep the section along the path. The section is
                                    // reshaped for the path's first direction, stretched,
                                    // mirrored, and turned by the corner where the path starts.
                                    // After the sweep, the solid is given a quarter turn and
                                    // centred on the part's box.
                                    x = Convert.ToDouble(t1.x);
                                    y = Convert.ToDouble(t1.y);
                                    z = Convert.ToDouble(t1.z);
                                    // 长宽高确定
                                    length1 = Convert.ToDouble(t1.length);
                                    width1 = Convert.ToDouble(t1.width);
                                    height1 = Convert.ToDouble(t1.height);
                                    shapedata = t1.shapedata;
                                    pathdata = t1.pathdata;
                                    closed = t1.closed;
                                    PosType = t1.PosType;
                                    az = Convert.ToDouble(t1.az);
                                    ax = Convert.ToDouble(t1.ax);
                                    ay = Convert.ToDouble(t1.ay);
                                    string mapdir = cObject.Material.MapDir;

                                    // 根据相应的旋转角度进行画图
                                    double[] width2P = new double[3];
                                    width2P[0] = x+width1/2;
                                    width2P[1] = y+length1/2;
                                    width2P[2] = z+height1/2;
                                    // 截面
                                    string[] pshapedata = shapedata.Split(';');
                                    int pshapedatacount = pshapedata.Length * 3;   // 放样总个数
                                    double[] pshapedata1 = new double[pshapedatacount];
                                    int pn = 0;
                                    double[] BasePoint3 = new double[3];
                                    double offsetHeight = 0;
                                    double firstZ = 0;
                                    for (int i = 0; i < pshapedata.Length; i++)
                                    {
                                        // The AZ test is a string comparison: only the exact text
                                        // "-90.0" swaps a point's x and y, so "-90" leaves them as
                                        // they are. Every point then takes the first point's z.
                                        string[] p1 = pshapedata[i].Split(',');
                                        double[] p = new double[4];
                                        // 组合旋转-90度时截面的xy互换
                                        if (cObject.AZ != null && cObject.AZ == "-90.0")
                                        {
                                            p[0] = Convert.ToDouble(p1[1]);
                                            p[1] = Convert.ToDouble(p1[0]);
                                            p[2] = Convert.ToDouble(p1[2]);
                                        }
                                        else
                                        {
                                            p[0] = Convert.ToDouble(p1[0]);
                                            p[1] = Convert.ToDouble(p1[1]);
                                            p[2] = Convert.ToDouble(p1[2]);
                                        }
                                        if (i == 0)
                                        {
                                            // offsetHeight is height1 minus the first section y;
                                            // for example, 100 - 20 = 80. It lifts every path z,
                                            // and StartPoint is the first path point lifted the
                                            // same way.
                                            offsetHeight = height1 - p[1];
                                            firstZ = p[2];
                                        }
                                        pshapedata1[pn] = p[0];
                                        pn++;
                                        pshapedata1[pn] = p[1];
                                        pn++;
                                        pshapedata1[pn] = firstZ;
                                        pn++;
                                    }

                                    // 放样路径
                                    double[] StartPoint = new double[3];
                                    // Path entries are x,y,z triples. x and y are used as given,
                                    // with no part offset here, and z is raised by offsetHeight.
                                    string[] pathdata1 = pathdata.Split(';');
                                    int pathdatacount = pathdata1.Length * 3;   // 放样总个数
                                    double[] pathdata11 = new double[pathdatacount];
                                    int vn = 0;
                                    for (int i = 0; i < pathdata1.Length; i++)
                                    {
                                        string[] p1 = pathdata1[i].Split(',');
                                        pathdata11[vn] = Convert.ToDouble(p1[0]);
                                        vn++;
                                        pathdata11[vn] = Convert.ToDouble(p1[1]);
                                        vn++;
                                        pathdata11[vn] = Convert.ToDouble(p1[2]);
                                        if (i == 0)
                                        {
                                            StartPoint[0] = Convert.ToDouble(p1[0]);
                                            StartPoint[1] = Convert.ToDouble(p1[1]);
                                            StartPoint[2] = Convert.ToDouble(p1[2]) + offsetHeight;
                                        }
                                        pathdata11[vn] += offsetHeight;
                                        vn++;
                                    }
                                    // 路径沿x方向为1，否则为0
                                    int pathDir = 0;
                                    // pathDir is 1 when the first two path points differ in x,
                                    // meaning the first segment runs along x; otherwise it is 0.
                                    if (pathdata11[0] - pathdata11[3] != 0) pathDir = 1;
                                    for (int i = 0; i < pshapedatacount; i += 3)
                                    {
                                        // With pathDir 0, the section stands up by swapping y and
                                        // z. With pathDir 1, after that swap, x takes the old z
                                        // and y becomes -1.5 times the old x, so (10, 5, 0)
                                        // becomes (0, -15, 5).
                                        double temp= pshapedata1[i + 2];
                                        if (pathDir == 0)
                                        {
                                            pshapedata1[i + 2] = pshapedata1[i + 1];
                                            pshapedata1[i + 1] = temp;
                                        }
                                        else
                                        {
                                            pshapedata1[i + 2] = pshapedata1[i + 1];
                                            pshapedata1[i + 1] = temp;
                                            temp= pshapedata1[i];
                                            pshapedata1[i] = pshapedata1[i + 1];
                                            pshapedata1[i + 1] = -temp-temp/2;

                                        }
                                    }



                                    double ppp1 = 9999999;
                                    double ppk = -9999999;
                                    double pp1 = 9999999;
                                    double ppy2 = -9999999;
                                    double ppz1 = 9999999;
                                    double pzk = -9999999;
                                    for (int i = 0; i < pshapedatacount; i += 3)
                                    {
                                        // 按照角度偏移
                                        // 利用原始的高度--旋转45度符合要求---计算长度总和
                                        pshapedata1[i] = Math.Sqrt(pshapedata1[i] * pshapedata1[i] + pshapedata1[i] * pshapedata1[i]);
                                        pshapedata1[i] = -pshapedata1[i];
                                        if (pshapedata1[i] > ppk) ppk = pshapedata1[i];
                                        if (pshapedata1[i] < (ppp1)) ppp1 = pshapedata1[i];
                                        if (pshapedata1[i + 1] > ppy2) ppy2 = pshapedata1[i + 1];
                                        if (pshapedata1[i + 1] < (pp1)) pp1 = pshapedata1[i + 1];
                                        if (pshapedata1[i + 2] > pzk) pzk = pshapedata1[i + 2];
                                        if (pshapedata1[i + 2] < (ppz1)) ppz1 = pshapedata1[i + 2];
                                    }
                                    // 线条的绘制
                                    AcadPolyline pathLine = null;
                                    // The path is closed here regardless of the transform's closed
                                    // flag.
                                    pathLine = newAcadDocument.ModelSpace.AddPolyline(pathdata11);
                                    pathLine.Closed = true;      // 封闭曲线
                                    for (int i = 0; i < pshapedatacount; i += 3)
                                    {
                                        // 按照角度偏移
                                        if (pathDir == 0)
                                        {
                                            // Mirroring within the bounds applies to x for pathDir
                                            // 0, to y for pathDir 1, and to z in both cases. With
                                            // x from -20 to 0, x = -5 becomes -15.
                                            pshapedata1[i] = ppk + ppp1 - pshapedata1[i];
                                        }
                                        else
                                        {
                                            pshapedata1[i + 1] = ppy2 + pp1 - pshapedata1[i + 1];
                                        }
                                        pshapedata1[i + 2] = pzk + ppz1 - pshapedata1[i + 2];
                                    }
                                    Acad3DPolyline pline = newAcadDocument.ModelSpace.Add3DPoly(pshapedata1);
                                    pline.Closed = true;
                                    // 需要配合相应的放样路径进行绘制
                                    BasePoint3[0] = ppp1;
                                    BasePoint3[1] = pshapedata1[1];
                                    BasePoint3[2] = pshapedata1[2];
                                    double min = 9999999;
                                    double min1 = 9999999;
                                    double max1 = -999999;
                                    double max2 = -999999;

                                    // The path's x and y bounds choose the section turn. Starting
                                    // at min x, min y gives +π/4; min x, max y gives -π/4; max x,
                                    // max y gives -3π/4; and max x, min y gives +3π/4. A start at
                                    // none of these corners leaves the section unturned. The
                                    // comparisons are exact.
                                    for (int i = 0; i < pathdata11.Length; i += 3)
                                    {
                                        if (pathdata11[i] < min)
                                        {
                                            min = pathdata11[i];
                                        }
                                        if (pathdata11[i] > max1)
                                        {
                                            max1 = pathdata11[i];
                                        }
                                        if (pathdata11[i + 1] < min1)
                                        {
                                            min1 = pathdata11[i + 1];
                                        }
                                        if (pathdata11[i + 1] > max2)
                                        {
                                            max2 = pathdata11[i + 1];
                                        }

                                    }
                                    // 判断放样开始
                                    if ((StartPoint[0] == min) && (StartPoint[1] == min1))
                                    {
                                        pline.Rotate(BasePoint3, Math.PI / 4);
                                    }
                                    else if ((StartPoint[0] == min) && (StartPoint[1] == max2))
                                    {
                                        pline.Rotate(BasePoint3, -Math.PI / 4);
                                    }
                                    else if ((StartPoint[0] == max1) && (StartPoint[1] == max2))
                                    {
                                        pline.Rotate(BasePoint3, -Math.PI / 2 - Math.PI / 4);
                                    }
                                    else if ((StartPoint[0] == max1) && (StartPoint[1] == min1))
                                    {
                                        pline.Rotate(BasePoint3, Math.PI / 2 + Math.PI / 4);
                                    }
                                    // After the turn, the pivot moves onto StartPoint, so the
                                    // section sits on the lifted path start before the region is
                                    // made.
                                    pline.Move(BasePoint3, StartPoint);
                                    Acad3DPolyline[] plines11 = new Acad3DPolyline[1];
                                    plines11[0] = pline;
                                    AcadRegion bottomRegionone = newAcadDocument.ModelSpace.AddRegion(plines11)[0];
                                    // 扫掠
                                    solidbox = newAcadDocument.ModelSpace.AddExtrudedSolidAlongPath(bottomRegionone, pathLine);
                                    // 自行增加旋转代码  20150320
                                    double[] rotatePoint1 = new double[3];

                                    Model.SetPoint.ConvertPoint(pathdata11[pathdatacount - 3], pathdata11[pathdatacount - 2], pathdata11[pathdatacount - 1], rotatePoint1);
                                    Model.SetPoint.ConvertPoint(StartPoint[0] + width1, StartPoint[1], StartPoint[2], rotatePoint1);
                                    // The swept solid turns about the axis from StartPoint to
                                    // StartPoint + (width1, 0, 0), a line parallel to x through
                                    // the path start.
                                    solidbox.Rotate3D(StartPoint, rotatePoint1, Math.PI / 2);
                                    pathLine.Delete();
                                    bottomRegionone.Delete();
                                    pline.Delete();
                                    // Path, region and section are deleted. The solid's
                                    // bounding-box centre then moves onto width2P, the centre of
                                    // the part box (x + width1/2, y + length1/2, z + height1/2),
                                    // and the solid is turned about the group origin by angle.
                                    solidbox.GetBoundingBox(out object minPoint1, out object maxPoint1);

                                    double[] center = new double[3];
                                    center[0] = ((Double)(maxPoint1 as double[])[0] + (Double)(minPoint1 as double[])[0]) / 2;
                                    center[1] = ((Double)(maxPoint1 as double[])[1] + (Double)(minPoint1 as double[])[1]) / 2;
                                    center[2] = ((Double)(maxPoint1 as double[])[2] + (Double)(minPoint1 as double[])[2]) / 2;
                                    solidbox.Move(center, width2P);
                                    BuiltMethod.RotateMethod(origin, angle, solidbox);
                                }
                                #endregion
                                // gc is the size key for the material list. It is built for every
                                // part, whatever its class and whether or not geometry was drawn.
                                string gc = "";
                                #region 转换板材信息

                                // Flat bars use the key width*length*height, and all other classes
                                // use height*length*width; height 18, length 400 and width 300
                                // give "18*400*300". The numbers use default double formatting, so
                                // 18.0 prints as 18.
                                if (cObject.cclass == "vbar")// 如果型号是扁铁，则默认
                                {
                                    gc += width1 + "*" + length1 + "*" + height1;
                                }
                                else
                                {
                                    // 板块类型
                                    gc += height1 + "*" + length1 + "*" + width1;
                                }
                                #endregion
                                #region 材料单统计
                                // plates tallies parts by size key. A part adds to the entry
                                // whose key equals its own.
                                if (plates.Count == 0)
                                {
                                    // Tally example: the keys A, B, A give A = 2 and B = 1, kept
                                    // in first-seen order. The first part seeds the list; each
                                    // later part adds to an equal key, or is appended once the
                                    // last entry has been checked.
                                    plate.WidthHeightLength = gc;
                                    plate.PlateCount = 1;
                                    plates.Add(plate);
                                }
                                else
                                {
                                    for (int i = 0; i < plates.Count; i++)
                                    {
                                        if (plates[i].WidthHeightLength == gc)
                                        {
                                            plates[i].PlateCount = plates[i].PlateCount + 1;
                                            break;
                                        }
                                        else if ((i + 1) == plates.Count)
                                        {
                                            plate.WidthHeightLength = gc;
                                            plate.PlateCount = 1;
                                            plates.Add(plate);
                                            break;
                                        }
                                    }
                                }
                                #endregion
                            #region 填充颜色

                            double[] Vertices = new double[10];
                            //1
                            Vertices[0] = 0;
                            Vertices[1] = 0;
                            //2
                            Vertices[2] = 0;
                            Vertices[3] = 0;
                            //3
                            Vertices[4] = 0;
                            Vertices[5] = 0;
                            //4
                            Vertices[6] = 0;
                            Vertices[7] = 0;
                            //5
                            Vertices[8] = 0;
                            Vertices[9] = 0;
                            polylineBox = null;
                            polylineBox = newAcadDocument.ModelSpace.AddLightWeightPolyline(Vertices);
                            AcadAcCmColor color11 = newAcadDocument.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color11.SetRGB(127, 252, 44);
                            polylineBox.TrueColor = color11;
                            #endregion
                        }

                        // 文字文本标注为酒格板份标注
                        double[] plate1 = new double[3];
                        // Material text sits right of the rack at x = 300 + width + 100, with the
                        // heading at y = height / 2 - 100. With width 600 and height 800, the
                        // heading is at (1000, 300), and the tally lines follow at y 230, 180, 130
                        // and onward, 50 apart.
                        plate1[0] = 300 + width + 100;
                        plate1[1] = height / 2 - 100;
                        plate1[2] = 0;
                        AcadText text = newAcadDocument.ModelSpace.AddText("酒格板：" + basecolor + " " + basecode, plate1, 25);
                        // 循环遍历
                        int i1 = 0;
                        foreach (BuiltMethod.SinglePlate plate2 in plates)
                       {
                            i1++;
                            double[] plate3 = new double[3];
                            plate3[0] = 300 + width + 100;
                            plate3[1] = height / 2 - 100 - 20 - i1 * 50;
                            plate3[2] = 0;
                            // Each tally line reads key=count 块, for example "18*400*300=2 块".
                            text = newAcadDocument.ModelSpace.AddText(plate2.WidthHeightLength + "=" + plate2.PlateCount.ToString() + " 块", plate3, 25);
                        }
                        //提示信息
                        double[] MText = new double[3];
                        MText[0] = 300 + width + 100;
                        MText[1] = height / 2 ;
                        MText[2] = 0;
                        AcadText nameText = newAcadDocument.ModelSpace.AddText(basename + ": ", MText, 25);
                        AcadAcCmColor newcolor = newAcadDocument.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                        newcolor.SetRGB(0, 0, 0);
                        nameText.TrueColor = newcolor;
                        // 绘制一个尺寸标注
                        double[] MText1 = new double[3];
                        MText1[0] = 300 + width + 100;
                        MText1[1] = height / 2 - 50;
                        MText1[2] = 0;
                        // Rack variables reduce the printed size. HJC takes twice its value off
                        // height, WJC twice its value off width, and YD its value once off length;
                        // height 800 with HJC 18 becomes 764. These reduced values also drive the
                        // side lines and labels below, while the material text above used the full
                        // height.
                        if (JGJsingle[iii].VarList.Var.Count > 0) 
                        {
                            foreach (Model.Var var in JGJsingle[iii].VarList.Var)
                            {
                                if (var.NickName == "HJC")
                                {
                                    height=height-Convert.ToDouble(var.Value)*2;
                                }
                                if (var.NickName == "WJC")
                                {
                                    width = width - Convert.ToDouble(var.Value) * 2;
                                }
                                if (var.NickName == "YD")
                                {
                                    length = length - Convert.ToDouble(var.Value);
                                }
                            }
                        }
                        // The size line reads 宽 width *高 height *深 length, for example 宽564 *高764
                        // *深420.
                        AcadText sizeText = newAcadDocument.ModelSpace.AddText(("宽" + width + " *高" + height + " *深" + length), MText1, 25);
                        sizeText.TrueColor = newcolor;


                        // 绘制高度的标注在左边
                        Paper[0] = 300;
                        Paper[1] = 0;
                        Paper[2] = 0;
                        Paper2[0] = 300;
                        Paper2[1] = height ;
                        Paper2[2] = 0;
                        AcadLine line = newAcadDocument.ModelSpace.AddLine(Paper, Paper2);
                        newcolor.SetRGB(255, 0, 0);
                        line.TrueColor = newcolor;
                        double[] MText2 = new double[3];
                        MText2[0] = 150;
                        // The height label sits at x 150, halfway up, raised by the number of
                        // characters in the height text. For 764, which has three, y = 382 + 3 =
                        // 385.
                        MText2[1] = 0 + height / 2 + (height.ToString()).Length;
                        MText2[2] = 0;
                        AcadText heightText = newAcadDocument.ModelSpace.AddText(height+ "", MText2, 30);
                        newcolor.SetRGB(255, 0, 0);
                        heightText.TrueColor = newcolor;
                        // 绘制宽度的索引标注
                        Paper[0] = 300 + width;
                        Paper[1] = 0;
                        Paper[2] = 0;
                        Paper2[0] = 300;
                        Paper2[1] = 0;
                        Paper2[2] = 0;
                        AcadLine line3 = newAcadDocument.ModelSpace.AddLine(Paper, Paper2);
                        newcolor.SetRGB(255, 0, 0);
                        line3.TrueColor = newcolor;
                        double[] MText3 = new double[3];
                        MText3[0] = 300 +width/2 ;
                        MText3[1] = -60;
                        MText3[2] = 0;
                        AcadText widthText = newAcadDocument.ModelSpace.AddText(width + "", MText3, 30);
                        newcolor.SetRGB(255, 0, 0);
                        widthText.TrueColor = newcolor;

                        #region 布局视口
                        // 图纸配置
                        AcadPaperSpace paperLayout = newAcadDocument.PaperSpace;
                        try
                        {
                            // From here newAcadDocument refers to the document behind the paper
                            // space, and the later plot, text and save steps use this reference.
                            newAcadDocument = paperLayout.Document;
                            AcadViewports viewportsPage = newAcadDocument.Viewports;
                            AcadBlocks blocks = newAcadDocument.Blocks;
                            // ComposeGroupList needs at least one group. If it is null or empty,
                            // this line throws and the catch skips all viewport setup for this
                            // rack.
                            double an = Math.Round(Convert.ToDouble(ComposeGroupList[0].Transform.az));
                            // 视口的观察方向
                            double frontX = 0;
                            double frontY = -1;
                            double sideX = -1;
                            double sideY = 0;
                            // Only the *Paper_Space block is scanned, and its viewports are picked
                            // by the handles they carry in the template.
                            foreach (AcadBlock block in blocks)
                            {
                                if (block.Name == "*Paper_Space")
                                {
                                    for (int i = 0; i < block.Count; i++)
                                    {
                                        AcadEntity entity = block.Item(i);
                                        // Viewport 18A looks along (-1, 0, 0), 18E along (0, -1,
                                        // 0), and 192 along (0, 0, 1). Each of these three gets
                                        // HideLayer with 文字 and is scaled to fit.
                                        if (entity.Handle == "18A") // 立面的dwg
                                        {
                                            AcadPViewport viewport = entity as AcadPViewport;
                                            BuiltMethod.HideLayer(newAcadDocument, viewport, "文字");
                                            double[] direction = { sideX, sideY, 0 };
                                            viewport.Direction = direction;
                                            viewport.StandardScale = AcViewportScale.acVpScaleToFit;
                                        }
                                        else if (entity.Handle == "18E") // 立面的dwg
                                        {
                                            AcadPViewport viewport = entity as AcadPViewport;
                                            BuiltMethod.HideLayer(newAcadDocument, viewport, "文字");
                                            double[] direction = { frontX, frontY, 0 };
                                            viewport.Direction = direction;
                                            viewport.StandardScale = AcViewportScale.acVpScaleToFit;
                                        }
                                        else if (entity.Handle == "192") // 平面的dwg
                                        {
                                            AcadPViewport viewport = entity as AcadPViewport;
                                            BuiltMethod.HideLayer(newAcadDocument, viewport, "文字");
                                            double[] direction = { 0, 0, 1 };
                                            viewport.Direction = direction;
                                            viewport.StandardScale = AcViewportScale.acVpScaleToFit;
                                        }
                                        else if (entity.Handle == "196")
                                        {
                                            // 轴测dwg
                                            AcadPViewport viewport = entity as AcadPViewport;
                                            // Viewport 196 is made active, the rack document's 文字
                                            // layer is thawed and the active viewport regenerated.
                                            // It then looks along (1, -1, 1), is scaled to fit,
                                            // and gets HideLayer with 标注 instead of 文字.
                                            newAcadDocument.ActivePViewport = viewport;
                                            // This loop walks the rack document's layers and
                                            // thaws 文字 there.
                                            foreach (AcadLayer lay in newAcadDocument.Layers)
                                            {
                                                if (lay.Name == "文字")
                                                {
                                                    lay.Freeze = false;
                                                    newAcadDocument.Regen(AcRegenType.acActiveViewport);
                                                    break;
                                                }
                                            }
                                            double[] direction = { 1, -1, 1 };
                                            viewport.Direction = direction;
                                            viewport.StandardScale = AcViewportScale.acVpScaleToFit;
                                            BuiltMethod.HideLayer(newAcadDocument, viewport, "标注");
                                        }

                                    }
                                }
                            }
                        }
                        catch { }
                        #endregion

                        #region 定义打印样式
                        try
                        {
                            // Plot settings are applied to the active layout before SaveAs and
                            // PlotToFile run. A failure partway through is swallowed, and both
                            // steps go ahead with whatever was already set.
                            newAcadDocument.ActiveLayout.PaperUnits = AcPlotPaperUnits.acMillimeters; //图纸单位为毫米
                            newAcadDocument.ActiveLayout.CenterPlot = true;//布局居中
                            newAcadDocument.ActiveLayout.PlotType = AcPlotType.acExtents;//图限打印
                            newAcadDocument.ActiveLayout.UseStandardScale = true;//使用标准比例
                            newAcadDocument.ActiveLayout.StandardScale = AcPlotScale.acScaleToFit;//采用标准比列
                            newAcadDocument.ActiveLayout.PlotWithPlotStyles = true;//出图时采用打印样式表
                            // BACKGROUNDPLOT 0 plots in the foreground, so PlotToFile completes
                            // before Close runs. QuietErrorMode suppresses plot error messages.
                            newAcadDocument.SetVariable("BACKGROUNDPLOT", 0);//打印时，命令行不显示打印信息
                            newAcadDocument.Plot.QuietErrorMode = true;
                            newAcadDocument.Plot.NumberOfCopies = 1;
                            newAcadDocument.ActiveLayout.RefreshPlotDeviceInfo();// 刷新打印设备信息
                        }
                        catch { }
                        #endregion
                        #region 添加文字标注
                        try
                        {
                            // Text settings come from Config\config.xml beside the executable,
                            // reading TextSize under RootNode. A missing file or node throws, and
                            // the catch leaves the title text out.
                            string exePath = Application.ExecutablePath;
                            int index = exePath.LastIndexOf(Path.DirectorySeparatorChar);
                            string configFilePath = exePath.Substring(0, index) + "\\Config\\config.xml";
                            XmlDocument xmlDoc = new XmlDocument();
                            // A null XmlResolver stops the loader from fetching external DTDs or
                            // entities referenced by the file.
                            xmlDoc.XmlResolver = null;
							xmlDoc.Load(configFilePath);
							XmlNode node = xmlDoc.SelectSingleNode("RootNode");
							string postion = node.SelectSingleNode("./TextPosition").InnerText; //提示信息
							double size = Convert.ToDouble(node.SelectSingleNode("./TextSize").InnerText);
                            string[] pos = postion.Split(';');

                            double[] TextPoint = new double[3];
                            TextPoint[2] = 0;
                            //插入文本
                            TextPoint[0] = 56;//X坐标
                            TextPoint[1] = -8;//Y
                            // The title MText in paper space shows the XML file's name without its
                            // extension. It is placed at (56, -8), 38 wide, at the configured text
                            // height.
                            AcadMText mtext = paperLayout.AddMText(TextPoint, 38, Path.GetFileNameWithoutExtension(XMLpath));
                            mtext.Height = size;
                            mtext.Update();


                        }
                        catch { }
                        #endregion
                        // Output goes to a folder under savepath named after the XML file, created
                        // the first time it is needed.
                        if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath)))
                        {
                            Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath));
                        }
                        // With OrderCode empty, the name is <xml name>-jgj<count>.dwg; otherwise
                        // it is <OrderCode>-酒格架<count>.dwg. For A123.xml, an empty code and
                        // dwtcount 2, the path is savepath\A123\A123-jgj2.dwg. A null OrderCode
                        // does not equal "" and concatenates as nothing, giving names such as
                        // -酒格架1.dwg.
                        string pathNew1 = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + (OrderCode == "" ? Path.GetFileNameWithoutExtension(XMLpath) + "-jgj" + dwtcount + ".dwg" : OrderCode + "-酒格架" + dwtcount + ".dwg");
                        // If SaveAs throws, the outer catch shows the message. The rack document
                        // stays open, dwtcount is not advanced, and no later rack is drawn.
                        newAcadDocument.SaveAs(pathNew1);
                        // 将dwg文件转为pdf文件
                        try
                        {
                            // The PDF goes beside the DWG with the same base name, plotted through
                            // DWG To PDF.pc3. A plot failure is only logged, and the document is
                            // still closed.
                            string pdfFile = Path.GetDirectoryName(pathNew1) + @"\" + Path.GetFileNameWithoutExtension(pathNew1) + @".pdf";
                            newAcadDocument.Plot.PlotToFile(pdfFile, "DWG To PDF.pc3");
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(typeof(cxComposeObj), "Draw基础尺寸标注！" + ex.Message);
                        }

                        // Closing each rack document before the next opens keeps one rack document
                        // open at a time. The count rises only after a save has completed.
                        newAcadDocument.Close();
                        dwtcount++;

                    }
                }
            }
            catch (Exception ex)
            {
                // A rack error is shown once in a message box and ends the rack loop. Draw then
                // still sets the group document's active layer and top view.
                MessageBox.Show(ex.Message);
            }
            #endregion


            // 改成真正的图层0
            foreach (AcadLayer lay in Layers)
            {
                // The first layer in collection order whose name contains the character 0 anywhere
                // becomes the active layer of the group document.
                if(lay.Name.Contains("0"))
                {
                    AcadDoc.ActiveLayer=lay;
                    break;
                }
            }
            //调整角度
            AcadDoc.SendCommand("-view _top ");
        }
    }
}
