/*
 * Builds a door drawing in AutoCAD from an exported cabinet scene, adds notes and a QR image on
 * paper space, then plots a PDF and, when configured, saves a DWG. CADdrawDoors opens a new
 * document from a door template and starts a hidden DTE instance when that ProgID is registered.
 * It then walks each ComposeGroup that holds door groups, maps its position into the frame of the
 * first group, and hands each part to a cxPart drawer chosen by cclass. Labels, dimension lines,
 * frame summaries for sliding doors and Z-sorted memo texts are drawn after the parts. The
 * paper-space viewport, text fields and plot settings come from rootNode, and output names derive
 * from savepath. The DTE instance is quit and the message filter revoked on the early return, when
 * the PDF plot or DWG save fails, and at the normal end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AutoCAD;
using System.Xml;
using CadDraw.Method;
using System.IO;
using log4net;
using Model;
using EnvDTE80;
using System.Linq;

using System.Linq.Expressions;


namespace CadDraw
{
    public partial class CadInfo : Form
    { 
        #region 根据导出视图生成CAD文件
        /// <summary>
        /// ComposeList must not be empty, since its first element sets both the reference frame and
        /// the paper view. rootNode's Terminal, AssemblyRemark, RBViewNumber, TRBViewNumber and
        /// AutoSaveCad children are read through InnerText, so a missing one throws where it is
        /// read. savepath supplies the folder and base name for the PDF, the DWG and the QR image.
        /// TextSize is the fallback height for paper-space text fields.
        /// </summary>
        public static void CADdrawDoors(AcadApplication AcadApp, bool IsMark, SceneBOM scenebom, double TextSize, List<ComposeGroup> ComposeList, XmlNode rootNode, XmlDocument dataDoc, string savepath = null)
        {
            // ShowOut gains one "name:memo," line for each compose group that has doors, in the
            // order the groups are walked.
            string ShowOut = "";
            #region 初始化
            AcadDocument AcadDoc = null;
            // 初始化 一个DWT文档（根据基准dwt来操作dwg）
            string doortemplate = Application.StartupPath + "\\doortemple3d.dwt";
            // A non-empty ManuFactName switches to the template in that manufacturer's folder
            // under Sources. If that file does not exist, the template in the startup folder stays
            // in use. A null or empty name also keeps the startup-folder template.
            if (scenebom.ManuFactName != null && scenebom.ManuFactName != "")
            {
                doortemplate = Application.StartupPath + "\\Sources\\" + scenebom.ManuFactName + "\\doortemple3d.dwt";
                if (!File.Exists(doortemplate))
                    doortemplate = Application.StartupPath + "\\doortemple3d.dwt";
            }
            // Each flag is read from the RootNode child of rootNode's parent. A missing node or
            // empty text yields "0", so an absent setting behaves exactly like "0".
            XmlNode node = rootNode.ParentNode.SelectSingleNode("RootNode/IsRightLower");
            string IsRightLower = node != null && node.InnerText != null && node.InnerText != "" ? node.InnerText : "0";
            // 判断门板是否外展
            XmlNode outFlatDoor = rootNode.ParentNode.SelectSingleNode("RootNode/IsOutFlatDoor");
            string IsOutFlatDoor = outFlatDoor != null && outFlatDoor.InnerText != null && outFlatDoor.InnerText != "" ? outFlatDoor.InnerText : "0";// 判断长宽高比例是否一致

            // IsRatioIdentical "0" selects the viewport setup that activates the viewport and
            // thaws the 文字 layer in it. Any other text selects the setup that leaves 文字 frozen and
            // reads back the viewport centre and scale after fitting.
            XmlNode ratioIdentical = rootNode.ParentNode.SelectSingleNode("RootNode/IsRatioIdentical");
            string IsRatioIdentical = ratioIdentical != null && ratioIdentical.InnerText != null && ratioIdentical.InnerText != "" ? ratioIdentical.InnerText : "0";

            //静默模式CAD
            DTE2 _applicationObject = null;
            object dteObject = null;
            Type dteType = null;
            // IsCADrun marks a DTE instance that this call created and must quit. The early
            // return, the PDF and DWG failure paths and the normal end quit it and revoke the
            // message filter only while this flag is true.
            bool IsCADrun = true;

            #endregion

            // This try covers creating, showing and hiding the DTE instance. A failed template
            // open is handled separately by the inner catch, which ends the method.
            try
            {
                try
                {
                    // Passing true makes GetTypeFromProgID throw when the ProgID is not
                    // registered. The message is then logged as ignorable, IsCADrun becomes false,
                    // and the DTE steps below are skipped.
                    dteType = Type.GetTypeFromProgID("VisualStudio.DTE.12.0", true);
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(typeof(CadDraw.CadInfo), ex.Message + "。可忽略当前错误日志。");
                    IsCADrun = false;
                }
                if (IsCADrun == true)
                {
                    // The instance is created, the message filter is registered, and the main
                    // window is activated and then hidden. AutoCAD is then driven while that
                    // instance runs without a visible window.
                    dteObject = Activator.CreateInstance(dteType, true);
                    _applicationObject = (DTE2)dteObject;
                    BuiltMethod.MessageFilter.Register();
                    _applicationObject.MainWindow.Activate();
                    _applicationObject.MainWindow.Visible = false;
                }

                try
                {
                    // Documents.Add starts a new drawing from the chosen template, and AutoCAD is
                    // shown maximised. If opening fails, the user is told to export again, any DTE
                    // instance is quit with the filter revoked, and the method returns before
                    // drawing anything.
                    AcadDoc = AcadApp.Documents.Add(doortemplate);
                    AcadApp.Application.Visible = true;
                    AcadApp.WindowState = AutoCAD.AcWindowState.acMax;
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(typeof(CadDraw.CadInfo), ex.Message);
                    MessageBox.Show("请重新导出CAD.", "温馨提示",
                   MessageBoxButtons.OK,
                  MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
                    if (IsCADrun) { _applicationObject.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                    return;
                }
            }
            catch (Exception ex)
            {
                // Errors from the DTE setup are logged. The drawing is then opened without the
                // hidden window, which is quit at the end only if it was created.
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "无法获取到CAD应用程序！" + ex.Message);
                IsCADrun = _applicationObject != null;
                // This second Add is outside any try. If the template cannot be opened here
                // either, the exception leaves the method.
                AcadDoc = AcadApp.Documents.Add(doortemplate);
            }

            AcadApp.WindowState = AutoCAD.AcWindowState.acMax;
            // Layers is used for the rest of the method. It is scanned to switch the active layer
            // between the first one whose name contains 0 and the 文字 text layer, and to freeze and
            // thaw 文字 around the viewport setup.
            AcadLayers Layers = AcadDoc.Layers;
            // The AcCmColor objects come from GetInterfaceObject. color is blue (0, 0, 255) and is
            // the colour given to every label text below; color2 is red and color3 is yellow.
            AutoCAD.AcadAcCmColor color = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
            color.SetRGB(0, 0, 255);
            AutoCAD.AcadAcCmColor color2 = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
            color2.SetRGB(255, 0, 0);
            AutoCAD.AcadAcCmColor color3 = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
            color3.SetRGB(255, 255, 0);
            List<Model.Object> Doors = new List<Model.Object>();

            // Paper space is captured before any drawing. The viewport lookup, the text fields and
            // the QR image later work through this object after the model-space work is done.
            AcadPaperSpace acadpaperspace = AcadDoc.PaperSpace;
            try
            {
                #region 画门
                // The first group's position and rotation form the reference frame into which
                // every non-tatami group is mapped. The rotation is rounded to whole degrees, and
                // a value that is not a multiple of 180 gets 180 added: 90 becomes 270, while 0
                // and 180 stay as they are. An empty ComposeList throws here; the outer catch logs
                // it and rethrows.
                double gutifirstX = Convert.ToDouble(ComposeList[0].Transform.x);
                double gutifirstY = Convert.ToDouble(ComposeList[0].Transform.y);
                double gutifirstAz = Math.Round(Convert.ToDouble(ComposeList[0].Transform.az));
                if (gutifirstAz % 180 != 0) gutifirstAz += 180;
                double[] gutifirst = new double[3];
                gutifirst[0] = gutifirstX;
                gutifirst[1] = gutifirstY;
                gutifirst[2] = 0;
                // A group is processed only if at least one of its SingleGroups has a GoodsType
                // containing 门. Other groups are skipped before anything is drawn or added to
                // ShowOut.
                foreach (ComposeGroup cg in ComposeList)
                {
                    List<SingleGroup> sgdoors = cg.SingleGroup.Where(a => a.GoodsType.Contains("门")).ToList();
                    if (sgdoors.Count == 0) continue;
                    ShowOut = ShowOut + cg.Name + ":" + cg.Memo + "," + "\n";
                    #region 画门部分
                    // extentMemoList gathers one entry per door group that has a non-blank Memo,
                    // but only while AssemblyRemark is true. The entries are sorted by Z and drawn
                    // after all doors of this compose group.
                    List<ExtentMemo> extentMemoList = new List<ExtentMemo>();
                    List<SingleGroup> MemoList = new List<SingleGroup>();
                    double[] OneGroupLocal = new double[3];
                    double OneGroupAz = 0;
                    double OneAz = 0;
                    #region 初始化
                    // A tatami group uses its own absolute position as the local origin, and its
                    // own rotation after the same +180 rule. It is not mapped into the first
                    // group's frame, and its Transform is left unchanged.
                    if (cg.GoodsType.Contains("榻榻米"))
                    {
                        OneGroupLocal[0] = Convert.ToDouble(cg.Transform.x);
                        OneGroupLocal[1] = Convert.ToDouble(cg.Transform.y);
                        OneGroupLocal[2] = Convert.ToDouble(cg.Transform.z);
                        double az = Convert.ToDouble(cg.Transform.az);
                        OneGroupAz = az;
                        if (OneGroupAz % 180 != 0) OneGroupAz += 180;
                        OneAz = OneGroupAz;
                    }
                    else
                    {
                        double[] ComposeGroupLocal = new double[3];
                        ComposeGroupLocal[0] = Convert.ToDouble(cg.Transform.x);
                        ComposeGroupLocal[1] = Convert.ToDouble(cg.Transform.y);
                        ComposeGroupLocal[2] = Convert.ToDouble(cg.Transform.z);
                        // For other groups, BuiltMethod.getLocal fills OneGroupLocal from the
                        // reference point, the reference rotation and this group's position. The
                        // result is written back into cg.Transform as strings, so later reads of
                        // cg.Transform in this method see the mapped values.
                        BuiltMethod.getLocal(gutifirst, gutifirstAz, ComposeGroupLocal, OneGroupLocal);
                        cg.Transform.x = OneGroupLocal[0].ToString();
                        cg.Transform.y = OneGroupLocal[1].ToString();
                        cg.Transform.z = OneGroupLocal[2].ToString();
                        // The rotation takes the same +180 rule and is then made relative to the
                        // reference. Example: with the first group at 90 (adjusted to 270) and
                        // this group at 0, OneGroupAz is 0 - 270 = -270. A non-tatami first group
                        // therefore always ends at 0 relative to itself.
                        OneGroupAz = Math.Round(Convert.ToDouble(cg.Transform.az));
                        if (OneGroupAz % 180 != 0) OneGroupAz += 180;
                        OneGroupAz -= gutifirstAz;
                        OneAz = OneGroupAz;
                        // A nonzero cg.az overrides only OneAz, which is stored in cg.Transform.az
                        // and passed to panel drilling. OneGroupAz keeps the mapped value, which
                        // rotates the dimensions, leader lines and memo texts.
                        if (Convert.ToDouble(cg.az) != 0 && cg.az != null)
                        {
                            OneAz = Convert.ToDouble(cg.az);
                        }
                        cg.Transform.az = OneAz.ToString();
                    }
                    double Width = Convert.ToDouble(cg.Transform.width);
                    double High = Convert.ToDouble(cg.Transform.height);
                    double Length = Convert.ToDouble(cg.Transform.length);
                    #endregion
                    // DoorMainBars collects the main-body loftframe parts of 掩门 groups. HoseLeaf1
                    // collects every part whose name contains 活层, whatever its class.
                    List<Model.Object> Rectangles = new List<Model.Object>();
                    List<Model.Object> DoorDate = new List<Model.Object>();
                    List<Model.Object> DoorMainBars = new List<Model.Object>();//添加掩门的主柜体
                    List<Model.Object> HoseLeaf1 = new List<Model.Object>();
                    // These hold the size of the current door group. They are overwritten only
                    // when that group has a Transform, so a group without one takes the previous
                    // group's size into its dimensions and memo.
                    double sgwidth = 0;
                    double sgheight = 0;
                    double sglength = 0;

                    // cz mirrors the compose group as a tree. Each door group becomes a cxGroup
                    // child of cz, and each drawn part is added under its cxGroup. This lets a
                    // part drawer reach its parent group and, through cz, the other groups.
                    cxCompose cz = new cxCompose(cg);
                    foreach (SingleGroup sg in sgdoors)
                    {
                        cxGroup cs = new cxGroup(sg);
                        cs.Parent = cz;
                        cz.Groups.Add(cs);
                        if (sg.Transform != null)
                        {
                            sgwidth = Convert.ToDouble(sg.Transform.width);
                            sgheight = Convert.ToDouble(sg.Transform.height);
                            sglength = Convert.ToDouble(sg.Transform.length);
                        }
                        Transform t1 = sg.Transform;
                        double[] coor = new double[3];
                        // A door group without a Transform is placed at (0, 0, 0) for its
                        // dimensions and memo.
                        if (t1 != null)
                        {
                            coor[0] = Convert.ToDouble(t1.x);
                            coor[1] = Convert.ToDouble(t1.y);
                            coor[2] = Convert.ToDouble(t1.z);

                        }
                        else
                        {
                            coor[0] = 0;
                            coor[1] = 0;
                            coor[2] = 0;
                        }

                        // A door group with any coordinate beyond ±1,000,000 is skipped entirely:
                        // none of its parts, memo or dimensions are drawn. The same limit is
                        // applied per part to position and size further down.
                        if (Math.Abs(coor[0]) > 1000000 || Math.Abs(coor[1]) > 1000000 || Math.Abs(coor[2]) > 1000000) continue;
                        List<Acad3DSolid> acadsolid3d1 = new List<Acad3DSolid>();
                        double MarkWidth = sgwidth + 150;
                        double MarkHigh = sgheight - 150;
                        // MarkLettert is the lettering that GetHandleName returns for this group.
                        // When it is not empty, it is printed under the labels of door-panel
                        // parts. If the group has no door-panel part, it is printed once near the
                        // top of the door instead.
                        string MarkLettert = GetHandleName(sg);
                        #region 标示
                        double[] MarkPointTest = new double[3];
                        AcadText acadtext1 = AcadDoc.ModelSpace.AddText("", MarkPointTest, 50);
                        acadtext1.Move(MarkPointTest, MarkPointTest);
                        #endregion

                        // Each part is dispatched on cclass: panel and tilemodel, loftframe,
                        // model, loft, vbar, hbar and dbar each have their own cxPart drawer. Any
                        // other class draws nothing but is still checked for 活层. A failure on one
                        // part is logged, and the loop moves on to the next part.
                        foreach (Model.Object model in sg.Object)
                        {
                            try
                            {
                                // A part is skipped if it has no Transform, if its position
                                // exceeds ±1,000,000 on any axis, or if its length, width or
                                // height exceeds 1,000,000.
                                Transform t = model.Transform;
                                if (t == null) continue;
                                double x = Convert.ToDouble(t.x);
                                double y = Convert.ToDouble(t.y);
                                double z = Convert.ToDouble(t.z);
                                if (Math.Abs(x) > 1000000 || Math.Abs(y) > 1000000 || Math.Abs(z) > 1000000) continue;
                                double az = Convert.ToDouble(t.az);
                                double l = Convert.ToDouble(t.length);
                                double w = Convert.ToDouble(t.width);
                                double h = Convert.ToDouble(t.height);
                                if (w > 1000000 || l > 1000000 || h > 1000000) continue;

                                // For panels and tile models, a label anchor is worked out first.
                                // point1 is a reference corner of the part, and point2 sits 40% of
                                // the part's width toward smaller x, at the same y and z.
                                if (model.cclass == "panel" || model.cclass == "tilemodel")
                                {
                                    // Every class branch registers BuiltMethod.MessageFilter
                                    // before its AutoCAD calls and revokes it after the drawer
                                    // returns.
                                    BuiltMethod.MessageFilter.Register();
                                    double[] point1 = new double[3];
                                    double[] point2 = new double[3];
                                    double x2 = Convert.ToDouble(t.x2);
                                    double y2 = Convert.ToDouble(t.y2);
                                    double z2 = Convert.ToDouble(t.z2);
                                    
                                    // When x2, y2 and z2 are all present, they are offsets from
                                    // the group's local origin. Example: with origin x 1000, x2
                                    // 200 and width 450, point1 x is 1200 and point2 x is 1200 -
                                    // 180 = 1020.
                                    if (t.x2 != null && t.y2 != null && t.z2 != null)
                                    {
                                        point1[0] = OneGroupLocal[0] + x2;
                                        point1[1] = OneGroupLocal[1] + y2;
                                        point1[2] = OneGroupLocal[2] + z2;
                                        point2[0] = OneGroupLocal[0] + x2 - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = OneGroupLocal[1] + y2;
                                        point2[2] = OneGroupLocal[2] + z2;
                                    }
                                    else if (model.Name.Contains("拉手"))
                                    {
                                        point1[0] = x;
                                        point1[1] = y;
                                        point1[2] = z;
                                        point2[0] = point1[0] - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = y;
                                        point2[2] = point1[2];
                                    }
                                    else if (Convert.ToDouble(sg.Transform.az) / Math.Floor(Convert.ToDouble(90)) % 2 == 1 && sg.Transform != null)
                                    {
                                        // For 90 or 270, the anchor is x + w/2, y - l/2 at
                                        // mid-height z + h/2. The other branches differ only in
                                        // the signs of the x and y half-offsets.
                                        point1[0] = x + w / 2;
                                        point1[1] = y - l / 2;
                                        point1[2] = z + h / 2;
                                        point2[0] = point1[0] - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = y - l / 2;
                                        point2[2] = point1[2];
                                      
                                        
                                    }
                                    else if (Convert.ToDouble(sg.Transform.az) / Math.Floor(Convert.ToDouble(-90)) % 2 == 1 && sg.Transform != null)
                                    {

                                        point1[0] = x - w / 2;
                                        point1[1] = y + l / 2;
                                        point1[2] = z + h / 2;
                                        point2[0] = point1[0] - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = y + l / 2;
                                        point2[2] = point1[2];
                                    }
                                    else if ((Convert.ToDouble(sg.Transform.az) / Math.Floor(Convert.ToDouble(180)) % 2 == 1 || Convert.ToDouble(sg.Transform.az) / Math.Floor(Convert.ToDouble(-180)) % 2 == 1 )&& sg.Transform != null)
                                    {
                                        point1[0] = x - w / 2;
                                        point1[1] = y - l / 2;
                                        point1[2] = z + h / 2;
                                        point2[0] = point1[0] - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = y - l / 2;
                                        point2[2] = point1[2];
                                    }
                                    else
                                    {
                                        point1[0] = x + w / 2;
                                        point1[1] = y + l / 2;
                                        point1[2] = z + h / 2;
                                        point2[0] = point1[0] - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point2[1] = y + l / 2;
                                        point2[2] = point1[2];
                                    }
                                    // Non-tatami groups switch to the front view before their
                                    // labels are placed. The top view is restored after the
                                    // panel's drilling is drawn.
                                    if (cg.GoodsType != "榻榻米") AcadDoc.SendCommand("-view _front ");
                                    // Only parts whose DoorPanel text is "1" get labels. The name
                                    // falls back from CrmName to Sect to Name, taking the first
                                    // one that is non-null and non-empty.
                                    if (model.DoorPanel != null && model.DoorPanel == "1")
                                    {
                                        
                                        string CrmName = "";
                                        if (model.CrmName != null && model.CrmName != "")
                                        {
                                            CrmName = model.CrmName;
                                        }
                                        else
                                        {
                                            if (model.Sect != null && model.Sect != "")
                                            {
                                                CrmName = model.Sect;
                                            }
                                            else
                                            {
                                                CrmName = model.Name;
                                            }
                                        }

                                        // Labels stack downward from the anchor. The name sits 30
                                        // above point2, then colour name and map direction 30
                                        // below it, then the lettering 120 below it. Example: with
                                        // point2 z 500, they land at 530, 470 and 380, all with
                                        // text height 30.
                                        point2[2] = point2[2] + 30;
                                        // Each text is created at the origin MarkPointTest and
                                        // then moved from there, so the displacement of the move
                                        // equals the target point.
                                        acadtext1 = AcadDoc.ModelSpace.AddText(CrmName, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point2);
                                        point2[2] = point2[2] - 60;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(model.Material.ColorName + "," + model.Material.MapDir, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point2);
                                        if (!string.IsNullOrEmpty(MarkLettert))
                                        {
                                            point2[2] = point2[2] - 90;
                                            acadtext1 = AcadDoc.ModelSpace.AddText(MarkLettert, MarkPointTest, 30);
                                            acadtext1.TrueColor = color;
                                            acadtext1.Move(MarkPointTest, point2);
                                        }
                                    }
                                    
                                    // The panel drawer gets the document, its parent cxGroup, the
                                    // colour set, the goods type and both source groups before
                                    // DoorDrawDrill runs. It is given OneAz rather than
                                    // OneGroupAz, so a nonzero cg.az reaches the panel drawing.
                                    cxPartPanel cc = new cxPartPanel(model);
                                    cc.AcadDoc = AcadDoc;
                                    cc.Parent = cs;
                                    cc.ColorSetNode = ColorSetNode;
                                    cc.GoodsType = sg.GoodsType;
                                    cc.sg = sg;
                                    cc.cg = cg;
                                    cs.Objects.Add(cc);
                                    cc.DoorDrawDrill(OneAz);
                                    AcadDoc.SendCommand("-view _top ");
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                else if (model.cclass == "loftframe")
                                {
                                    BuiltMethod.MessageFilter.Register();
                                    cxPartLoftframe cd = new cxPartLoftframe(model, cg);
                                    cd.AcadDoc = AcadDoc;
                                    cd.Parent = cs;
                                    cd.ColorSetNode = ColorSetNode;
                                    cd.GoodsType = sg.GoodsType;
                                    cs.Objects.Add(cd);
                                    cd.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                    // In 掩门 groups, a loftframe part is recorded in DoorMainBars
                                    // when BuiltMethod.Direction returns 5 for its sizes and its
                                    // name is 中竖板 or contains 侧板.
                                    if (sg.GoodsType == "掩门")
                                    {
                                        int a = BuiltMethod.Direction(w, l, h);
                                        if (a == 5 && model.Name == "中竖板" || a == 5 && model.Name.Contains("侧板") || a == 5 && sg.GoodsType == "抽屉")
                                        {
                                            a = 2;
                                            DoorMainBars.Add(model);
                                        }
                                    }
                                }
                                else if (model.cclass == "model")
                                {
                                    BuiltMethod.MessageFilter.Register();
                                    // cxPartModel also receives the group rotation, the local
                                    // origin and the text of rootNode's Terminal child. If
                                    // Terminal is missing, the exception skips just this part
                                    // through the per-part catch.
                                    cxPartModel cd = new cxPartModel(model, sg.GoodsType, sg, OneGroupAz, OneGroupLocal, rootNode.SelectSingleNode("./Terminal").InnerText);
                                    cd.AcadDoc = AcadDoc;
                                    cd.Parent = cs;
                                    cd.ColorSetNode = ColorSetNode;
                                    cd.GoodsType = sg.GoodsType;
                                    cs.Objects.Add(cd);
                                    cd.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                else if (model.cclass == "loft")
                                {
                                    BuiltMethod.MessageFilter.Register();
                                    cxPartLoft cd = new cxPartLoft(model, cs);
                                    cd.AcadDoc = AcadDoc;
                                    cd.Parent = cs;
                                    cd.ColorSetNode = ColorSetNode;
                                    cd.GoodsType = sg.GoodsType;
                                    cs.Objects.Add(cd);
                                    cd.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                else if (model.cclass == "vbar")
                                {
                                    BuiltMethod.MessageFilter.Register();
                                    // Vertical-bar labels sit at x + 10% of the width and at the
                                    // negated y. The name is 30 above mid-height, the material 30
                                    // below, and the lettering 60 below. Example: z 0 and h 2000
                                    // give 1030, 970 and 940.
                                    if (model.DoorPanel != null && model.DoorPanel == "1")
                                    {
                                        if (cg.GoodsType != "榻榻米") AcadDoc.SendCommand("-view _front ");
                                        
                                        string CrmName = "";
                                        if (model.CrmName != null && model.CrmName != "")
                                        {
                                            CrmName = model.CrmName;
                                        }
                                        else
                                        {
                                            if (model.Sect != null && model.Sect != "")
                                            {
                                                CrmName = model.Sect;
                                            }
                                            else
                                            {
                                                CrmName = model.Name;
                                            }
                                        }
                                        double[] point = new double[3];
                                        point[0] = x + w * 0.1;
                                        point[1] = -y;
                                        point[2] = z + h * 0.5 + 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(CrmName, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point);

                                        point[2] = z + h * 0.5 - 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(model.Material.ColorName + "," + model.Material.MapDir, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point);
                                        if (!string.IsNullOrEmpty(MarkLettert))
                                        {
                                            point[2] = z + h * 0.5 - 60;
                                            acadtext1 = AcadDoc.ModelSpace.AddText(MarkLettert, MarkPointTest, 30);
                                            acadtext1.TrueColor = color;
                                            acadtext1.Move(MarkPointTest, point);
                                        }
                                        AcadDoc.SendCommand("-view _top ");
                                    }
                                    cxPartVbar cc = new cxPartVbar(model, cs, sg.GoodsType);
                                    cc.AcadDoc = AcadDoc;
                                    cc.Parent = cs;
                                    cc.ColorSetNode = ColorSetNode;
                                    cc.GoodsType = sg.GoodsType;
                                    // CgAz receives the part's own rotation from its Transform,
                                    // not the group's rotation.
                                    cc.CgAz = az;
                                    cs.Objects.Add(cc);
                                    cc.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                else if (model.cclass == "hbar")
                                {

                                    BuiltMethod.MessageFilter.Register();
                                    // Horizontal bars add the group's local origin to the part
                                    // position, then apply the vertical-bar offsets: +10% of the
                                    // width, negated y, and +30, -30 and -60 around mid-height.
                                    if (model.DoorPanel != null && model.DoorPanel == "1")
                                    {
                                        if (cg.GoodsType != "榻榻米") AcadDoc.SendCommand("-view _front ");
                                        
                                        
                                        double[] point = new double[3];
                                        point[0] = OneGroupLocal[0] + Convert.ToDouble(t.x);
                                        point[1] = OneGroupLocal[1] + Convert.ToDouble(t.y);
                                        point[2] = OneGroupLocal[2] + Convert.ToDouble(t.z);
                                        string CrmName = "";
                                        if (model.CrmName != null && model.CrmName != "")
                                        {
                                            CrmName = model.CrmName;
                                        }
                                        else
                                        {
                                            if (model.Sect != null && model.Sect != "")
                                            {
                                                CrmName = model.Sect;
                                            }
                                            else
                                            {
                                                CrmName = model.Name;
                                            }
                                        }
                                        double[] point1 = new double[3];
                                        point1[0] = point[0] + w * 0.1;
                                        point1[1] = -point[1];
                                        point1[2] = point[2] + h * 0.5 + 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(CrmName, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point1);

                                        point1[2] = point[2] + h * 0.5 - 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(model.Material.ColorName + "," + model.Material.MapDir, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point1);
                                        if (!string.IsNullOrEmpty(MarkLettert))
                                        {
                                            point1[2] = point[2] + h * 0.5 - 60;
                                            acadtext1 = AcadDoc.ModelSpace.AddText(MarkLettert, MarkPointTest, 30);
                                            acadtext1.TrueColor = color;
                                            acadtext1.Move(MarkPointTest, point1);
                                        }
                                        AcadDoc.SendCommand("-view _top ");
                                    }
                                    cxPartHbar cc = new cxPartHbar(model, cs, sg.GoodsType);
                                    // A bar whose name contains 上轨 or 下轨 is rebuilt for, and
                                    // parented to, the first cxGroup in cz whose GoodsType is 柜体.
                                    // Either way the bar is added to this door group's Objects.
                                    if (model.Name.Contains("上轨") || model.Name.Contains("下轨"))
                                    {
                                        foreach (cxGroup cg1 in cz.Groups)
                                        {
                                            if (cg1.GoodsType == "柜体")
                                            {
                                                cc = new cxPartHbar(model, cg1, sg.GoodsType);
                                                cc.Parent = cg1;
                                                break;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        cc.Parent = cs;
                                    }
                                    cc.AcadDoc = AcadDoc;
                                    cc.ColorSetNode = ColorSetNode;
                                    cc.GoodsType = sg.GoodsType;
                                    cs.Objects.Add(cc);
                                    cc.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                else if (model.cclass == "dbar")
                                {
                                    BuiltMethod.MessageFilter.Register();

                                    if (model.DoorPanel != null && model.DoorPanel == "1")
                                    {
                                        if (cg.GoodsType != "榻榻米") AcadDoc.SendCommand("-view _front ");
                                        string CrmName = "";
                                        if (model.CrmName != null && model.CrmName != "")
                                        {
                                            CrmName = model.CrmName;
                                        }
                                        else
                                        {
                                            if (model.Sect != null && model.Sect != "")
                                            {
                                                CrmName = model.Sect;
                                            }
                                            else
                                            {
                                                CrmName = model.Name;
                                            }
                                        }
                                        double[] point = new double[3];
                                        // Diagonal-bar labels use the local origin plus x2, minus
                                        // 40% of the width, and the local y plus y2, which is not
                                        // negated. Heights follow the local z + z + h/2 with the
                                        // same +30, -30 and -60 steps.
                                        point[0] = OneGroupLocal[0] + Convert.ToDouble(model.Transform.x2) - Convert.ToDouble(model.Transform.width) * 0.4;
                                        point[1] = OneGroupLocal[1] + Convert.ToDouble(model.Transform.y2);
                                        point[2] = OneGroupLocal[2] + z + h * 0.5 + 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(CrmName, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point);

                                        point[2] = OneGroupLocal[2] + z + h * 0.5 - 30;
                                        acadtext1 = AcadDoc.ModelSpace.AddText(model.Material.ColorName + "," + model.Material.MapDir, MarkPointTest, 30);
                                        acadtext1.TrueColor = color;
                                        acadtext1.Move(MarkPointTest, point);
                                        if (!string.IsNullOrEmpty(MarkLettert))
                                        {
                                            point[2] = OneGroupLocal[2] + z + h * 0.5 - 60;
                                            acadtext1 = AcadDoc.ModelSpace.AddText(MarkLettert, MarkPointTest, 30);
                                            acadtext1.TrueColor = color;
                                            acadtext1.Move(MarkPointTest, point);
                                        }
                                        AcadDoc.SendCommand("-view _top ");
                                    }

                                    cxPartDbar cc = new cxPartDbar(model, cs);
                                    cc.AcadDoc = AcadDoc;
                                    cc.Parent = cs;
                                    cc.ColorSetNode = ColorSetNode;
                                    cc.GoodsType = sg.GoodsType;
                                    cs.Objects.Add(cc);
                                    cc.DrawDrill();
                                    BuiltMethod.MessageFilter.Revoke();
                                }
                                // The 活层 check runs after the class drawer. When drawing throws,
                                // the catch skips this step for that part.
                                if (model.Name.Contains("活层")) HoseLeaf1.Add(model);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "绘制部件信息异常！" + ex);
                                continue;
                            }
                        }
                        #region 备注
                        // The AssemblyRemark text is parsed with Convert.ToBoolean, so it must
                        // read true or false. A missing node throws, and the outer catch logs it
                        // and rethrows. When the flag is true, a door group with a non-blank Memo
                        // adds an ExtentMemo holding its position and size.
                        bool ar = Convert.ToBoolean(rootNode.SelectSingleNode("./AssemblyRemark").InnerText);
                        if (ar)
                        {
                            if (sg.Memo != null && sg.Memo.Trim() != "")
                            {
                                ExtentMemo emm = new ExtentMemo();
                                emm.Memo = sg.Memo;
                                emm.X = coor[0];
                                emm.Y = coor[1];
                                emm.Z = coor[2];
                                emm.Width = sgwidth;
                                emm.Length = sglength;
                                emm.Height = sgheight;
                                extentMemoList.Add(emm);
                            }
                        }
                        #endregion

                        #region 绘画标注
                        // Dimensions and their extension lines go on the first layer, in Layers
                        // order, whose name contains 0.
                        foreach (AcadLayer ac in Layers)
                        {
                            if (ac.Name.Contains("0"))
                            {
                                AcadDoc.ActiveLayer = ac;
                                break;
                            }
                        }
                        double[] pointStart = new double[3];
                        double[] pointEnd = new double[3];
                        double[] dimPoint = new double[3];
                        double xx = coor[0];
                        double yy = coor[1];
                        double zz = coor[2];
                        double ww = sgwidth;
                        double hh = sgheight;
                        double length = sglength;
                        double x1 = coor[0];
                        double y1 = coor[1];
                        // textgap (120) offsets the width dimension below the top edge and the
                        // height dimension to the right of the left edge.
                        double textgap = 120;
                        // Only non-tatami door groups are dimensioned in the front view; tatami
                        // dimensions are drawn in the current view.
                        if (!sg.GoodsType.Contains("榻榻米"))
                        {
                            AcadDoc.SendCommand("-view _front ");
                        }

                        if (sg.GoodsType.Contains("榻榻米"))
                        {
                            // For tatami, the group's y is temporarily added to the local origin.
                            // It is subtracted again in the left/right-opening branch, and for
                            // other tatami doors once their dimension and lines are drawn.
                            OneGroupLocal[1] += y1;
                            double[] FirstBridgePoint = new double[3];
                            double[] FirstEndPoint = new double[3];
                            // Tatami points follow the same layout as other doors: the width
                            // dimension sits textgap below the top edge with its text at
                            // mid-width. Two bridge points on the top edge mark where the
                            // extension lines end.
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz + hh - textgap, pointStart);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz + hh - textgap, pointEnd);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww / 2, yy, OneGroupLocal[2] + zz + hh - textgap, dimPoint);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz + hh, FirstBridgePoint);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz + hh, FirstEndPoint);

                            // For 左开 or 右开 tatami doors, the width dimension is replaced by one
                            // along y at z 0. It runs from yy to yy + length at x1, with its text
                            // at the midpoint, and both bridge points move to y yy + hh. The y
                            // shift on the local origin is undone first.
                            if (sg.OpenDir == "左开" || sg.OpenDir == "右开")
                            {
                                OneGroupLocal[1] -= y1;
                                SetPoint.ConvertPoint(x1, yy, 0, pointStart);
                                SetPoint.ConvertPoint(x1, yy + length, 0, pointEnd);
                                SetPoint.ConvertPoint(x1, yy + length / 2, 0, dimPoint);

                                SetPoint.ConvertPoint(x1, yy + hh, 0, FirstBridgePoint);
                                SetPoint.ConvertPoint(x1, yy + hh, 0, FirstEndPoint);
                            }
                            // Dimension colours come from AppSetting. The text height is 2 with a
                            // scale factor of 20, and zero decimals are shown, so a width of 450.4
                            // prints as 450.
                            AutoCAD.AcadDimAligned acadDimAligned1 = AcadDoc.ModelSpace.AddDimAligned(pointStart, pointEnd, dimPoint);
                            acadDimAligned1.TextHeight = 2;
                            acadDimAligned1.TextColor = AppSetting.TaggingColor;
                            acadDimAligned1.TextFillColor = AppSetting.TaggingColor;
                            acadDimAligned1.DimensionLineColor = AppSetting.DimensionLineColor;
                            acadDimAligned1.ExtensionLineColor = AppSetting.ExtensionLineColor;

                            acadDimAligned1.ScaleFactor = 20;
                            acadDimAligned1.PrimaryUnitsPrecision = AutoCAD.AcDimPrecision.acDimPrecisionZero;
                            // A nonzero OneGroupAz rotates the dimension about the group's local
                            // origin through BuiltMethod.RotateMethod, aligning it with the
                            // rotated group. Groups at relative 0 skip the call.
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadDimAligned1);
                            }

                            // For 上翻门, the rotated dimension is moved so its first extension point
                            // lands textgap below the bottom edge, at local z + zz - 120.
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz - textgap };
                                acadDimAligned1.Move(acadDimAligned1.ExtLine1Point, FirstPoint11);
                            }

                            // Each extension line joins a dimension end to the top corner above it
                            // and gets the same rotation. For 上翻门, the line is moved so its end
                            // lands on the bottom corner instead.
                            AutoCAD.AcadLine acadline1 = AcadDoc.ModelSpace.AddLine(pointStart, FirstBridgePoint);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline1);
                            }
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz };
                                acadline1.Move(acadline1.EndPoint, FirstPoint11);
                            }
                            AutoCAD.AcadLine acadline2 = AcadDoc.ModelSpace.AddLine(pointEnd, FirstEndPoint);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline2);
                            }
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz };
                                acadline2.Move(acadline2.EndPoint, FirstPoint11);
                            }
                            if (sg.OpenDir != "左开" && sg.OpenDir != "右开") OneGroupLocal[1] -= y1;
                        }
                        else
                        {
                            // Example with local origin (0, 0, 0), xx 0, zz 0, ww 450 and hh 720:
                            // the width dimension runs from x 0 to 450 at z 600 with its text at x
                            // 225. The lines below join its ends up to z 720.
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz + hh - textgap, pointStart);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz + hh - textgap, pointEnd);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww / 2, yy, OneGroupLocal[2] + zz + hh - textgap, dimPoint);
                            AutoCAD.AcadDimAligned acadDimAligned1 = AcadDoc.ModelSpace.AddDimAligned(pointStart, pointEnd, dimPoint);
                            acadDimAligned1.TextHeight = 2;
                            acadDimAligned1.TextColor = AppSetting.TaggingColor;
                            acadDimAligned1.TextFillColor = AppSetting.TaggingColor;
                            acadDimAligned1.DimensionLineColor = AppSetting.DimensionLineColor;
                            acadDimAligned1.ExtensionLineColor = AppSetting.ExtensionLineColor;

                            acadDimAligned1.ScaleFactor = 20;
                            acadDimAligned1.PrimaryUnitsPrecision = AutoCAD.AcDimPrecision.acDimPrecisionZero;

                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadDimAligned1);
                            }
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz - textgap };
                                acadDimAligned1.Move(acadDimAligned1.ExtLine1Point, FirstPoint11);
                            }

                            double[] FirstEndPoint = new double[3];
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz + hh, FirstEndPoint);
                            AutoCAD.AcadLine acadline1 = AcadDoc.ModelSpace.AddLine(pointStart, FirstEndPoint);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline1);
                            }

                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz };
                                acadline1.Move(acadline1.EndPoint, FirstPoint11);
                            }
                            double[] FirstEndPoint1 = new double[3];
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz + hh, FirstEndPoint1);
                            AutoCAD.AcadLine acadline2 = AcadDoc.ModelSpace.AddLine(pointEnd, FirstEndPoint1);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline2);
                            }
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx + ww, yy, OneGroupLocal[2] + zz };
                                acadline2.Move(acadline2.EndPoint, FirstPoint11);
                            }
                        }
                        // The height dimension stands textgap to the right of the left edge and
                        // runs from zz to zz + hh. With the numbers above, it sits at x 120 from z
                        // 0 to 720 with its text at 360. Two horizontal lines join its ends back
                        // to x 0.
                        if (!sg.GoodsType.Contains("榻榻米"))
                        {
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + textgap, yy, OneGroupLocal[2] + zz, pointStart);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + textgap, yy, OneGroupLocal[2] + zz + hh, pointEnd);
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx + textgap, yy, OneGroupLocal[2] + zz + hh / 2, dimPoint);
                            AutoCAD.AcadDimAligned acadDimAligned2 = AcadDoc.ModelSpace.AddDimAligned(pointStart, pointEnd, dimPoint);
                            acadDimAligned2.TextHeight = 2;
                            acadDimAligned2.TextColor = AppSetting.TaggingColor;
                            acadDimAligned2.TextFillColor = AppSetting.TaggingColor;
                            acadDimAligned2.DimensionLineColor = AppSetting.DimensionLineColor;
                            acadDimAligned2.ExtensionLineColor = AppSetting.ExtensionLineColor;
                            acadDimAligned2.ScaleFactor = 20;
                            acadDimAligned2.PrimaryUnitsPrecision = AutoCAD.AcDimPrecision.acDimPrecisionZero;
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadDimAligned2);
                            }
                            // For 上翻门, the height dimension is moved so its second extension point
                            // lands at the bottom-left reference (xx + textgap, zz). Its two lines
                            // are moved so their ends land at zz - hh and zz.
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx + textgap, yy, OneGroupLocal[2] + zz };
                                acadDimAligned2.Move(acadDimAligned2.ExtLine2Point, FirstPoint11);
                            }
                            double[] FirstEndPoint = new double[3];
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz, FirstEndPoint);
                            AutoCAD.AcadLine acadline1 = AcadDoc.ModelSpace.AddLine(pointStart, FirstEndPoint);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline1);
                            }

                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz - hh };
                                acadline1.Move(acadline1.EndPoint, FirstPoint11);
                            }
                            double[] FirstEndPoint1 = new double[3];
                            SetPoint.ConvertPoint(OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz + hh, FirstEndPoint1);
                            AutoCAD.AcadLine acadline2 = AcadDoc.ModelSpace.AddLine(pointEnd, FirstEndPoint1);
                            if (OneGroupAz != 0)
                            {
                                BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline2);
                            }
                            if (sg.GoodsType == "上翻门")
                            {
                                double[] FirstPoint11 = { OneGroupLocal[0] + xx, yy, OneGroupLocal[2] + zz };
                                acadline2.Move(acadline2.EndPoint, FirstPoint11);
                            }
                        }
                        // A door group with no part whose DoorPanel is "1" never printed its
                        // lettering beside a label. It is placed here once at the left edge, 80%
                        // of the height up.
                        List<Model.Object> hasDoorPanel = sg.Object.Where(a => a.DoorPanel == "1").ToList();
                        if (hasDoorPanel.Count == 0 && !string.IsNullOrEmpty(MarkLettert))
                        {
                            double[] point111 = new double[3];
                            point111[0] = OneGroupLocal[0] + xx;
                            point111[1] = yy;
                            point111[2] = OneGroupLocal[2] + zz + hh * 0.8;
                            acadtext1 = AcadDoc.ModelSpace.AddText(MarkLettert, MarkPointTest, 30);
                            acadtext1.TrueColor = color;
                            acadtext1.Move(MarkPointTest, point111);
                        }

                        #endregion
                        // The top view is restored after each door group, so each part drawer
                        // starts from that view.
                        AcadDoc.SendCommand("-view _top ");
                    }
                    #endregion

                    #region  推拉门 对移门和堆拉门进行画绘名称和型号
                    // Only when the first door group is 移门 are model and frame summaries printed,
                    // for every door group of this compose group. They start right of the group at
                    // local x + width + 50, y at minus the group length, and z 70 below the top.
                    if (sgdoors[0].GoodsType == "移门")
                    {
                        AcadDoc.SendCommand("-view _front ");
                        double X = OneGroupLocal[0] + Convert.ToDouble(cg.Transform.width) + 50;
                        double Y = -Convert.ToDouble(cg.Transform.length);
                        double Z = OneGroupLocal[2] + Convert.ToDouble(cg.Transform.height) - 70;
                        double[] point = { X, Y, Z };
                        // Each door's block starts 20 below where the previous block ended. Its
                        // first line, height 50, gives 名称/型号 with CrmName (or Name when empty) and
                        // LinkCode. The next line starts 70 lower, and each listed frame category
                        // drops a further 55.
                        for (int i = 0; i < sgdoors.Count; i++)
                        {
                            if (i > 0)
                            {
                                point[2] = point[2] - 20;
                            }
                            string CrmName = sgdoors[i].CrmName != null && sgdoors[i].CrmName != "" ? sgdoors[i].CrmName : sgdoors[i].Name;
                            AutoCAD.AcadText acadtext = AcadDoc.ModelSpace.AddText("名称/型号：" + CrmName + "/" + sgdoors[i].LinkCode, point, 50);

                            point[2] = point[2] - 70;
                            string shuKu = "";
                            string hengKu = "";
                            string centerKu = "";
                            // Section names are sorted into categories: 竖框 goes into shuKu, 上横 or
                            // 下横 into hengKu, and 中横 into centerKu. A name already contained in
                            // the collected text is not added again. Example: 竖框A, 竖框A, 竖框B gives
                            // 竖框A/竖框B/.
                            foreach (Model.Object obj in sgdoors[i].Object)
                            {
                                if (obj.Sect == null) continue;
                                if (obj.Sect.Contains("竖框"))
                                {
                                    if (!shuKu.Contains(obj.Sect))
                                        shuKu = shuKu + obj.Sect + "/";
                                }
                                if (obj.Sect.Contains("上横") || obj.Sect.Contains("下横"))
                                {
                                    if (!hengKu.Contains(obj.Sect))
                                        hengKu = hengKu + obj.Sect + "/";
                                }
                                if (obj.Sect.Contains("中横"))
                                {
                                    if (!centerKu.Contains(obj.Sect))
                                        centerKu = centerKu + obj.Sect + "/";
                                }
                            }
                            // The trailing slash is cut from each non-empty list, and an empty
                            // list stays empty, so that category's line is not printed.
                            shuKu = shuKu.Length > 0 ? shuKu.Substring(0, shuKu.Length - 1) : "";
                            hengKu = hengKu.Length > 0 ? hengKu.Substring(0, hengKu.Length - 1) : "";
                            centerKu = centerKu.Length > 0 ? centerKu.Substring(0, centerKu.Length - 1) : "";
                            if (shuKu.Length > 0)
                            {
                                acadtext = AcadDoc.ModelSpace.AddText("左右竖框：" + shuKu, point, 35);
                                point[2] = point[2] - 55;
                            }
                            if (hengKu.Length > 0)
                            {
                                acadtext = AcadDoc.ModelSpace.AddText("上下横框：" + hengKu, point, 35);
                                point[2] = point[2] - 55;
                            }
                            if (centerKu.Length > 0)
                            {
                                acadtext = AcadDoc.ModelSpace.AddText("中横框：" + centerKu, point, 35);
                                point[2] = point[2] - 55;

                            }
                        }
                        AcadDoc.SendCommand("-view _top ");
                    }
                    #endregion

                    // AssemblyWidth (500) is the vertical step between successive memo texts, and
                    // twice it gives each MText's width.
                    double AssemblyWidth = 500;
                    #region 绘画备注
                    // The memos are insertion-sorted into u by ascending Z. Example: Z 300, 100,
                    // 200 gives [300], then [100, 300], then [100, 200, 300].
                    if (extentMemoList.Count > 0)
                    {
                        var u = new ExtentMemo[extentMemoList.Count];
                        for (int n = 0; n < extentMemoList.ToArray().Length; n++)
                        {
                            if (n == 0)
                            {
                                u[n] = extentMemoList.ToArray()[n];
                            }
                            else
                            {
                                // numberTong counts the slots passed without inserting. It reaches
                                // u.Length only when the memo's Z is not below any stored Z. The
                                // memo then takes the first empty slot, after all stored memos, so
                                // memos with equal Z keep their input order.
                                int numberTong = 0;
                                for (int m = 0; m < u.Length; m++)
                                {
                                    var u1 = u[m];
                                    if (u1 != null)
                                    {

                                        if (extentMemoList.ToArray()[n].Z < u1.Z)
                                        {
                                            // The new memo takes slot m, and every later entry
                                            // shifts one slot to the right. update is copied after
                                            // the write, so slot m+1 gets the displaced d and each
                                            // slot j beyond it gets the old entry at j-1.
                                            ExtentMemo d = u[m];
                                            u[m] = extentMemoList.ToArray()[n];
                                            ;
                                            ExtentMemo[] update = new ExtentMemo[extentMemoList.Count];
                                            for (int jj = 0; jj < update.Length; jj++)
                                            {
                                                update[jj] = u[jj];
                                            }
                                            for (int j = 0; j < update.Length; j++)
                                            {
                                                if (j > m)
                                                {
                                                    if (m == j - 1)
                                                    {
                                                        u[j] = d;
                                                    }
                                                    else
                                                    {
                                                        u[j] = update[j - 1];
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    numberTong++;
                                }
                                if (numberTong == u.Length)
                                {
                                    for (int m = 0; m < u.Length; m++)
                                    {
                                        if (u[m] == null)
                                        {
                                            u[m] = extentMemoList.ToArray()[n];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // sumZ is the lowest memo Z, because u is sorted by then; every memo's
                        // height is stacked from it.
                        double sumZ = 0;

                        // Memo texts and leaders are drawn on the 文字 layer. That layer is frozen
                        // before plotting and thawed only in the IsRatioIdentical "0" viewport
                        // setup.
                        foreach (AcadLayer ac in Layers)
                        {
                            if (ac.Name == "文字")
                            {
                                AcadDoc.ActiveLayer = ac;
                                break;
                            }
                        }
                        // The second comma-separated field of RBViewNumber, or of TRBViewNumber
                        // for tatami groups, decides the layout: "-1" selects the non-corner
                        // layout, and anything else the corner layout. A value without a comma
                        // throws before any memo is drawn.
                        string RBViewNumber = rootNode.SelectSingleNode("./RBViewNumber").InnerText;
                        string TRBViewNumber = rootNode.SelectSingleNode("./TRBViewNumber").InnerText;
                        bool isCorner = true;//判断柜体是是否为转角柜 
                        if (cg.GoodsType.Contains("榻榻米"))
                        {
                            if (TRBViewNumber.Split(',')[1].Trim() == "-1")
                            {
                                isCorner = false;
                            }
                        }
                        else
                        {
                            if (RBViewNumber.Split(',')[1].Trim() == "-1")
                            {
                                isCorner = false;
                            }
                        }
                        // Memo k is placed at z = lowest Z + 500·k + its own Y. Example: sorted Z
                        // 100, 200, 300 with Y 0 places them at 100, 600 and 1100, each as an
                        // 80-high MText, 1000 wide, in 宋体.
                        for (int k = 0; k < u.Length; k++)
                        {

                            if (k == 0)
                            {
                                sumZ = u[k].Z;
                            }
                            #region  此处加try是为了用户刷新马桶和柜子在一起时的问题
                            // A failure while placing one memo is swallowed, so the remaining
                            // memos are still drawn.
                            try
                            {
                                if (isCorner)//转角柜
                                {
                                    // In the corner layout, the text is anchored at the door's
                                    // x-centre and y + 1000. A leader line runs from the centre of
                                    // the door's far face (x-centre, y + length, mid-height) to
                                    // that anchor and is rotated with the group.
                                    double[] point = new double[3];
                                    point[0] = Convert.ToDouble(u[k].X) + u[k].Width / 2;
                                    point[1] = Convert.ToDouble(u[k].Y) + 1000;
                                    point[2] = sumZ + AssemblyWidth * k + u[k].Y;
                                    AutoCAD.AcadMText acadMText = AcadDoc.ModelSpace.AddMText(point,
                                        AssemblyWidth * 2, u[k].Memo);
                                    acadMText.Height = 80;
                                    acadMText.StyleName = "宋体";
                                    double[] point1 = new double[3];
                                    point1[0] = Convert.ToDouble(u[k].X) + Convert.ToDouble(u[k].Width) / 2;
                                    point1[1] = Convert.ToDouble(u[k].Y) + Convert.ToDouble(u[k].Length);
                                    point1[2] = Convert.ToDouble(u[k].Z) + Convert.ToDouble(u[k].Height) / 2;
                                    AutoCAD.AcadLine acadline = AcadDoc.ModelSpace.AddLine(point1, point);
                                    BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline);
                                    // 这里是为了把角度变正 转角柜会旋转
                                    point1[0] = Convert.ToDouble(u[k].X) + 1000;
                                    point1[1] = Convert.ToDouble(u[k].Y) + 1000;
                                    point1[2] = sumZ + AssemblyWidth * k + u[k].Y;
                                    // The text is turned 180° in plane about its anchor. It is
                                    // then tilted -45° about the axis from the anchor to point1 (x
                                    // + 1000, y + 1000, same z), turned -45° in plane, and finally
                                    // rotated with the group. If point1's x and y match the
                                    // anchor's, its y is raised by 1000 so the axis has length.
                                    acadMText.Rotate(point, Math.PI);
                                    // 在当前绘图环境内旋转文字
                                    if (point1[0] == point[0] && point1[1] == point[1] && point1[1] == point[1]) point1[1] = point1[1] + 1000;
                                    acadMText.Rotate3D(point, point1, -(Math.PI / 4.0));//围绕给定的一根轴给一个对象设定旋转角度
                                    acadMText.Rotate(point, -(Math.PI / 4.0));
                                    BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadMText);
                                }
                                else
                                {
                                    // The non-corner layout moves the anchor a further 1000 in x.
                                    // It applies the same 180° turn and -45° tilt, but ends with a
                                    // +45° in-plane turn before the group rotation.
                                    double[] point = new double[3];
                                    point[0] = Convert.ToDouble(u[k].X) + 1000 + u[k].Width / 2;
                                    point[1] = Convert.ToDouble(u[k].Y) + 1000;
                                    point[2] = sumZ + AssemblyWidth * k + u[k].Y;
                                    AutoCAD.AcadMText acadMText = AcadDoc.ModelSpace.AddMText(point,
                                        AssemblyWidth * 2, u[k].Memo);
                                    acadMText.Height = 80;
                                    acadMText.StyleName = "宋体";
                                    double[] point1 = new double[3];
                                    point1[0] = Convert.ToDouble(u[k].X) + Convert.ToDouble(u[k].Width) / 2;
                                    point1[1] = Convert.ToDouble(u[k].Y) + Convert.ToDouble(u[k].Length);
                                    point1[2] = Convert.ToDouble(u[k].Z) + Convert.ToDouble(u[k].Height) / 2;
                                    AutoCAD.AcadLine acadline = AcadDoc.ModelSpace.AddLine(point1, point);
                                    BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadline);
                                    point1[0] = Convert.ToDouble(u[k].X) + 1000;
                                    point1[1] = Convert.ToDouble(u[k].Y) + 1000;
                                    point1[2] = sumZ + AssemblyWidth * k + u[k].Y;
                                    acadMText.Rotate(point, Math.PI);

                                    acadMText.Rotate3D(point, point1, -(Math.PI / 4.0));
                                    acadMText.Rotate(point, Math.PI / 4.0);
                                    BuiltMethod.RotateMethod(OneGroupLocal, OneGroupAz, acadMText);
                                }

                            }
                            catch { }
                            #endregion
                        }
                        // The active layer returns to the first layer whose name contains 0, so
                        // the next compose group draws its dimensions there.
                        foreach (AcadLayer ac in Layers)
                        {
                            if (ac.Name.Contains("0"))
                            {
                                AcadDoc.ActiveLayer = ac;
                                break;
                            }
                        }
                    }
                    #endregion


                }


                #endregion
            }
            catch (Exception ex)
            {
                // A failure anywhere in the drawing phase is logged with the exception and
                // rethrown, so the viewport setup, the plot and the save never run.
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "C在CAD中生成失败！" + ex);
                throw ex;
            }

            #region 打印出图
            // The drawing switches to paper space, and the 文字 layer is frozen with a regeneration
            // of all viewports, hiding the memo texts from every viewport.
            AcadDoc.ActiveSpace = AutoCAD.AcActiveSpace.acPaperSpace;
            foreach (AcadLayer ac in Layers)
            {
                if (ac.Name == "文字")
                {
                    ac.Freeze = true;
                    AcadDoc.Regen(AutoCAD.AcRegenType.acAllViewports);
                    break;
                }
            }
            try
            {
                // The document is taken again from the paper space captured earlier. In both
                // branches, the viewport is found by scanning the *Paper_Space block for the
                // entity whose Handle is 18E.
                AcadDoc = (AcadDocument)acadpaperspace.Document;
                AcadViewports viewports = AcadDoc.Viewports;
                AcadBlocks acadblocks = AcadDoc.Blocks;
                double paperaz = Math.Round(Convert.ToDouble(ComposeList[0].Transform.az));
                // paperx and papery give the view direction (0, -1, 0) used for non-tatami scenes.
                double paperx = 0;
                double papery = -1;
                double centerscale = 0;
                double[] doorPviewCenter = new double[3];
                // This setup activates the viewport, thaws 文字 and regenerates only that viewport.
                // It then looks straight down (0, 0, 1) when the first group is 榻榻米, or along (0,
                // -1, 0) otherwise, and scales the view to fit.
                if (IsRatioIdentical == "0")
                {
                    foreach (AcadBlock acadblock in acadblocks)
                    {
                        if (acadblock.Name == "*Paper_Space")
                        {
                            for (int i = 0; i < acadblock.Count; i++)
                            {
                                AcadEntity acadentity = acadblock.Item(i);
                                if (acadentity.Handle == "18E")
                                {
                                    AcadPViewport acadpviewport1 = acadentity as AcadPViewport;
                                    AcadDoc.ActivePViewport = acadpviewport1;
                                    foreach (AcadLayer ac in Layers)
                                    {
                                        if (ac.Name == "文字")
                                        {
                                            ac.Freeze = false;
                                            AcadDoc.Regen(AutoCAD.AcRegenType.acActiveViewport);
                                            break;
                                        }
                                    }
                                    if (ComposeList[0].GoodsType == "榻榻米")
                                    {
                                        double[] direction = { 0, 0, 1 };
                                        acadpviewport1.Direction = direction;
                                        acadpviewport1.StandardScale = AcViewportScale.acVpScaleToFit;
                                    }
                                    else
                                    {
                                        double[] direction = { paperx, papery, 0 };
                                        acadpviewport1.Direction = direction;
                                        acadpviewport1.StandardScale = AcViewportScale.acVpScaleToFit;
                                    }
                                   
                                }
                            }
                        }
                    }
                }
                else
                {
                    // This setup sets the same direction and fit without activating the viewport
                    // or thawing 文字, so the memo texts stay hidden. The viewport's Center and
                    // CustomScale are then read after fitting.
                    foreach (AcadBlock acadblock in acadblocks)
                    {
                        if (acadblock.Name == "*Paper_Space")
                        {
                            for (int i = 0; i < acadblock.Count; i++)
                            {
                                AcadEntity acadentity = acadblock.Item(i);
                                if (acadentity.Handle == "18E")
                                {
                                    AcadPViewport acadpviewport1 = acadentity as AcadPViewport;
                                    if (ComposeList[0].GoodsType == "榻榻米")
                                    {
                                        double[] direction = { 0, 0, 1 };
                                        acadpviewport1.Direction = direction;
                                        acadpviewport1.StandardScale = AcViewportScale.acVpScaleToFit;
                                    }
                                    else
                                    {
                                        double[] direction = { paperx, papery, 0 };
                                        acadpviewport1.Direction = direction;
                                        acadpviewport1.StandardScale = AcViewportScale.acVpScaleToFit;                                  
                                    }
                                    object center = acadpviewport1.Center;
                                    double scale = acadpviewport1.CustomScale;
                                    centerscale = scale;
                                    doorPviewCenter = acadpviewport1.Center;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A viewport failure is only logged; the text fields, plot and save still run.
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "CAD生成设置视口显示居中失败！" + ex);
            }

            #region 绘制备注
            try
            {
                // Each DoorTextFields/TextField node places one MText on paper space at its X and
                // Y, with z 0. Its X, Y, Split, Exp, Name, Visable, Default and Type children are
                // read through InnerText, so a missing one throws, and the catch skips the
                // remaining fields and the QR image.
                XmlNodeList TextFields = rootNode.SelectNodes("DoorTextFields/TextField");
                double[] noteAsk = new double[3];
                noteAsk[2] = 0;
                foreach (XmlNode node1 in TextFields)
                {
                    noteAsk[0] = Convert.ToDouble(node1.SelectSingleNode("X").InnerText);
                    noteAsk[1] = Convert.ToDouble(node1.SelectSingleNode("Y").InnerText);
                    string split = node1.SelectSingleNode("Split").InnerText;
                    XmlNode wi = node1.SelectSingleNode("Width");
                    // A missing or empty Width gives 21, and a missing or empty Height gives
                    // TextSize.
                    double width = wi != null ? wi.InnerText != "" ? Convert.ToDouble(wi.InnerText) : 21 : 21;
                    XmlNode he = node1.SelectSingleNode("Height");
                    double height = he != null ? he.InnerText != "" ? Convert.ToDouble(he.InnerText) : TextSize : TextSize;
                    string exphandle = node1.SelectSingleNode("Exp").InnerText;
                    string name = node1.SelectSingleNode("Name").InnerText;
                    string visible = node1.SelectSingleNode("Visable").InnerText;
                    // A Visable value of "1" skips the field; any other value draws it.
                    if (visible == "1") continue;
                    string exp = node1.SelectSingleNode("Default").InnerText;
                    string type = node1.SelectSingleNode("Type").InnerText;
                    string noteText = "";
                    // BuiltMethod.GetViewContent reads the field text from dataDoc using Exp and
                    // Split. An empty result falls back to the Default text.
                    noteText = BuiltMethod.GetViewContent(dataDoc, exphandle, split);
                    AutoCAD.AcadMText acadNote = acadpaperspace.AddMText(noteAsk, width, noteText == "" ? exp : noteText);
                    acadNote.Height = height;
                    acadNote.Update();
                }
                // A QRCode node places the order's image from the qrcode folder beside savepath,
                // named o plus OrderCode with a .jpg extension, at its X and Y with scale 30 and
                // no rotation. It is placed only if that file exists.
                XmlNode codeNote = rootNode.SelectSingleNode("QRCode");
                if (codeNote != null)
                {
                    double[] imagecode = new double[3];
                    imagecode[0] = Convert.ToDouble(codeNote.SelectSingleNode("X").InnerText);
                    imagecode[1] = Convert.ToDouble(codeNote.SelectSingleNode("Y").InnerText);
                    imagecode[2] = 0;
                    string picCode = Path.GetDirectoryName(savepath) + "\\qrcode\\o" + scenebom.OrderCode + ".jpg";
                    if (File.Exists(picCode))
                    {
                        AutoCAD.AcadRasterImage acadimagecode = acadpaperspace.AddRaster(picCode, imagecode,
                              30, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "CAD生成设置备注！" + ex);
            }

            #endregion

            #region CAD打印
            try
            {
                // The active layout is set to plot in millimetres, scaled to fit, with plot
                // styles, one copy, centred, and without background plotting. A failure here is
                // only logged, and the plot is still attempted.
                BuiltMethod.MessageFilter.Register();                

                AcadDoc.ActiveLayout.PaperUnits = AcPlotPaperUnits.acMillimeters;

                //****以下代码可设置图纸的图纸尺寸和方向（可选项性）（电子打印专用）*********
                //打印样式                
                AcadDoc.ActiveLayout.UseStandardScale = true;
                AcadDoc.ActiveLayout.StandardScale = AcPlotScale.acScaleToFit;
                AcadDoc.ActiveLayout.PlotWithPlotStyles = true;
                AcadDoc.SetVariable("BACKGROUNDPLOT", 0);    // 后台处理，值为0，0是前台打印，1是后台打印   
                AcadDoc.Plot.NumberOfCopies = 1;
                AcadDoc.ActiveLayout.CenterPlot = true;
                // The plot is rotated 90 degrees and covers the drawing extents. Device info is
                // refreshed before the plot type is set.
                AcadDoc.ActiveLayout.PlotRotation = AcPlotRotation.ac90degrees;
                AcadDoc.ActiveLayout.RefreshPlotDeviceInfo();
                AcadDoc.ActiveLayout.PlotType = AcPlotType.acExtents;                
                AcadDoc.Plot.QuietErrorMode = true; //静默模式打开图纸
                BuiltMethod.MessageFilter.Revoke();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "CAD生成失败！" + ex);
            }
            try
            {
                // The PDF sits next to savepath with -门 added to the base name. Example:
                // out\A1.dwg gives out\A1-门.pdf, written through the DWG To PDF.pc3 configuration.
                string pdffilename = Path.GetDirectoryName(savepath) + "\\" + Path.GetFileNameWithoutExtension(savepath) + "-门.pdf";
                AcadDoc.Plot.PlotToFile(pdffilename, "DWG To PDF.pc3");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(CadDraw.CadInfo), "CAD转PDF异常！" + ex);
                if (IsCADrun) { _applicationObject.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                throw ex;
            }

            // When AutoSaveCad is true, the drawing is saved beside the PDF as the same base name
            // with .dwg and then closed. A failed save quits the DTE instance and rethrows;
            // otherwise the document stays open.
            if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
            {
                try
                {
                    //生成CAD
                    string autocaadfilename = Path.GetDirectoryName(savepath) + "\\" + Path.GetFileNameWithoutExtension(savepath) + "-门.dwg";
                    AcadDoc.SaveAs(autocaadfilename);
                    AcadDoc.Close();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(typeof(CadDraw.CadInfo), "CAD生成保存失败！" + ex);
                    if (IsCADrun) { _applicationObject.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                    throw ex;
                }
            }
            #endregion
            if (IsCADrun)
            {
                // The hidden DTE instance created at the start is quit here, and the message
                // filter is revoked. The early return and the rethrows above quit it first.
                _applicationObject.Quit();
                BuiltMethod.MessageFilter.Revoke();
            }
            #endregion
        }
        #endregion

    }
}
