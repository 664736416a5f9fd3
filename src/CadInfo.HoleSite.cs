/*
 * Builds an AutoCAD drawing of one scene read from an XML file, then optionally writes per-part
 * DXF outlines and separate door drawings. DrawHoleSiteNew loads settings into the class-level
 * rootNode and related fields, then opens a document from a template. It walks every ComposeGroup:
 * each SingleGroup's objects become cxPart* instances that draw themselves through DrawDrill, and
 * the same objects are sorted into Bottom, Top and side lists. Those lists feed optional dimension
 * passes, after which cxComposeObj draws the whole group. At the end the drawing may be saved,
 * queued parts are exported according to IsDxf, and door groups go to CADdrawDoors. A Visual
 * Studio DTE instance is started first when its ProgID is registered, and quit on the exits that
 * check TypeRight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using EnvDTE80;
using System.Linq;
using System.Windows.Forms;
using AutoCAD;
using System.Xml;
using LocalCache;
using log4net;
using Model;
using CadDraw.Method;

namespace CadDraw
{
    public partial class CadInfo : Form
    {
        /// <summary>
        /// Draws one scene file. XMLpath is read twice as model objects and once as a plain
        /// XmlDocument, and AcadApp must be a running AutoCAD instance. A non-null savepath
        /// replaces OutPutPath as the output root and enables the time-stamped folder. Tagging
        /// turns on the dimension passes. IsDxf selects the export: 1 writes shaped bars, 2 writes
        /// bars and plain panels with drill holes, and any other value writes nothing. configpath
        /// is loaded before any check, so its null default cannot be used.
        /// </summary>
        public static void DrawHoleSiteNew(string XMLpath, AcadApplication AcadApp, string savepath = null, bool Tagging = false, bool outacad = false, string configpath = null, string attribute = null, int IsDxf = 0)
        {
            //重新绘制图型
            string templepath = Application.StartupPath + "\\temple3d.dwt";

            AcadDocument oDoc = null;

            //读参数配置文件
            XmlDocument config = new XmlDocument();
            // configpath must name a readable XML file. A null or bad path makes Load throw before
            // anything is drawn, and no handler in this method catches it.
            config.Load(configpath);
            // rootNode is class-level state rather than a local. Every later setting lookup reads
            // through it, and CADdrawDoors receives it at the end, so it must be set before any
            // drawing. Each lookup such as ./TextSize takes a direct child of RootNode. A missing
            // child makes SelectSingleNode return null, and the InnerText access then throws.
            rootNode = config.SelectSingleNode("RootNode");
            DTE2 dte2 = null;
            object obj = null;
            Type type = null;
            bool TypeRight = true;
            try
            {
                // The second argument makes GetTypeFromProgID throw, instead of returning null,
                // when the ProgID is not registered. That sends the missing case into the catch
                // below.
                type = Type.GetTypeFromProgID("VisualStudio.DTE.12.0", true);
            }
            catch (Exception ex)
            {
                // A missing DTE ProgID is logged with a note that the entry can be ignored, and is
                // not treated as a failure. Setting TypeRight to false skips every later DTE step:
                // activation, Quit and Revoke.
                CadDraw.Method.LogHelper.WriteLog(typeof(CadInfo), ex.Message + "。可忽略当前错误日志。");
                TypeRight = false;
            }

            if (TypeRight)
            {
                // This block creates a DTE automation instance, registers
                // BuiltMethod.MessageFilter, and activates the main window before hiding it. Every
                // exit path that checks TypeRight calls Quit and then MessageFilter.Revoke,
                // undoing this pair in reverse order.
                obj = Activator.CreateInstance(type, true);
                dte2 = (DTE2)obj;
                BuiltMethod.MessageFilter.Register();
                dte2.MainWindow.Activate();
                dte2.MainWindow.Visible = false;
            }

            try
            {
                // Creating the drawing from the template can throw. The catch logs the message,
                // asks the user to export again, shuts down the DTE instance if one was created,
                // and returns before any part is drawn.
                oDoc = AcadApp.Documents.Add(templepath);
                // The AutoCAD window is shown and maximised only after the document exists.
                AcadApp.Application.Visible = true;
                AcadApp.WindowState = AutoCAD.AcWindowState.acMax;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(typeof(CadInfo), e.Message);
                MessageBox.Show("请重新导出CAD.", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                // Quit comes before Revoke, matching the normal shutdown at the end of the method.
                if (TypeRight) { dte2.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                return;
            }
            // MyLayers is the live layer collection of the new document. The loops below pick a
            // layer by substring match and take the first match in collection order.
            AcadLayers MyLayers = oDoc.Layers;
            if (oDoc == null) return;
            string path = Application.ExecutablePath;
            int p = path.LastIndexOf('\\');

            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);
            ColorSetNode = rootNode.SelectNodes("./Color/Value");

            // The same file is tried as both model types, and a null result is treated as "not
            // this type". If both load, the SceneBOM groups and order code are used. If only
            // ComposeList loads, OrderCode stays empty.
            SceneBOM scbom = LocalCacheFactory.FromFile<SceneBOM>(XMLpath);
            ComposeList compose = LocalCacheFactory.FromFile<ComposeList>(XMLpath);

            List<ComposeGroup> group = new List<ComposeGroup>();
            // When neither model loads, the user is told to restart, and the DTE instance is shut
            // down. Nothing further is drawn, and the empty template document stays open.
            if (scbom == null && compose == null)
            {
                MessageBox.Show("读取文件有误。请重新开启CAD程序", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                if (TypeRight) { dte2.Quit(); BuiltMethod.MessageFilter.Revoke(); }
            }
            else
            {
                // OrderCode reaches cxComposeObj for every group. It stays empty for ComposeList
                // input.
                string OrderCode = "";
                if (scbom == null)
                {
                    group = compose.ComposeGroup;
                }
                else
                {
                    group = scbom.ComposeGroup;
                    OrderCode = scbom.OrderCode;
                }

                // sceneName is the XML file name without folder or extension. It names the default
                // drawing folder and the main DWG, the DXF folder, the numbered door drawings, and
                // the DXF file prefix when no order code exists.
                string sceneName = Path.GetFileNameWithoutExtension(XMLpath);

                //创建一个xml文档
                XmlDocument doc = new XmlDocument();
                // This raw XmlDocument copy of the scene is used only by the CADdrawDoors calls at
                // the end.
                doc.Load(XMLpath);

                // path2 is the output root: OutPutPath, unless a savepath argument was given.
                // path3, the folder for the main and door drawings, defaults to path2\sceneName.
                string path2 = OutPutPath;
                path2 = savepath != null ? savepath : path2;

                // The stamp has 14 digits of local time, down to the second. It names the
                // auto-save folder, so two runs within the same second share one folder.
                string stimestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                string path3 = path2 + "\\" + sceneName;

                //自动保存
                if (savepath != null && Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    // This switch happens only when savepath is given and AutoSaveCad is true.
                    // path3 then becomes path2\<stamp>; an existing folder of that name is deleted
                    // with its contents and created again empty. When savepath is null, path3
                    // stays path2\sceneName and is not created here. AutoSaveCad must be "True" or
                    // "False" in any letter case, or Convert.ToBoolean throws.
                    path3 = path2 + "\\" + stimestamp;
                    if (Directory.Exists(path3))
                    {
                        //清空文件夹
                        Directory.Delete(path3, true);
                    }
                    if (!Directory.Exists(path3))
                        Directory.CreateDirectory(path3);
                }

                bool Isdoor = false;
                string colorname = "";
                string gdname = "";

                string gdPanelWidth = "";
                string gdPanelHight = "";
                string gdPanelDepth = "";
                string specialPanelWidth = "";
                string specialPanelHight = "";
                // plsit collects, across all groups, the parts whose outlines are exported as DXF
                // after drawing. It is filled from outer parts and, depending on IsDxf, from
                // shaped bars and plain panels. It is read only when IsDxf is 1 or 2.
                List<Model.Object> plsit = new List<Model.Object>();
                //绘制柜子 酒格架
                foreach (ComposeGroup composeGroup in group)
                {
                    #region 监测柜体
                    // gtinfo is the group origin from its Transform. It is passed to cxPartModel
                    // and to every annotation's RotateMethod call. Its coordinates, together with
                    // the group width, length and height read next, decide on which side a
                    // thickness label is placed.
                    double[] gtinfo = new double[] { Convert.ToDouble(composeGroup.Transform.x), Convert.ToDouble(composeGroup.Transform.y), Convert.ToDouble(composeGroup.Transform.z) };
                    double azgt = Convert.ToDouble(composeGroup.Transform.az);
                    double widthgt = Convert.ToDouble(composeGroup.Transform.width);
                    double heights = Convert.ToDouble(composeGroup.Transform.height);
                    double lengths = Convert.ToDouble(composeGroup.Transform.length);
                    double az;
                    az = azgt;
                    // az is the group's az with one adjustment: any value that is not a multiple
                    // of 180 gets 180 added. So 90 becomes 270 and -90 becomes 90, while 0 and 180
                    // stay as they are. No wrap into 0 to 360 follows, so 270 becomes 450. Only
                    // az, never azgt, reaches the parts and the annotation calls.
                    if (az % 180 != 0)
                        az = az + 180;
                    #endregion

                    // These lists are rebuilt for each group. Bottom and Top gather parts by
                    // direction code for the dimension passes, side gathers side panels outside
                    // drawers, liveLayers gathers 活层 parts for circle marks, and PanelList gathers
                    // 酒格架 parts for cxComposeObj.
                    List<Model.Object> Bottom = new List<Model.Object>();
                    List<Model.Object> Top = new List<Model.Object>();
                    List<Model.Object> side = new List<Model.Object>();
                    List<Model.Object> liveLayers = new List<Model.Object>();
                    List<Model.Object> PanelList = new List<Model.Object>();

                    // jgjsinglegroup receives 酒格架 groups only when the IfNeed setting is 999, and
                    // is handed to cxComposeObj as JGJsingle.
                    List<Model.SingleGroup> jgjsinglegroup = new List<Model.SingleGroup>();

                    // Compose mirrors the current ComposeGroup. Each cxGroup is linked to it and
                    // added to Compose.Groups before its objects are processed, so hbar rails
                    // later in the loop can search the groups seen so far.
                    cxCompose Compose = new cxCompose(composeGroup);
                    bool HaveVbar = false;

                    //柜体高度
                    double CgHigh = 0;
                    //柜体长度
                    double CgLength = 0;
                    double CgHightX = 0;
                    double CgLengthZ = 0;

                    //取得当前柜子的类型到底是什么
                    foreach (SingleGroup singleGroup in composeGroup.SingleGroup)
                    {
                        cxGroup single = new cxGroup(singleGroup);
                        // The try covers only the group setup and the coordinate check. An
                        // exception here is logged with a singgroup prefix, and the group's
                        // objects are still processed afterwards.
                        try
                        {
                            single.Parent = Compose;
                            Compose.Groups.Add(single);

                            #region 酒格架
                            // IfNeed must parse as an integer, or Convert.ToInt32 throws into the
                            // handler below, which skips the remaining setup for this group,
                            // including the door-layer switch.
                            if (Convert.ToInt32(rootNode.SelectSingleNode("./IfNeed").InnerText) == 999)
                            {
                                if (singleGroup.GoodsType == "酒格架")
                                {
                                    jgjsinglegroup.Add(singleGroup);
                                }
                            }
                            #endregion

                            // The colour name and base name of a 柜体 group are remembered; a later
                            // 柜体 group overwrites the earlier values.
                            if (singleGroup.GoodsType == "柜体")
                            {
                                colorname = singleGroup.ColorName;
                                gdname = singleGroup.BaseName;
                            }

                            // Any goods type containing 门 makes the first layer whose name
                            // contains D柜门 active, so this group's parts are drawn on it. If no
                            // layer matches, the current layer stays. The switch is undone after
                            // the group's objects.
                            if (singleGroup.GoodsType.Contains("门"))
                            {
                                Isdoor = true;
                                foreach (AcadLayer layer in MyLayers)
                                {
                                    if (layer.Name.Contains("D柜门"))
                                    {
                                        oDoc.ActiveLayer = layer;
                                        break;
                                    }
                                }
                            }

                            Transform composeHvLo = singleGroup.Transform;
                            double[] composeHvLoArray = new double[3];
                            // A group without a Transform is treated as sitting at the origin,
                            // which always passes the range check below.
                            if (composeHvLo != null)
                            {
                                composeHvLoArray[0] = Convert.ToDouble(composeHvLo.x);
                                composeHvLoArray[1] = Convert.ToDouble(composeHvLo.y);
                                composeHvLoArray[2] = Convert.ToDouble(composeHvLo.z);
                            }
                            else
                            {
                                composeHvLoArray[0] = 0;
                                composeHvLoArray[1] = 0;
                                composeHvLoArray[2] = 0;
                            }

                            // A group with any coordinate beyond 1,000,000 in magnitude is
                            // skipped. continue moves to the next SingleGroup, so none of its
                            // objects are drawn or classified, and the layer reset after them is
                            // also skipped. The group has already been added to Compose.Groups.
                            if (Math.Abs(composeHvLoArray[0]) > 1000 * 1000 || Math.Abs(composeHvLoArray[1]) > 1000 * 1000 || Math.Abs(composeHvLoArray[2]) > 1000 * 1000)
                            {
                                continue;
                            }

                            AcadAcCmColor groupcolor = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            groupcolor.SetRGB(0, 0, 255);
                        }
                        catch (Exception ex)
                        {
                            CadDraw.Method.LogHelper.WriteLog(typeof(CadInfo), "singgroup" + ex.Message);
                        }

                        foreach (Model.Object data in singleGroup.Object)
                        {
                            // Objects of class group are nested collections. They are passed over
                            // entirely: not drawn, not classified, and not queued.
                            if (data.cclass == "group")//是一个包含的集合
                            {
                                continue;
                            }
                            else//单部件
                            {
                                Transform transform = data.Transform;
                                // Every direction code in this loop is computed from these three
                                // values, passed in the order width, length, height.
                                double length = Convert.ToDouble(transform.length);
                                double width = Convert.ToDouble(transform.width);
                                double height = Convert.ToDouble(transform.height);

                                //外部件
                                if ((singleGroup.GoodsType == "柜体" && data.Transform.shapedata != null && !data.Name.Contains("脚线"))
                                        || (singleGroup.GoodsType == "中横板" && data.Transform.shapedata != null)
                                        || (singleGroup.GoodsType == "中竖板" && data.Transform.shapedata != null))
                                {
                                    // Outer parts are queued for DXF: 柜体 parts not named 脚线, plus
                                    // 中横板 and 中竖板 parts. Each needs both shapedata and Shape. They
                                    // are queued whatever IsDxf is, but exported only when it is 1
                                    // or 2.
                                    if (data.Transform.Shape != null)
                                        plsit.Add(data);
                                }

                                #region 柜体标签
                                // A drawer object that has both a DrawerFace and a name containing
                                // 抽面 is added to Bottom once.
                                if (singleGroup.GoodsType == "抽屉" && data.DrawerFace != null)
                                {
                                    Bottom.Add(data);
                                }

                                else if (singleGroup.GoodsType == "抽屉" && data.Name.Contains("抽面"))
                                {
                                    Bottom.Add(data);
                                }

                                //监测柜体
                                if (data.cclass != "model" && data.cclass != "loft" && data.cclass != "loftframe")
                                {
                                    // The general sort skips model, loft and loftframe parts. In a
                                    // 榻榻米 group, direction 4 goes to Bottom and 5 to Top, except
                                    // for parts named exactly 榻榻米封板 or 榻榻米支撑板. In any other group,
                                    // direction 1 goes to Bottom unless the part belongs to a 抽屉
                                    // group, and 2 goes to Top. Other codes go to neither list.
                                    int dir1 = BuiltMethod.Direction(width, length, height);

                                    //榻榻米
                                    if (composeGroup.GoodsType == "榻榻米")
                                    {
                                        if (data.Name != "榻榻米封板" && data.Name != "榻榻米支撑板")
                                        {
                                            if (dir1 == 4)
                                            {
                                                Bottom.Add(data);
                                            }
                                            else if (dir1 == 5)
                                            {
                                                Top.Add(data);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (dir1 == 1 && singleGroup.GoodsType != "抽屉")
                                        {
                                            Bottom.Add(data);
                                        }
                                        else if (dir1 == 2)
                                        {
                                            Top.Add(data);
                                        }
                                    }
                                }

                                // Side panels outside drawers feed the horizontal gap pass for
                                // non-tatami cabinets and are also handed to cxComposeObj as
                                // CPanelList.
                                if (data.Name.Contains("侧板") && !singleGroup.GoodsType.Contains("抽屉"))
                                {
                                    side.Add(data);
                                }

                                if (singleGroup.GoodsType == "酒格架")
                                {
                                    // Every object of a 酒格架 group goes to PanelList, whatever its
                                    // class. This does not depend on the IfNeed check that gates
                                    // jgjsinglegroup.
                                    PanelList.Add(data);
                                }
                                #endregion

                                #region 部件绘制
                                // The drawing class is chosen by cclass. panel and tilemodel share
                                // cxPartPanel; loftframe, model, loft, vbar, hbar and dbar each
                                // have their own part type. Every part is added to single.Objects,
                                // and DrawDrill is called last, after the document, parent, colour
                                // nodes and goods type are assigned. Any other class is classified
                                // above but not drawn.
                                if (data.cclass == "panel" || data.cclass == "tilemodel")
                                {
                                    cxPartPanel part = new cxPartPanel(data);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                else if (data.cclass == "loftframe")
                                {
                                    // The general sort skips loftframe parts, so this is their
                                    // only route into Top. It takes direction 5 together with the
                                    // name 中竖板, a name containing 侧板, or a 抽屉 group. loftframe
                                    // parts never enter Bottom.
                                    int dir1 = BuiltMethod.Direction(width, length, height);
                                    if ((dir1 == 5 && data.Name == "中竖板") || (dir1 == 5 && data.Name.Contains("侧板")) || (dir1 == 5 && singleGroup.GoodsType == "抽屉"))
                                    {
                                        Top.Add(data);
                                    }

                                    cxPartLoftframe part = new cxPartLoftframe(data, composeGroup);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                else if (data.cclass == "model")
                                {
                                    // Only cxPartModel receives the goods type, group, adjusted
                                    // az, group origin and the Terminal setting at construction.
                                    // The Terminal node must exist, or InnerText throws.
                                    cxPartModel part = new cxPartModel(data, singleGroup.GoodsType, singleGroup, az, gtinfo, rootNode.SelectSingleNode("./Terminal").InnerText);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                else if (data.cclass == "loft")
                                {
                                    cxPartLoft part = new cxPartLoft(data, single);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                else if (data.cclass == "vbar")
                                {
                                    int dir1 = BuiltMethod.Direction(width, length, height);
                                    // vbar parts have already been through the general sort, so
                                    // the Contains checks stop a second addition. A vbar in a 抽屉
                                    // group with direction 1 stays out of Bottom here, as it does
                                    // in the general sort.
                                    if (dir1 == 1 && singleGroup.GoodsType != "抽屉" && !Bottom.Contains(data))
                                    {
                                        Bottom.Add(data);
                                    }
                                    else if (dir1 == 2 && !Top.Contains(data))
                                    {
                                        Top.Add(data);
                                    }
                                    cxPartVbar part = new cxPartVbar(data, single, singleGroup.GoodsType);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    // Only vbar parts get the adjusted az as CgAz.
                                    part.CgAz = az;
                                    single.Objects.Add(part);
                                    part.DrawDrill();

                                    // In a 掩门 group, a direction-5 bar named 中竖板 or containing 侧板
                                    // is also added to Top. This check adds no Contains guard; the
                                    // general sort puts only direction 2 into Top, so the two
                                    // rules select different parts.
                                    if (singleGroup.GoodsType == "掩门")
                                    {
                                        int width1 = BuiltMethod.Direction(width, length, height);

                                        if ((width1 == 5 && data.Name == "中竖板") || (width1 == 5 && data.Name.Contains("侧板")) || (width1 == 5 && singleGroup.GoodsType == "抽屉"))
                                        {
                                            Top.Add(data);
                                        }
                                    }
                                }
                                else if (data.cclass == "hbar")
                                {
                                    int width1 = BuiltMethod.Direction(width, length, height);

                                    // Unlike vbar, an hbar in a 抽屉 group with direction 1 enters
                                    // Bottom here, because this check has no drawer exclusion. For
                                    // hbar the drawer exclusion applies to Top instead.
                                    if (width1 == 1 && !Bottom.Contains(data))
                                    {
                                        Bottom.Add(data);
                                    }
                                    else if (width1 == 2 && !singleGroup.GoodsType.Contains("抽屉") && !Top.Contains(data))
                                    {
                                        Top.Add(data);
                                    }
                                    cxPartHbar part = new cxPartHbar(data, single, singleGroup.GoodsType);
                                    // Rails named 上轨 or 下轨 are rebuilt against the first 柜体 group
                                    // already in Compose.Groups and parented to it, yet they are
                                    // still stored in the current group's Objects. Only groups
                                    // added so far are searched. If no 柜体 group came earlier, the
                                    // part built from single is kept, and no Parent is assigned to
                                    // it here.
                                    if (data.Name.Contains("上轨") || data.Name.Contains("下轨"))
                                    {
                                        foreach (cxGroup g in Compose.Groups)
                                        {
                                            if (g.GoodsType == "柜体")
                                            {
                                                part = new cxPartHbar(data, g, singleGroup.GoodsType);
                                                part.Parent = g;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        part.Parent = single;
                                    }

                                    part.AcadDoc = oDoc;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                else if (data.cclass == "dbar")
                                {
                                    // dbar parts get no Bottom or Top handling beyond the general
                                    // sort above.
                                    cxPartDbar part = new cxPartDbar(data, single);
                                    part.AcadDoc = oDoc;
                                    part.Parent = single;
                                    part.ColorSetNode = ColorSetNode;
                                    part.GoodsType = singleGroup.GoodsType;
                                    single.Objects.Add(part);
                                    part.DrawDrill();
                                }
                                #endregion

                                //活层
                                if (data.Name.Contains("活层"))
                                {
                                    // Parts whose name contains 活层 are marked later with circles,
                                    // but only when LivingLayerLabeling is on.
                                    liveLayers.Add(data);
                                }

                                if (IsDxf == 1 || IsDxf == 2)
                                {
                                    // For IsDxf 1 and 2, vbar, hbar and dbar parts of ObjType 异形板
                                    // that have a Shape are also queued for export.
                                    if ((data.cclass == "vbar" || data.cclass == "hbar" || data.cclass == "dbar") && data.ObjType == "异形板" && data.Transform.Shape != null)
                                        plsit.Add(data);
                                }
                                if (IsDxf == 2)
                                {
                                    // IsDxf 2 also queues panel-class parts with no Sect. 掩门
                                    // groups are excluded unless their CrmClass is 平板门.
                                    if (data.Sect == null && data.cclass == "panel" && (singleGroup.GoodsType != "掩门" || singleGroup.CrmClass == "平板门"))
                                        plsit.Add(data);
                                }
                            }
                        }

                        // After each SingleGroup's objects, the first layer whose name contains
                        // the character 0 becomes active again, which undoes the door-layer
                        // switch. Any name containing that character matches, not only a layer
                        // named exactly 0.
                        foreach (AcadLayer layer in MyLayers)
                        {
                            if (layer.Name.Contains("0"))
                            {
                                oDoc.ActiveLayer = layer;
                                break;
                            }
                        }
                    }

                    #region 详细标注

                    // The annotation layer is found by the substring 标注. If none exists, one named
                    // 标注 is created, given a red true colour through an AcCmColor interface
                    // object, and made active. For later groups the lookup finds the layer created
                    // here.
                    bool If_Layer = true;
                    foreach (AcadLayer layer in MyLayers)
                    {
                        if (layer.Name.Contains("标注"))
                        {
                            If_Layer = false;
                            oDoc.ActiveLayer = layer;
                            break;
                        }
                    }
                    if (If_Layer)
                    {
                        AcadLayer djlayer = oDoc.Layers.Add("标注");

                        AcadAcCmColor djlayercolor = oDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                        djlayercolor.SetRGB(255, 0, 0);
                        djlayer.TrueColor = djlayercolor;

                        oDoc.ActiveLayer = djlayer;
                    }

                    // The dimension passes run only when Tagging is set. An exception inside them
                    // is logged with the 详细标注 prefix and ends the remaining passes for this group
                    // only; cxComposeObj still draws the group afterwards.
                    if (Tagging)
                    {
                        try
                        {
                            // ThicknessRemark must be boolean text. When true, each orientation's
                            // dimension passes are followed by leader-and-text thickness labels.
                            var IfThickness = Convert.ToBoolean(rootNode.SelectSingleNode("./ThicknessRemark").InnerText);
                            // A 榻榻米 group is annotated in top view, in the x-y plane. Every other
                            // group is annotated in back view, in the x-z plane, and then gets the
                            // side-panel pass.
                            if (composeGroup.GoodsType == "榻榻米")
                            {
                                // The view is set before any dimension is added. The trailing
                                // space in the command string ends the command, the same as
                                // pressing Enter.
                                oDoc.SendCommand("-view _top ");
                                // Each Bottom part i is compared with every other part j. j counts
                                // as a neighbour when the x spans touch, tested from whichever
                                // part starts further left: x1 to x1+width must meet x2 to
                                // x2+width2. j's y offset from i is written to its Transform.diff
                                // as scratch. Positive offsets go to leftPanel; zero or negative
                                // offsets go to rightPanel. diff is overwritten for every i, so
                                // only values set in the current pass mean anything.
                                Model.Object[] dataarrb = Bottom.ToArray();
                                for (int i = 0; i < dataarrb.Length; i++)
                                {
                                    double width = Convert.ToDouble(dataarrb[i].Transform.width);
                                    double height = Convert.ToDouble(dataarrb[i].Transform.height);
                                    double length = Convert.ToDouble(dataarrb[i].Transform.length);
                                    double x1 = Convert.ToDouble(dataarrb[i].Transform.x);
                                    double y1 = Convert.ToDouble(dataarrb[i].Transform.y);
                                    double z1 = Convert.ToDouble(dataarrb[i].Transform.z);

                                    List<Model.Object> leftPanel = new List<Model.Object>();
                                    List<Model.Object> rightPanel = new List<Model.Object>();
                                    for (int j = 0; j < dataarrb.Length; j++)
                                    {
                                        if (i == j)
                                            continue;

                                        double width2 = Convert.ToDouble(dataarrb[j].Transform.width);
                                        double height2 = Convert.ToDouble(dataarrb[j].Transform.height);
                                        double length2 = Convert.ToDouble(dataarrb[j].Transform.length);
                                        double x2 = Convert.ToDouble(dataarrb[j].Transform.x);
                                        double y2 = Convert.ToDouble(dataarrb[j].Transform.y);
                                        double z2 = Convert.ToDouble(dataarrb[j].Transform.z);

                                        if (x1 > x2)
                                        {
                                            if (x2 + width2 >= x1)
                                            {
                                                double diff = Convert.ToDouble(dataarrb[j].Transform.y) - y1;
                                                dataarrb[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    leftPanel.Add(dataarrb[j]);
                                                }
                                                else
                                                {
                                                    rightPanel.Add(dataarrb[j]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (x1 + width >= x2)
                                            {
                                                double diff = Convert.ToDouble(dataarrb[j].Transform.y) - y1;
                                                dataarrb[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    leftPanel.Add(dataarrb[j]);
                                                }
                                                else
                                                {
                                                    rightPanel.Add(dataarrb[j]);
                                                }
                                            }
                                        }
                                    }
                                    // dataa and datab start as sentinels whose diff of 999999 or
                                    // -999999 means "none found". The loops keep the smallest
                                    // positive offset and the largest non-positive one, which are
                                    // the nearest neighbours above and below in y. A real offset
                                    // of exactly plus or minus 999999 would be read as none.
                                    Model.Object dataa = new Model.Object();
                                    dataa.Transform = new Model.Transform() { diff = 999999 };
                                    Model.Object datab = new Model.Object();
                                    datab.Transform = new Model.Transform() { diff = -999999 };
                                    foreach (Model.Object o in leftPanel)
                                    {
                                        if (o.Transform.diff < dataa.Transform.diff)
                                        {
                                            dataa = o;
                                        }
                                    }
                                    foreach (Model.Object o in rightPanel)
                                    {
                                        if (o.Transform.diff > datab.Transform.diff)
                                        {
                                            datab = o;
                                        }
                                    }

                                    // The upper gap is measured from i's far edge, y1 + length, to
                                    // the neighbour's y, at i's x centre. It is drawn only if i is
                                    // no wider than the neighbour. Example: i at y 0 with length
                                    // 18 and a neighbour at y 500 give a 482 dimension whose text
                                    // sits at y 250.
                                    if (dataa.Transform.diff != 999999)
                                    {
                                        if (width <= Convert.ToDouble(dataa.Transform.width))
                                        {
                                            //不标注抽面到抽面的标尺,防止绘图程序奔溃
                                            if (!(dataarrb[i].Name.Contains("抽面") && dataa.Name.Contains("抽面")))
                                            {
                                                double[] p3 = new double[] { x1 + width / 2, y1 + length, z1 };
                                                double[] p4 = new double[] { x1 + width / 2, Convert.ToDouble(dataa.Transform.y), z1 };
                                                double[] p5 = new double[] { x1 + width / 2, (y1 + Convert.ToDouble(dataa.Transform.y)) / 2, z1 };
                                                AcadDimAligned dim;
                                                dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                                // Every dimension uses scale factor 20 and zero
                                                // decimal places, so values show as whole numbers.
                                                // It is then passed with gtinfo and az to
                                                // BuiltMethod.RotateMethod, as every annotation in
                                                // this method is.
                                                dim.ScaleFactor = 20;
                                                dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                                BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            }
                                        }
                                    }
                                    // The lower gap is measured from i's y1 down to the
                                    // neighbour's far edge, its y + length, again only if i is no
                                    // wider. When both parts are named 抽面, continue moves to the
                                    // next i; since this is the last step for i, only this
                                    // dimension is skipped.
                                    if (datab.Transform.diff != -999999)
                                    {
                                        if (width <= Convert.ToDouble(datab.Transform.width))
                                        {
                                            if (dataarrb[i].Name.Contains("抽面") && datab.Name.Contains("抽面"))
                                            {
                                                continue;
                                            }
                                            double[] p3 = new double[] { x1 + width / 2, y1, z1 };
                                            double[] p4 = new double[] { x1 + width / 2, Convert.ToDouble(datab.Transform.y) + Convert.ToDouble(datab.Transform.length), z1 };
                                            double[] p5 = new double[] { x1 + width / 2, (y1 + Convert.ToDouble(datab.Transform.y)) / 2, z1 };
                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                        }
                                    }
                                }

                                // Top parts are paired by touching y spans instead and measured
                                // along x. A neighbour with larger x goes to rightPanel; one with
                                // equal or smaller x goes to leftPanel. The sentinel signs are
                                // swapped, so dataa becomes the nearest part on the left and datab
                                // the nearest on the right.
                                Model.Object[] dataarrt = Top.ToArray();
                                for (int i = 0; i < dataarrt.Length; i++)
                                {
                                    double width = Convert.ToDouble(dataarrt[i].Transform.width);
                                    double height = Convert.ToDouble(dataarrt[i].Transform.height);
                                    double length = Convert.ToDouble(dataarrt[i].Transform.length);
                                    double x1 = Convert.ToDouble(dataarrt[i].Transform.x);
                                    double y1 = Convert.ToDouble(dataarrt[i].Transform.y);
                                    double z1 = Convert.ToDouble(dataarrt[i].Transform.z);

                                    List<Model.Object> leftPanel = new List<Model.Object>();
                                    List<Model.Object> rightPanel = new List<Model.Object>();
                                    for (int j = 0; j < dataarrt.Length; j++)
                                    {
                                        if (i == j)
                                            continue;

                                        double width2 = Convert.ToDouble(dataarrt[j].Transform.width);
                                        double height2 = Convert.ToDouble(dataarrt[j].Transform.height);
                                        double length2 = Convert.ToDouble(dataarrt[j].Transform.length);
                                        double x2 = Convert.ToDouble(dataarrt[j].Transform.x);
                                        double y2 = Convert.ToDouble(dataarrt[j].Transform.y);
                                        double z2 = Convert.ToDouble(dataarrt[j].Transform.z);

                                        if (y1 > y2)
                                        {
                                            if (y2 + length2 >= y1)
                                            {
                                                double diff = Convert.ToDouble(dataarrt[j].Transform.x) - x1;
                                                dataarrt[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarrt[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarrt[j]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (y1 + length >= y2)
                                            {
                                                double diff = Convert.ToDouble(dataarrt[j].Transform.x) - x1;
                                                dataarrt[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarrt[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarrt[j]);
                                                }
                                            }
                                        }
                                    }
                                    Model.Object dataa = new Model.Object();
                                    dataa.Transform = new Model.Transform() { diff = -999999 };
                                    Model.Object datab = new Model.Object();
                                    datab.Transform = new Model.Transform() { diff = 999999 };
                                    foreach (Model.Object o in leftPanel)
                                    {
                                        if (o.Transform.diff > dataa.Transform.diff)
                                        {
                                            dataa = o;
                                        }
                                    }
                                    foreach (Model.Object o in rightPanel)
                                    {
                                        if (o.Transform.diff < datab.Transform.diff)
                                        {
                                            datab = o;
                                        }
                                    }

                                    // The left gap runs from i's x1 to the left part's far edge, x
                                    // + width, placed 130 above y1. It is drawn only if i is no
                                    // longer than that part and the gap is at least 30. Example: i
                                    // at x 600 with a left part at x 0, width 18, gives a 582 gap;
                                    // a left part ending at x 580 leaves 20, below 30, so nothing
                                    // is drawn.
                                    if (dataa.Transform.diff != -999999)
                                    {
                                        if (length <= Convert.ToDouble(dataa.Transform.length))
                                        {
                                            //点击尺寸标注  画出来的标注比实际尺寸大
                                            if (!(Math.Abs(Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width) - x1) < 30))
                                            {
                                                // All three dimension points share y1 + 130, so the
                                                // dimension line is offset from the part along y.
                                                double[] p3 = new double[] { x1, y1 + 130, z1 };
                                                double[] p4 = new double[] { Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width), y1 + 130, z1 };
                                                double[] p5 = new double[] { (x1 + Convert.ToDouble(dataa.Transform.x)) / 2, y1 + 130, z1 };

                                                AcadDimAligned dim;

                                                dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                                dim.ScaleFactor = 20;
                                                dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                                BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            }
                                        }
                                    }
                                    // The right gap runs from i's far edge, x1 + width, to the
                                    // right part's x, with the same length rule and the same limit
                                    // of 30. The continue for a small gap only skips this final
                                    // step.
                                    if (datab.Transform.diff != 999999)
                                    {
                                        if (length <= Convert.ToDouble(datab.Transform.length))
                                        {
                                            if (Math.Abs(Convert.ToDouble(datab.Transform.x) - x1 - width) < 30)
                                            {
                                                continue;
                                            }
                                            double[] p3 = new double[] { x1 + width, y1 + 130, z1 };
                                            double[] p4 = new double[] { Convert.ToDouble(datab.Transform.x), y1 + 130, z1 };
                                            double[] p5 = new double[] { (x1 + Convert.ToDouble(datab.Transform.x)) / 2, y1 + 130, z1 };
                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                        }
                                    }
                                }
                                // Each Bottom part gets a leader from (x1 + length/2, y1 +
                                // length/2) to a point 80 outside the part, with its length
                                // written as text 50 high. Parts whose length equals 18 get none.
                                // A part whose x1 is left of the group centre, gtinfo x plus half
                                // widthgt, is labelled on its left; otherwise on its right, with
                                // the text 50 further out. Example: origin 0 and widthgt 1200 give
                                // centre 600, so a part at x 100 is labelled on the left.
                                if (IfThickness)
                                {
                                    for (int i = 0; i < dataarrb.Length; i++)
                                    {
                                        double width = Convert.ToDouble(dataarrb[i].Transform.width);
                                        double height = Convert.ToDouble(dataarrb[i].Transform.height);
                                        double length = Convert.ToDouble(dataarrb[i].Transform.length);
                                        double x1 = Convert.ToDouble(dataarrb[i].Transform.x);
                                        double y1 = Convert.ToDouble(dataarrb[i].Transform.y);
                                        double z1 = Convert.ToDouble(dataarrb[i].Transform.z);
                                        if (length == 18)
                                            continue;

                                        if (x1 < gtinfo[0] + widthgt / 2)
                                        {
                                            double[] p3 = new double[] { x1 + length / 2, y1 + length / 2, z1 };
                                            double[] p4 = new double[] { x1 - 80, y1 + 50, z1 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            AcadText text = oDoc.ModelSpace.AddText(length.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                        else
                                        {
                                            double[] p3 = new double[] { x1 + width - length / 2, y1 + length / 2, z1 };
                                            double[] p4 = new double[] { x1 + width + 80, y1 + 50, z1 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            AcadText text = oDoc.ModelSpace.AddText(length.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                    }
                                    // Top parts get the same kind of label showing width, except
                                    // where width equals 18. The side is chosen by y1 against
                                    // gtinfo y plus half the group length. Below that line, the
                                    // leader runs 80 right and 50 down, and the text moves a
                                    // further 50 right with its z lowered by 50. Above it, the
                                    // leader runs level from y1 - width/2.
                                    for (int i = 0; i < dataarrt.Length; i++)
                                    {
                                        double width = Convert.ToDouble(dataarrt[i].Transform.width);
                                        double height = Convert.ToDouble(dataarrt[i].Transform.height);
                                        double length = Convert.ToDouble(dataarrt[i].Transform.length);
                                        double x1 = Convert.ToDouble(dataarrt[i].Transform.x);
                                        double y1 = Convert.ToDouble(dataarrt[i].Transform.y);
                                        double z1 = Convert.ToDouble(dataarrt[i].Transform.z);
                                        if (width == 18)
                                            continue;

                                        if (y1 < gtinfo[1] + lengths / 2)
                                        {
                                            double[] p3 = new double[] { x1 + width / 2, y1 + width / 2, z1 };
                                            double[] p4 = new double[] { x1 + width / 2 + 80, y1 - 50, z1 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            p4[2] = p4[2] - 50;
                                            AcadText text = oDoc.ModelSpace.AddText(width.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                        else
                                        {
                                            double[] p3 = new double[] { x1 + width / 2, y1 - width / 2, z1 };
                                            double[] p4 = new double[] { x1 + width / 2 + 80, y1 - width / 2, z1 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            AcadText text = oDoc.ModelSpace.AddText(width.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For other groups, Bottom parts are paired by touching x spans as
                                // in the tatami pass, but offsets are taken in z, so the
                                // dimensions measure vertical gaps seen from the back.
                                oDoc.SendCommand("-view _back ");
                                Model.Object[] dataarrb = Bottom.ToArray();
                                for (int i = 0; i < dataarrb.Length; i++)
                                {
                                    double width = Convert.ToDouble(dataarrb[i].Transform.width);
                                    double height = Convert.ToDouble(dataarrb[i].Transform.height);
                                    double length = Convert.ToDouble(dataarrb[i].Transform.length);
                                    double x1 = Convert.ToDouble(dataarrb[i].Transform.x);
                                    double y1 = Convert.ToDouble(dataarrb[i].Transform.y);
                                    double z1 = Convert.ToDouble(dataarrb[i].Transform.z);

                                    List<Model.Object> leftPanel = new List<Model.Object>();
                                    List<Model.Object> rightPanel = new List<Model.Object>();
                                    for (int j = 0; j < dataarrb.Length; j++)
                                    {
                                        if (i == j)
                                            continue;

                                        double width2 = Convert.ToDouble(dataarrb[j].Transform.width);
                                        double height2 = Convert.ToDouble(dataarrb[j].Transform.height);
                                        double length2 = Convert.ToDouble(dataarrb[j].Transform.length);
                                        double x2 = Convert.ToDouble(dataarrb[j].Transform.x);
                                        double y2 = Convert.ToDouble(dataarrb[j].Transform.y);
                                        double z2 = Convert.ToDouble(dataarrb[j].Transform.z);

                                        if (x1 > x2)
                                        {
                                            if (x2 + width2 >= x1)
                                            {
                                                double diff = Convert.ToDouble(dataarrb[j].Transform.z) - z1;
                                                dataarrb[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    leftPanel.Add(dataarrb[j]);
                                                }
                                                else
                                                {
                                                    rightPanel.Add(dataarrb[j]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (x1 + width >= x2)
                                            {
                                                double diff = Convert.ToDouble(dataarrb[j].Transform.z) - z1;
                                                dataarrb[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    leftPanel.Add(dataarrb[j]);
                                                }
                                                else
                                                {
                                                    rightPanel.Add(dataarrb[j]);
                                                }
                                            }
                                        }
                                    }
                                    Model.Object dataa = new Model.Object();
                                    dataa.Transform = new Model.Transform() { diff = 999999 };
                                    Model.Object datab = new Model.Object();
                                    datab.Transform = new Model.Transform() { diff = -999999 };
                                    foreach (Model.Object o in leftPanel)
                                    {
                                        if (o.Transform.diff < dataa.Transform.diff)
                                        {
                                            dataa = o;
                                        }
                                    }
                                    foreach (Model.Object o in rightPanel)
                                    {
                                        if (o.Transform.diff > datab.Transform.diff)
                                        {
                                            datab = o;
                                        }
                                    }
                                    // The upper gap runs from the top of i, z1 + height, to the
                                    // upper part's z, with its text placed 500 along y. It is
                                    // skipped when i is wider than the upper part, when both parts
                                    // are named 抽面, or when the gap is under 80. Example: i at z
                                    // 100 with height 18 and an upper part at z 150 leave 32, so
                                    // it is skipped; an upper part at z 400 gives 282.
                                    if (dataa.Transform.diff != 999999)
                                    {
                                        if (width <= Convert.ToDouble(dataa.Transform.width))
                                        {
                                            //点击尺寸标注  抽底与柜体 侧板标注重复
                                            if (!(Math.Abs(Convert.ToDouble(dataa.Transform.z) - z1 - height) < 80)
                                                && !(dataarrb[i].Name.Contains("抽面") && dataa.Name.Contains("抽面")))
                                            {
                                                double[] p3 = new double[] { x1 + width / 2, y1, z1 + height };
                                                double[] p4 = new double[] { x1 + width / 2, y1, Convert.ToDouble(dataa.Transform.z) };
                                                double[] p5 = new double[] { x1 + width / 2, y1 + 500, (z1 + Convert.ToDouble(dataa.Transform.z)) / 2 };
                                                AcadDimAligned dim;
                                                dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                                dim.ScaleFactor = 20;
                                                dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                                BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            }
                                        }
                                    }
                                    // The lower gap runs from i's z1 down to the lower part's top,
                                    // z + height. It is skipped when that top is within 80 of z1,
                                    // or when both parts are named 抽面; either continue only ends
                                    // work on the current i.
                                    if (datab.Transform.diff != -999999)
                                    {
                                        if (width <= Convert.ToDouble(datab.Transform.width))
                                        {
                                            //点击尺寸标注  抽底与柜体 侧板标注重复
                                            if (Math.Abs(Convert.ToDouble(datab.Transform.z) + Convert.ToDouble(datab.Transform.height) - z1) < 80)
                                            {
                                                continue;
                                            }
                                            if (dataarrb[i].Name.Contains("抽面") && datab.Name.Contains("抽面"))
                                            {
                                                continue;
                                            }
                                            double[] p3 = new double[] { x1 + width / 2, y1, z1 };
                                            double[] p4 = new double[] { x1 + width / 2, y1, Convert.ToDouble(datab.Transform.z) + Convert.ToDouble(datab.Transform.height) };
                                            double[] p5 = new double[] { x1 + width / 2, y1, (z1 + Convert.ToDouble(datab.Transform.z)) / 2 };
                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                        }
                                    }
                                }

                                // Top parts in back view are paired by touching z spans and
                                // measured along x at z1 + 30. The left and right sentinels work
                                // as in the tatami Top pass.
                                Model.Object[] dataarrt = Top.ToArray();
                                for (int i = 0; i < dataarrt.Length; i++)
                                {
                                    double width = Convert.ToDouble(dataarrt[i].Transform.width);
                                    double height = Convert.ToDouble(dataarrt[i].Transform.height);
                                    double length = Convert.ToDouble(dataarrt[i].Transform.length);
                                    double x1 = Convert.ToDouble(dataarrt[i].Transform.x);
                                    double y1 = Convert.ToDouble(dataarrt[i].Transform.y);
                                    double z1 = Convert.ToDouble(dataarrt[i].Transform.z);

                                    List<Model.Object> leftPanel = new List<Model.Object>();
                                    List<Model.Object> rightPanel = new List<Model.Object>();
                                    for (int j = 0; j < dataarrt.Length; j++)
                                    {
                                        if (i == j)
                                            continue;

                                        double width2 = Convert.ToDouble(dataarrt[j].Transform.width);
                                        double height2 = Convert.ToDouble(dataarrt[j].Transform.height);
                                        double length2 = Convert.ToDouble(dataarrt[j].Transform.length);
                                        double x2 = Convert.ToDouble(dataarrt[j].Transform.x);
                                        double y2 = Convert.ToDouble(dataarrt[j].Transform.y);
                                        double z2 = Convert.ToDouble(dataarrt[j].Transform.z);

                                        if (z1 > z2)
                                        {
                                            if (z2 + height2 >= z1)
                                            {
                                                double diff = Convert.ToDouble(dataarrt[j].Transform.x) - x1;
                                                dataarrt[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarrt[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarrt[j]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (z1 + height >= z2)
                                            {
                                                double diff = Convert.ToDouble(dataarrt[j].Transform.x) - x1;
                                                dataarrt[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarrt[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarrt[j]);
                                                }
                                            }
                                        }
                                    }
                                    Model.Object dataa = new Model.Object();
                                    dataa.Transform = new Model.Transform() { diff = -999999 };
                                    Model.Object datab = new Model.Object();
                                    datab.Transform = new Model.Transform() { diff = 999999 };
                                    foreach (Model.Object o in leftPanel)
                                    {
                                        if (o.Transform.diff > dataa.Transform.diff)
                                        {
                                            dataa = o;
                                        }
                                    }
                                    foreach (Model.Object o in rightPanel)
                                    {
                                        if (o.Transform.diff < datab.Transform.diff)
                                        {
                                            datab = o;
                                        }
                                    }
                                    // A left gap is skipped when both names contain 侧板, when i is
                                    // taller than the left part, or when the distance from the
                                    // left part's far edge to x1 is under 80.
                                    if (dataa.Transform.diff != -999999)
                                    {
                                        if (!(dataa.Name.Contains("侧板") && dataarrt[i].Name.Contains("侧板")))
                                        {
                                            if (height <= Convert.ToDouble(dataa.Transform.height))
                                            {
                                                //点击尺寸标注  画出来的标注比实际尺寸大
                                                if (!(Math.Abs(Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width) - x1) < 80))
                                                {
                                                    double[] p3 = new double[] { x1, y1, z1 + 30 };
                                                    double[] p4 = new double[] { Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width), y1, z1 + 30 };
                                                    double[] p5 = new double[] { (x1 + Convert.ToDouble(dataa.Transform.x)) / 2, y1, z1 + 30 };
                                                    AcadDimAligned dim;
                                                    dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                                    dim.ScaleFactor = 20;
                                                    dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                                    BuiltMethod.RotateMethod(gtinfo, az, dim);
                                                }
                                            }
                                        }
                                    }
                                    // The same three rules hold on the right. Each continue here
                                    // only skips the final dimension for the current i.
                                    if (datab.Transform.diff != 999999)
                                    {
                                        if (datab.Name.Contains("侧板") && dataarrt[i].Name.Contains("侧板"))
                                        {
                                            continue;
                                        }
                                        if (height <= Convert.ToDouble(datab.Transform.height))
                                        {
                                            //点击尺寸标注  画出来的标注比实际尺寸大
                                            if (Math.Abs(Convert.ToDouble(datab.Transform.x) - x1 - width) < 80)
                                            {
                                                continue;
                                            }
                                            double[] p3 = new double[] { x1 + width, y1, z1 + 30 };
                                            double[] p4 = new double[] { Convert.ToDouble(datab.Transform.x), y1, z1 + 30 };
                                            double[] p5 = new double[] { (x1 + Convert.ToDouble(datab.Transform.x)) / 2, y1, z1 + 30 };
                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                        }
                                    }
                                }
                                // Thickness labels in back view put y at 0 in the label points.
                                // Bottom parts named 抽底, and parts whose height equals 18, get no
                                // label. The rest show their height, on the side chosen by x1
                                // against the group centre.
                                if (IfThickness)
                                {
                                    for (int i = 0; i < dataarrb.Length; i++)
                                    {
                                        if (dataarrb[i].Name.Contains("抽底"))
                                        {
                                            continue;
                                        }

                                        double width = Convert.ToDouble(dataarrb[i].Transform.width);
                                        double height = Convert.ToDouble(dataarrb[i].Transform.height);
                                        double length = Convert.ToDouble(dataarrb[i].Transform.length);
                                        double x1 = Convert.ToDouble(dataarrb[i].Transform.x);
                                        double y1 = Convert.ToDouble(dataarrb[i].Transform.y);
                                        double z1 = Convert.ToDouble(dataarrb[i].Transform.z);

                                        if (height == 18)
                                            continue;

                                        if (x1 < gtinfo[0] + widthgt / 2)
                                        {
                                            double[] p3 = new double[] { x1 + height / 2, 0, z1 + height / 2 };
                                            double[] p4 = new double[] { x1 - 80, 0, z1 + 50 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);

                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            AcadText text = oDoc.ModelSpace.AddText(height.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                        else
                                        {
                                            double[] p3 = new double[] { x1 + width - height / 2, 0, z1 + height / 2 };
                                            double[] p4 = new double[] { x1 + width + 80, 0, z1 + 50 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            AcadText text = oDoc.ModelSpace.AddText(height.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                    }
                                    // Top parts show their width unless it equals 18. Parts below
                                    // the group's mid-height, gtinfo z plus half the group height,
                                    // get a leader running down and right. Others get one starting
                                    // near their top edge, z1 + height, and running up.
                                    for (int i = 0; i < dataarrt.Length; i++)
                                    {
                                        double width = Convert.ToDouble(dataarrt[i].Transform.width);
                                        double height = Convert.ToDouble(dataarrt[i].Transform.height);
                                        double length = Convert.ToDouble(dataarrt[i].Transform.length);
                                        double x1 = Convert.ToDouble(dataarrt[i].Transform.x);
                                        double y1 = Convert.ToDouble(dataarrt[i].Transform.y);
                                        double z1 = Convert.ToDouble(dataarrt[i].Transform.z);

                                        if (width == 18)
                                            continue;

                                        if (z1 < gtinfo[2] + heights / 2)
                                        {
                                            double[] p3 = new double[] { x1 + width / 2, 0, z1 + width / 2 };
                                            double[] p4 = new double[] { x1 + width / 2 + 80, 0, z1 - 50 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);

                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            p4[2] = p4[2] - 50;
                                            AcadText text = oDoc.ModelSpace.AddText(width.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                        else
                                        {
                                            double[] p3 = new double[] { x1 + width / 2, 0, z1 + height - width / 2 };
                                            double[] p4 = new double[] { x1 + width / 2 + 80, 0, z1 + height + 50 };
                                            AcadLine dim = oDoc.ModelSpace.AddLine(p3, p4);

                                            BuiltMethod.RotateMethod(gtinfo, az, dim);
                                            p4[0] = p4[0] + 50;
                                            AcadText text = oDoc.ModelSpace.AddText(width.ToString(), p4, 50);
                                            BuiltMethod.RotateMethod(gtinfo, az, text);
                                        }
                                    }
                                }

                                // The view returns to north-west isometric after the back-view
                                // passes. The tatami branch stays in top view until the end of the
                                // group.
                                oDoc.SendCommand("-view _nwiso ");
                            }

                            // The side-panel pass runs for every group whose goods type does not
                            // contain 榻榻米.
                            if (!composeGroup.GoodsType.Contains("榻榻米"))
                            {
                                // Side panels are paired by touching z spans and measured along x,
                                // like the Top pass. Gaps under 300 are skipped. The continue in
                                // the left branch also skips the right-hand check for that panel,
                                // so a panel with a close left neighbour gets no dimension on
                                // either side.
                                Model.Object[] dataarra = side.ToArray();
                                for (int i = 0; i < dataarra.Length; i++)
                                {
                                    double width = Convert.ToDouble(dataarra[i].Transform.width);
                                    double height = Convert.ToDouble(dataarra[i].Transform.height);
                                    double length = Convert.ToDouble(dataarra[i].Transform.length);
                                    double x1 = Convert.ToDouble(dataarra[i].Transform.x);
                                    double y1 = Convert.ToDouble(dataarra[i].Transform.y);
                                    double z1 = Convert.ToDouble(dataarra[i].Transform.z);

                                    List<Model.Object> leftPanel = new List<Model.Object>();
                                    List<Model.Object> rightPanel = new List<Model.Object>();
                                    for (int j = 0; j < dataarra.Length; j++)
                                    {
                                        if (i == j)
                                            continue;

                                        double width2 = Convert.ToDouble(dataarra[j].Transform.width);
                                        double height2 = Convert.ToDouble(dataarra[j].Transform.height);
                                        double length2 = Convert.ToDouble(dataarra[j].Transform.length);
                                        double x2 = Convert.ToDouble(dataarra[j].Transform.x);
                                        double y2 = Convert.ToDouble(dataarra[j].Transform.y);
                                        double z2 = Convert.ToDouble(dataarra[j].Transform.z);

                                        if (z1 > z2)
                                        {
                                            if (z2 + height2 >= z1)
                                            {
                                                double diff = Convert.ToDouble(dataarra[j].Transform.x) - x1;
                                                dataarra[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarra[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarra[j]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (z1 + height >= z2)
                                            {
                                                double diff = Convert.ToDouble(dataarra[j].Transform.x) - x1;
                                                dataarra[j].Transform.diff = diff;
                                                if (diff > 0)
                                                {
                                                    rightPanel.Add(dataarra[j]);
                                                }
                                                else
                                                {
                                                    leftPanel.Add(dataarra[j]);
                                                }
                                            }
                                        }
                                    }
                                    Model.Object dataa = new Model.Object();
                                    dataa.Transform = new Model.Transform() { diff = -999999 };
                                    Model.Object datab = new Model.Object();
                                    datab.Transform = new Model.Transform() { diff = 999999 };
                                    foreach (Model.Object o in leftPanel)
                                    {
                                        if (o.Transform.diff > dataa.Transform.diff)
                                        {
                                            dataa = o;
                                        }
                                    }
                                    foreach (Model.Object o in rightPanel)
                                    {
                                        if (o.Transform.diff < datab.Transform.diff)
                                        {
                                            datab = o;
                                        }
                                    }

                                    if (dataa.Transform.diff != -999999)
                                    {
                                        if (height <= Convert.ToDouble(dataa.Transform.height))
                                        {
                                            //点击尺寸标注   中竖板重复标注
                                            if (Math.Abs(Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width) - x1) < 300)
                                            {
                                                continue;
                                            }

                                            // The dimension is placed 100 below z1, and two
                                            // extension lines join each panel edge at z1 to the
                                            // ends of the dimension.
                                            double[] p3 = new double[] { x1, y1, z1 - 100 };

                                            double[] p4 = new double[] { Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width), y1, z1 - 100 };
                                            double[] p5 = new double[] { (x1 + Convert.ToDouble(dataa.Transform.x)) / 2, y1, z1 - 100 };

                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);

                                            AcadLine l2 = oDoc.ModelSpace.AddLine(new double[] { x1, y1, z1 }, p3);
                                            BuiltMethod.RotateMethod(gtinfo, az, l2);

                                            AcadLine l3 = oDoc.ModelSpace.AddLine(p4, new double[] { Convert.ToDouble(dataa.Transform.x) + Convert.ToDouble(dataa.Transform.width), y1, z1 });
                                            BuiltMethod.RotateMethod(gtinfo, az, l3);
                                        }
                                    }
                                    if (datab.Transform.diff != 999999)
                                    {
                                        if (height <= Convert.ToDouble(datab.Transform.height))
                                        {
                                            //点击尺寸标注  中竖板重复标注
                                            if (Math.Abs(Convert.ToDouble(datab.Transform.x) - x1 - width) < 300)
                                            {
                                                continue;
                                            }
                                            // The right-hand version measures from the panel's far
                                            // edge, x1 + width, to the right panel's x, with the
                                            // same 100 drop and extension lines.
                                            double[] p3 = new double[] { x1 + width, y1, z1 - 100 };
                                            double[] p4 = new double[] { Convert.ToDouble(datab.Transform.x), y1, z1 - 100 };
                                            double[] p5 = new double[] { (x1 + Convert.ToDouble(datab.Transform.x)) / 2, y1, z1 - 100 };

                                            AcadDimAligned dim;
                                            dim = oDoc.ModelSpace.AddDimAligned(p3, p4, p5);
                                            dim.ScaleFactor = 20;
                                            dim.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
                                            BuiltMethod.RotateMethod(gtinfo, az, dim);

                                            AcadLine l2 = oDoc.ModelSpace.AddLine(new double[] { x1 + width, y1, z1 }, p3);
                                            BuiltMethod.RotateMethod(gtinfo, az, l2);

                                            AcadLine l3 = oDoc.ModelSpace.AddLine(p4, new double[] { Convert.ToDouble(datab.Transform.x), y1, z1 });
                                            BuiltMethod.RotateMethod(gtinfo, az, l3);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CadDraw.Method.LogHelper.WriteLog(typeof(CadInfo), "详细标注" + ex.Message);
                        }
                    }
                    // cxComposeObj draws the group as a whole after its parts; the false argument
                    // is passed as given. The side panels, wine-rack parts and groups, full group
                    // list, source path, order code and output root are all assigned before Draw
                    // is called.
                    cxComposeObj composeObj = new cxComposeObj(composeGroup, az, false);
                    composeObj.AcadDoc = oDoc;

                    composeObj.CPanelList = side;
                    composeObj.SpecialPanelJGJ = PanelList;
                    composeObj.JGJsingle = jgjsinglegroup;
                    composeObj.ComposeGroupList = group;
                    composeObj.XMLpath = XMLpath;
                    composeObj.OrderCode = OrderCode;
                    composeObj.savepath = path2;
                    composeObj.Draw();

                    // The annotation layer is made active again by the same substring lookup, so
                    // the circle marks below go onto it.
                    foreach (AcadLayer layer in MyLayers)
                    {
                        if (layer.Name.Contains("标注"))
                        {
                            oDoc.ActiveLayer = layer;
                            break;
                        }
                    }
                    // Each 活层 part is marked by a circle of radius 30, centred on the middle of
                    // its x-z face at its y. Example: x 0 with width 800 and z 1000 with height 18
                    // give centre (400, y, 1009). The back view and then the north-west isometric
                    // view are set before the circles are added.
                    if (Convert.ToBoolean(rootNode.SelectSingleNode("./LivingLayerLabeling").InnerText))
                    {
                        oDoc.SendCommand("-view _back ");
                        oDoc.SendCommand("-view _nwiso ");
                        foreach (Model.Object data in liveLayers)
                        {
                            double[] P = new double[3];
                            P[0] = Convert.ToDouble(data.Transform.x) + Convert.ToDouble(data.Transform.width) / 2;
                            P[1] = Convert.ToDouble(data.Transform.y);
                            P[2] = Convert.ToDouble(data.Transform.z) + Convert.ToDouble(data.Transform.height) / 2;
                            AcadCircle CIRCLE = oDoc.ModelSpace.AddCircle(P, 30);
                            BuiltMethod.RotateMethod(gtinfo, az, CIRCLE);
                        }
                    }

                    // The 0-layer and top view are restored before the next group, so each group
                    // starts from the same state.
                    foreach (AcadLayer layer in MyLayers)
                    {
                        if (layer.Name.Contains("0"))
                        {
                            oDoc.ActiveLayer = layer;
                            break;
                        }
                    }
                    oDoc.SendCommand("-view _top ");
                    #endregion
                }

                // After all groups, the viewport looks along (1, -1, 1). Reassigning
                // ActiveViewport makes AutoCAD apply the changed direction before zooming to
                // extents.
                double[] value1 = new double[3];
                value1[0] = 1;
                value1[1] = -1;
                value1[2] = 1;
                oDoc.ActiveViewport.Direction = value1;
                oDoc.ActiveViewport = oDoc.ActiveViewport;
                AcadApp.ZoomExtents();

                // The main drawing is saved as path3\sceneName.dwg and closed only when
                // AutoSaveCad is on; otherwise it stays open in AutoCAD. The savepathdoc variable
                // is reused below for DXF names.
                string savepathdoc = path3 + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + ".dwg";

                if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    oDoc.SaveAs(savepathdoc, Type.Missing, Type.Missing);
                    oDoc.Close(Type.Missing, Type.Missing);
                }

                // DXF files go under the output folder path2 when no savepath is given.
                savepath = path2;
                // IsDxf 1 handles queued parts of class vbar, hbar and dbar. Each branch builds an
                // outline from transform.Shape, or for vbar from LoftShape when one is present.
                if (IsDxf == 1)
                {
                    if (plsit.Count > 0)
                    {
                        foreach (var data in plsit)
                        {
                            // Each queued part gets a fresh document from acadiso.dwt, so every
                            // DXF contains exactly one outline. It is closed once saved or skipped.
                            oDoc = AcadApp.Documents.Add("acadiso.dwt");
                            Transform transform = data.Transform;
                            double x = 0;
                            double y = 0;
                            double z = 0;
                            string shape = transform.shapedata;
                            string pathData = transform.pathdata;
                            int closed = transform.closed;
                            int posi = transform.PosType;
                            int side = transform.Side;
                            double length = Convert.ToDouble(transform.length);
                            double width = Convert.ToDouble(transform.width);
                            double height = Convert.ToDouble(transform.height);

                            //计算板面方向
                            int facetype = BuiltMethod.Direction(width, length, height);

                            // GetVar supplies x, y and z for the part. z is appended to PANEL to
                            // name the layer set before drawing, so parts with different z values
                            // land on differently named layers.
                            if (data.cclass == "vbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                //计算顶点
                                string[] sZyAll = shape.Split(';');
                                // shapedata must consist of ';'-separated entries, each with at
                                // least three comma-separated numbers. Fewer fields, or text that
                                // is not numeric, throw here outside any handler. For vbar, each
                                // entry keeps its x and y, and z is fixed to the first entry's:
                                // "0,0,5;100,0,7" gives 0,0,5,100,0,5.
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合

                                int spzInd = 0;
                                double lastz = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[2] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastz = sZyAry[2];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[1];
                                    spzInd++;
                                    spzxycArr[spzInd] = lastz;
                                    spzInd++;
                                }
                                AcadLWPolyline outline = null;
                                string shapeLine = transform.Shape;
                                // A LoftShape replaces Shape for vbar parts, and sets the cut
                                // length and depth passed to getShape2 to zero.
                                if (transform.LoftShape != null)
                                    shapeLine = transform.LoftShape;
                                if (shapeLine != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    // LineTrend is true for the 竖纹 map direction. getShape2 fills
                                    // LinePos from the shape text and returns false when it
                                    // cannot, in which case the part produces no file.
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    double cutLength = data.getCutLength();
                                    double cutDepth = data.getCutDepth();
                                    if (transform.LoftShape != null)
                                    {
                                        cutLength = 0;
                                        cutDepth = 0;
                                    }
                                    bool getsp = BuiltMethod.getShape2(shapeLine, LinePos, LineTrend, cutLength, cutDepth);
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    // LinePos is flattened into x,y pairs for the lightweight
                                    // polyline, so three points give six doubles.
                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    // SetBulge takes the tangent of a quarter of a segment's
                                    // included angle, so R is used as that angle in radians. R = π
                                    // gives a bulge of 1, a half circle; points whose R is 0 keep
                                    // straight segments.
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }
                                double[] stretcharray = new double[3];
                                stretcharray[0] = 0;
                                stretcharray[1] = 0;
                                stretcharray[2] = 0;
                                AcadApp.ZoomExtents();

                                // The file name is the order code, or sceneName when there is
                                // none, followed by the part's CncCode.Code. For scene A with no
                                // order code and code 12, the file is A12.dxf inside the A folder.
                                // Two parts with the same code produce the same name.
                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath)))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath));
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }

                                // Each outline is saved in the AutoCAD 2004 DXF format, then the
                                // document is closed without being saved again.
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                            else if (data.cclass == "hbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                // For hbar, each entry keeps its x and z, and its y is shifted by
                                // half the part length: with length 400, "0,0,5" becomes 0,200,5.
                                string[] sZyAll = shape.Split(';');
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合
                                int spzInd = 0;
                                double lastx = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[2] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastx = sZyAry[0];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[1] + Convert.ToDouble(data.Transform.length) / 2;
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[2];
                                    spzInd++;
                                }
                                double[] stretcharray = new double[3];
                                stretcharray[0] = 0;
                                stretcharray[1] = 0;
                                stretcharray[2] = 0;

                                AcadLWPolyline outline = null;
                                if (transform.Shape != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    // hbar and dbar use only transform.Shape, with the part's own
                                    // cut length and depth.
                                    bool getsp = BuiltMethod.getShape2(transform.Shape, LinePos, LineTrend, data.getCutLength(), data.getCutDepth());
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }
                                AcadApp.ZoomExtents();

                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath)))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath));
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                            else if (data.cclass == "dbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                //计算顶点
                                string[] sZyAll = shape.Split(';');
                                // For dbar, the third field goes to slot 3 of the four-slot array,
                                // and y is fixed to the first entry's y: "0,5,1;100,9,2" gives
                                // 0,5,1,100,5,2.
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合

                                int spzInd = 0;
                                double lastz = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[3] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastz = sZyAry[1];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    spzxycArr[spzInd] = lastz;
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[3];
                                    spzInd++;
                                }

                                double[] stretcharray = new double[3] { 0, 0, 0 };
                                AcadLWPolyline outline = null;
                                if (transform.Shape != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    bool getsp = BuiltMethod.getShape2(transform.Shape, LinePos, LineTrend, data.getCutLength(), data.getCutDepth());
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }

                                AcadApp.ZoomExtents();
                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath)))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath));
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }

                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                        }
                    }
                }
                else if (IsDxf == 2)
                {
                    // IsDxf 2 writes each queued part's outline together with its drill holes from
                    // BuiltMethod.DrillMethod, into one subfolder per z value, for classes panel,
                    // vbar, hbar and dbar.
                    if (plsit.Count > 0)
                    {
                        foreach (var data in plsit)
                        {
                            oDoc = AcadApp.Documents.Add("acadiso.dwt");
                            Transform transform = data.Transform;
                            double x = 0;
                            double y = 0;
                            double z = 0;
                            string shape = transform.shapedata;
                            string pathData = transform.pathdata;
                            int closed = transform.closed;
                            int posi = transform.PosType;
                            int side = transform.Side;
                            double length = Convert.ToDouble(transform.length);
                            double width = Convert.ToDouble(transform.width);
                            double height = Convert.ToDouble(transform.height);
                            // facetype is passed to DrillMethod for panel and vbar parts only.
                            int facetype = BuiltMethod.Direction(width, length, height);
                            if (data.cclass == "panel")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                // A panel is drawn as a rectangle from the origin to (x, y), built
                                // from five points with the first repeated at the end instead of
                                // setting Closed. Example: x 600 and y 400 give 0,0 600,0 600,400
                                // 0,400 0,0.
                                double[] sp7 = new double[10];
                                sp7[0] = 0;  //x开始尺寸
                                sp7[1] = 0;  //y开始尺寸
                                sp7[2] = x;
                                sp7[3] = 0;
                                sp7[4] = x;
                                sp7[5] = y;
                                sp7[6] = 0;
                                sp7[7] = y;
                                sp7[8] = 0;
                                sp7[9] = 0;
                                AcadLWPolyline outline7 = null;
                                //使用画线方式生产
                                outline7 = oDoc.ModelSpace.AddLightWeightPolyline(sp7);

                                //轮廓绘制完成，绘制孔位
                                double[] drillOrigin = new double[3];
                                drillOrigin[0] = 0;
                                drillOrigin[1] = 0;
                                drillOrigin[2] = 0;
                                // Holes are drawn relative to the origin, using the panel's
                                // direction code and the class name.
                                BuiltMethod.DrillMethod(oDoc, drillOrigin, data, facetype, "panel");
                                AcadApp.ZoomExtents();

                                // The folder is path2\sceneName\z, with z formatted by
                                // double.ToString, so a z of 18 gives a folder named 18.
                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString()))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString());
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                            else if (data.cclass == "vbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                //计算顶点
                                string[] sZyAll = shape.Split(';');
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合

                                int spzInd = 0;
                                double lastz = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[2] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastz = sZyAry[2];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[1];
                                    spzInd++;
                                    spzxycArr[spzInd] = lastz;
                                    spzInd++;
                                }
                                AcadLWPolyline outline = null;
                                // Unlike IsDxf 1, vbar here ignores LoftShape and uses Shape with
                                // the part's own cut length and depth.
                                if (transform.Shape != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    bool getsp = BuiltMethod.getShape2(transform.Shape, LinePos, LineTrend, data.getCutLength(), data.getCutDepth());
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }
                                double[] drillOrigin = new double[3];
                                drillOrigin[0] = 0;
                                drillOrigin[1] = 0;
                                drillOrigin[2] = 0;
                                // vbar holes use the part's direction code, as panels do.
                                BuiltMethod.DrillMethod(oDoc, drillOrigin, data, facetype, "vbar");
                                AcadApp.ZoomExtents();

                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString()))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString());
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                            else if (data.cclass == "hbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                string[] sZyAll = shape.Split(';');
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合
                                int spzInd = 0;
                                double lastx = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[2] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastx = sZyAry[0];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    // The shift uses the local length, the same value as
                                    // transform.length read above.
                                    spzxycArr[spzInd] = sZyAry[1] + length / 2;
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[2];
                                    spzInd++;
                                }
                                AcadLWPolyline outline = null;
                                if (transform.Shape != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    bool getsp = BuiltMethod.getShape2(transform.Shape, LinePos, LineTrend, data.getCutLength(), data.getCutDepth());
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }
                                double[] drillOrigin = new double[3];
                                drillOrigin[0] = 0;
                                drillOrigin[1] = 0;
                                drillOrigin[2] = 0;
                                // hbar holes are drawn with a direction code of 1 instead of the
                                // computed facetype.
                                BuiltMethod.DrillMethod(oDoc, drillOrigin, data, 1, "hbar");
                                AcadApp.ZoomExtents();

                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString()))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString());
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                            else if (data.cclass == "dbar")
                            {
                                //计算x y z
                                BuiltMethod.GetVar(data, out x, out y, out z);

                                //设置图层
                                BuiltMethod.setLayer(oDoc, "PANEL" + z);

                                //计算顶点
                                string[] sZyAll = shape.Split(';');
                                int spzCount = (sZyAll.Length) * 3;
                                double[] spzxycArr = new double[spzCount]; //取得整个生成zone的坐标集合

                                int spzInd = 0;
                                double lastz = 0;
                                for (int i = 0; i < sZyAll.Length; i++)
                                {
                                    string[] sZy = sZyAll[i].Split(',');
                                    double[] sZyAry = new double[4];
                                    sZyAry[0] = Convert.ToDouble(sZy[0]);
                                    sZyAry[1] = Convert.ToDouble(sZy[1]);
                                    sZyAry[3] = Convert.ToDouble(sZy[2]);
                                    if (i == 0)
                                        lastz = sZyAry[1];
                                    spzxycArr[spzInd] = sZyAry[0];
                                    spzInd++;
                                    spzxycArr[spzInd] = lastz;
                                    spzInd++;
                                    spzxycArr[spzInd] = sZyAry[3];
                                    spzInd++;
                                }

                                AcadLWPolyline outline = null;
                                if (transform.Shape != null)
                                {
                                    List<Position> LinePos = new List<Position>();
                                    bool LineTrend = data.Material.MapDir == "竖纹" ? true : false;
                                    bool getsp = BuiltMethod.getShape2(transform.Shape, LinePos, LineTrend, data.getCutLength(), data.getCutDepth());
                                    if (!getsp)
                                    { oDoc.Close(false); continue; }

                                    double[] PPP = new double[LinePos.Count * 2];
                                    int kk = 0;
                                    foreach (Position pos in LinePos)
                                    {
                                        PPP[kk] = pos.X;
                                        kk++;
                                        PPP[kk] = pos.Y;
                                        kk++;
                                    }
                                    outline = oDoc.ModelSpace.AddLightWeightPolyline(PPP);

                                    outline.Closed = true;
                                    for (int i = 0; i < LinePos.ToArray().Length; i++)
                                    {
                                        if (LinePos.ToArray()[i].R != 0)
                                        {
                                            outline.SetBulge(i, Math.Tan(LinePos.ToArray()[i].R / 4));
                                        }
                                    }
                                }
                                double[] drillOrigin = new double[3];
                                drillOrigin[0] = 0;
                                drillOrigin[1] = 0;
                                drillOrigin[2] = 0;
                                // dbar holes also use a direction code of 1, as hbar holes do.
                                BuiltMethod.DrillMethod(oDoc, drillOrigin, data, 1, "dbar");
                                AcadApp.ZoomExtents();

                                if (!Directory.Exists(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString()))
                                {
                                    //创建文件夹
                                    Directory.CreateDirectory(savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString());
                                }
                                if (scbom == null || scbom.OrderCode == null || scbom.OrderCode == "")
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + data.CncCode.Code + ".dxf";
                                }
                                else
                                {
                                    savepathdoc = savepath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "\\" + z.ToString() + "\\" + scbom.OrderCode + data.CncCode.Code + ".dxf";
                                }
                                oDoc.SaveAs(savepathdoc, AutoCAD.AcSaveAsType.ac2004_dxf, Type.Missing);
                                oDoc.Close(false);
                            }
                        }
                    }
                }

                // IsDoorPdf and IsOpenDoorPdf are optional; a missing or empty node counts as "0".
                // The lookup goes through the parent, so RootNode/IsDoorPdf resolves from the
                // config document root.
                XmlNode document = rootNode.ParentNode.SelectSingleNode("RootNode/IsDoorPdf");
                var DocumentInformation = document != null && document.InnerText != null && !String.IsNullOrEmpty(document.InnerText) ? document.InnerText : "0";

                XmlNode IsOpenDoorPdf = rootNode.ParentNode.SelectSingleNode("RootNode/IsOpenDoorPdf");
                var IsOpenDoorPdfInformation = IsOpenDoorPdf != null && IsOpenDoorPdf.InnerText != null && !String.IsNullOrEmpty(IsOpenDoorPdf.InnerText) ? IsOpenDoorPdf.InnerText : "0";

                // Door drawings are made only when IsDoorPdf is "0"; any other text skips this
                // whole step.
                if (DocumentInformation == "0")
                {
                    List<ComposeGroup> movedoor = new List<ComposeGroup>();
                    List<ComposeGroup> opendoor = new List<ComposeGroup>();
                    List<ComposeGroup> shouhoudoor = new List<ComposeGroup>();

                    bool flag = false;
                    // Groups with any SingleGroup whose type contains 门 are sorted. 榻榻米 groups go
                    // to shouhoudoor, groups with a 移门 go to movedoor, and the rest go to opendoor
                    // only while IsOpenDoorPdf is "0". flag is set for every door group, including
                    // one left out of opendoor.
                    foreach (var cg in group)
                    {
                        //匹配门 取得柜门单体信息判断 是否存在表示 是门 
                        List<SingleGroup> doors = cg.SingleGroup.Where(a => a.GoodsType.Contains("门")).ToList();
                        if (doors.Count() != 0)
                        {
                            if (cg.GoodsType == "榻榻米")
                            {
                                shouhoudoor.Add(cg);
                                //存在门 向门数组插入数据
                                flag = true;
                            }
                            else
                            {
                                List<SingleGroup> movedoors = cg.SingleGroup.Where(a => a.GoodsType.Contains("移门")).ToList();
                                if (movedoors.Count > 0)
                                {
                                    movedoor.Add(cg);
                                }
                                else
                                {
                                    if (IsOpenDoorPdfInformation == "0")
                                        opendoor.Add(cg);
                                }
                                //存在门 向门数组插入数据
                                flag = true;
                            }
                        }
                    }

                    // Each non-empty list goes to CADdrawDoors with its own file,
                    // path3\sceneName-n.dwg, where n counts only the lists actually drawn. With no
                    // sliding-door groups, hinged groups get -1 and tatami groups -2.
                    if (flag)
                    {
                        //绘制移门柜体
                        int num = 1;
                        if (movedoor.Count > 0)
                        {
                            // Sliding and hinged groups are ordered by x, then by z. Tatami groups
                            // are ordered by x, then by y.
                            List<ComposeGroup> LL = movedoor.OrderBy(a => a.Transform.x).ThenBy(a => a.Transform.z).ToList();
                            string savepathdocToDxf = path3 + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + num.ToString() + ".dwg";
                            CADdrawDoors(AcadApp, true, scbom, TextSize, LL, rootNode, doc, savepathdocToDxf);
                            num++;
                        }

                        if (opendoor.Count > 0)
                        {
                            List<ComposeGroup> PP = opendoor.OrderBy(a => a.Transform.x).ThenBy(a => a.Transform.z).ToList();
                            string savepathdocToDxf = path3 + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + num.ToString() + ".dwg";
                            CADdrawDoors(AcadApp, true, scbom, TextSize, PP, rootNode, doc, savepathdocToDxf);
                            num++;
                        }
                        if (shouhoudoor.Count > 0)
                        {
                            List<ComposeGroup> shouhoudoor2 = shouhoudoor.OrderBy(a => a.Transform.x).ThenBy(a => a.Transform.y).ToList();
                            string savepathdocToDxf = path3 + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + num.ToString() + ".dwg";
                            CADdrawDoors(AcadApp, true, scbom, TextSize, shouhoudoor2, rootNode, doc, savepathdocToDxf);
                        }
                    }
                }

                // On the normal path, the DTE instance started at the beginning is shut down and
                // the message filter revoked as the final step.
                if (TypeRight)
                {
                    dte2.Quit();
                    BuiltMethod.MessageFilter.Revoke();
                }
            }
        }
    }
}
