/*
 * Builds AutoCAD model-space geometry for a part whose cross-section profile is swept along a flat
 * path. The constructor parses the profile and the path from semicolon-separated "x,y" strings in
 * the part's transform data. Draw and DrawDrill turn both lists into 3D polylines, mirror and
 * reorder the profile, rotate it toward the path's first segment, move it to the path start, make
 * a region and extrude it along the path, then delete the temporary entities and apply the part
 * transform. DrawDrill also subtracts drill and slot solids and applies an RGB colour from
 * ColorSetNode, while MesaDraw and BaffleDraw draw flat outlines instead. AcadDoc must be assigned
 * before any drawing method, since the constructor never sets it.
 */
using AutoCAD;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CadDraw.Method
{
    /// <summary>
    /// 水平拉伸
    /// </summary>
    public class cxPartLoft : cxObjectPart
    {
        #region 属性
        /// <summary>
        /// acad文档
        /// </summary>
        public AcadDocument AcadDoc { get; set; }
        /// <summary>
        /// 路径曲线
        /// </summary>
        public List<cxPoint3D> Path { get; set; }
        /// <summary>
        /// 截面形状
        /// </summary>
        public List<Position> Shape { get; set; }
        /// <summary>
        /// 当型材截面为矩形时，该截面宽度取为150（非矩形截面时，宽度取为0）
        /// </summary>
        public double SectWidth { get; set; }
        /// <summary>
        /// 复合材料颜色
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }
        /// <summary>
        /// 板件类型
        /// </summary>
        public string GoodsType { get; set; }
        /// <summary>
        /// 型材放置面
        /// </summary>
        public int Side { get; set; }
        /// <summary>
        /// 型材截面类型，如果为矩形截面该值取为“矩形截面” 
        /// </summary>
        public string Sect { get; set; }
        /// <summary>
        /// 柜体名称
        /// </summary>
        public string CgName { get; set; }
        /// <summary>
        /// 成品形状
        /// </summary>
        public List<Position> FinishShape { get; set; }
        /// <summary>
        /// 是否闭合,1表示多线段要画成闭合线段
        /// </summary>
        public int closed = 0;
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="obj">部件实体</param>
        /// <param name="parent">家具实体</param>
        public cxPartLoft(Model.Object obj, cxObject parent)
        {
            // getPart fills the inherited members from obj first; CgName then reads
            // parent.Parent.name, so both parent and its own Parent must be non-null.
            getPart(obj, this);
            this.Parent = parent;
            CgName = parent.Parent.name;
            SectWidth = obj.Transform.SectWidth;
            closed = obj.Transform.closed;
            Side = obj.Transform.Side;
            Sect = obj.Sect;
            Shape = new List<Position>();
            //解析截面数据
            string[] sshape = obj.Transform.shapedata.Split(';');
            for (int j = 0; j < sshape.Length; j++)
            {
                Position sp = new Position();
                string[] temp = sshape[j].Split(',');
                sp.X = Convert.ToDouble(temp[0]);
                sp.Y = Convert.ToDouble(temp[1]);
                Shape.Add(sp);
            }
            //解析路径数据
            Path = new List<cxPoint3D>();
            string pathdata = obj.Transform.pathdata;
            // A null pathdata leaves Path empty; only X and Y of each path point are set here.
            if (pathdata != null)
            {
                string[] spath = pathdata.Split(';');
                for (int j = 0; j < spath.Length; j++)
                {
                    cxPoint3D sp = new cxPoint3D();
                    string[] temp = spath[j].Split(',');
                    sp.X = Convert.ToDouble(temp[0]);
                    sp.Y = Convert.ToDouble(temp[1]);
                    Path.Add(sp);
                }
            }
            FinishShape = new List<Position>();
            // FinishShape is filled only when obj.FinishShape is non-null, and its points come
            // from the same Transform.shapedata string as Shape, passed to getShape2 with the
            // options false, 0, 0.
            if (obj.FinishShape != null)
            {
                string strPoints = obj.Transform.shapedata;
                BuiltMethod.getShape2(strPoints, FinishShape,false,0,0);
            }
        }
        /// <summary>
        /// 画
        /// </summary>
        public override void Draw()
        {
            // Any failure in the steps below is logged with its message and the method returns
            // without rethrowing; entities already added to model space before the failure are not
            // deleted.
            try
            {
                // The path is flattened into x,y,z triples with z = 0, the array layout Add3DPoly
                // takes.
                double[] path = new double[Path.Count * 3];
                for (int j = 0; j < Path.Count; j++)
                {
                    path[j * 3] = Path[j].X;
                    path[j * 3 + 1] = Path[j].Y;
                    path[j * 3 + 2] = 0;
                }
                Acad3DPolyline shapepath = AcadDoc.ModelSpace.Add3DPoly(path);
                if (closed == 1)
                {
                    shapepath.Closed = true;
                }
                // Profile X stays X and profile Y goes into Z with Y = 0, so the profile stands
                // upright in the XZ plane.
                double[] dblData = new double[Shape.Count * 3];
                for (int j = 0; j < Shape.Count; j++)
                {
                    dblData[j * 3] = Shape[j].X;
                    dblData[j * 3 + 1] = 0;
                    dblData[j * 3 + 2] = Shape[j].Y;
                }
                // After this loop maxx holds the smallest X, maxy the largest X, minx the largest
                // Y, miny the smallest Y, and minz/maxz the smallest/largest Z; only maxx, minz
                // and maxz are read later.
                double maxx = 9999999, maxy = -9999999, minx = -9999999, miny = 9999999, minz = 9999999, maxz = -9999999;
                for (int j = 0; j < dblData.Length; j = j + 3)
                {
                    if (dblData[j] > maxy)
                    {
                        maxy = dblData[j];
                    }
                    if (dblData[j] < maxx)
                    {
                        maxx = dblData[j];
                    }
                    if (dblData[j + 1] > minx)
                    {
                        minx = dblData[j + 1];
                    }
                    if (dblData[j + 1] < miny)
                    {
                        miny = dblData[j + 1];
                    }
                    if (dblData[j + 2] > maxz)
                    {
                        maxz = dblData[j + 2];
                    }
                    if (dblData[j + 2] < minz)
                    {
                        minz = dblData[j + 2];
                    }
                }
                int s = 0;
                for (int j = 0; j < dblData.Length; j = j + 3)
                {
                    // Mirrors each Z within its own range, turning the profile upside down while
                    // keeping its bounds: with Z from 0 to 40, a vertex at 10 becomes 30.
                    dblData[j + 2] = maxz + minz - dblData[j + 2];
                    // s records the array offset of the first vertex whose X equals the smallest
                    // X; the s == 0 test stops later equal vertices from replacing it.
                    if (dblData[j] == maxx && s == 0)
                    {
                        s = j;
                    }
                }
                // Rotates the vertex order so the smallest-X vertex comes first: with four
                // vertices and s = 6, nd becomes v2, v3, v0, v1. b counts the slots copied by the
                // first loop, so the second loop appends after them.
                double[] nd = new double[dblData.Length];
                int b = 0;
                for (int j = s; j < dblData.Length; j = j + 3)
                {
                    nd[j - s] = dblData[j];
                    nd[j - s + 1] = dblData[j + 1];
                    nd[j - s + 2] = dblData[j + 2];
                    b += 3;
                }
                for (int j = 0; j < s; j = j + 3)
                {
                    nd[b + j] = dblData[j];
                    nd[b + j + 1] = dblData[j + 1];
                    nd[b + j + 2] = dblData[j + 2];
                }
                Acad3DPolyline polyline = AcadDoc.ModelSpace.Add3DPoly(nd);
                // Closing the polyline gives AddRegion a closed boundary.
                polyline.Closed = true;
                //起绘面与路径起始方向是否一致
                double area = BuiltMethod.get_pline_area(nd);  //起绘面
                double area1 = BuiltMethod.get_pline_area(path);           //路径
                if (closed == 1)
                {
                    // For a closed path with negative path area and positive profile area, the
                    // first point is kept and the rest are reversed: four points come out as 0, 3,
                    // 2, 1. shapepath was already built from the original order, so only the angle
                    // calculation sees the reversed array.
                    if (area1 < 0 && area > 0)
                    {
                        double[] path1 = new double[path.Length];
                        for (int i = 0; i < path.Length / 3; i++)
                        {
                            if (i == 0)
                            {
                                path1[0] = path[0];
                                path1[1] = path[1];
                                path1[2] = path[2];
                            }
                            else
                            {
                                path1[3 * i] = path[path.Length - 3 * i];
                                path1[3 * i + 1] = path[path.Length - 3 * i + 1];
                                path1[3 * i + 2] = path[path.Length - 3 * i + 2];
                            }
                        }
                        path = path1;
                    }
                }
                // Recomputed so dir reflects the possibly reversed point order.
                area1 = BuiltMethod.get_pline_area(path);
                //起绘面旋转
                double[] pt = new double[3];
                // Direction of the first path segment, which needs at least two path points; e.g.
                // (0,0) to (0,100) gives π/2.
                double angle = Math.Atan2(path[4] - path[1], path[3] - path[0]);
                int dir = 1;
                if (area1 > 0) dir = -1;
                // Closed paths turn the profile by 45°, open paths by 90°, negative when area1 >
                // 0; e.g. an open path along +X with area1 ≤ 0 gives π/2.
                if (closed == 1) angle = angle + dir * Math.PI / 4;//45,
                else angle = angle + dir * Math.PI / 2;            //90
                // On side -1 any 台面 goods type flips the profile by π unless the name contains
                // 吸塑收边线; a 吸塑台面 goods type qualifies regardless of the name.
                if (Side == -1 && ((this.GoodsType.Contains("台面") && !name.Contains("吸塑收边线")) || this.GoodsType.Contains("吸塑台面")))
                {
                    angle = angle + Math.PI;
                }
                // && binds tighter than ||, so π is subtracted either for a 矩形截面 section on side
                // -1 with negative path area, or for any 角线 whose path has two points or fewer.
                if (Sect == "矩形截面" && Side == -1 && area1 < 0 || (GoodsType.Contains("角线") && Path.Count <= 2)) angle = angle - Math.PI;
                double[] basepoint = new double[3];
                // The rotation base is the first vertex of the reordered profile, the vertex that
                // had the smallest X.
                basepoint = polyline[0];
                polyline.Rotate(basepoint, angle);
                //移动部件
                cxPoint3D minshape = cxObject.getMinPt(Shape);
                double[] pt1 = new double[3];
                minshape.getPos(pt1);
                double[] pt2 = new double[3];
                Path[0].getPos(pt2);
                // For 吸塑台面 the move's source X is replaced by the negated largest profile X, while
                // its Y and Z still come from getMinPt.
                if (GoodsType.Contains("吸塑台面"))
                {
                    pt1[0] = -cxObject.getMaxPt(Shape).X;
                }
                polyline.Move(pt1, pt2);

                Acad3DPolyline[] prfs = new Acad3DPolyline[1];
                prfs[0] = polyline;
                // AddRegion returns an array of regions; the first one is the profile that gets
                // swept.
                AcadRegion skinRegion = AcadDoc.ModelSpace.AddRegion(prfs)[0];
                Acad3DSolid oSweepSolid = AcadDoc.ModelSpace.AddExtrudedSolidAlongPath(skinRegion, shapepath);
                // Once the solid exists the path, region and profile are deleted, leaving only the
                // solid, which then gets the part transform.
                shapepath.Delete();
                skinRegion.Delete();
                polyline.Delete();
                oSweepSolid.TransformBy(getTransform());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartLoft), "Draw水平拉伸部件！" + ex.Message);
            }
        }
        /// <summary>
        /// 钻孔处理
        /// </summary>
        public void DrawDrill()
        {
            // Repeats Draw's profile, rotation, move and sweep steps, except that the 台面 flip has
            // no 吸塑台面 alternative and the move source X is never replaced; it then cuts holes and
            // slots and sets the colour before the final transform.
            try
            {
                double[] path = new double[Path.Count * 3];
                for (int j = 0; j < Path.Count; j++)
                {
                    path[j * 3] = Path[j].X;
                    path[j * 3 + 1] = Path[j].Y;
                    path[j * 3 + 2] = 0;
                }
                Acad3DPolyline shapepath = AcadDoc.ModelSpace.Add3DPoly(path);
                if (closed == 1)
                {
                    shapepath.Closed = true;
                }
                double[] dblData = new double[Shape.Count * 3];
                for (int j = 0; j < Shape.Count; j++)
                {
                    dblData[j * 3] = Shape[j].X;
                    dblData[j * 3 + 1] = 0;
                    dblData[j * 3 + 2] = Shape[j].Y;
                }
                double maxx = 9999999, maxy = -9999999, minx = -9999999, miny = 9999999, minz = 9999999, maxz = -9999999;
                for (int j = 0; j < dblData.Length; j = j + 3)
                {
                    if (dblData[j] > maxy)
                    {
                        maxy = dblData[j];
                    }
                    if (dblData[j] < maxx)
                    {
                        maxx = dblData[j];
                    }
                    if (dblData[j + 1] > minx)
                    {
                        minx = dblData[j + 1];
                    }
                    if (dblData[j + 1] < miny)
                    {
                        miny = dblData[j + 1];
                    }
                    if (dblData[j + 2] > maxz)
                    {
                        maxz = dblData[j + 2];
                    }
                    if (dblData[j + 2] < minz)
                    {
                        minz = dblData[j + 2];
                    }
                }
                int s = 0;
                for (int j = 0; j < dblData.Length; j = j + 3)
                {
                    dblData[j + 2] = maxz + minz - dblData[j + 2];
                    if (dblData[j] == maxx && s == 0)
                    {
                        s = j;
                    }
                }
                double[] nd = new double[dblData.Length];
                int b = 0;
                for (int j = s; j < dblData.Length; j = j + 3)
                {
                    nd[j - s] = dblData[j];
                    nd[j - s + 1] = dblData[j + 1];
                    nd[j - s + 2] = dblData[j + 2];
                    b += 3;
                }
                for (int j = 0; j < s; j = j + 3)
                {
                    nd[b + j] = dblData[j];
                    nd[b + j + 1] = dblData[j + 1];
                    nd[b + j + 2] = dblData[j + 2];
                }
                Acad3DPolyline polyline = AcadDoc.ModelSpace.Add3DPoly(nd);
                polyline.Closed = true;
                //起绘面与路径起始方向是否一致
                double area = BuiltMethod.get_pline_area(nd);  //起绘面
                double area1 = BuiltMethod.get_pline_area(path);           //路径
                if (closed == 1)
                {
                    if (area1 < 0 && area > 0)
                    {
                        double[] path1 = new double[path.Length];
                        for (int i = 0; i < path.Length / 3; i++)
                        {
                            if (i == 0)
                            {
                                path1[0] = path[0];
                                path1[1] = path[1];
                                path1[2] = path[2];
                            }
                            else
                            {
                                path1[3 * i] = path[path.Length - 3 * i];
                                path1[3 * i + 1] = path[path.Length - 3 * i + 1];
                                path1[3 * i + 2] = path[path.Length - 3 * i + 2];
                            }
                        }
                        path = path1;
                    }
                }
                area1 = BuiltMethod.get_pline_area(path);
                //起绘面旋转
                double[] pt = new double[3];
                double angle = Math.Atan2(path[4] - path[1], path[3] - path[0]);
                int dir = 1;
                if (area1 > 0) dir = -1;
                if (closed == 1) angle = angle + dir * Math.PI / 4;//45,
                else angle = angle + dir * Math.PI / 2;            //90
                if (Side == -1 && (this.GoodsType.Contains("台面") && !name.Contains("吸塑收边线")))
                {
                    angle = angle + Math.PI;
                }
                if (Sect == "矩形截面" && Side == -1 && area1 < 0 || (GoodsType.Contains("角线") && Path.Count <= 2)) angle = angle - Math.PI;
                double[] basepoint = new double[3];
                basepoint = polyline[0];
                polyline.Rotate(basepoint, angle);
                //移动部件
                cxPoint3D minshape = cxObject.getMinPt(Shape);
                double[] pt1 = new double[3];
                minshape.getPos(pt1);
                double[] pt2 = new double[3];
                Path[0].getPos(pt2);
                polyline.Move(pt1, pt2);

                Acad3DPolyline[] prfs = new Acad3DPolyline[1];
                prfs[0] = polyline;
                AcadRegion skinRegion = AcadDoc.ModelSpace.AddRegion(prfs)[0];
                Acad3DSolid oSweepSolid = AcadDoc.ModelSpace.AddExtrudedSolidAlongPath(skinRegion, shapepath);
                shapepath.Delete();
                skinRegion.Delete();
                polyline.Delete();
                //处理钻孔
                foreach (Drill drill in DrillData)
                {
                    // Each DrillData entry is drawn as its own solid and subtracted from the swept
                    // part.
                    var cxdrill = new cxDrill(drill);
                    cxdrill.AcadDoc = AcadDoc;
                    Acad3DSolid drillsolid = cxdrill.Draw();
             
                    oSweepSolid.Boolean(AcBooleanType.acSubtraction, drillsolid);

                }
                //开槽处理
                foreach (SpecialDrill sdrill in DrillData)
                {
                    // This second pass over DrillData casts every entry to SpecialDrill; only
                    // entries named 开槽 are cut, using the part's width, height and length, and a
                    // null slot solid is skipped.
                    if (sdrill.Name=="开槽")
                    {
                        var cxsdrill = new cxSpecialDrill(sdrill);
                        cxsdrill.AcadDoc = AcadDoc;
                        Acad3DSolid drillsolid = cxsdrill.DrawSlotting(width, height,length);

                        if (drillsolid != null) oSweepSolid.Boolean(AcBooleanType.acSubtraction, drillsolid);
                    }
                }
                //复合材料颜色
                foreach (XmlNode item in ColorSetNode)
                {
                    // Each colour node needs Name, GoodsType, R, G and B attributes; a missing one
                    // throws into the catch, which also skips the final transform.
                    string name1 = item.Attributes["Name"].InnerText;
                    string Goods = item.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(item.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(item.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(item.Attributes["B"].InnerText);
                    // Nodes match on name alone, goods type alone, or both; nodes with both
                    // attributes empty are ignored. Every match replaces TrueColor, so the last
                    // matching node wins.
                    if (Goods == "" && name1 != "")
                    {
                        if (this.name.Contains(name1))
                        {
                            // A fresh colour object is requested from the application for each
                            // match, then given the node's RGB values.
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            oSweepSolid.TrueColor = color;
                        }
                    }
                    else if (name1 == "" && Goods != "")
                    {
                        if (this.GoodsType.Contains(Goods))
                        {
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            oSweepSolid.TrueColor = color;
                        }
                    }
                    else if (name1 != "" && Goods != "")
                    {
                        if (this.name.Contains(name1) && this.GoodsType.Contains(Goods))
                        {
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            oSweepSolid.TrueColor = color;
                        }
                    }
                }

                // The part transform is applied last, after the boolean cuts and the colour.
                oSweepSolid.TransformBy(getTransform());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(cxPartLoft), "DrawDrill水平拉伸部件！" + ex.Message);
            }
        }
        /// <summary>
        /// 顶面
        /// </summary>
        public void MesaDraw()
        {
            // Shape is packed as flat X,Y pairs for AddLightWeightPolyline; this method has no try
            // block, so errors reach the caller.
            double[] vertices1 = new double[Shape.Count * 2];
            int i = 0;
            foreach (Position item in Shape)
            {
                vertices1[i] = item.X; i++;
                vertices1[i] = item.Y; i++;
            }
            AcadLWPolyline acadLWPolyline = AcadDoc.ModelSpace.AddLightWeightPolyline(vertices1);
            acadLWPolyline.Closed = true;
            acadLWPolyline.LinetypeScale = 1;
            acadLWPolyline.TransformBy(getTransform());
        }
        /// <summary>
        /// 围板
        /// </summary>
        public void BaffleDraw()
        {
            // Path points are shifted by +20 in X and -20 in Y, e.g. (100,0) becomes (120,-20);
            // the outline is left open whatever the closed field holds.
            double[] vertices1 = new double[Path.Count * 2];
            int i = 0;
            foreach (cxPoint3D item in Path)
            {
                vertices1[i] = item.X+20; i++;
                vertices1[i] = item.Y-20; i++;
            }
            AcadLWPolyline acadLWPolyline = AcadDoc.ModelSpace.AddLightWeightPolyline(vertices1);
            acadLWPolyline.LinetypeScale = 1;
            acadLWPolyline.TransformBy(getTransform());
        }
    }
}
