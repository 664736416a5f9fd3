/*
 * Builds CAD drawings of cabinet groups. CADThreeViews reads Config\config.xml, which sits beside
 * the executable, into the static rootNode, TextSize, FrameWidth and related fields, and runs
 * DrawHoleSiteNew. It then loads the data file as a SceneBOM or a ComposeList and splits its
 * ComposeGroups into batches, following the IsGroup setting. Each batch goes to ServerCADdraw as
 * its own numbered .dwg file. ThreeView sets up four paper-space viewports, found by fixed entity
 * handles, and then writes configured MText remarks. ThreeView reads rootNode, TextSize and
 * FrameWidth, so CADThreeViews has to assign those fields before ThreeView runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using AutoCAD;
using CadDraw;
using CadDraw.Method;
using Model;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Drawing;
using LocalCache;

namespace CadDraw
{
    public partial class CadInfo : Form
    {
        #region 共通方法
        #region 甲乙方以及其他备注
        #region 前段三视图与备注及绘图方法
        #region 三视图
        /// <summary>
        /// Sets up the layout in two phases, each inside its own try block. If the viewport phase
        /// fails, the error is logged and the remark phase still runs. Only ComposeList[0] is read,
        /// so the list must hold at least one group.
        /// </summary>
        public static void ThreeView(AcadLayers layers, AcadDocument AcadDoc, List<ComposeGroup> ComposeList, XmlDocument dataDoc, string savepath = null, bool remark = true)
        {
            // Paper space is activated first, because the viewports and the remark MText both
            // belong to the paper-space block.
            AcadDoc.ActiveSpace = AcActiveSpace.acPaperSpace;
            // Freezes the 文字 layer in every viewport before any viewport is set up. The loop stops
            // at the first layer with that name, and the regen makes the freeze visible.
            foreach (AcadLayer l in layers)
            {
                if (l.Name == "文字")
                {
                    l.Freeze = true;
                    AcadDoc.Regen(AcRegenType.acAllViewports);
                    break;
                }
            }
            AcadPaperSpace ap = AcadDoc.PaperSpace;
            try
            {
                // AcadDoc now points to the document that owns the paper space. The viewports and
                // blocks below are read from that document.
                AcadDoc = (dynamic)ap.Document;
                AcadViewports apvs = AcadDoc.Viewports;
                AcadBlocks blocks = AcadDoc.Blocks;
                //读取三视图是否隐藏数据
                string[] vAngle = rootNode.SelectSingleNode("./IsViewAngle").InnerText.Split(new char[1] { '|' });
                string[] isdmen = rootNode.SelectSingleNode("./IsViewDoor").InnerText.Split(new char[1] { '|' });
                string[] isbk = rootNode.SelectSingleNode("./IsBlanking").InnerText.Split(new char[1] { '|' });
                // count records how many of the four known viewports have been handled. It is
                // checked only before each block, so once the *Paper_Space scan starts, it runs to
                // the end of that block.
                int count = 0;
                foreach (AcadBlock ablock in blocks)
                {
                    if (count == 4)
                        break;
                    if (ablock.Name == "*Paper_Space")
                    {
                        for (int i = 0; i < ablock.Count; i++)
                        {
                            AcadEntity entity = ablock.Item(i);
                            // The as cast gives null for entities that are not viewports. pvport
                            // is only used inside the handle branches.
                            AcadPViewport pvport = entity as AcadPViewport;
                            // Handle 18A: freezes 文字 again, then sets the direction from vAngle[1]
                            // and applies the door and hidden-line settings from index 1.
                            if (entity.Handle == "18A")
                            {
                                count++;
                                foreach (AcadLayer l in layers)
                                {
                                    if (l.Name == "文字")
                                    {
                                        l.Freeze = true;
                                        AcadDoc.Regen(AcRegenType.acAllViewports);
                                        break;
                                    }
                                }
                                // getViewAngle takes the configured angle text, the goods type of
                                // the first group and its Transform.az converted to double. The
                                // result becomes the viewing direction.
                                pvport.Direction = BuiltMethod.getViewAngle(vAngle[1], ComposeList[0].GoodsType,Convert.ToDouble(ComposeList[0].Transform.az));
                                // Scale-to-fit is set after the direction, so the zoom fits the
                                // view that was just rotated.
                                pvport.StandardScale = AcViewportScale.acVpScaleToFit;//宽度适配视口
                                // Only the exact text 隐 hides the D柜门 layer in this viewport. Any
                                // other value leaves the layer visible.
                                if (isdmen[1] == "隐")
                                {
                                    BuiltMethod.HideLayer(AcadDoc, pvport, "D柜门");
                                }
                                // For 消隐, the code enters model space through this viewport, makes
                                // it active and sets its shade plot to hidden. It also sets
                                // DisplayLocked to false.
                                if (isbk[1] == "消隐")
                                {
                                    AcadDoc.MSpace = true;
                                    AcadDoc.ActivePViewport = pvport;
                                    pvport.ShadePlot = Convert.ToInt32(AcShadePlot.acShadePlotHidden);
                                    pvport.DisplayLocked = false;
                                }
                            }
                            else if (entity.Handle == "18E")
                            {
                                count++;
                                foreach (AcadLayer l in layers)
                                {
                                    if (l.Name == "文字")
                                    {
                                        l.Freeze = true;
                                        AcadDoc.Regen(AcRegenType.acAllViewports);
                                        break;
                                    }
                                }
                                // Handle 18E differs from 18A in one step: it also hides 文字 in
                                // this viewport through HideLayer. It then uses index 0 of each
                                // setting.
                                BuiltMethod.HideLayer(AcadDoc, pvport, "文字");
                                pvport.Direction = BuiltMethod.getViewAngle(vAngle[0], ComposeList[0].GoodsType,Convert.ToDouble(ComposeList[0].Transform.az));
                                pvport.StandardScale = AcViewportScale.acVpScaleToFit;//宽度适配视口
                                if (isdmen[0] == "隐")
                                {
                                    BuiltMethod.HideLayer(AcadDoc, pvport, "D柜门");
                                }
                                if (isbk[0] == "消隐")
                                {
                                    AcadDoc.MSpace = true;
                                    AcadDoc.ActivePViewport = pvport;
                                    pvport.ShadePlot = Convert.ToInt32(AcShadePlot.acShadePlotHidden);
                                    pvport.DisplayLocked = false;
                                }
                                // MessageFilter.Revoke runs once this viewport's setup is
                                // finished.
                                BuiltMethod.MessageFilter.Revoke();
                            }
                            else if (entity.Handle == "192")
                            {
                                // Handle 192 follows the same steps as 18E, using index 2 of each
                                // setting.
                                count++;
                                foreach (AcadLayer l in layers)
                                {
                                    if (l.Name == "文字")
                                    {
                                        l.Freeze = true;
                                        AcadDoc.Regen(AcRegenType.acAllViewports);
                                        break;
                                    }
                                }
                                BuiltMethod.HideLayer(AcadDoc, pvport, "文字");
                                pvport.Direction = BuiltMethod.getViewAngle(vAngle[2], ComposeList[0].GoodsType,Convert.ToDouble(ComposeList[0].Transform.az));
                                pvport.StandardScale = AcViewportScale.acVpScaleToFit;//宽度适配视口
                                if (isdmen[2] == "隐")
                                {
                                    BuiltMethod.HideLayer(AcadDoc, pvport, "D柜门");
                                }
                                if (isbk[2] == "消隐")
                                {
                                    AcadDoc.MSpace = true;
                                    AcadDoc.ActivePViewport = pvport;
                                    pvport.ShadePlot = Convert.ToInt32(AcShadePlot.acShadePlotHidden);
                                    pvport.DisplayLocked = false;
                                }
                                BuiltMethod.MessageFilter.Revoke();
                            }
                            else if (entity.Handle == "196")
                            {
                                // Handle 196 is made active before its layers change. 文字 is thawed
                                // and only the active viewport is regenerated, so the freeze stays
                                // in effect in the other three.
                                count++;
                                AcadDoc.ActivePViewport = pvport;
                                foreach (AcadLayer l in layers)
                                {
                                    if (l.Name == "文字")
                                    {
                                        l.Freeze = false;
                                        AcadDoc.Regen(AcRegenType.acActiveViewport);
                                        break;
                                    }
                                }
                                // This viewport's rotation comes from ComposeList[0].AZ, while the
                                // other three use Transform.az.
                                pvport.Direction = BuiltMethod.getViewAngle(vAngle[3], ComposeList[0].GoodsType,Convert.ToDouble(ComposeList[0].AZ));
                                // 标注 is hidden in this viewport, and 文字 is hidden again after the
                                // door setting, so both stay off here even though 文字 was thawed
                                // above.
                                BuiltMethod.HideLayer(AcadDoc, pvport, "标注");
                                pvport.StandardScale = AcViewportScale.acVpScaleToFit;//宽度适配视口
                                if (isdmen[3] == "隐")
                                {
                                    BuiltMethod.HideLayer(AcadDoc, pvport, "D柜门");
                                }
                                BuiltMethod.HideLayer(AcadDoc, pvport, "文字");
                                if (isbk[3] == "消隐")
                                {
                                    AcadDoc.MSpace = true;
                                    AcadDoc.ActivePViewport = pvport;
                                    pvport.ShadePlot = Convert.ToInt32(AcShadePlot.acShadePlotHidden);
                                    pvport.DisplayLocked = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // The error is logged and not rethrown, so the remark phase below still runs.
                LogHelper.WriteLog(typeof(CadInfo), "CAD生成三视图错误！" + error);
            }
            try
            {
                //读取配置，添加设置备注
                if (remark == true)
                {
                    // getCadConfig is called only when remark is true. The Basicframes remarks
                    // below are added either way.
                    getCadConfig(ap);
                }
                // Each Basicframe text is a comma-separated record. Fields 0 and 1 are x and y,
                // field 4 equal to "0" skips the record, and field 5 is the text. For example,
                // "10,20,a,b,1,Note" places "Note" at (10, 20, 0). A record with fewer than six
                // fields throws, and the catch ends the loop.
                XmlNodeList chilFrameNode = rootNode.SelectNodes("Basicframes/Basicframe");
                double[] startPoint = new double[3];
                startPoint[2] = 0;
                foreach (XmlNode fn in chilFrameNode)
                {
                    string[] chilNode = fn.InnerText.Split(new char[] { ',' });
                    if (chilNode[4] == "0")
                    {
                        continue;
                    }
                    startPoint[0] = Convert.ToDouble(chilNode[0]);
                    startPoint[1] = Convert.ToDouble(chilNode[1]);
                    // The width and height come from FrameWidth and TextSize, which CADThreeViews
                    // loads from the config.
                    double framewidth = FrameWidth;
                    double fontsize = TextSize;
                    string info = chilNode[5];
                    AcadMText cadText = ap.AddMText(startPoint, framewidth, info);
                    // The height is set after the MText is created, and Update then redraws it at
                    // that size.
                    cadText.Height = fontsize;
                    cadText.Update();
                }
            }
            catch (Exception error)
            {
                LogHelper.WriteLog(typeof(CadInfo), "CAD生成设置备注！" + error);
            }
        }
        #endregion

        /// <summary>
        /// Reports through ifsuccess. It starts true and is set to false by a failed preview, an
        /// unreadable data file or any failed batch drawing. Errors in the batch branches of the
        /// last mode are caught one batch at a time, so the remaining batches are still drawn.
        /// </summary>
        public static void CADThreeViews(string XMLpath, AcadApplication AcadApp,out bool ifsuccess)
        {
            // The config path is built from the executable's folder. For example, C:\App\Tool.exe
            // gives C:\App\Config\config.xml.
            string configpath = Application.ExecutablePath;
            int position = configpath.LastIndexOf(Path.DirectorySeparatorChar);
            configpath = configpath.Substring(0, position) + "\\Config\\config.xml";
            XmlDocument doc = new XmlDocument();
            doc.Load(configpath);
            // These static fields are shared with the other drawing methods of CadInfo. Reloading
            // them here changes the settings for later calls as well.
            rootNode = doc.SelectSingleNode("RootNode");
            TextPosition = rootNode.SelectSingleNode("./TextPosition").InnerText;
            TextSize = Convert.ToDouble(rootNode.SelectSingleNode("./TextSize").InnerText);
            FrameWidth = Convert.ToDouble(rootNode.SelectSingleNode("./FrameWidth").InnerText);
            ColorSetNode = rootNode.SelectNodes("./Color/Value");
            // directory is passed as null to DrawHoleSiteNew. It also decides the output folder
            // below, where null selects OutPutPath.
            string directory = null;
            ifsuccess = true;
            try
            {
                DrawHoleSiteNew(XMLpath, AcadApp, directory, false, true, configpath, null, 0);
            }
            catch
            {
                // A failure in the preview step is swallowed here, and ifsuccess stays false
                // while the group drawings are still made.
                ifsuccess = false;
            }
            // Both formats are read from the same file. A null result is treated as meaning the
            // file is not in that format.
            SceneBOM sceneBOM = LocalCacheFactory.FromFile<SceneBOM>(XMLpath);
            ComposeList composeList = LocalCacheFactory.FromFile<ComposeList>(XMLpath);
            List<ComposeGroup> list = new List<ComposeGroup>();
            // The scene BOM is preferred when present; otherwise the compose list is used. If both
            // are null, the list is null and the check below reports the damaged file.
            if (sceneBOM == null)
            {
                list = composeList?.ComposeGroup;
            }
            else
            {
                list = sceneBOM.ComposeGroup;
            }
            if (sceneBOM == null && composeList == null)
            {
                // With neither format readable, the user is told to regenerate the file and no
                // drawing is made.
                MessageBox.Show("数据文件读取有误或已损坏了，请重新生成下文件。", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                ifsuccess = false;
            }
            else
            {
                // The data file name without its extension becomes the output subfolder. For
                // example, D:\data\Room1.xml with OutPutPath D:\out gives D:\out\Room1.
                string name = Path.GetFileNameWithoutExtension(XMLpath);
                XmlDocument dataDoc = new XmlDocument();
                dataDoc.Load(XMLpath);
                string outputpath = OutPutPath;
                //生成的cad
                outputpath = directory == null ? outputpath : directory;
                // The timestamp is formatted to the second, so it names a fresh folder for each
                // run.
                string currenttimeName = DateTime.Now.ToString("yyyyMMddHHmmss");
                //生成的cad
                string fileOutPath = outputpath + "\\" + name;
                //排柜使用3视图实时预览构造的新3视图文件夹
                if (directory != null && Convert.ToBoolean(rootNode.SelectSingleNode("./AutoSaveCad").InnerText))
                {
                    // When the auto-save branch runs, output goes to a folder named by the
                    // timestamp. Any existing folder of that name is deleted first, with its
                    // contents.
                    fileOutPath = outputpath + "\\" + currenttimeName;
                    if (Directory.Exists(fileOutPath))
                    {
                        Directory.Delete(fileOutPath, true);
                    }
                    if (!Directory.Exists(fileOutPath)) Directory.CreateDirectory(fileOutPath);
                }
                #region 新生成
                // IsGroup picks the batching mode. "1" groups by GroupID, "0" or a missing node
                // uses the Rule buckets, and any other value runs the wall, head and single logic.
                XmlNode groupNode = doc.SelectSingleNode("RootNode/IsGroup");
                string groupType = groupNode != null ? groupNode.InnerText : "0";
                List<ComposeGroup> groups = list;
                if (groupType == "1")
                {
                    #region 按组生成
                    int outputIndex = 1;
                    Dictionary<string, List<ComposeGroup>> dict = new Dictionary<string, List<ComposeGroup>>();
                    // GroupIDs are taken only from groups that are not 模型, in order of first
                    // appearance. The per-ID filter below still includes 模型 groups that share a
                    // chosen GroupID. For example, IDs A and B produce Room1-1.dwg and
                    // Room1-2.dwg.
                    List<string> goupHeadList = groups.Where(a => a.GoodsType != "模型").Select(a => a.GroupID).Distinct().ToList();
                    string fileName = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                    //构造墙柜CAD
                    foreach (string groupid in goupHeadList)
                    {
                        List<ComposeGroup> composeGroupList = groups.Where(a => a.GroupID == groupid).ToList();
                        if (composeGroupList.Count > 0)
                        {
                            fileName = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                            outputIndex++;
                            ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, composeGroupList);
                        }
                    }
                    #endregion
                }
                else if (groupType == "0")
                {
                    #region 按类型生成
                    // Rule is checked with substring matches. A rule such as "NearWallGroup" also
                    // turns on the NearWall bucket, and an empty rule sends every group to
                    // SingleCompose.
                    XmlNode ruleNode = doc.SelectSingleNode("RootNode/ThreeViews/Rule");
                    string rule = ruleNode != null ? ruleNode.InnerText:"";
                    Dictionary<string, List<ComposeGroup>> dict = new Dictionary<string, List<ComposeGroup>>();
                    dict.Add("NearWall", new List<ComposeGroup>());
                    dict.Add("TaTaMi", new List<ComposeGroup>());
                    dict.Add("NearWallGroup", new List<ComposeGroup>());
                    dict.Add("NoNearWallGroup", new List<ComposeGroup>());
                    dict.Add("SingleCompose", new List<ComposeGroup>());
                    List<string> recordAll = new List<string>();
                    List<string> recordHead = new List<string>();
                    List<string> recordNoHave = new List<string>();
                    List<ComposeGroup> TaTaMiList = new List<ComposeGroup>();
                    string outputName = Path.GetFileNameWithoutExtension(XMLpath);
                    // Groups of type 模型 are never drawn in this mode.
                    foreach (ComposeGroup cg in groups)
                    {
                        if (cg.GoodsType == "模型")
                            continue;
                        if (rule.Contains("TaTaMi"))
                        {
                            // 榻榻米 groups leave the loop as soon as they are added, so the wall
                            // check never sees them.
                            if (cg.GoodsType.Contains("榻榻米"))
                            {
                                dict["TaTaMi"].Add(cg);
                                continue;
                            }
                        }
                        // A group with a NearWall value goes to the NearWall bucket unless
                        // recordAll already holds that value. All other groups fall through to
                        // SingleCompose.
                        if (rule.Contains("NearWall") && cg.NearWall != null)
                        {
                            List<string> temList = recordAll.Where(a => cg.NearWall != null && a == cg.NearWall).ToList();
                            if (temList.Count == 0)
                            {
                                dict["NearWall"].Add(cg);
                                continue;
                            }
                        }
                        dict["SingleCompose"].Add(cg);
                    }
                    // File numbers are pre-incremented from 1. With a 榻榻米 bucket, two walls and
                    // three singles, the files are -2 for 榻榻米, -3 and -4 for the walls, and -5 to
                    // -7 for the singles.
                    int outputIndex = 1;
                    //榻榻米
                    if (dict["TaTaMi"].Count > 0)
                    {
                        outputIndex++;
                        string tempPath = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                        ServerCADdraw(XMLpath, AcadApp, tempPath, true, false, configpath, dict["TaTaMi"]);
                    }
                    //墙柜
                    if (dict["NearWall"].Count > 0)
                    {
                        outputIndex++;
                        string tempPath = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                        // Each distinct NearWall value, in order of first appearance, gets one
                        // file holding all of that wall's groups.
                        List<string> wallId = dict["NearWall"].Select(a => a.NearWall).Distinct().ToList();
                        foreach (string nearWall in wallId)
                        {
                            List<ComposeGroup> wallGroup = dict["NearWall"].Where(a => a.NearWall == nearWall).ToList();
                            tempPath = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                            outputIndex++;
                            ServerCADdraw(XMLpath, AcadApp, tempPath, true, false, configpath, wallGroup);
                        }
                        // The loop increments once past the last file it wrote. This decrement
                        // undoes that, so the next bucket's pre-increment continues the sequence
                        // with no gap.
                        outputIndex--;
                    }
                    //单体柜
                    if (dict["SingleCompose"].Count > 0)
                    {
                        outputIndex++;
                        string tempPath;
                        // Every SingleCompose group is drawn alone, one file each.
                        for (int index1 = 0; index1 < dict["SingleCompose"].Count; index1++)
                        {
                            List<ComposeGroup> singlegroup = new List<ComposeGroup>();
                            singlegroup.Add(dict["SingleCompose"][index1]);
                            tempPath = fileOutPath + "\\" + Path.GetFileNameWithoutExtension(XMLpath) + "-" + Convert.ToString(outputIndex) + ".dwg";
                            outputIndex++;
                            ServerCADdraw(XMLpath, AcadApp, tempPath, true, false, configpath, singlegroup);
                        }
                        outputIndex--;
                    }
                    #endregion
                }
                ///新增的靠墙分组
                #region 逻辑运算
                else
                {
                    #region 分解数据
                    // wallId collects distinct NearWall values in order of appearance. flag counts
                    // the entries that differ from the current value, and the value is added only
                    // when it differs from all of them.
                    List<string> wallId = new List<string>();
                    List<string> headId = new List<string>();
                    List<string> singleId = new List<string>();
                    List<ComposeGroup> tatameList = new List<ComposeGroup>();
                    foreach (var cg in groups)
                    {
                        if (wallId.Count == 0)
                        {
                            if (cg.NearWall != null)
                            {
                                wallId.Add(cg.NearWall);
                            }
                        }
                        else
                        {
                            if (cg.NearWall != null)
                            {
                                int flag = 0;
                                foreach (string nwId in wallId)
                                {
                                    if (cg.NearWall != nwId) { flag++; };
                                }
                                if (wallId.Count == flag) { wallId.Add(cg.NearWall); }
                            }
                        }
                    }
                    // headId collects the GroupHead values of groups that have no NearWall. Each
                    // value is recorded once.
                    foreach (var cg in groups)
                    {
                        if (cg.NearWall == null && cg.GroupHead != null)
                        {
                            if (headId.IndexOf(cg.GroupHead) < 0)headId.Add(cg.GroupHead);
                        }
                    }
                    // singleId takes groups that have no wall and no head and are not themselves a
                    // head. 榻榻米 groups with RoomNumber "1" go to tatameList instead, to be drawn
                    // together.
                    foreach (var cg in groups)
                    {
                        if (cg.NearWall == null && cg.GroupHead==null && headId.IndexOf(cg.NodeID) < 0)
                        {
                            if(singleId.IndexOf(cg.NodeID)<0 && (!cg.GoodsType.Contains("榻榻米") || cg.RoomNumber != "1"))  singleId.Add(cg.NodeID);
                            //区分榻榻米
                            if(tatameList.IndexOf(cg)<0 && cg.GoodsType.Contains("榻榻米") && cg.RoomNumber == "1") tatameList.Add(cg);
                        }
                    }
                    #endregion
                    #region 生成靠墙组
                    string outputName = Path.GetFileNameWithoutExtension(XMLpath);
                    // Numbering in this mode starts at -1, and one counter runs through every
                    // batch below. Paths are built from outputpath and the data file name.
                    int outputindex = 0;
                    foreach (string nearWallid in wallId)
                    {
                        List<ComposeGroup> tempcglist = new List<ComposeGroup>();
                        //构造墙柜CAD
                        foreach (ComposeGroup cg in groups)
                        {
                            // Groups that isNullGroup rejects, or for which isOnePanel returns a
                            // positive value, are left out of the wall batches. The value 2 is
                            // collected by the final batch.
                            if (BuiltMethod.isNullGroup(cg)) continue;
                            if (BuiltMethod.isOnePanel(cg) > 0)
                            {
                                continue;
                            }
                            if (cg.NearWall != null)
                            {
                                if (cg.NearWall == nearWallid && BuiltMethod.isOnePanel(cg) == 0)
                                {
                                    tempcglist.Add(cg);
                                }
                            }
                        }
                        ////补充主体非靠墙的组
                        foreach (ComposeGroup cg in groups)
                        {
                            if (BuiltMethod.isNullGroup(cg)) continue;
                            if (BuiltMethod.isOnePanel(cg)>0)
                            {
                                continue;
                            }
                            if (tempcglist.IndexOf(cg) < 0 && cg.NearWall == null && cg.GroupHead!=null)
                            {
                                foreach (ComposeGroup tempcg in groups)
                                {
                                    if (tempcg.NearWall == nearWallid && tempcg.NodeID == cg.GroupHead)
                                    {
                                        tempcglist.Add(cg);break;
                                    }
                                }
                            }
                        }
                        // Batches with no groups are skipped and use no file number.
                        if (tempcglist.Count > 0)
                        {
                            outputindex++;
                            string fileName = outputpath + "\\" + outputName + "\\" + outputName + "-" + Convert.ToString(outputindex) + ".dwg";
                            int a = 0;
                            // A failed batch only clears ifsuccess. The next wall is still drawn.
                            try
                            {
                                ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, tempcglist);
                            }
                            catch (Exception error)
                            {
                                ifsuccess = false;
                            }
                        }
                    }
                    #endregion
                    #region 头柜显示
                    // Each head produces one file. It holds the head group and every group without
                    // a wall whose GroupHead names that head, each added once. isOnePanel is not
                    // checked here.
                    foreach (string goupheadid in headId)
                    {
                        List<ComposeGroup> tempGroup = new List<ComposeGroup>();
                        foreach (ComposeGroup cg in groups)
                        {
                            if (BuiltMethod.isNullGroup(cg)) continue;
                            if (cg.NearWall != null)
                            {
                                continue;
                            }
                            if (cg.NodeID == goupheadid)
                            {
                                tempGroup.Add(cg);
                                foreach (ComposeGroup gp in groups)
                                {
                                    if (gp.NearWall != null)
                                    {
                                        continue;
                                    }
                                    else if (gp.GroupHead == cg.NodeID && tempGroup.IndexOf(gp) < 0)
                                    {
                                        tempGroup.Add(gp);
                                    }
                                }
                            }
                        }
                        if (tempGroup.Count > 0)
                        {
                            outputindex++;
                            string fileName = outputpath + "\\" + outputName + "\\" + outputName + "-" + Convert.ToString(outputindex) + ".dwg";
                            try
                            {
                                ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, tempGroup);
                            }
                            catch (Exception error)
                            {
                                ifsuccess = false;
                            }
                        }
                    }
                    #endregion
                    #region 榻榻米单独生成（排柜，只有一个）
                    // All 榻榻米 groups with RoomNumber "1" share one file.
                    if (tatameList.Count>0)
                    {
                        outputindex++;
                        string fileName = outputpath + "\\" + outputName + "\\" + outputName + "-" + Convert.ToString(outputindex) + ".dwg";
                        try
                        {
                            ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, tatameList);
                        }
                        catch (Exception error)
                        {
                            ifsuccess = false;
                        }
                    }
                    #endregion
                    #region 单体柜
                    // The loop runs over a copy of singleId. The Where clause checks the live
                    // list, so an id removed in an earlier pass is skipped when its turn comes.
                    foreach (string singleId1 in singleId.ToList().Where(id => singleId.Contains(id)))
                    {
                        List<ComposeGroup> tempGroup = new List<ComposeGroup>();
                        foreach (ComposeGroup cg in groups)
                        {
                            int flag = 0;
                            // Every group with a variable NickName Tzlx and value "1" joins the
                            // batch for each id processed, whatever its NodeID. Other groups join
                            // only when their NodeID equals the current id and they pass the null
                            // and one-panel checks.
                            for (int i = 0; i < cg.VarList.Var.Count; i++)
                            {
                                if (cg.VarList.Var[i].NickName == "Tzlx" && cg.VarList.Var[i].Value == "1")
                                {
                                    tempGroup.Add(cg);
                                    // The outer foreach runs over a copy and skips removed ids, so
                                    // this group is not drawn again on its own.
                                    singleId.Remove(cg.NodeID);
                                    flag = 1;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            if (flag == 1)
                            {
                                continue;
                            }
                            else
                            {
                                if (BuiltMethod.isNullGroup(cg)) continue;
                                if (BuiltMethod.isOnePanel(cg)>0)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (cg.NodeID == singleId1)
                                    {
                                        tempGroup.Add(cg);
                                    }
                                }
                            }
                        }

                        if (tempGroup.Count > 0)
                        {
                            outputindex++;
                            string fileName = outputpath + "\\" + outputName + "\\" + outputName + "-" + Convert.ToString(outputindex) + ".dwg";
                            try
                            {
                                ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, tempGroup);
                            }
                            catch (Exception error)
                            {
                                ifsuccess = false;
                            }
                        }
                        // Stops as soon as the removals have emptied singleId, so no pass runs
                        // with an empty list.
                        if (singleId.Count == 0) break;
                    }
                    #endregion
                    #region 新增靠墙组的头柜生成
                    // The final batch puts every non-head group for which isOnePanel returns 2
                    // into one file. The wall batches above skipped these groups.
                    List<ComposeGroup> tempGroups = new List<ComposeGroup>();
                    foreach(ComposeGroup cg in groups)
                    {
                        if(BuiltMethod.isNullGroup(cg)) continue;
                        if(headId.IndexOf(cg.NodeID)<0)
                        {
                            if (BuiltMethod.isOnePanel(cg) == 2)
                            {
                                tempGroups.Add(cg);
                            }                           
                        }
                    }
                    if(tempGroups.Count>0)
                    {
                        outputindex++;
                        string fileName = outputpath + "\\" + outputName + "\\" + outputName + "-" + Convert.ToString(outputindex) + ".dwg";
                        try
                        {
                            ServerCADdraw(XMLpath, AcadApp, fileName, true, false, configpath, tempGroups);
                        }
                        catch (Exception error)
                        {
                            ifsuccess = false;
                        }
                    }
                    #endregion
                }
                #endregion

                #endregion
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
