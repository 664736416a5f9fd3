/*
 * Builds an annotated 3D AutoCAD drawing from an order XML and can save it as DWG and plot a PDF.
 * ServerCADdraw loads settings from a config XML into static members of CadInfo and opens a
 * template document. It then walks each kept ComposeGroup, its SingleGroups and their Objects,
 * drawing objects through a cxPart class picked by cclass and sorting panels into per-group lists
 * that drive the dimension and label passes. Group positions are rewritten in place relative to
 * the first group, and that changed list later reaches cxComposeObj and ThreeView. A hidden Visual
 * Studio DTE instance, when creatable, is quit with its message filter revoked on the normal end
 * and on the handled failure exits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Model;
using System.Reflection;
using CadDraw.Method;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.Drawing;
using AutoCAD;
using System.Text.RegularExpressions;
using EnvDTE;
using EnvDTE80;



namespace CadDraw
{
    public partial class CadInfo : System.Windows.Forms.Form
    {
        /// <summary>
        /// XMLpath is read three ways: as SceneBOM, as ComposeList and as a raw XmlDocument.
        /// savepath, when given, replaces OutPutPath as the output root and is the DWG/PDF target
        /// in the non-outacad branch. Tagging turns on the dimension passes. outacad takes group
        /// positions and rotation from each group's own x, y, z and az and hands ThreeView a save
        /// path. configpath must name a loadable XML with a RootNode element. A non-null
        /// ComposeList replaces the groups read from the file.
        /// </summary>
        public static void ServerCADdraw(string XMLpath, AutoCAD.AcadApplication AcadApp, string savepath = null, bool Tagging = false, bool outacad = false, string configpath = null, List<ComposeGroup> ComposeList = null)
        {


            // Documents.Add below starts the drawing from this template in the startup folder, so
            // the layer and text-style lookups later in the method depend on what the template
            // contains.
            string tmpfile = System.Windows.Forms.Application.StartupPath + "\\temple3d.dwt";
            AutoCAD.AcadDocument AcadDoc = null;
            // configpath has no fallback: XmlDocument.Load throws for a null path before anything
            // is opened. rootNode, a static member, is the RootNode element that every later
            // SelectSingleNode reads, so each setting used here (DoorShow, Guide, AutoSaveCad and
            // the rest) must be present or its InnerText access throws.
            XmlDocument ConfigXmlDoc = new XmlDocument();
            ConfigXmlDoc.Load(configpath);
            rootNode = ConfigXmlDoc.SelectSingleNode("RootNode");

 
            // flag records whether the DTE type resolved; it gates every later Quit and Revoke so
            // cleanup is only attempted on an instance that was actually created.
            System.Type oType = null;
            bool flag = true;

            DTE2 NValue = null;
            object NValue1 = null;
            try
            {
                // With throwOnError true, an unregistered ProgID throws instead of returning null.
                // The catch logs it with a note that the error may be ignored, clears flag, and
                // drawing goes on without DTE.
                oType = System.Type.GetTypeFromProgID("VisualStudio.DTE.12.0", true);
            }
            catch (Exception ex) { LogHelper.WriteLog(typeof(CadInfo), ex.Message + "。可忽略当前错误日志。");
            flag = false;
            }

            if (flag)
            {
                // The instance is created, the message filter registered, and its main window
                // activated and then hidden. Every exit below that calls Quit also calls Revoke,
                // pairing it with this registration.
                NValue1 = System.Activator.CreateInstance(oType, true);
                NValue = (DTE2)NValue1;
                BuiltMethod.MessageFilter.Register();
                NValue.MainWindow.Activate();
                NValue.MainWindow.Visible = false;
            }




            try
            {
                // A new document is created from the template, and the AutoCAD window is then
                // shown maximized before any drawing starts.
                AcadDoc = AcadApp.Documents.Add(tmpfile);

                AcadApp.Application.Visible = true;
                AcadApp.WindowState = AcWindowState.acMax;

            }
            catch (Exception ex)
            {
                // On failure the message is logged and a desktop-level prompt asks the user to
                // export the CAD again. DTE is shut down and the method returns, since nothing has
                // been drawn yet.
                LogHelper.WriteLog(typeof(CadInfo), ex.Message);
                System.Windows.Forms.MessageBox.Show("请重新导出CAD.", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information,
                 MessageBoxDefaultButton.Button1,
                 MessageBoxOptions.DefaultDesktopOnly);

                if (flag) { NValue.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                return;
            }

            // layers is the document's layer collection. The method repeatedly switches
            // AcadDoc.ActiveLayer among its entries by substring match, and new entities land on
            // whichever layer is active when they are added.
            AcadLayers layers = AcadDoc.Layers;

            if (AcadDoc == null)
            {
                return;
            }

            string FilePath = System.Windows.Forms.Application.ExecutablePath;
            int Index = FilePath.LastIndexOf('\\');

            // These go into static members rather than locals. TextPosition is a
            // semicolon-separated list of x,y pairs for the paper-space text, TextSize is that
            // text's height, and ColorSetNode is handed to every part drawer.
            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);
            ColorSetNode = rootNode.SelectNodes("./Color/Value");

            // The same XML is parsed twice, once as SceneBOM and once as ComposeList; the branch
            // below uses whichever is non-null, preferring SceneBOM because only it supplies
            // OrderCode.
            SceneBOM scenebom = LocalCache.LocalCacheFactory.FromFile<SceneBOM>(XMLpath);
            ComposeList compose = LocalCache.LocalCacheFactory.FromFile<ComposeList>(XMLpath);


            List<ComposeGroup> GroupList = new List<ComposeGroup>();
            // When neither parse yields an object, the user is told to restart CAD and DTE is shut
            // down. The template document stays open, and nothing is drawn or saved, because all
            // remaining work sits in the else branch.
            if (scenebom == null && compose == null)
            {
                System.Windows.Forms.MessageBox.Show("读取文件有误。请重新开启CAD程序", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information,
                     MessageBoxDefaultButton.Button1,
                     MessageBoxOptions.DefaultDesktopOnly);
                if (flag) { NValue.Quit(); BuiltMethod.MessageFilter.Revoke(); }
            }
            else
            {
                // OrderCode stays empty for ComposeList input, and ServerOrder becomes true only
                // when a ComposeList argument was passed in.
                string OrderCode = "";
                bool ServerOrder = false;
                // When both parses succeed, SceneBOM wins, and its ComposeGroup list and OrderCode
                // are used.
                if (scenebom == null)
                {
                    GroupList = compose.ComposeGroup;
                }
                else
                {
                    GroupList = scenebom.ComposeGroup;
                    OrderCode = scenebom.OrderCode;
                }

                // A caller-supplied ComposeList replaces whatever the file gave and marks the run
                // as ServerOrder, which keeps the timestamped output folder below from being
                // created.
                if (ComposeList != null)
                {
                    GroupList = ComposeList;
                    ServerOrder = true;
                }


                // OrderName and the output .dwg name come from the XML file name without
                // extension. doc is the raw XML, passed unchanged to ThreeView after drawing.
                string OrderName = Path.GetFileNameWithoutExtension(XMLpath);
                XmlDocument doc = new XmlDocument();
                doc.Load(XMLpath);


                // The output root is savepath when given, otherwise the static OutPutPath.
                string RootPath = OutPutPath;
                RootPath = savepath != null ? savepath : RootPath;

                // By default output goes to RootPath\OrderName. Only a file-based run with a
                // savepath and AutoSaveCad set switches to RootPath\ plus a yyyyMMddHHmmss
                // timestamp. Any existing folder of that name is deleted with its contents and
                // recreated empty.
                string savetime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                string SaveFilePath = RootPath + "\\" + OrderName;
                if (!ServerOrder)
                {
                    if (savepath != null && Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                    {
                        SaveFilePath = RootPath + "\\" + savetime;

                        if (Directory.Exists(SaveFilePath))
                        {
                            Directory.Delete(SaveFilePath, true);
                        }

                        //判断目标目录是否存在如果不存在则新建之  
                        if (!Directory.Exists(SaveFilePath)) Directory.CreateDirectory(SaveFilePath);

                    }
                }


                // These words are gathered across all groups for the paper-space text.
                // ColorNameWord and BaseWord end up holding the last 柜体 SingleGroup's values.
                // GUDING is set once any SingleGroup whose GoodsType contains 门 is met.
                bool GUDING = false;
                string ColorNameWord = "";
                string BaseWord = "";
                string CgMenJia = "";//柜体封板门架
                string GuiSaWord = "";//柜体侧板门架
                string GuiJiWord = "";//柜体支撑板门在
                string TongHuaWord = "";
                string AllWord = "";
                // SpecialItemPanelList is order-wide, unlike the per-compose lists created inside
                // the loop, so it accumulates shaped panels from every group.
                List<Model.Object> SpecialItemPanelList = new List<Model.Object>();

                // The first group is the reference: its x, y and rounded az are the origin and
                // rotation getLocal uses for every group, including itself. GroupList must hold at
                // least one group, since index 0 is read unguarded.
                double fatherX = Convert.ToDouble(GroupList[0].Transform.x);
                double fatherY = Convert.ToDouble(GroupList[0].Transform.y);
                double fatherRote = Math.Round(Convert.ToDouble(GroupList[0].Transform.az));

                // Rotations that are not multiples of 180 are shifted by a half turn. az 90 rounds
                // to 90 and becomes 270, while az 0 or 180 stays as is. Each group's own rotation
                // gets the same shift before the reference is subtracted.
                if (fatherRote % 180 != 0)
                    fatherRote += 180;


                // The reference point is taken in the XY plane only; its z is fixed at 0 rather
                // than read from the first group's transform.
                double[] fatherCoordinate = new double[3];
                fatherCoordinate[0] = fatherX;
                fatherCoordinate[1] = fatherY;
                fatherCoordinate[2] = 0;




                // FourWord collects one "Name:Memo," line per kept compose group and becomes the
                // last paper-space text slot. A '&' inside a name or memo would split into extra
                // words when that text is later split on '&'.
                string FourWord = "";


                // RepeatSize remembers the sizes of composites already passed to cxComposeObj.
                // Only the height is compared later, so a group matching an earlier height is not
                // drawn by cxComposeObj again.
                List<RepeatSize> RepeatSize = new List<RepeatSize>();



                // Each iteration handles one compose group: it normalises the transform, draws all
                // the parts, then runs the annotation passes on the lists filled while drawing.
                foreach (ComposeGroup GroupInfo in GroupList)
                {
                    // Groups named with 门套 are dropped when DoorShow is false, but only if the
                    // first group's name does not itself contain 门套. When it does, every group is
                    // kept whatever DoorShow says.
                    if (GroupList[0].Name.Contains("门套"))
                    {
                    }
                    else if (!Convert.ToBoolean(rootNode.SelectSingleNode("./DoorShow").InnerText) && GroupInfo.Name.Contains("门套"))
                    {
                        continue;
                    }
                    // Names and memos are appended only for groups that survive the DoorShow
                    // filter, one line per group.
                    FourWord += (GroupInfo.Name + ":" + GroupInfo.Memo + ",\n");


                    // ExtentMemo and yuanzu are per compose group. yuanzu receives the local
                    // position from getLocal and is passed, with Rote, to RotateMethod and
                    // cxPartModel for this group's entities.
                    List<Model.ExtentMemo> ExtentMemo = new List<Model.ExtentMemo>();
                    double[] yuanzu = new double[3];

                    // width, height and length are the compose group's overall size. The thickness
                    // passes use width/2, length/2 and height/2 to decide which side of the group
                    // each label goes on.
                    double Az = Convert.ToDouble(GroupInfo.Transform.az);
                    double width = Convert.ToDouble(GroupInfo.Transform.width);
                    double height = Convert.ToDouble(GroupInfo.Transform.height);
                    double length = Convert.ToDouble(GroupInfo.Transform.length);
                    double[] coordinate = new double[3];
                    coordinate[0] = Convert.ToDouble(GroupInfo.Transform.x);
                    coordinate[1] = Convert.ToDouble(GroupInfo.Transform.y);
                    coordinate[2] = Convert.ToDouble(GroupInfo.Transform.z);
                    // getLocal is given only the reference point, the reference rotation and this
                    // group's world coordinate, so the group's own az plays no part in the local
                    // position.
                    BuiltMethod.getLocal(fatherCoordinate, fatherRote, coordinate, yuanzu);

                    // Rote is the rotation relative to the reference. With az 90 and a reference
                    // az of 0, Rote is 270 − 0 = 270. With both at 90, both shift to 270 and Rote
                    // is 0. tempkai starts as the same value.
                    double Rote = Az;
                    double tempkai = 0;
                    if (Rote % 180 != 0)
                        Rote += 180;
                    Rote -= fatherRote;
                    tempkai = Rote;




                    // A non-zero az on the group itself overrides tempkai only; Rote keeps the
                    // computed value. A null az converts to 0, fails the first test and leaves
                    // tempkai unchanged.
                    if (Convert.ToDouble(GroupInfo.az) != 0 && GroupInfo.az != null)
                    {
                        tempkai = Convert.ToDouble(GroupInfo.az);
                    }

                    // With outacad the getLocal result is discarded: position and tempkai come
                    // straight from the group's own x, y, z and az.
                    if (outacad)
                    {
                        yuanzu[0] = Convert.ToDouble(GroupInfo.x);
                        yuanzu[1] = Convert.ToDouble(GroupInfo.y);
                        yuanzu[2] = Convert.ToDouble(GroupInfo.z);
                        tempkai = Convert.ToDouble(GroupInfo.az);
                    }

                    // The local values are written back into the group's Transform as strings.
                    // GroupList holds these same objects, so cxComposeObj and ThreeView, which
                    // receive GroupList, see local positions and the new az rather than the file's
                    // values.
                    GroupInfo.Transform.az = tempkai.ToString();
                    GroupInfo.Transform.x = yuanzu[0].ToString();
                    GroupInfo.Transform.y = yuanzu[1].ToString();
                    GroupInfo.Transform.z = yuanzu[2].ToString();


                    // These lists are rebuilt per compose group and filled while parts are drawn.
                    // ItemPanelList and ItemPanelListTop feed the two neighbour-dimension passes,
                    // CPanelList the side-panel pass and HuoceList the 活层 circles. SpecialPanelJGJ
                    // and JGJsingle go to cxComposeObj.
                    List<Model.Object> ItemPanelList = new List<Model.Object>();
                    List<Model.Object> ItemPanelListTop = new List<Model.Object>();
                    List<Model.Object> CPanelList = new List<Model.Object>();
                    List<Model.Object> HuoceList = new List<Model.Object>();
                    List<Model.Object> SpecialPanelJGJ = new List<Model.Object>();
                    List<Model.SingleGroup> JGJsingle = new List<Model.SingleGroup>();
                    // cxCompose wraps GroupInfo, and each SingleGroup becomes a cxGroup attached
                    // to it, so Compose.Groups grows as the inner loop advances.
                    Model.cxCompose Compose = new Model.cxCompose(GroupInfo);
                    foreach (Model.SingleGroup GroupObject in GroupInfo.SingleGroup)
                    {

                        // Group is the cxGroup that every part drawn below names as Parent;
                        // linking it into Compose first lets later parts of this compose, such as
                        // rails, look it up.
                        Model.cxGroup Group = new Model.cxGroup(GroupObject);
                        Group.Parent = Compose;
                        Compose.Groups.Add(Group);


                        // JGJsingle is filled only when the IfNeed setting equals 999; otherwise
                        // cxComposeObj receives it empty.
                        if (Convert.ToInt32(rootNode.SelectSingleNode("./IfNeed").InnerText) == 999)
                        {
                            if (GroupObject.GoodsType == "酒格架")
                            {
                                JGJsingle.Add(GroupObject);
                            }
                        }


                        // Each 柜体 SingleGroup overwrites the colour and base names, so the
                        // paper-space text shows the values of the last one processed.
                        if (GroupObject.GoodsType == "柜体")
                        {
                            ColorNameWord = GroupObject.ColorName;
                            BaseWord = GroupObject.BaseName;
                        }


                        List<AutoCAD.Acad3DSolid> model3dSolid = new List<AutoCAD.Acad3DSolid>();
                        // For any GoodsType containing 门, the first layer whose name contains D柜门
                        // becomes active so the door parts drawn next land on it. If none matches,
                        // the current layer stays. A layer containing 0 is made active again after
                        // this SingleGroup's objects.
                        if (GroupObject.GoodsType.Contains("门"))
                        {
                            GUDING = true;
                            foreach (AutoCAD.AcadLayer item in layers)
                            {
                                if (item.Name.Contains("D柜门"))
                                {
                                    AcadDoc.ActiveLayer = item;
                                    break;
                                }
                            }
                        }

                        Model.Transform transform = GroupObject.Transform;
                        double[] GroupCoordinate = new double[3];

                        // A SingleGroup without a Transform gets a zero GroupCoordinate instead of
                        // a read from its transform.
                        if (transform != null)
                        {
                            GroupCoordinate[0] = Convert.ToDouble(transform.x);
                            GroupCoordinate[1] = Convert.ToDouble(transform.y);
                            GroupCoordinate[2] = Convert.ToDouble(transform.z);
                        }
                        else
                        {
                            GroupCoordinate[0] = 0;
                            GroupCoordinate[1] = 0;
                            GroupCoordinate[2] = 0;
                        }


                        // SingleGroups with any coordinate beyond ±1,000,000 are skipped whole.
                        // continue moves on before any part, memo, door label or layer reset is
                        // produced for them.
                        if (Math.Abs(GroupCoordinate[0]) > 1000000 || Math.Abs(GroupCoordinate[1]) > 1000000 || Math.Abs(GroupCoordinate[2]) > 1000000)
                        {
                            continue;
                        }


                        // A fresh blue AcCmColor is made per SingleGroup and reused for the
                        // backplane circles and texts and for the door labels of this group.
                        AutoCAD.AcadAcCmColor NameColor = AcadApp.GetInterfaceObject("AutoCAD.AcCmColor.19");
                        NameColor.SetRGB(0, 0, 255);


                        foreach (Model.Object Object in GroupObject.Object)
                        {
                            // Objects whose cclass is group are skipped, so only leaf objects are
                            // classified and drawn.
                            if (Object.cclass == "group")
                            {
                                continue;
                            }
                            // The object's length, width and height feed BuiltMethod.Direction,
                            // whose index decides which dimension list the object joins.
                            Model.Transform objTransform = Object.Transform;
                            double objLength = Convert.ToDouble(objTransform.length);
                            double objWidth = Convert.ToDouble(objTransform.width);
                            double objHeight = Convert.ToDouble(objTransform.height);

                            // Classification and drawing use separate try blocks. An object that
                            // fails to classify is logged with an "object" prefix and still drawn.
                            // A drawing failure is logged with a "部件" prefix and does not stop the
                            // loop.
                            try
                            {
                                // Shaped panels (shapedata with a Shape) of cabinets, excluding
                                // 脚线, and of 中横板 and 中竖板 go into SpecialItemPanelList.
                                if ((GroupObject.GoodsType == "柜体" && (Object.Transform.shapedata != null && !Object.Name.Contains("脚线"))) || (GroupObject.GoodsType == "中横板" && Object.Transform.shapedata != null) || (GroupObject.GoodsType == "中竖板" && Object.Transform.shapedata != null))
                                {
                                    if (Object.Transform.Shape != null)
                                        SpecialItemPanelList.Add(Object);

                                }
                                // Drawer objects join ItemPanelList when they have a DrawerFace or
                                // a name containing 抽面, whatever their orientation.
                                if (GroupObject.GoodsType == "抽屉" && Object.DrawerFace != null)
                                {
                                    ItemPanelList.Add(Object);
                                }
                                if (GroupObject.GoodsType == "抽屉" && Object.Name.Contains("抽面"))
                                {
                                    ItemPanelList.Add(Object);
                                }
                                // model, loft and loftframe objects skip this orientation test;
                                // loftframe pieces get their own test in the drawing branch.
                                if (Object.cclass != "model" && Object.cclass != "loft" && Object.cclass != "loftframe")
                                {
                                    int dirIndex = BuiltMethod.Direction(objWidth, objLength, objHeight);


                                    // This branch looks at the compose group's GoodsType, not the
                                    // SingleGroup's. For 榻榻米 compositions, orientation 4 goes to
                                    // ItemPanelList and 5 to ItemPanelListTop. 榻榻米封板 and 榻榻米支撑板
                                    // are left out of both.
                                    if (GroupInfo.GoodsType == "榻榻米")
                                    {
                                        if (Object.Name != "榻榻米封板" && Object.Name != "榻榻米支撑板")

                                        {
                                            if (dirIndex == 4)
                                            {
                                                ItemPanelList.Add(Object);
                                            }
                                            else if (dirIndex == 5)
                                            {
                                                ItemPanelListTop.Add(Object);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Elsewhere, orientation 1 goes to ItemPanelList except in
                                        // drawer and door SingleGroups, and orientation 2 goes to
                                        // ItemPanelListTop for any SingleGroup.
                                        if (dirIndex == 1 && GroupObject.GoodsType != "抽屉" && !GroupObject.GoodsType.Contains("门"))
                                        {

                                            // When the Guide setting is false, pieces whose names
                                            // contain 下垫板面板 or 轨 are kept out of ItemPanelList.
                                            // When it is true they are dimensioned like any other
                                            // panel.
                                            if (!Convert.ToBoolean(rootNode.SelectSingleNode("./Guide").InnerText))
                                            {
                                                if (Object.Name.Contains("下垫板面板") || Object.Name.Contains("轨"))
                                                { }
                                                else
                                                {
                                                    ItemPanelList.Add(Object);
                                                }
                                            }
                                            else
                                            {
                                                ItemPanelList.Add(Object);
                                            }



                                        }
                                        else if (dirIndex == 2)
                                        {
                                            ItemPanelListTop.Add(Object);
                                        }
                                    }
                                }
                                // Every object with 侧板 in its name, outside SingleGroups whose
                                // GoodsType contains 抽屉, is collected for the side-panel spacing
                                // pass regardless of cclass or orientation.
                                if (Object.Name.Contains("侧板") && !GroupObject.GoodsType.Contains("抽屉"))
                                {
                                    CPanelList.Add(Object);
                                }


                                // All objects of a 酒格架 SingleGroup reach cxComposeObj through
                                // SpecialPanelJGJ, independent of the IfNeed setting that gates
                                // JGJsingle.
                                if (GroupObject.GoodsType == "酒格架")
                                {
                                    SpecialPanelJGJ.Add(Object);
                                }


                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriteLog(typeof(CadInfo), "object" + ex.Message);
                            }
                            try
                            {

                                // Each part drawer is set up the same way. Document, parent
                                // cxGroup, colour settings and GoodsType are assigned and the part
                                // is added to Group.Objects before Draw is called, so Draw runs
                                // with all of them in place. panel and tilemodel share
                                // cxPartPanel.
                                if (Object.cclass == "panel" || Object.cclass == "tilemodel")
                                {
                                    // cxPartPanel takes only the object in its constructor; group
                                    // context reaches it through Parent and GoodsType.
                                    CadDraw.Method.cxPartPanel PartPanel = new CadDraw.Method.cxPartPanel(Object);
                                    PartPanel.AcadDoc = AcadDoc;
                                    PartPanel.Parent = Group;
                                    PartPanel.ColorSetNode = ColorSetNode;
                                    PartPanel.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartPanel);
                                    PartPanel.Draw();
                                }
                                else if (Object.cclass == "loftframe")
                                {
                                    // loftframe pieces with orientation 5 join ItemPanelListTop
                                    // when named 中竖板, when the name contains 侧板, or when they
                                    // belong to a drawer. Others are drawn but not queued here.
                                    int dirIndex = BuiltMethod.Direction(objWidth, objLength, objHeight);
                                    if ((dirIndex == 5 && (Object.Name == "中竖板" || Object.Name.Contains("侧板"))) || (dirIndex == 5 && GroupObject.GoodsType == "抽屉"))
                                    {
                                        ItemPanelListTop.Add(Object);
                                    }
                                    // cxPartLoftframe also receives GroupInfo, whose Transform
                                    // already holds the local values written above.
                                    CadDraw.Method.cxPartLoftframe PartLoftframe = new CadDraw.Method.cxPartLoftframe(Object, GroupInfo);
                                    PartLoftframe.AcadDoc = AcadDoc;
                                    PartLoftframe.Parent = Group;
                                    PartLoftframe.ColorSetNode = ColorSetNode;
                                    PartLoftframe.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartLoftframe);
                                    PartLoftframe.Draw();
                                }
                                else if (Object.cclass == "model")
                                {
                                    // Of the drawers, only cxPartModel receives the SingleGroup
                                    // itself, the group's Rote and yuanzu, and the Terminal
                                    // setting.
                                    CadDraw.Method.cxPartModel PartModel = new CadDraw.Method.cxPartModel(Object, GroupObject.GoodsType, GroupObject, Rote, yuanzu, rootNode.SelectSingleNode("./Terminal").InnerText);
                                    PartModel.AcadDoc = AcadDoc;
                                    PartModel.Parent = Group;
                                    PartModel.ColorSetNode = ColorSetNode;
                                    PartModel.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartModel);
                                    PartModel.Draw();
                                }
                                else if (Object.cclass == "loft")
                                {
                                    // cxPartLoft receives the cxGroup in its constructor as well
                                    // as through Parent.
                                    CadDraw.Method.cxPartLoft PartLoft = new CadDraw.Method.cxPartLoft(Object, Group);
                                    PartLoft.AcadDoc = AcadDoc;
                                    PartLoft.Parent = Group;
                                    PartLoft.ColorSetNode = ColorSetNode;
                                    PartLoft.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartLoft);
                                    PartLoft.Draw();
                                }
                                else if (Object.cclass == "vbar")
                                {
                                    // vbar pieces are sorted by orientation here as well: 1 goes
                                    // to ItemPanelList unless the SingleGroup is a drawer, and 2
                                    // goes to ItemPanelListTop.
                                    int dirIndex = BuiltMethod.Direction(objWidth, objLength, objHeight);
                                    if (dirIndex == 1 && GroupObject.GoodsType != "抽屉")
                                    {
                                        ItemPanelList.Add(Object);
                                    }
                                    else if (dirIndex == 2)
                                    {
                                        ItemPanelListTop.Add(Object);
                                    }
                                    CadDraw.Method.cxPartVbar PartVbar = new CadDraw.Method.cxPartVbar(Object, Group, GroupObject.GoodsType);
                                    PartVbar.AcadDoc = AcadDoc;
                                    PartVbar.Parent = Group;
                                    PartVbar.ColorSetNode = ColorSetNode;
                                    PartVbar.GoodsType = GroupObject.GoodsType;
                                    // CgAz receives tempkai, the rotation after any group-az or
                                    // outacad override, rather than Rote.
                                    PartVbar.CgAz = tempkai;
                                    Group.Objects.Add(PartVbar);
                                    PartVbar.Draw();

                                    // For 掩门 SingleGroups, a vbar with orientation 5 named 中竖板 or
                                    // containing 侧板 is also added to ItemPanelListTop.
                                    if (GroupObject.GoodsType == "掩门")
                                    {
                                        int dirIndex1 = BuiltMethod.Direction(objWidth, objLength, objHeight);
                                        if ((dirIndex1 == 5 && (Object.Name == "中竖板" || Object.Name.Contains("侧板"))) || (dirIndex1 == 5 && GroupObject.GoodsType == "抽屉"))
                                        {
                                            ItemPanelListTop.Add(Object);
                                        }

                                    }
                                }
                                else if (Object.cclass == "hbar")
                                {

                                    // hbar pieces with orientation 1 follow the same Guide rule as
                                    // panels. Orientation 2 goes to ItemPanelListTop unless the
                                    // SingleGroup's GoodsType contains 抽屉.
                                    int dirIndex = BuiltMethod.Direction(objWidth, objLength, objHeight);
                                    if (dirIndex == 1)
                                    {
                                        if (!Convert.ToBoolean(rootNode.SelectSingleNode("./Guide").InnerText))
                                        {
                                            if (Object.Name.Contains("下垫板面板") || Object.Name.Contains("轨"))
                                            { }
                                            else
                                            {
                                                ItemPanelList.Add(Object);
                                            }
                                        }
                                        else
                                        {
                                            ItemPanelList.Add(Object);
                                        }
                                    }
                                    else if (dirIndex == 2 && !GroupObject.GoodsType.Contains("抽屉"))
                                    {
                                        ItemPanelListTop.Add(Object);
                                    }

                                    CadDraw.Method.cxPartHbar PartHbar = new CadDraw.Method.cxPartHbar(Object, Group, GroupObject.GoodsType);
                                    // Rails (names containing 上轨 or 下轨) are rebuilt with the first
                                    // 柜体 cxGroup of this compose as their group and parent, yet
                                    // still added to the current Group.Objects. Compose.Groups
                                    // only holds SingleGroups visited so far, so a cabinet listed
                                    // after the rail's group is not found by this search.
                                    if (Object.Name.Contains("上轨") || Object.Name.Contains("下轨"))
                                    {
                                        foreach (Model.cxGroup Group1 in Compose.Groups)
                                        {
                                            if (Group1.GoodsType == "柜体")
                                            {
                                                PartHbar = new CadDraw.Method.cxPartHbar(Object, Group1, GroupObject.GoodsType);
                                                PartHbar.Parent = Group1;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        PartHbar.Parent = Group;
                                    }

                                    PartHbar.AcadDoc = AcadDoc;
                                    PartHbar.ColorSetNode = ColorSetNode;
                                    PartHbar.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartHbar);
                                    PartHbar.Draw();
                                }
                                else if (Object.cclass == "dbar")
                                {
                                    CadDraw.Method.cxPartDbar PartDbar = new CadDraw.Method.cxPartDbar(Object, Group);
                                    PartDbar.AcadDoc = AcadDoc;
                                    PartDbar.Parent = Group;
                                    PartDbar.ColorSetNode = ColorSetNode;
                                    PartDbar.GoodsType = GroupObject.GoodsType;
                                    Group.Objects.Add(PartDbar);
                                    PartDbar.Draw();
                                }

                                // Any object whose name contains 活层 is queued for the circles
                                // drawn when LivingLayerLabeling is on.
                                if (Object.Name.Contains("活层"))
                                {
                                    HuoceList.Add(Object);
                                }

                                //绘制背板状态
                                bool backtype = Convert.ToBoolean(rootNode.SelectSingleNode("./BackplaneRemark").InnerText);
                                // With BackplaneRemark on, each object named with 背板 gets a
                                // radius-160 blue circle with its thickness text inside.
                                if (backtype)
                                {
                                    if (Object.Name.Contains("背板"))
                                    {
                                        double[] objresult = new double[3];
                                        // The anchor is yuanzu plus the object's x2, y2, z2, with
                                        // the y sum negated. Unlike the dimensions, the circle and
                                        // text are not passed to RotateMethod.
                                        objresult[0] = yuanzu[0] + Convert.ToDouble(Object.Transform.x2);
                                        objresult[1] = -(yuanzu[1] + Convert.ToDouble(Object.Transform.y2));
                                        objresult[2] = yuanzu[2] + Convert.ToDouble(Object.Transform.z2);
                                        string thickWord = "";
                                        // Thickness text comes from the third Var entry only when
                                        // its NickName is Thickness. Otherwise the text is empty,
                                        // but the circle is still drawn.
                                        if (Object.Var.Count > 2)
                                        {
                                            if (Object.Var[2].NickName == "Thickness")
                                            {
                                                thickWord = Object.Var[2].Value;
                                            }
                                        }


                                        //1.  绘制出该圆心（直径320~500）,2.  绘制出该文本(高度100~150) 
                                        AutoCAD.AcadCircle CircleIC = AcadDoc.ModelSpace.AddCircle(objresult, 160);
                                        CircleIC.TrueColor = NameColor;

                                        // resultone and resulttwo are the circle's leftmost and
                                        // rightmost points. Rotating a quarter turn about the line
                                        // through them stands the circle upright while keeping its
                                        // centre in place.
                                        double[] resultone = new double[3];
                                        resultone[0] = objresult[0] - 160;
                                        resultone[1] = objresult[1];
                                        resultone[2] = objresult[2];

                                        double[] resulttwo = new double[3];
                                        resulttwo[0] = objresult[0] + 160;
                                        resulttwo[1] = objresult[1];
                                        resulttwo[2] = objresult[2];
                                        CircleIC.Rotate3D(resultone, resulttwo, Math.PI / 2);


                                        // The text is created at the origin with height 100, moved
                                        // so its insertion point sits 50 left and 50 below the
                                        // centre, then turned about the same axis as the circle.
                                        // Replace strips ".0", so "18.0" shows as 18.
                                        double[] PlaceText = new double[3];
                                        AutoCAD.AcadText TextIC = AcadDoc.ModelSpace.AddText(thickWord.Replace(".0", ""), PlaceText, 100);
                                        TextIC.TrueColor = NameColor;

                                        double[] MoveText = new double[3];
                                        MoveText[0] = objresult[0] - 50;
                                        MoveText[1] = objresult[1] - 50;
                                        MoveText[2] = objresult[2];

                                        TextIC.Move(PlaceText, MoveText);
                                        TextIC.Rotate3D(resultone, resulttwo, Math.PI / 2);


                                    }
                                }



                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriteLog(typeof(CadInfo), "部件" + ex.Message);
                            }
                        }
                        // With AssemblyRemark on, every non-cabinet SingleGroup with a non-blank
                        // Memo records its memo, position and size in ExtentMemo.
                        if (GroupObject.GoodsType != "柜体")
                        {
                            bool assemblyRemark = Convert.ToBoolean(rootNode.SelectSingleNode("./AssemblyRemark").InnerText);
                            if (assemblyRemark)
                            {
                                if (GroupObject.Memo != null && GroupObject.Memo.Trim() != "")
                                {
                                    Model.ExtentMemo extentmemo = new Model.ExtentMemo();
                                    extentmemo.Memo = GroupObject.Memo;
                                    extentmemo.X = Convert.ToDouble(GroupObject.Transform.x);
                                    extentmemo.Y = Convert.ToDouble(GroupObject.Transform.y);
                                    extentmemo.Z = Convert.ToDouble(GroupObject.Transform.z);
                                    extentmemo.Width = Convert.ToDouble(GroupObject.Transform.width);
                                    extentmemo.Length = Convert.ToDouble(GroupObject.Transform.length);
                                    extentmemo.Height = Convert.ToDouble(GroupObject.Transform.height);
                                    ExtentMemo.Add(extentmemo);
                                }
                            }
                        }




                        // After the objects, the first layer whose name contains 0 becomes active
                        // again, undoing the D柜门 switch made for door groups.
                        foreach (AutoCAD.AcadLayer item in layers)
                        {
                            if (item.Name.Contains("0"))
                            {
                                AcadDoc.ActiveLayer = item;
                                break;
                            }
                        }


                        //门标注
                        bool doortype = Convert.ToBoolean(rootNode.SelectSingleNode("./DoorRemark").InnerText);
                        // With DoorRemark on, door SingleGroups get labels in front view: the
                        // colour name and, if a handle is found, the handle name 60 units lower.
                        if (doortype)
                        {
                            if (GroupObject.GoodsType.Contains("门"))
                            {
                                // The view switches before the texts are added, and -view _top
                                // afterwards restores the view for the next SingleGroup.
                                AcadDoc.SendCommand("-view _front ");
                                double[] placevd = new double[3];
                                double[] movevd = new double[3];
                                // The label sits near the door's horizontal centre (yuanzu x +
                                // half the width + its x, then 80 left), at −(yuanzu y + y +
                                // length), and at mid-height. A door of height 600 at z 0 puts it
                                // at yuanzu z + 300.
                                movevd[0] = yuanzu[0] + Convert.ToDouble(GroupObject.Transform.width) / 2 + GroupCoordinate[0] - 80;
                                movevd[1] = -(yuanzu[1] + GroupCoordinate[1] + Convert.ToDouble(transform.length));
                                movevd[2] = yuanzu[2] + GroupCoordinate[2] + Convert.ToDouble(transform.height) / 2;

                                // Doors whose GoodsType contains 上翻门 place the label half a height
                                // below z instead; height 600 gives yuanzu z − 300.
                                if (GroupObject.GoodsType.Contains("上翻门"))
                                {
                                    movevd[2] = yuanzu[2] + GroupCoordinate[2] - Convert.ToDouble(transform.height) / 2;
                                }
                                AutoCAD.AcadText TextMD = AcadDoc.ModelSpace.AddText(GroupObject.ColorName, placevd, 40);
                                TextMD.StyleName = "标注文字";
                                TextMD.TrueColor = NameColor;
                                TextMD.Move(placevd, movevd);


                                // The handle label uses the first object whose Name or CrmName
                                // contains 拉手, preferring its CrmName when that is non-empty.
                                List<Model.Object> TotalHand = GroupObject.Object.Where(a => a.Name.Contains("拉手") || (a.CrmName != null && a.CrmName.Contains("拉手"))).ToList();
                                if (TotalHand.Count > 0)
                                {
                                    string HandWorld = (TotalHand[0].CrmName != null && TotalHand[0].CrmName != "") ? TotalHand[0].CrmName : TotalHand[0].Name;
                                    movevd[2] = yuanzu[2] + GroupCoordinate[2] + Convert.ToDouble(transform.height) / 2 - 60;
                                    if (GroupObject.GoodsType.Contains("上翻门"))
                                    {
                                        movevd[2] = yuanzu[2] + GroupCoordinate[2] - Convert.ToDouble(transform.height) / 2 - 60;
                                    }
                                    AutoCAD.AcadText TextHand = AcadDoc.ModelSpace.AddText(HandWorld, placevd, 40);
                                    TextHand.StyleName = "标注文字";
                                    TextHand.TrueColor = NameColor;
                                    TextHand.Move(placevd, movevd);
                                }
                                AcadDoc.SendCommand("-view _top ");

                            }
                        }


                    }

                    // Annotations go on a layer whose name contains 标注. If none exists, one named
                    // 标注 is created in red and made active; ifBZ stays true only when no match is
                    // found.
                    bool ifBZ = true;
                    foreach (AutoCAD.AcadLayer item in layers)
                    {
                        if (item.Name.Contains("标注"))
                        {
                            ifBZ = false;
                            AcadDoc.ActiveLayer = item;
                            break;
                        }
                    }
                    if (ifBZ)
                    {
                        AutoCAD.AcadLayer NewLayerBZ = AcadDoc.Layers.Add("标注");
                        AutoCAD.AcadAcCmColor NameColorBZ = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                        NameColorBZ.SetRGB(255, 0, 0);
                        NewLayerBZ.TrueColor = NameColorBZ;
                        AcadDoc.ActiveLayer = NewLayerBZ;
                    }



                    // All dimension passes for this compose group share one try. Any failure
                    // abandons the remaining passes for this group and is logged with a 详细标注
                    // prefix.
                    if (Tagging)
                    {
                        try
                        {
                            // ThicknessRemark adds the thickness leader-and-text passes after the
                            // spacing dimensions.
                            bool thick = Convert.ToBoolean(rootNode.SelectSingleNode("./ThicknessRemark").InnerText);

                            // Only an exact 榻榻米 GoodsType is dimensioned in top view along Y and
                            // X. All others use back view along Z and X and end in north-west
                            // isometric.
                            if (GroupInfo.GoodsType == "榻榻米")
                            {
                                AcadDoc.SendCommand("-view _top ");



                              
                                // Neighbour search for each panel i: every other panel j whose X
                                // span reaches i's counts. When j starts left of i, j's right edge
                                // must reach i's start; otherwise i's right edge must reach j's
                                // start.
                                Model.Object[] TagItemPanelList = ItemPanelList.ToArray();

                                for (int i = 0; i < TagItemPanelList.Length; i++)
                                {

                                    double TagItemPanelListWidth = Convert.ToDouble(TagItemPanelList[i].Transform.width);
                                    double TagItemPanelListHeight = Convert.ToDouble(TagItemPanelList[i].Transform.height);
                                    double TagItemPanelListLength = Convert.ToDouble(TagItemPanelList[i].Transform.length);
                                    double TagItemPanelListX = Convert.ToDouble(TagItemPanelList[i].Transform.x);
                                    double TagItemPanelListY = Convert.ToDouble(TagItemPanelList[i].Transform.y);
                                    double TagItemPanelListZ = Convert.ToDouble(TagItemPanelList[i].Transform.z);

                                    List<Model.Object> leftItem = new List<Model.Object>();
                                    List<Model.Object> rightItem = new List<Model.Object>();

                                    for (int j = 0; j < TagItemPanelList.Length; j++)
                                    {
                                        if (i != j)
                                        {
                                            double TagItemPanelList1Width = Convert.ToDouble(TagItemPanelList[j].Transform.width);
                                            double TagItemPanelList1Height = Convert.ToDouble(TagItemPanelList[j].Transform.height);
                                            double TagItemPanelList1Length = Convert.ToDouble(TagItemPanelList[j].Transform.length);
                                            double TagItemPanelList1X = Convert.ToDouble(TagItemPanelList[j].Transform.x);
                                            double TagItemPanelList1Y = Convert.ToDouble(TagItemPanelList[j].Transform.y);
                                            double TagItemPanelList1Z = Convert.ToDouble(TagItemPanelList[j].Transform.z);
                                            if (TagItemPanelListX > TagItemPanelList1X)
                                            {
                                                if (TagItemPanelList1X + TagItemPanelList1Width >= TagItemPanelListX)
                                                {
                                                    // diff is j's Y offset from i. It is stored on j's
                                                    // own Transform and overwritten for each i. Positive
                                                    // offsets go to leftItem, zero or negative ones to
                                                    // rightItem.
                                                    double dif = Convert.ToDouble(TagItemPanelList[j].Transform.y) - TagItemPanelListY;
                                                    TagItemPanelList[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        leftItem.Add(TagItemPanelList[j]);
                                                    }
                                                    else
                                                    {
                                                        rightItem.Add(TagItemPanelList[j]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (TagItemPanelListX + TagItemPanelListWidth >= TagItemPanelList1X)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelList[j].Transform.y) - TagItemPanelListY;
                                                    TagItemPanelList[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        leftItem.Add(TagItemPanelList[j]);
                                                    }
                                                    else
                                                    {
                                                        rightItem.Add(TagItemPanelList[j]);
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    // left and right start as placeholder objects whose diff is a
                                    // sentinel (999999 and −999999). Any real candidate replaces
                                    // them, and the later != tests detect when none was found.
                                    Model.Object left = new Model.Object();
                                    Model.Transform leftTransform = new Model.Transform();
                                    leftTransform.diff = 999999;
                                    left.Transform = leftTransform;


                                    Model.Object right = new Model.Object();
                                    Model.Transform rightTransform = new Model.Transform();
                                    rightTransform.diff = -999999;
                                    right.Transform = rightTransform;

                                    // left becomes the nearest panel on the positive side
                                    // (smallest positive diff), and right the nearest on the other
                                    // side (largest non-positive diff). Neighbours at +400, +800
                                    // and −300 give left +400 and right −300.
                                    foreach (Model.Object cm in leftItem)
                                    {
                                        if (cm.Transform.diff < left.Transform.diff)
                                        {
                                            left = cm;
                                        }
                                    }

                                    foreach (Model.Object cm in rightItem)
                                    {
                                        if (cm.Transform.diff > right.Transform.diff)
                                        {
                                            right = cm;
                                        }
                                    }

                                    if (left.Transform.diff != 999999)
                                    {
                                        // A dimension is drawn only toward a neighbour at least as
                                        // wide as panel i, and never between two 抽面 pieces.
                                        if (TagItemPanelListWidth <= Convert.ToDouble(left.Transform.width))
                                        {
                                            if (TagItemPanelList[i].Name.Contains("抽面") && left.Name.Contains("抽面"))//一个抽屉面板多个的情况
                                            {

                                            }
                                            else
                                            {
                                                // The dimension runs from i's far Y edge (y +
                                                // length) to the neighbour's y, at i's mid-width,
                                                // with its text halfway between their y values. For
                                                // i at y 0 with length 18 and a neighbour at y 400,
                                                // it measures 382.
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt[1] = TagItemPanelListY + TagItemPanelListLength;
                                                pt[2] = TagItemPanelListZ;

                                                double[] pt1 = new double[3];
                                                pt1[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt1[1] = Convert.ToDouble(left.Transform.y);
                                                pt1[2] = TagItemPanelListZ;

                                                double[] pt2 = new double[3];
                                                pt2[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt2[1] = (TagItemPanelListY + Convert.ToDouble(left.Transform.y)) / 2;
                                                pt2[2] = TagItemPanelListZ;

                                                // AddDimAligned takes the two extension-line origins
                                                // followed by the text position.
                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                // ScaleFactor 20 enlarges the dimension's text and
                                                // arrows, and zero precision shows whole units;
                                                // every dimension in this method uses the same pair.
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                // Like the other annotations of this group, the
                                                // dimension is passed to RotateMethod with yuanzu
                                                // and Rote after being added at the raw transform
                                                // values.
                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }
                                        }


                                    }
                                    //右侧
                                    if (right.Transform.diff != -999999)
                                    {
                                        if (TagItemPanelListWidth <= Convert.ToDouble(right.Transform.width))
                                        {
                                            if (TagItemPanelList[i].Name.Contains("抽面") && right.Name.Contains("抽面"))//一个抽屉面板多个的情况
                                            {

                                            }
                                            else
                                            {
                                                // Toward the other side, the dimension runs from i's
                                                // y to the neighbour's far edge (its y + length).
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt[1] = TagItemPanelListY;
                                                pt[2] = TagItemPanelListZ;

                                                double[] pt1 = new double[3];
                                                pt1[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt1[1] = Convert.ToDouble(right.Transform.y) + Convert.ToDouble(right.Transform.length);
                                                pt1[2] = TagItemPanelListZ;

                                                double[] pt2 = new double[3];
                                                pt2[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                pt2[1] = (TagItemPanelListY + Convert.ToDouble(right.Transform.y)) / 2;
                                                pt2[2] = TagItemPanelListZ;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }
                                        }


                                    }



                                }
                                // The top-list pass swaps the axes: overlap is tested along Y and
                                // diff is the X offset. Positive diffs now go to rightItem, so
                                // left is the nearest panel on the negative side and right the
                                // nearest on the positive side.
                                Model.Object[] TagItemPanelListTop = ItemPanelListTop.ToArray();

                                for (int i = 0; i < TagItemPanelListTop.Length; i++)
                                {

                                    double TagItemPanelListWidth = Convert.ToDouble(TagItemPanelListTop[i].Transform.width);
                                    double TagItemPanelListHeight = Convert.ToDouble(TagItemPanelListTop[i].Transform.height);
                                    double TagItemPanelListLength = Convert.ToDouble(TagItemPanelListTop[i].Transform.length);
                                    double TagItemPanelListX = Convert.ToDouble(TagItemPanelListTop[i].Transform.x);
                                    double TagItemPanelListY = Convert.ToDouble(TagItemPanelListTop[i].Transform.y);
                                    double TagItemPanelListZ = Convert.ToDouble(TagItemPanelListTop[i].Transform.z);

                                    List<Model.Object> leftItem = new List<Model.Object>();
                                    List<Model.Object> rightItem = new List<Model.Object>();

                                    for (int j = 0; j < TagItemPanelListTop.Length; j++)
                                    {
                                        if (i != j)
                                        {
                                            double TagItemPanelList1Width = Convert.ToDouble(TagItemPanelListTop[j].Transform.width);
                                            double TagItemPanelList1Height = Convert.ToDouble(TagItemPanelListTop[j].Transform.height);
                                            double TagItemPanelList1Length = Convert.ToDouble(TagItemPanelListTop[j].Transform.length);
                                            double TagItemPanelList1X = Convert.ToDouble(TagItemPanelListTop[j].Transform.x);
                                            double TagItemPanelList1Y = Convert.ToDouble(TagItemPanelListTop[j].Transform.y);
                                            double TagItemPanelList1Z = Convert.ToDouble(TagItemPanelListTop[j].Transform.z);
                                            if (TagItemPanelListY > TagItemPanelList1Y)
                                            {
                                                if (TagItemPanelList1Y + TagItemPanelList1Length >= TagItemPanelListY)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelListTop[j].Transform.x) - TagItemPanelListX;
                                                    TagItemPanelListTop[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        rightItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                    else
                                                    {
                                                        leftItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (TagItemPanelListY + TagItemPanelListLength >= TagItemPanelList1Y)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelListTop[j].Transform.x) - TagItemPanelListX;
                                                    TagItemPanelListTop[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        rightItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                    else
                                                    {
                                                        leftItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    // The sentinels flip accordingly: left starts at −999999 and
                                    // takes the largest diff, right starts at 999999 and takes the
                                    // smallest.
                                    Model.Object left = new Model.Object();
                                    Model.Transform leftTransform = new Model.Transform();
                                    leftTransform.diff = -999999;
                                    left.Transform = leftTransform;

                                    Model.Object right = new Model.Object();
                                    Model.Transform rightTransform = new Model.Transform();
                                    rightTransform.diff = 999999;
                                    right.Transform = rightTransform;

                                    foreach (Model.Object cm in leftItem)
                                    {
                                        if (cm.Transform.diff > left.Transform.diff)
                                        {
                                            left = cm;
                                        }
                                    }

                                    foreach (Model.Object cm in rightItem)
                                    {
                                        if (cm.Transform.diff < right.Transform.diff)
                                        {
                                            right = cm;
                                        }
                                    }
                                    //绘制标注 x轴

                                    if (left.Transform.diff != -999999)
                                    {
                                        // Only a left neighbour at least as long as panel i is
                                        // dimensioned, and gaps under 30 are skipped. A neighbour
                                        // ending at x 985 next to a panel starting at 1000 leaves
                                        // 15, so no dimension is drawn.
                                        if (TagItemPanelListLength <= Convert.ToDouble(left.Transform.length))
                                        {
                                            if (Math.Abs(Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width) - TagItemPanelListX) < 30)
                                            {

                                            }
                                            else
                                            {
                                                // The X dimension runs from i's x to the neighbour's
                                                // right edge, 130 beyond i's y. Its text point
                                                // averages i's x with the neighbour's x, not with
                                                // its right edge.
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX;
                                                pt[1] = TagItemPanelListY + 130;
                                                pt[2] = TagItemPanelListZ;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width);
                                                pt1[1] = TagItemPanelListY + 130;
                                                pt1[2] = TagItemPanelListZ;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(left.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY + 130;
                                                pt2[2] = TagItemPanelListZ;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }

                                        }

                                    }
                                    //右侧
                                    if (right.Transform.diff != 999999)
                                    {
                                        if (TagItemPanelListLength <= Convert.ToDouble(right.Transform.length))
                                        {
                                            // The right gap runs from i's right edge to the
                                            // neighbour's x, and under 30 nothing is drawn.
                                            // continue just ends this panel's pass, since nothing
                                            // follows it.
                                            if (Math.Abs(Convert.ToDouble(right.Transform.x) - TagItemPanelListX - TagItemPanelListWidth) < 30)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX + TagItemPanelListWidth;
                                                pt[1] = TagItemPanelListY + 130;
                                                pt[2] = TagItemPanelListZ;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(right.Transform.x);
                                                pt1[1] = TagItemPanelListY + 130;
                                                pt1[2] = TagItemPanelListZ;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(right.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY + 130;
                                                pt2[2] = TagItemPanelListZ;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }

                                        }

                                    }

                                }


                                // Thickness labels in top view: each ItemPanelList panel gets a
                                // leader out to one side, with its length written at the outer end
                                // in height-50 text.
                                if (thick)
                                {
                                    //长度尺寸
                                    int i = 0;
                                    foreach (Model.Object item in TagItemPanelList)
                                    {
                                        double TagItemPanelListWidth = Convert.ToDouble(item.Transform.width);
                                        double TagItemPanelListHeight = Convert.ToDouble(item.Transform.height);
                                        double TagItemPanelListLength = Convert.ToDouble(item.Transform.length);
                                        double TagItemPanelListX = Convert.ToDouble(item.Transform.x);
                                        double TagItemPanelListY = Convert.ToDouble(item.Transform.y);
                                        double TagItemPanelListZ = Convert.ToDouble(item.Transform.z);
                                        // Panels whose length is exactly 18 are skipped. The
                                        // comparison is exact, so a length of 18.0001 is still
                                        // labelled.
                                        if (TagItemPanelListLength == 18)
                                        { continue; }
                                        // Panels whose x is left of the compose group's middle
                                        // (yuanzu x + width/2) get the leader on their left; the
                                        // rest get it on their right.
                                        if (TagItemPanelListX < yuanzu[0] + width / 2)
                                        {
                                            double[] PositionZ = new double[3];
                                            double[] LineZ = new double[3];
                                            // Leader start is half the length in from the panel's
                                            // x and y corner, and the end is 80 left of x and 50
                                            // past y. ConvertPoint fills each array from the three
                                            // coordinates.
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListLength / 2, TagItemPanelListY + TagItemPanelListLength / 2, TagItemPanelListZ, PositionZ);
                                            SetPoint.ConvertPoint(TagItemPanelListX - 80, TagItemPanelListY + 50, TagItemPanelListZ, LineZ);


                                            AutoCAD.AcadLine LineLZ = AcadDoc.ModelSpace.AddLine(PositionZ, LineZ);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLZ);
                                            AutoCAD.AcadText TextSizeLZ = AcadDoc.ModelSpace.AddText(TagItemPanelListLength.ToString(), LineZ, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLZ);
                                        }
                                        else
                                        {
                                            double[] PositionYZ = new double[3];
                                            double[] LineYZ = new double[3];

                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth - TagItemPanelListLength / 2, TagItemPanelListY + TagItemPanelListLength / 2, TagItemPanelListZ, PositionYZ);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth + 80, TagItemPanelListY + 50, TagItemPanelListZ, LineYZ);

                                            AutoCAD.AcadLine LineLYZ = AcadDoc.ModelSpace.AddLine(PositionYZ, LineYZ);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLYZ);

                                            // On the right side the text starts 50 further out
                                            // than the leader's end.
                                            LineYZ[0] += 50;
                                            AutoCAD.AcadText TextSizeLYZ = AcadDoc.ModelSpace.AddText(TagItemPanelListLength.ToString(), LineYZ, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLYZ);

                                        }
                                        i++;
                                    }

                                    //厚度标注

                                    i = 0;
                                    // ItemPanelListTop panels are labelled with their width
                                    // instead. Those with width exactly 18 are skipped, and the
                                    // rest are split by y against yuanzu y + length/2.
                                    foreach (Model.Object item in TagItemPanelListTop)
                                    {
                                        double TagItemPanelListWidth = Convert.ToDouble(item.Transform.width);
                                        double TagItemPanelListHeight = Convert.ToDouble(item.Transform.height);
                                        double TagItemPanelListLength = Convert.ToDouble(item.Transform.length);
                                        double TagItemPanelListX = Convert.ToDouble(item.Transform.x);
                                        double TagItemPanelListY = Convert.ToDouble(item.Transform.y);
                                        double TagItemPanelListZ = Convert.ToDouble(item.Transform.z);
                                        if (TagItemPanelListWidth == 18)
                                        { continue; }
                                        if (TagItemPanelListY < yuanzu[1] + length / 2)
                                        {
                                            double[] PositionY = new double[3];
                                            double[] LineY = new double[3];
                                            // In the near-half case the leader runs from the
                                            // panel's middle out 80 along X and 50 back in Y.
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2, TagItemPanelListY + TagItemPanelListWidth / 2, TagItemPanelListZ, PositionY);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2 + 80, TagItemPanelListY - 50, TagItemPanelListZ, LineY);


                                            AutoCAD.AcadLine LineLY = AcadDoc.ModelSpace.AddLine(PositionY, LineY);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLY);
                                            // The text then starts 50 further along X and 50 lower
                                            // in Z than the leader's end.
                                            LineY[0] += 50;
                                            LineY[2] -= 50;
                                            AutoCAD.AcadText TextSizeLY = AcadDoc.ModelSpace.AddText(TagItemPanelListWidth.ToString(), LineY, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLY);
                                        }
                                        else
                                        {
                                            double[] PositionYY = new double[3];
                                            double[] LineYY = new double[3];
                                            // In the far-half case both leader points sit half a
                                            // width behind y, with the end 80 further along X.
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2, TagItemPanelListY - TagItemPanelListWidth / 2, TagItemPanelListZ, PositionYY);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2 + 80, TagItemPanelListY - TagItemPanelListWidth / 2, TagItemPanelListZ, LineYY);

                                            AutoCAD.AcadLine LineLYY = AcadDoc.ModelSpace.AddLine(PositionYY, LineYY);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLYY);
                                            LineYY[0] += 50;
                                            AutoCAD.AcadText TextSizeLYY = AcadDoc.ModelSpace.AddText(TagItemPanelListWidth.ToString(), LineYY, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLYY);

                                        }
                                        i++;
                                    }




                                }


                            }
                            else
                            {
                                // Non-tatami groups are dimensioned in back view. ItemPanelList
                                // panels overlapping in X are compared by Z, and positive diffs
                                // (panels above) go to leftItem.
                                AcadDoc.SendCommand("-view _back ");
                                Model.Object[] TagItemPanelList = ItemPanelList.ToArray();
                                for (int i = 0; i < TagItemPanelList.Length; i++)
                                {

                                    double TagItemPanelListWidth = Convert.ToDouble(TagItemPanelList[i].Transform.width);
                                    double TagItemPanelListHeight = Convert.ToDouble(TagItemPanelList[i].Transform.height);
                                    double TagItemPanelListLength = Convert.ToDouble(TagItemPanelList[i].Transform.length);
                                    double TagItemPanelListX = Convert.ToDouble(TagItemPanelList[i].Transform.x);
                                    double TagItemPanelListY = Convert.ToDouble(TagItemPanelList[i].Transform.y);
                                    double TagItemPanelListZ = Convert.ToDouble(TagItemPanelList[i].Transform.z);

                                    List<Model.Object> leftItem = new List<Model.Object>();
                                    List<Model.Object> rightItem = new List<Model.Object>();

                                    for (int j = 0; j < TagItemPanelList.Length; j++)
                                    {
                                        if (i != j)
                                        {
                                            double TagItemPanelList1Width = Convert.ToDouble(TagItemPanelList[j].Transform.width);
                                            double TagItemPanelList1Height = Convert.ToDouble(TagItemPanelList[j].Transform.height);
                                            double TagItemPanelList1Length = Convert.ToDouble(TagItemPanelList[j].Transform.length);
                                            double TagItemPanelList1X = Convert.ToDouble(TagItemPanelList[j].Transform.x);
                                            double TagItemPanelList1Y = Convert.ToDouble(TagItemPanelList[j].Transform.y);
                                            double TagItemPanelList1Z = Convert.ToDouble(TagItemPanelList[j].Transform.z);
                                            if (TagItemPanelListX > TagItemPanelList1X)
                                            {
                                                if (TagItemPanelList1X + TagItemPanelList1Width >= TagItemPanelListX)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelList[j].Transform.z) - TagItemPanelListZ;
                                                    TagItemPanelList[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        leftItem.Add(TagItemPanelList[j]);
                                                    }
                                                    else
                                                    {
                                                        rightItem.Add(TagItemPanelList[j]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (TagItemPanelListX + TagItemPanelListWidth >= TagItemPanelList1X)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelList[j].Transform.z) - TagItemPanelListZ;
                                                    TagItemPanelList[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        leftItem.Add(TagItemPanelList[j]);
                                                    }
                                                    else
                                                    {
                                                        rightItem.Add(TagItemPanelList[j]);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // As in the tatami pass, left ends as the nearest panel above
                                    // (smallest positive diff) and right as the nearest at or
                                    // below (largest non-positive).
                                    Model.Object left = new Model.Object();
                                    Model.Transform leftTransform = new Model.Transform();
                                    leftTransform.diff = 999999;
                                    left.Transform = leftTransform;


                                    Model.Object right = new Model.Object();
                                    Model.Transform rightTransform = new Model.Transform();
                                    rightTransform.diff = -999999;
                                    right.Transform = rightTransform;

                                    foreach (Model.Object cm in leftItem)
                                    {
                                        if (cm.Transform.diff < left.Transform.diff)
                                        {
                                            left = cm;
                                        }
                                    }

                                    foreach (Model.Object cm in rightItem)
                                    {
                                        if (cm.Transform.diff > right.Transform.diff)
                                        {
                                            right = cm;
                                        }
                                    }
                                    if (left.Transform.diff != 999999)
                                    {
                                        // Above: the neighbour must be at least as wide as i, and
                                        // a gap under 80 between i's top (z + height) and the
                                        // neighbour's z is skipped. With i at z 0 and height 18, a
                                        // neighbour at z 90 leaves 72 and is skipped, while one at
                                        // z 400 gives a 382 dimension.
                                        if (TagItemPanelListWidth <= Convert.ToDouble(left.Transform.width))
                                        {
                                            if (Math.Abs(Convert.ToDouble(left.Transform.z) - TagItemPanelListZ - TagItemPanelListHeight) < 80)
                                            {

                                            }
                                            else
                                            {
                                                if (TagItemPanelList[i].Name.Contains("抽面") && left.Name.Contains("抽面"))//一个抽屉面板多个的情况
                                                {

                                                }
                                                else
                                                {
                                                    // The vertical dimension runs from i's top to the
                                                    // neighbour's z at i's mid-width. Its text point is
                                                    // moved 500 along Y, halfway between their z values.
                                                    double[] pt = new double[3];
                                                    pt[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt[1] = TagItemPanelListY;
                                                    pt[2] = TagItemPanelListZ + TagItemPanelListHeight;

                                                    double[] pt1 = new double[3];
                                                    pt1[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt1[1] = TagItemPanelListY;
                                                    pt1[2] = Convert.ToDouble(left.Transform.z);

                                                    double[] pt2 = new double[3];
                                                    pt2[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt2[1] = TagItemPanelListY + 500;
                                                    pt2[2] = (TagItemPanelListZ + Convert.ToDouble(left.Transform.z)) / 2;

                                                    AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                    dimline.ScaleFactor = 20;
                                                    dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                    BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                                }
                                            }
                                        }

                                    }

                                    if (right.Transform.diff != -999999)
                                    {
                                        if (TagItemPanelListWidth <= Convert.ToDouble(right.Transform.width))
                                        {
                                            // Below, the gap is from the neighbour's top (z +
                                            // height) to i's z, with the same 80 threshold;
                                            // continue only ends this panel's pass.
                                            if (Math.Abs(Convert.ToDouble(right.Transform.z) + Convert.ToDouble(right.Transform.height) - TagItemPanelListZ) < 80)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                if (TagItemPanelList[i].Name.Contains("抽面") && right.Name.Contains("抽面"))//一个抽屉面板多个的情况
                                                {

                                                }
                                                else
                                                {
                                                    // This dimension runs from i's z down to the
                                                    // neighbour's top, with its text halfway between the
                                                    // two z values.
                                                    double[] pt = new double[3];
                                                    pt[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt[1] = TagItemPanelListY;
                                                    pt[2] = TagItemPanelListZ;

                                                    double[] pt1 = new double[3];
                                                    pt1[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt1[1] = TagItemPanelListY;
                                                    pt1[2] = Convert.ToDouble(right.Transform.z) + Convert.ToDouble(right.Transform.height);

                                                    double[] pt2 = new double[3];
                                                    pt2[0] = TagItemPanelListX + TagItemPanelListWidth / 2;
                                                    pt2[1] = TagItemPanelListY;
                                                    pt2[2] = (TagItemPanelListZ + Convert.ToDouble(right.Transform.z)) / 2;

                                                    AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                    dimline.ScaleFactor = 20;
                                                    dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                    BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                                }
                                            }
                                        }

                                    }



                                }
                                // Back-view top list: panels overlapping in Z are compared by X
                                // offset, positive ones going to rightItem. The nearest panel on
                                // each side is then picked as in the tatami top pass.
                                Model.Object[] TagItemPanelListTop = ItemPanelListTop.ToArray();
                                for (int i = 0; i < TagItemPanelListTop.Length; i++)
                                {

                                    double TagItemPanelListWidth = Convert.ToDouble(TagItemPanelListTop[i].Transform.width);
                                    double TagItemPanelListHeight = Convert.ToDouble(TagItemPanelListTop[i].Transform.height);
                                    double TagItemPanelListLength = Convert.ToDouble(TagItemPanelListTop[i].Transform.length);
                                    double TagItemPanelListX = Convert.ToDouble(TagItemPanelListTop[i].Transform.x);
                                    double TagItemPanelListY = Convert.ToDouble(TagItemPanelListTop[i].Transform.y);
                                    double TagItemPanelListZ = Convert.ToDouble(TagItemPanelListTop[i].Transform.z);

                                    List<Model.Object> leftItem = new List<Model.Object>();
                                    List<Model.Object> rightItem = new List<Model.Object>();

                                    for (int j = 0; j < TagItemPanelListTop.Length; j++)
                                    {
                                        if (i != j)
                                        {
                                            double TagItemPanelList1Width = Convert.ToDouble(TagItemPanelListTop[j].Transform.width);
                                            double TagItemPanelList1Height = Convert.ToDouble(TagItemPanelListTop[j].Transform.height);
                                            double TagItemPanelList1Length = Convert.ToDouble(TagItemPanelListTop[j].Transform.length);
                                            double TagItemPanelList1X = Convert.ToDouble(TagItemPanelListTop[j].Transform.x);
                                            double TagItemPanelList1Y = Convert.ToDouble(TagItemPanelListTop[j].Transform.y);
                                            double TagItemPanelList1Z = Convert.ToDouble(TagItemPanelListTop[j].Transform.z);
                                            if (TagItemPanelListZ > TagItemPanelList1Z)
                                            {
                                                if (TagItemPanelList1Z + TagItemPanelList1Height >= TagItemPanelListZ)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelListTop[j].Transform.x) - TagItemPanelListX;
                                                    TagItemPanelListTop[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        rightItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                    else
                                                    {
                                                        leftItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (TagItemPanelListZ + TagItemPanelListHeight >= TagItemPanelList1Z)
                                                {
                                                    double dif = Convert.ToDouble(TagItemPanelListTop[j].Transform.x) - TagItemPanelListX;
                                                    TagItemPanelListTop[j].Transform.diff = dif;
                                                    if (dif > 0)
                                                    {
                                                        rightItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                    else
                                                    {
                                                        leftItem.Add(TagItemPanelListTop[j]);
                                                    }
                                                }
                                            }
                                        }
                                    }


                                    Model.Object left = new Model.Object();
                                    Model.Transform leftTransform = new Model.Transform();
                                    leftTransform.diff = -999999;
                                    left.Transform = leftTransform;

                                    Model.Object right = new Model.Object();
                                    Model.Transform rightTransform = new Model.Transform();
                                    rightTransform.diff = 999999;
                                    right.Transform = rightTransform;

                                    foreach (Model.Object cm in leftItem)
                                    {
                                        if (cm.Transform.diff > left.Transform.diff)
                                        {
                                            left = cm;
                                        }
                                    }

                                    foreach (Model.Object cm in rightItem)
                                    {
                                        if (cm.Transform.diff < right.Transform.diff)
                                        {
                                            right = cm;
                                        }
                                    }
                                    //绘制标注 x轴
                                    if (left.Transform.diff != -999999)
                                    {
                                        // Two panels whose names both contain 侧板 are never
                                        // dimensioned to each other, and only neighbours at least
                                        // as tall as panel i count.
                                        if (left.Name.Contains("侧板") && TagItemPanelListTop[i].Name.Contains("侧板"))//一个抽屉面板多个的情况
                                        {

                                        }
                                        else if (TagItemPanelListHeight <= Convert.ToDouble(left.Transform.height))
                                        {
                                            // Horizontal gaps under 80 are skipped, and dimensions
                                            // sit 30 above i's z.
                                            if (Math.Abs(Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width) - TagItemPanelListX) < 80)
                                            {

                                            }
                                            else
                                            {
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX;
                                                pt[1] = TagItemPanelListY;
                                                pt[2] = TagItemPanelListZ + 30;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width);
                                                pt1[1] = TagItemPanelListY;
                                                pt1[2] = TagItemPanelListZ + 30;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(left.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY;
                                                pt2[2] = TagItemPanelListZ + 30;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }
                                        }

                                    }
                                    //右侧
                                    if (right.Transform.diff != 999999)
                                    {
                                        // The same 侧板 pair rule and 80 threshold apply on the
                                        // right, and each continue here just ends the current
                                        // panel's pass.
                                        if (right.Name.Contains("侧板") && TagItemPanelListTop[i].Name.Contains("侧板"))//一个抽屉面板多个的情况
                                        {
                                            continue;
                                        }
                                        if (TagItemPanelListHeight <= Convert.ToDouble(right.Transform.height))
                                        {
                                            if (Math.Abs(Convert.ToDouble(right.Transform.x) - TagItemPanelListX - TagItemPanelListWidth) < 80)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX + TagItemPanelListWidth;
                                                pt[1] = TagItemPanelListY;
                                                pt[2] = TagItemPanelListZ + 30;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(right.Transform.x);
                                                pt1[1] = TagItemPanelListY;
                                                pt1[2] = TagItemPanelListZ + 30;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(right.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY;
                                                pt2[2] = TagItemPanelListZ + 30;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);
                                            }

                                        }

                                    }
                                }
                                // Back-view thickness labels: ItemPanelList panels with 抽底 in the
                                // name or a height of exactly 18 are skipped. The rest get their
                                // height written beside a leader in the XZ plane, with y given as
                                // 0.
                                if (thick)
                                {
                                    int i = 0;
                                    foreach (Model.Object item in TagItemPanelList)
                                    {
                                        if (item.Name.Contains("抽底"))
                                        { continue; }
                                        double TagItemPanelListWidth = Convert.ToDouble(item.Transform.width);
                                        double TagItemPanelListHeight = Convert.ToDouble(item.Transform.height);
                                        double TagItemPanelListLength = Convert.ToDouble(item.Transform.length);
                                        double TagItemPanelListX = Convert.ToDouble(item.Transform.x);
                                        double TagItemPanelListY = Convert.ToDouble(item.Transform.y);
                                        double TagItemPanelListZ = Convert.ToDouble(item.Transform.z);
                                        if (TagItemPanelListHeight == 18)
                                        { continue; }


                                        // The left/right split uses the compose group's middle in
                                        // X, as the top-view pass does.
                                        if (TagItemPanelListX < yuanzu[0] + width / 2)
                                        {

                                            double[] PositionZ = new double[3];
                                            double[] LineZ = new double[3];

                                            // The leader runs from half the height in from the
                                            // panel's corner to 80 left of x and 50 above z.
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListHeight / 2, 0, TagItemPanelListZ + TagItemPanelListHeight / 2, PositionZ);
                                            SetPoint.ConvertPoint(TagItemPanelListX - 80, 0, TagItemPanelListZ + 50, LineZ);
                                            AutoCAD.AcadLine LineZwd = AcadDoc.ModelSpace.AddLine(PositionZ, LineZ);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineZwd);

                                            AutoCAD.AcadText TextSizeZwd = AcadDoc.ModelSpace.AddText(TagItemPanelListHeight.ToString(), LineZ, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeZwd);
                                        }
                                        else
                                        {
                                            double[] PositionYZ = new double[3];
                                            double[] LineYZ = new double[3];

                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth - TagItemPanelListHeight / 2, 0, TagItemPanelListZ + TagItemPanelListHeight / 2, PositionYZ);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth + 80, 0, TagItemPanelListZ + 50, LineYZ);

                                            AutoCAD.AcadLine LineLYZ = AcadDoc.ModelSpace.AddLine(PositionYZ, LineYZ);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLYZ);

                                            LineYZ[0] += 50;
                                            AutoCAD.AcadText TextSizeLYZ = AcadDoc.ModelSpace.AddText(TagItemPanelListHeight.ToString(), LineYZ, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLYZ);

                                        }
                                        i++;
                                    }

                                    //厚度标注

                                    i = 0;
                                    // ItemPanelListTop panels whose width is not 18 are labelled
                                    // with that width. The label goes below the panel when it sits
                                    // in the lower half (z < yuanzu z + height/2) and above its
                                    // top otherwise.
                                    foreach (Model.Object item in TagItemPanelListTop)
                                    {
                                        double TagItemPanelListWidth = Convert.ToDouble(item.Transform.width);
                                        double TagItemPanelListHeight = Convert.ToDouble(item.Transform.height);
                                        double TagItemPanelListLength = Convert.ToDouble(item.Transform.length);
                                        double TagItemPanelListX = Convert.ToDouble(item.Transform.x);
                                        double TagItemPanelListY = Convert.ToDouble(item.Transform.y);
                                        double TagItemPanelListZ = Convert.ToDouble(item.Transform.z);
                                        if (TagItemPanelListWidth == 18)
                                        { continue; }
                                        if (TagItemPanelListZ < yuanzu[2] + height / 2)
                                        {
                                            double[] PositionY = new double[3];
                                            double[] LineY = new double[3];
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2, 0, TagItemPanelListZ + TagItemPanelListWidth / 2, PositionY);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2 + 80, 0, TagItemPanelListZ - 50, LineY);

                                            AutoCAD.AcadLine LineLY = AcadDoc.ModelSpace.AddLine(PositionY, LineY);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLY);
                                            LineY[0] += 50;
                                            LineY[2] -= 50;
                                            AutoCAD.AcadText TextSizeLY = AcadDoc.ModelSpace.AddText(TagItemPanelListWidth.ToString(), LineY, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLY);
                                        }
                                        else
                                        {
                                            double[] PositionYY = new double[3];
                                            double[] LineYY = new double[3];
                                            // In the upper case the leader runs from half a width
                                            // below the panel's top out to 50 above it.
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2, 0, TagItemPanelListZ + TagItemPanelListHeight - TagItemPanelListWidth / 2, PositionYY);
                                            SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth / 2 + 80, 0, TagItemPanelListZ + TagItemPanelListHeight + 50, LineYY);

                                            AutoCAD.AcadLine LineLYY = AcadDoc.ModelSpace.AddLine(PositionYY, LineYY);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, LineLYY);
                                            LineYY[0] += 50;
                                            AutoCAD.AcadText TextSizeLYY = AcadDoc.ModelSpace.AddText(TagItemPanelListWidth.ToString(), LineYY, 50);
                                            BuiltMethod.RotateMethod(yuanzu, Rote, TextSizeLYY);
                                        }
                                        i++;
                                    }




                                }


                                // The back-view annotation ends in north-west isometric view.
                                AcadDoc.SendCommand("-view _nwiso ");

                            }



                            // This test uses Contains while the tatami branch needs an exact
                            // match. A GoodsType that merely contains 榻榻米 gets the back-view
                            // passes but not this side-panel pass.
                            if (!GroupInfo.GoodsType.Contains("榻榻米"))
                            {
                                Model.Object[] TagPanelList = CPanelList.ToArray();
                                for (int i = 0; i < TagPanelList.Length; i++)
                                {

                                    double TagItemPanelListWidth = Convert.ToDouble(TagPanelList[i].Transform.width);
                                    double TagItemPanelListHeight = Convert.ToDouble(TagPanelList[i].Transform.height);
                                    double TagItemPanelListLength = Convert.ToDouble(TagPanelList[i].Transform.length);
                                    double TagItemPanelListX = Convert.ToDouble(TagPanelList[i].Transform.x);
                                    double TagItemPanelListY = Convert.ToDouble(TagPanelList[i].Transform.y);
                                    double TagItemPanelListZ = Convert.ToDouble(TagPanelList[i].Transform.z);

                                    List<Model.Object> leftItem = new List<Model.Object>();
                                    List<Model.Object> rightItem = new List<Model.Object>();

                                    for (int j = 0; j < TagPanelList.Length; j++)
                                    {
                                        if (i != j)
                                        {
                                            double TagItemPanelList1Width = Convert.ToDouble(TagPanelList[j].Transform.width);
                                            double TagItemPanelList1Height = Convert.ToDouble(TagPanelList[j].Transform.height);
                                            double TagItemPanelList1Length = Convert.ToDouble(TagPanelList[j].Transform.length);
                                            double TagItemPanelList1X = Convert.ToDouble(TagPanelList[j].Transform.x);
                                            double TagItemPanelList1Y = Convert.ToDouble(TagPanelList[j].Transform.y);
                                            double TagItemPanelList1Z = Convert.ToDouble(TagPanelList[j].Transform.z);
                                            // Side panels overlapping in Z are compared by X
                                            // offset, and the nearest on each side is picked as in
                                            // the top passes.
                                            if (TagItemPanelListZ > TagItemPanelList1Z)
                                            {
                                                if (TagItemPanelList1Z + TagItemPanelList1Height >= TagItemPanelListZ)
                                                {
                                                    double dif = Convert.ToDouble(TagPanelList[j].Transform.x) - TagItemPanelListX;
                                                    TagPanelList[j].Transform.diff = dif;
                                                    if (dif > 0) rightItem.Add(TagPanelList[j]); else leftItem.Add(TagPanelList[j]);
                                                }
                                            }
                                            else
                                            {
                                                if (TagItemPanelListZ + TagItemPanelListHeight >= TagItemPanelList1Z)
                                                {
                                                    double dif = Convert.ToDouble(TagPanelList[j].Transform.x) - TagItemPanelListX;
                                                    TagPanelList[j].Transform.diff = dif;
                                                    if (dif > 0) rightItem.Add(TagPanelList[j]); else leftItem.Add(TagPanelList[j]);
                                                }
                                            }
                                        }
                                    }


                                    Model.Object left = new Model.Object();
                                    Model.Transform leftTransform = new Model.Transform();
                                    leftTransform.diff = -999999;
                                    left.Transform = leftTransform;

                                    Model.Object right = new Model.Object();
                                    Model.Transform rightTransform = new Model.Transform();
                                    rightTransform.diff = 999999;
                                    right.Transform = rightTransform;

                                    foreach (Model.Object cm in leftItem)
                                    {
                                        if (cm.Transform.diff > left.Transform.diff)
                                        {
                                            left = cm;
                                        }
                                    }

                                    foreach (Model.Object cm in rightItem)
                                    {
                                        if (cm.Transform.diff < right.Transform.diff)
                                        {
                                            right = cm;
                                        }
                                    }

                                    //左边
                                    if (left.Transform.diff != -999999)
                                    {
                                        // Only gaps of 300 or more to a neighbour at least as tall
                                        // are dimensioned, placed 100 below i's z. A left gap
                                        // under 300 triggers continue, which also skips the
                                        // right-side check for this panel.
                                        if (TagItemPanelListHeight <= Convert.ToDouble(left.Transform.height))
                                        {
                                            if (Math.Abs(Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width) - TagItemPanelListX) < 300)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX;
                                                pt[1] = TagItemPanelListY;
                                                pt[2] = TagItemPanelListZ - 100;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width);
                                                pt1[1] = TagItemPanelListY;
                                                pt1[2] = TagItemPanelListZ - 100;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(left.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY;
                                                pt2[2] = TagItemPanelListZ - 100;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);

                                                // Two lines tie the dimension to the panels: one
                                                // from i's edge at its own z to the dimension start,
                                                // and one from the dimension end to the neighbour's
                                                // edge at i's z.
                                                double[] ps = new double[3];
                                                //变换到局部坐标
                                                SetPoint.ConvertPoint(TagItemPanelListX, TagItemPanelListY, TagItemPanelListZ, ps);

                                                AutoCAD.AcadLine pxt = AcadDoc.ModelSpace.AddLine(ps, pt);
                                                BuiltMethod.RotateMethod(yuanzu, Rote, pxt);


                                                double[] ps1 = new double[3];
                                                //变换到局部坐标
                                                SetPoint.ConvertPoint(Convert.ToDouble(left.Transform.x) + Convert.ToDouble(left.Transform.width), TagItemPanelListY, TagItemPanelListZ, ps1);


                                                AutoCAD.AcadLine pxt1 = AcadDoc.ModelSpace.AddLine(pt1, ps1);
                                                BuiltMethod.RotateMethod(yuanzu, Rote, pxt1);
                                            }
                                        }

                                    }
                                    //右侧
                                    if (right.Transform.diff != 999999)
                                    {
                                        if (TagItemPanelListHeight <= Convert.ToDouble(right.Transform.height))
                                        {
                                            // Right-side gaps use the same 300 threshold, measured
                                            // from i's right edge to the neighbour's x.
                                            if (Math.Abs(Convert.ToDouble(right.Transform.x) - TagItemPanelListX - TagItemPanelListWidth) < 300)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                double[] pt = new double[3];
                                                pt[0] = TagItemPanelListX + TagItemPanelListWidth;
                                                pt[1] = TagItemPanelListY;
                                                pt[2] = TagItemPanelListZ - 100;

                                                double[] pt1 = new double[3];
                                                pt1[0] = Convert.ToDouble(right.Transform.x);
                                                pt1[1] = TagItemPanelListY;
                                                pt1[2] = TagItemPanelListZ - 100;

                                                double[] pt2 = new double[3];
                                                pt2[0] = (TagItemPanelListX + Convert.ToDouble(right.Transform.x)) / 2;
                                                pt2[1] = TagItemPanelListY;
                                                pt2[2] = TagItemPanelListZ - 100;

                                                AutoCAD.AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(pt, pt1, pt2);
                                                dimline.ScaleFactor = 20;
                                                dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;

                                                BuiltMethod.RotateMethod(yuanzu, Rote, dimline);

                                                double[] ps = new double[3];
                                                //变换到局部坐标
                                                SetPoint.ConvertPoint(TagItemPanelListX + TagItemPanelListWidth, TagItemPanelListY, TagItemPanelListZ, ps);

                                                AutoCAD.AcadLine pxt = AcadDoc.ModelSpace.AddLine(ps, pt);
                                                BuiltMethod.RotateMethod(yuanzu, Rote, pxt);
                                                double[] ps1 = new double[3];
                                                //变换到局部坐标
                                                SetPoint.ConvertPoint(Convert.ToDouble(right.Transform.x), TagItemPanelListY, TagItemPanelListZ, ps1);


                                                AutoCAD.AcadLine pxt1 = AcadDoc.ModelSpace.AddLine(pt1, ps1);
                                                BuiltMethod.RotateMethod(yuanzu, Rote, pxt1);
                                            }

                                        }

                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(typeof(CadInfo), "详细标注" + ex.Message);
                        }
                    }
                    // ifSizeCount becomes 1 when an earlier composite had the same height. With
                    // two 2400-high groups, cxComposeObj draws only the first, even if their
                    // widths differ.
                    int ifSizeCount = 0;
                    foreach (CadInfo.RepeatSize ReItem in RepeatSize)
                    {
                        if (ReItem.Aheight == Convert.ToDouble(GroupInfo.Transform.height))
                        {
                            ifSizeCount = 1;

                        }
                    }

                    if (ifSizeCount != 1)
                    {
                        // cxComposeObj gets tempkai as its rotation and outacad as its flag, plus
                        // the side-panel, 酒格架 and whole-order lists, the XML path and OrderCode.
                        // Its savepath is the static OutPutPath, not the savepath argument.
                        CadDraw.Method.cxComposeObj Composeobj;
                        if (outacad)
                        {
                            Composeobj = new CadDraw.Method.cxComposeObj(GroupInfo, tempkai, true);
                        }
                        else
                        {
                            Composeobj = new CadDraw.Method.cxComposeObj(GroupInfo, tempkai, false);
                        }
                        Composeobj.AcadDoc = AcadDoc;
                        Composeobj.CPanelList = CPanelList;
                        Composeobj.SpecialPanelJGJ = SpecialPanelJGJ;
                        Composeobj.JGJsingle = JGJsingle;
                        Composeobj.ComposeGroupList = GroupList;
                        Composeobj.XMLpath = XMLpath;
                        Composeobj.OrderCode = OrderCode;
                        Composeobj.savepath = OutPutPath;
                        Composeobj.Draw();

                        // The drawn size is recorded so the height test above finds it for later
                        // groups.
                        CadInfo.RepeatSize Size = new CadInfo.RepeatSize();
                        Size.Aheight = Convert.ToDouble(GroupInfo.Transform.height);
                        Size.Awidth = Convert.ToDouble(GroupInfo.Transform.width);
                        Size.Alength = Convert.ToDouble(GroupInfo.Transform.length);
                        RepeatSize.Add(Size);
                    }



                    // The 活层 circles are drawn on the 标注 layer, which is made active again here.
                    foreach (AutoCAD.AcadLayer item in layers)
                    {
                        if (item.Name.Contains("标注"))
                        {
                            AcadDoc.ActiveLayer = item;
                            break;
                        }
                    }



                    // With LivingLayerLabeling on, each 活层 object gets a radius-30 circle at its
                    // centre in X and Z on its y plane, rotated with the group.
                    bool CoordinateCircle = Convert.ToBoolean(rootNode.SelectSingleNode("./LivingLayerLabeling").InnerText);
                    if (CoordinateCircle)
                    {
                        // The view moves to back and then north-west isometric before the circles
                        // are added.
                        AcadDoc.SendCommand("-view _back ");
                        AcadDoc.SendCommand("-view _nwiso ");
                        foreach (Model.Object item in HuoceList)
                        {
                            double[] temp = new double[3];
                            temp[0] = Convert.ToDouble(item.Transform.x) + Convert.ToDouble(item.Transform.width) / 2;
                            temp[1] = Convert.ToDouble(item.Transform.y);
                            temp[2] = Convert.ToDouble(item.Transform.z) + Convert.ToDouble(item.Transform.height) / 2;
                            AutoCAD.AcadCircle circlesr = AcadDoc.ModelSpace.AddCircle(temp, 30);
                            BuiltMethod.RotateMethod(yuanzu, Rote, circlesr);
                        }
                    }



                    // Each compose group ends on a layer containing 0 and in top view, so the next
                    // group starts from the same state.
                    foreach (AutoCAD.AcadLayer item in layers)
                    {
                        if (item.Name.Contains("0"))
                        {
                            AcadDoc.ActiveLayer = item;
                            break;
                        }
                    }

                    AcadDoc.SendCommand("-view _top ");
                }



                // After all groups, the viewport looks along (1, −1, 1), the south-east isometric
                // direction. Reassigning ActiveViewport applies that change before ZoomExtents
                // fits the model.
                double[] direction = new double[3];
                direction[0] = 1;
                direction[1] = -1;
                direction[2] = 1;
                AcadDoc.ActiveViewport.Direction = direction;

                AcadDoc.ActiveViewport = AcadDoc.ActiveViewport;
                AcadApp.ZoomExtents();

                // SavePath is the DWG path inside SaveFilePath, named after the XML; only the
                // outacad branch uses it.
                string SavePath = SaveFilePath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + ".dwg";

                if (outacad)
                {
                    // In the outacad branch, ThreeView gets the save path and true. The drawing is
                    // saved there only when AutoSaveCad is set, no PDF is plotted, and the
                    // document stays open.
                    ThreeView(layers, AcadDoc, GroupList, doc, SavePath, true);
                 
                    if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                    {
                        AcadDoc.SaveAs(SavePath, Type.Missing, Type.Missing);
                    }
              
                }
                else
                {
                    // Otherwise ThreeView gets no path, and the title text goes into paper space.
                    ThreeView(layers, AcadDoc, GroupList, doc, null,false);

                    AutoCAD.AcadPaperSpace TextPs = AcadDoc.PaperSpace;



                    try
                    {
                        // wd joins eight slots with &: colour name, base name, 组合, 导轨, 门铰,
                        // TongHuaWord, 通花 and FourWord. Word[i] goes to the i-th x,y pair of
                        // TextPosition. A pair beyond the last word indexes past Word, and the
                        // empty catch ends the block.
                        string wd = ColorNameWord + "&" + BaseWord + "&" + "组合" + "&" + "导轨" + "&" + "门铰" + "&" + TongHuaWord + "&" + "通花" + "&" + FourWord;
                        string[] Word = wd.Split('&');


                        string[] WordPosition = TextPosition.Split(';');
                        double[] InsertionPoint = new double[3];
                        // InsertionPoint is reused for every text, with its z kept at 0.
                        InsertionPoint[2] = 0;
                        for (int i = 0; i < WordPosition.Length; i++)
                        {
                            // Each position entry must read x,y with numeric parts. Each text is
                            // MText of width 38 at TextSize height.
                            string[] xy = WordPosition[i].Split(',');
                            InsertionPoint[0] = Convert.ToDouble(xy[0]);
                            InsertionPoint[1] = Convert.ToDouble(xy[1]);
                            AutoCAD.AcadMText attribTextobj = TextPs.AddMText(InsertionPoint, 38, Word[i]);
                            attribTextobj.Height = TextSize;
                            attribTextobj.Update();
                        }

                        // The part of savepath's file name before the first '-' goes at
                        // paper-space point (56, −8) at the same size.
                        InsertionPoint[0] = 56;
                        InsertionPoint[1] = -8;

                        string[] namestring = Path.GetFileNameWithoutExtension(savepath).Split('-');
                        AutoCAD.AcadMText nameext = TextPs.AddMText(InsertionPoint, 38, namestring[0]);
                        nameext.Height = TextSize;
                        nameext.Update();


                    }
                    catch
                    {

                    }


                    // Plot and save happen only when AutoSaveCad is set. The layout setup that
                    // follows shares an empty catch, so a setting that fails is skipped silently
                    // along with the settings after it.
                    if (Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                    {
                        try
                        {
                            AcadDoc.ActiveLayout.PaperUnits = AcPlotPaperUnits.acMillimeters;//设置图纸单位为毫米  
                            AcadDoc.ActiveLayout.PlotWithPlotStyles = true; //按样式表打印  
                            AcadDoc.SetVariable("BACKGROUNDPLOT", 0);//关闭后台处理，  对于一张图很有用

                            AcadDoc.Plot.NumberOfCopies = 1;//打印份数

                            AcadDoc.ActiveLayout.CenterPlot = true;//打印居中  
                            AcadDoc.ActiveLayout.UseStandardScale = true; // 按打印比例  

                            AcadDoc.ActiveLayout.StandardScale = AcPlotScale.acScaleToFit; //缩放比例
                            AcadDoc.ActiveLayout.RefreshPlotDeviceInfo(); //刷新打印设备信息  
                            AcadDoc.ActiveLayout.PlotType = AcPlotType.acExtents; //打印图形方式  范围

                            AcadDoc.Plot.QuietErrorMode = true;//关闭弹出的任何对话框
                        }
                        catch { }

                        try
                        {
                            // The PDF is written next to savepath with the same base name. Plot
                            // failures are swallowed; a failed save or close is logged and rethrown.
                            string PDFpath = Path.GetDirectoryName(savepath) + "\\" + Path.GetFileNameWithoutExtension(savepath) + ".pdf";
                            AcadDoc.Plot.PlotToFile(PDFpath, "DWG To PDF.pc3");
                        }
                        catch
                        { }
                        try
                        {

                            // In this branch the DWG goes to savepath itself rather than SavePath,
                            // and Close(false) closes the document without saving it again.
                            AcadDoc.SaveAs(savepath, Type.Missing, Type.Missing);
                            AcadDoc.Close(false, Type.Missing);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriteLog(typeof(CadInfo), "CAD生成保存失败！" + ex);
                            // DTE is shut down before rethrowing, so the hidden instance does not
                            // outlive the failed call.
                            if (flag) { NValue.Quit(); BuiltMethod.MessageFilter.Revoke(); }
                            throw;
                        }

                    }
                }


                // At the normal end, the hidden DTE instance is quit and the message filter
                // revoked. The AutoCAD document stays open unless the save branch closed it.
                if (flag)
                {
                    NValue.Quit();
                    BuiltMethod.MessageFilter.Revoke();
                }

            }
        }
 

        

        
    }
}
