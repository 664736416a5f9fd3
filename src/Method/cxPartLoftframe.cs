/*
 * Builds AutoCAD solids for swept frame parts and for the holes and slots cut into them. The
 * constructor parses a 2D profile and a 3D path from the part's transform strings and shifts the
 * path by the point getMinPt returns. Draw and DrawDrill then stand the profile up, mirror and
 * rotate it, and move it to the path start. They sweep it along the path, turn and move the
 * result, and apply the part's transform. DrawDrill also builds cxDrill cylinders and
 * cxSpecialDrill slot boxes in the part's local frame, subtracts some of them and colours the
 * solid from XML rules. AcadDoc must be set before either method, and ColorSetNode before
 * DrawDrill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Model;
using AutoCAD;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CadDraw.Method
{
    /// <summary>
    /// A part whose solid is made by sweeping a closed profile along a 3D polyline. The caller
    /// assigns AcadDoc, ColorSetNode and GoodsType after construction. In DrawDrill, GoodsType has
    /// Contains called on it whenever a colour rule gives a goods type, so it must not be null
    /// there.
    /// </summary>
    public class cxPartLoftframe : cxObjectPart
    {
        /// <summary>
        /// Every entity is created in this document's model space, and it is handed on to each
        /// cxDrill and cxSpecialDrill built in DrawDrill.
        /// </summary>
        public AcadDocument AcadDoc { get; set; }
        //获取线的三维点
        public List<cxPoint3D> Path { get; set; }
        //轮廓点
        public List<Model.Position> Shape { get; set; }
        public double SectWidth { get; set; }
        /// <summary>
        /// Colour rule nodes read by DrawDrill; each is expected to carry Name, GoodsType, R, G and
        /// B attributes.
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }
        public string GoodsType { get; set; }//颜色修改类型
        public int Side;
        public string Sect;
         /// <summary>
         /// When this is 1, Draw and DrawDrill close the sweep path polyline; any other value
         /// leaves it open.
         /// </summary>
         public int closed = 0;
        /// <summary>
        /// Copies the common part fields through getPart, then parses the profile and path strings
        /// into Shape and Path.
        /// </summary>
        public cxPartLoftframe(Model.Object obj, ComposeGroup cg)
        {
            getPart(obj, (cxObjectPart)this);
            SectWidth = obj.Transform.SectWidth;
              closed = obj.Transform.closed;
            Side = obj.Transform.Side;
            Sect = obj.Sect;

            Shape = new List<Position>();
            // Shape text is 'x,y' pairs separated by ';', so '0,0;20,0;20,15' gives three
            // Positions. Names containing 楣板 read shapedata instead. An entry with no comma, or an
            // empty entry such as one after a trailing ';', throws during parsing, and nothing in
            // the constructor catches it.
            string[] strShapeArray = obj.Transform.Shape.Split(';');
            if (obj.Name.Contains("楣板"))
            {
                strShapeArray = obj.Transform.shapedata.Split(';');
            }
            for (int i = 0; i < strShapeArray.Length; i++)
            {
                Position p = new Position();
                string[] arr = strShapeArray[i].Split(',');
                p.X = Convert.ToDouble(arr[0]);
                p.Y = Convert.ToDouble(arr[1]);
                Shape.Add(p);
            }

            Path = new List<cxPoint3D>();
            string strPath = obj.Transform.pathdata;
            // pathdata holds 'x,y,z' triples separated by ';'; every entry needs all three numbers
            // or the parse throws.
            string[] strPathArray = strPath.Split(';');

            for (int i = 0; i < strPathArray.Length; i++)
            {
                cxPoint3D p = new cxPoint3D();
                string[] arr = strPathArray[i].Split(',');
                p.X = Convert.ToDouble(arr[0]);
                p.Y = Convert.ToDouble(arr[1]);
                p.Z = Convert.ToDouble(arr[2]);
                Path.Add(p);
            }
            // Every path point has the getMinPt point subtracted: if it returns (5,2,0), a point
            // (5,2,100) becomes (0,0,100). The extents and corner tests in the drawing methods
            // work on these shifted values.
            cxPoint3D min = cxObject.getMinPt(Path);//求最小点
            for (int i = 0; i < Path.Count; i++)
            {
                Path[i].X -= min.X;
                Path[i].Y -= min.Y;
                Path[i].Z -= min.Z;
            }
        }

        /// <summary>
        /// Builds the swept solid without holes or colour. The path, section and region are helper
        /// entities that are deleted once the solid exists. Any exception is logged instead of
        /// rethrown, so the caller sees no error.
        /// </summary>
        public override void Draw()
        {
            Acad3DPolyline line = null;
            Acad3DPolyline polyline = null;
            AcadRegion Region = null;
            try
            {
                // Profile points lie in the XY plane at Z=0. For 罗马柱 names, each X is cut to two
                // thirds, so 9 becomes 6.
                double[] pathData = new double[Shape.Count * 3];
                for (int i = 0; i < Shape.Count; i++)
                {
                    pathData[i * 3] = Shape[i].X;
                    if (this.name.Contains("罗马柱"))
                    {
                        pathData[i * 3] -= Shape[i].X / 3;
                    }
                    pathData[i * 3 + 1] = Shape[i].Y;
                    pathData[i * 3 + 2] = 0;
                }
                double[] pointArray = new double[Path.Count * 3];
                for (int i = 0; i < Path.Count; i++)
                {
                    // The path is drawn with X negated, and imagePoint and the corner tests below
                    // use this negated X too.
                    pointArray[i * 3] = -Path[i].X;
                    pointArray[i * 3 + 1] = Path[i].Y;
                    pointArray[i * 3 + 2] = Path[i].Z;
                }
                line = AcadDoc.ModelSpace.Add3DPoly(pointArray);
                if (closed == 1)
                {
                    line.Closed = true;
                }
                int isSide = 0;// 判断是左或者右
                // isSide becomes 1 when the first path segment changes X. With fewer than two path
                // points, pointArray[3] is out of range and the exception ends in the catch.
                if (pointArray[0] - pointArray[3] != 0)
                    isSide = 1;
                // Stands the profile up. For isSide 0, (x,y,0) becomes (x,0,y), which puts it in
                // the XZ plane. For isSide 1 it becomes (0,−1.5x,y), in the YZ plane. Example:
                // (4,2) gives (4,0,2) or (0,−6,2).
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    double dataArrayTemp = pathData[i + 2];
                    if (isSide == 0)
                    {
                        pathData[i + 2] = pathData[i + 1];
                        pathData[i + 1] = dataArrayTemp;
                    }
                    else
                    {
                        pathData[i + 2] = pathData[i + 1];
                        pathData[i + 1] = dataArrayTemp;
                        dataArrayTemp = pathData[i];
                        pathData[i] = pathData[i + 1];
                        pathData[i + 1] = -dataArrayTemp - dataArrayTemp / 2;
                    }
                }
                // 镜像
                double minXValue = -9999999, minYValue = -9999999, minZValue = -9999999;
                // The min* variables end up holding the largest coordinates and the max* variables
                // the smallest. The mirror only uses their sum, and maxXValue later becomes the
                // pivot X.
                double maxXValue = 9999999, maxYValue = 9999999, maxZValue = 9999999;
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    // sqrt(x*x+x*x) equals |x|·√2, and the next line negates it, so every X ends
                    // at or below zero: x=4 becomes about −5.657. For isSide 1, X is already 0 and
                    // stays 0.
                    pathData[i] = Math.Sqrt(pathData[i] * pathData[i] + pathData[i] * pathData[i]); //取斜线距离 即：sqrt(x*x+x*x)
                    pathData[i] = -pathData[i];
                    //修改 镜像数据超出问题
                    //镜像时会出现超出0值 
                    //变负数  镜像
                    if (pathData[i] > minXValue) //关键数据x
                        minXValue = pathData[i];
                    if (pathData[i + 1] > minYValue)
                        minYValue = pathData[i + 1];
                    if (pathData[i + 2] > minZValue)
                        minZValue = pathData[i + 2];
                    //最大值
                    if (pathData[i] < maxXValue)
                        maxXValue = pathData[i];
                    if (pathData[i + 1] < maxYValue)
                        maxYValue = pathData[i + 1];
                    if (pathData[i + 2] < maxZValue)
                        maxZValue = pathData[i + 2];
                }
                //镜像后数据 数据校正变负数
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    // Mirrors a coordinate inside its own range with v' = lo + hi − v, so Z values
                    // 0 and 5 swap to 5 and 0. X is mirrored for isSide 0, Y for isSide 1, and Z
                    // always.
                    if (isSide == 0) //x
                    {
                        pathData[i] = minXValue + maxXValue - pathData[i];
                    }
                    else //y
                    {
                        pathData[i + 1] = minYValue + maxYValue - pathData[i + 1];
                    }
                    pathData[i + 2] = minZValue + maxZValue - pathData[i + 2];
                }
                //绘制镜像
                polyline = AcadDoc.ModelSpace.Add3DPoly(pathData);
                polyline.Closed = true;
                cxPoint3D mins = cxObject.getMinPt(Shape);
                double[] center = new double[3];
                // The pivot X is maxXValue, the smallest X found before the mirror step. For 楣板
                // names it is the X of getMinPt on the raw Shape instead, and position.X is moved
                // back by a third of that value.
                center[0] = maxXValue; //镜像
                if (name.Contains("楣板"))
                {
                    center[0] = mins.X;  //楣板 修改中心点
                    position.X -= mins.X / 3;
                }
                // The pivot takes the first mirrored profile point's Y and Z, so the rotation and
                // the move below turn on that point.
                center[1] = pathData[1];  //中心点在边上
                center[2] = pathData[2];
                //镜像
                double[] imagePoint = new double[3];
                // imagePoint is the path start as drawn: the shifted Path[0] with its X swapped
                // for the negated value.
                Path[0].getPos(imagePoint);
                // The drawn path runs along negated X.
                imagePoint[0] = pointArray[0];
                // Collects the X and Y extents of the drawn path; Z is not considered.
                double minX = 9999999, minY = 9999999;
                double maxX = -999999, maxY = -999999;
                for (int i = 0; i < pointArray.Length; i += 3)
                {
                    if (pointArray[i] < minX)
                    {
                        minX = pointArray[i];
                    }
                    if (pointArray[i] > maxX)
                    {
                        maxX = pointArray[i];
                    }
                    if (pointArray[i + 1] < minY)
                    {
                        minY = pointArray[i + 1];
                    }
                    if (pointArray[i + 1] > maxY)
                    {
                        maxY = pointArray[i + 1];
                    }
                }
                // Except for 罗马柱 names, a path starting exactly at a corner of that XY extent
                // turns the section about the pivot. The turn is +45° at (minX,minY), −45° at
                // (minX,maxY), −135° at (maxX,maxY) and +135° at (maxX,minY). The test uses exact
                // double equality, and a start off the corners gets no turn.
                if (name.Contains("罗马柱") == false)
                {
                    //处理 45度 或-45度 图形放在 任意位置 轮廓截面用沿路径放样 这个兰度制角度
                    if (imagePoint[0] == minX && imagePoint[1] == minY)
                    {
                        //左边
                        polyline.Rotate(center, Math.PI / 4);
                    }
                    else if (imagePoint[0] == minX && imagePoint[1] == maxY)
                    {
                        //右边
                        polyline.Rotate(center, -Math.PI / 4);
                    }
                    else if (imagePoint[0] == maxX && imagePoint[1] == maxY)
                    {
                        polyline.Rotate(center, -Math.PI * 3 / 4);
                    }
                    else if (imagePoint[0] == maxX && imagePoint[1] == minY)
                    {
                        polyline.Rotate(center, Math.PI * 3 / 4);
                    }
                }
                // Moves the section so its pivot lands on the path start, where the sweep begins.
                polyline.Move(center, imagePoint);

                Acad3DPolyline[] path = new Acad3DPolyline[1];
                path[0] = polyline;
                // AddRegion returns an array; the one closed polyline gives one region, taken at
                // index 0, and AddExtrudedSolidAlongPath sweeps it along line.
                Region = AcadDoc.ModelSpace.AddRegion(path)[0];
                Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolidAlongPath(Region, line);//沿路径放样
                double[] solidPoint = new double[3];
                // The first turning axis runs from the path start to the path end, with both ends
                // placed at Y = maxY.
                SetPoint.ConvertPoint(pointArray[pointArray.Length - 3], pointArray[pointArray.Length - 2], pointArray[pointArray.Length - 1], solidPoint);

                solidPoint[1] = maxY;
                imagePoint[1] = maxY;

                #region 侧封
                // 上翻门 parts turn +90° about that axis. Every other goods type turns −90° about a
                // line one width long, parallel to X from the path start.
                if (this.GoodsType == "上翻门")
                {
                    solid.Rotate3D(imagePoint, solidPoint, Math.PI / 2);
                }
                else
                {
                    SetPoint.ConvertPoint(imagePoint[0] + this.width, imagePoint[1], imagePoint[2], solidPoint);
                    solid.Rotate3D(imagePoint, solidPoint, -Math.PI / 2);
                }
                #endregion
                if (name.Contains("玻璃抽边框"))
                {
                    // position.Z is raised by height before getTransform is called at the end.
                    position.Z += height;
                }
                #region 采用移动方法
                object minPoint1;
                object maxPoint1;
                // Moves the solid so its bounding box minimum corner lands at X=0, Y=0, with Z
                // unchanged because the move vector's Z is 0. A minimum at (−30,12,5) shifts by
                // (30,−12,0). For 罗马柱 names the maximum corner is used, which leaves the solid in
                // negative X and Y.
                solid.GetBoundingBox(out minPoint1, out maxPoint1);
                double[] cornerPoint1 = new double[3];
                cornerPoint1[0] = 0;
                cornerPoint1[1] = 0;
                cornerPoint1[2] = 0;


                double[] cornerPoint = new double[3];
                cornerPoint[0] = ((double[])minPoint1)[0];
                cornerPoint[1] = ((double[])minPoint1)[1];
                //罗马柱处理
                if (this.name.Contains("罗马柱"))
                {
                    cornerPoint[0] = ((double[])maxPoint1)[0];
                    cornerPoint[1] = ((double[])maxPoint1)[1];

                }
                cornerPoint[2] = 0;

                solid.Move(cornerPoint, cornerPoint1);
                #endregion

                // Deleting the path, region and section leaves only the solid, which then receives
                // the part's own transform.
                line.Delete();
                Region.Delete();

                polyline.Delete();

                solid.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                // Removes the path and section polylines if they were created, then logs the
                // message without rethrowing.
                if (line != null)
                    line.Delete();
                if (polyline != null)
                    polyline.Delete();

                LogHelper.WriteLog(typeof(cxPartLoftframe), "Draw垂直放样部件！" + ex.Message);
            }
        }
        /// <summary>
        /// Repeats Draw's sweep and placement step for step, then cuts drills and slots and applies
        /// colour rules before the final move. A change to the sweep logic has to be made in both
        /// methods to keep their solids alike.
        /// </summary>
        public void DrawDrill()
        {
            Acad3DPolyline line = null;
            Acad3DPolyline polyline = null;
            AcadRegion Region = null;
            try
            {
                double[] pathData = new double[Shape.Count * 3];
                for (int i = 0; i < Shape.Count; i++)
                {
                    pathData[i * 3] = Shape[i].X;
                    if (this.name.Contains("罗马柱"))
                    {
                        pathData[i * 3] -= Shape[i].X / 3;
                    }
                    pathData[i * 3 + 1] = Shape[i].Y;
                    pathData[i * 3 + 2] = 0;
                }

                // As in Draw, the path is drawn with X negated.
                double[] pointArray = new double[Path.Count * 3];
                for (int i = 0; i < Path.Count; i++)
                {
                    pointArray[i * 3] = -Path[i].X;
                    pointArray[i * 3 + 1] = Path[i].Y;
                    pointArray[i * 3 + 2] = Path[i].Z;
                }
                line = AcadDoc.ModelSpace.Add3DPoly(pointArray);
                if (closed == 1)
                {
                    line.Closed = true;
                }
                int isSide = 0;// 判断是左或者右
                if (pointArray[0] - pointArray[3] != 0)
                    isSide = 1;
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    double dataArrayTemp = pathData[i + 2];
                    if (isSide == 0)
                    {
                        pathData[i + 2] = pathData[i + 1];
                        pathData[i + 1] = dataArrayTemp;
                    }
                    else
                    {
                        pathData[i + 2] = pathData[i + 1];
                        pathData[i + 1] = dataArrayTemp;
                        dataArrayTemp = pathData[i];
                        pathData[i] = pathData[i + 1];
                        pathData[i + 1] = -dataArrayTemp - dataArrayTemp / 2;
                    }

                }
                // 镜像
                double minXValue = -9999999, minYValue = -9999999, minZValue = -9999999;
                double maxXValue = 9999999, maxYValue = 9999999, maxZValue = 9999999;
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    pathData[i] = Math.Sqrt(pathData[i] * pathData[i] + pathData[i] * pathData[i]); //取斜线距离 即：sqrt(x*x+x*x)
                    pathData[i] = -pathData[i];
                    //修改 镜像数据超出问题
                    //镜像时会出现超出0值 
                    //变负数  镜像
                    if (pathData[i] > minXValue) //关键数据x
                        minXValue = pathData[i];
                    if (pathData[i + 1] > minYValue)
                        minYValue = pathData[i + 1];
                    if (pathData[i + 2] > minZValue)
                        minZValue = pathData[i + 2];
                    //最大值
                    if (pathData[i] < maxXValue)
                        maxXValue = pathData[i];
                    if (pathData[i + 1] < maxYValue)
                        maxYValue = pathData[i + 1];
                    if (pathData[i + 2] < maxZValue)
                        maxZValue = pathData[i + 2];

                }
                //镜像后数据 数据校正变负数
                for (int i = 0; i < pathData.Length; i += 3)
                {
                    if (isSide == 0) //x
                    {
                        pathData[i] = minXValue + maxXValue - pathData[i];
                    }
                    else //y
                    {
                        pathData[i + 1] = minYValue + maxYValue - pathData[i + 1];
                    }
                    pathData[i + 2] = minZValue + maxZValue - pathData[i + 2];
                }
                //绘制镜像
                polyline = AcadDoc.ModelSpace.Add3DPoly(pathData);  //轮廓线
                polyline.Closed = true;
                cxPoint3D mins = cxObject.getMinPt(Shape);
                double[] center = new double[3];
                center[0] = maxXValue; //镜像
                if (name.Contains("楣板"))
                {
                    center[0] = mins.X;  //楣板 修改中心点

                    position.X -= mins.X / 3;
                }

                center[1] = pathData[1];  //中心点在边上
                center[2] = pathData[2];

                //对Region进行旋转
                double[] imagePoint = new double[3];
                Path[0].getPos(imagePoint);
                imagePoint[0] = pointArray[0];
                double minX = 9999999, minY = 9999999;
                double maxX = -999999, maxY = -999999;
                for (int i = 0; i < pointArray.Length; i += 3)
                {
                    if (pointArray[i] < minX)
                    {
                        minX = pointArray[i];
                    }
                    if (pointArray[i] > maxX)
                    {
                        maxX = pointArray[i];
                    }
                    if (pointArray[i + 1] < minY)
                    {
                        minY = pointArray[i + 1];
                    }
                    if (pointArray[i + 1] > maxY)
                    {
                        maxY = pointArray[i + 1];
                    }
                }
                if (name.Contains("罗马柱") == false)
                {
                    //处理 45度 或-45度 图形放在 任意位置 轮廓截面用沿路径放样 这个兰度制角度
                    if (imagePoint[0] == minX && imagePoint[1] == minY)
                    {
                        //左边
                        polyline.Rotate(center, Math.PI / 4);
                    }
                    else if (imagePoint[0] == minX && imagePoint[1] == maxY)
                    {
                        //右边
                        polyline.Rotate(center, -Math.PI / 4);
                    }
                    else if (imagePoint[0] == maxX && imagePoint[1] == maxY)
                    {
                        polyline.Rotate(center, -Math.PI * 3 / 4);
                    }
                    else if (imagePoint[0] == maxX && imagePoint[1] == minY)
                    {
                        polyline.Rotate(center, Math.PI * 3 / 4);
                    }
                }

                // Places the section's pivot on the path start before the region is made and
                // swept.
                polyline.Move(center, imagePoint);  //镜像 图形修改 进行镜像画图

                Acad3DPolyline[] path1 = new Acad3DPolyline[1];
                path1[0] = polyline;
                Region = AcadDoc.ModelSpace.AddRegion(path1)[0];
                Acad3DSolid solid = AcadDoc.ModelSpace.AddExtrudedSolidAlongPath(Region, line);//沿路径放样
                double[] solidPoint = new double[3];
                SetPoint.ConvertPoint(pointArray[pointArray.Length - 3], pointArray[pointArray.Length - 2], pointArray[pointArray.Length - 1], solidPoint);

                solidPoint[1] = maxY;
                imagePoint[1] = maxY;

                #region 实体位置修改
                if (this.GoodsType == "上翻门")
                {
                    solid.Rotate3D(imagePoint, solidPoint, Math.PI / 2);
                }
                else
                {
                    SetPoint.ConvertPoint(imagePoint[0] + this.width, imagePoint[1], imagePoint[2], solidPoint);
                    solid.Rotate3D(imagePoint, solidPoint, -Math.PI / 2);
                }
                #endregion

                if (name.Contains("玻璃抽边框"))
                {
                    position.Z += height;
                }
                #region add solid subtract drill data

                // Each Drill becomes a cylinder in the part's local frame. For 上翻门 parts it is
                // subtracted from the solid before the solid is moved. For other parts it stays a
                // separate solid and only gets the part's transform.
                foreach (Model.Drill dd in DrillData)
                {
                    cxDrill cxdrill = new cxDrill(dd);
                    cxdrill.AcadDoc = AcadDoc;
                    Acad3DSolid solid_drill = cxdrill.Draw();
                    if (this.GoodsType != "上翻门")
                    {
                        solid_drill.TransformBy(this.getTransform());
                    }
                    else
                    {
                        solid.Boolean(AcBooleanType.acSubtraction, solid_drill);
                    }
                }
                // The foreach casts every DrillData item to SpecialDrill. Only items named 开槽 give
                // a slot box, sized against the part's width, height and length. A null box,
                // meaning no case matched, is skipped.
                foreach (SpecialDrill sdd in DrillData)
                {
                    if (sdd.Name == "开槽")
                    {
                        cxSpecialDrill cxsdrill = new cxSpecialDrill(sdd);
                        cxsdrill.AcadDoc = AcadDoc;
                        Acad3DSolid solid_special_drill = cxsdrill.DrawSlotting(this.width, this.height, this.length);
                        if (solid_special_drill != null) solid.Boolean(AcBooleanType.acSubtraction, solid_special_drill);
                    }
                }
                #endregion
                #region 部件颜色变化
                // A node with only Name matches parts whose name contains it, and one with only
                // GoodsType matches when this.GoodsType contains it. A node with both needs both
                // to match, and one with both empty is ignored. Each match overwrites TrueColor,
                // so the last matching node wins. A missing attribute throws and ends the method
                // through the catch.
                foreach (XmlNode node in ColorSetNode)
                {
                    string nodeName = node.Attributes["Name"].InnerText;
                    string goodsType = node.Attributes["GoodsType"].InnerText;
                    int R = Convert.ToInt32(node.Attributes["R"].InnerText);
                    int G = Convert.ToInt32(node.Attributes["G"].InnerText);
                    int B = Convert.ToInt32(node.Attributes["B"].InnerText);
                    if (goodsType == "" && nodeName != "")
                    {
                        if (this.name.Contains(nodeName))
                        {
                            // A fresh AutoCAD colour object is created through the application for
                            // each match and given the node's RGB values.
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                    else if (nodeName == "" && goodsType != "")
                    {
                        if (GoodsType.Contains(goodsType))
                        {
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                    else if (nodeName != "" && goodsType != "")
                    {
                        if (this.name.Contains(nodeName) && GoodsType.Contains(goodsType))
                        {
                            AcadAcCmColor color = AcadDoc.Application.GetInterfaceObject("AutoCAD.AcCmColor.19");
                            color.SetRGB(R, G, B);
                            solid.TrueColor = color;
                        }
                    }
                }
                #endregion

                #region 采用移动方法
                object minPoint1;
                object maxPoint1;
                // Same corner move as Draw: the bounding box minimum corner goes to X=0, Y=0, or
                // the maximum corner for 罗马柱 names.
                solid.GetBoundingBox(out minPoint1, out maxPoint1);
                double[] cornerPoint1 = new double[3];
                cornerPoint1[0] = 0;
                cornerPoint1[1] = 0;
                cornerPoint1[2] = 0;


                double[] cornerPoint = new double[3];
                cornerPoint[0] = ((double[])minPoint1)[0];
                cornerPoint[1] = ((double[])minPoint1)[1];
                //罗马柱处理
                if (this.name.Contains("罗马柱"))
                {
                    cornerPoint[0] = ((double[])maxPoint1)[0];
                    cornerPoint[1] = ((double[])maxPoint1)[1];

                }
                cornerPoint[2] = 0;

                solid.Move(cornerPoint, cornerPoint1);
                #endregion
                line.Delete();
                Region.Delete();

                polyline.Delete();


                // Slots and 上翻门 holes subtracted earlier are part of the solid now, so they move
                // and transform with it.
                solid.TransformBy(this.getTransform());
            }
            catch (Exception ex)
            {
                // Only the path polyline is removed before the message is logged.
                if (line != null)
                    line.Delete();

                LogHelper.WriteLog(typeof(cxPartLoftframe), "DrawDrill垂直放样部件！" + ex.Message);
            }
        }
    }

    /// <summary>
    /// A round hole read from a Model.Drill: a cylinder of Diam and Depth at position, turned
    /// towards the side given by Face.
    /// </summary>
    public class cxDrill
    {
        public cxPoint3D position;
        public double Diam;
        public double Depth;
        public int Face;
        public AcadDocument AcadDoc { get; set; }

        /// <summary>
        /// Every value passes through Convert, so a null value becomes 0.
        /// </summary>
        public cxDrill(Model.Drill drill)
        {
            position = new cxPoint3D();
            position.X = Convert.ToDouble(drill.Transform.x0);
            position.Y = Convert.ToDouble(drill.Transform.y0);
            position.Z = Convert.ToDouble(drill.Transform.z0);
            Diam = Convert.ToDouble(drill.Diam);
            Depth = Convert.ToDouble(drill.Depth);
            Face = Convert.ToInt32(drill.Transform.face);
        }

        public Acad3DSolid Draw()
        {
            // AddCylinder takes the cylinder's centre, so lifting it by Depth/2 makes the hole run
            // from position.Z up to position.Z + Depth. Z 10 and Depth 5 give 10 to 15.
            double[] center = position.getPos();
            center[2] = center[2] + Depth / 2;
            double[] start = position.getPos();
            double[] end = position.getPos();
            // start/end span the diameter on a line parallel to X through position, and
            // start1/end1 do the same parallel to Y. They are the rotation axes below.
            start[0] = start[0] - Diam / 2;
            end[0] = end[0] + Diam / 2;

            double[] start1 = position.getPos();
            double[] end1 = position.getPos();
            start1[1] = start1[1] - Diam / 2;
            end1[1] = end1[1] + Diam / 2;
            // The cylinder starts pointing along +Z. Face 0 turns it half a turn about the X line,
            // so 10 to 15 becomes 5 to 10. Faces 2 and 3 give quarter turns in opposite senses
            // about the Y line, and faces 4 and 5 about the X line. Face 1 or any other value
            // keeps it upright.
            Acad3DSolid solid = AcadDoc.ModelSpace.AddCylinder(center, Diam / 2, Depth);

            //0:后面 1:前面 2:左面 3:右面 4:上面 5:下面
            if (Face == 0)
            {
                solid.Rotate3D(start, end, Math.PI);
            }
            if (Face == 2)
            {
                solid.Rotate3D(start1, end1, Math.PI / 2);
            }
            if (Face == 3)
            {
                solid.Rotate3D(start1, end1, -Math.PI / 2);
            }
            if (Face == 4)
            {
                solid.Rotate3D(start, end, -Math.PI / 2);
            }
            if (Face == 5)
            {
                solid.Rotate3D(start, end, Math.PI / 2);
            }
            return solid;
        }

    }
    /// <summary>
    /// A straight slot read from a Model.SpecialDrill: a box between startpoint and endpoint,
    /// Length long, Diam wide and Depth deep into the face given by Face.
    /// </summary>
    public class cxSpecialDrill
    {
        public cxPoint3D position;
        public double Diam;
        public double Depth;
        public int Face;
        public double Length;
        public AcadDocument AcadDoc { get; set; }
        /// <summary>
        /// These arrays hold the slot's two ends. The shared center array is kept across
        /// DrawSlotting calls, but each box case sets all three of its coordinates before AddBox.
        /// </summary>
        private double[] startpoint = new double[3];
        private double[] endpoint = new double[3];
        private double[] center = new double[3];
        public cxSpecialDrill(Model.SpecialDrill drill)
        {
            position = new cxPoint3D();
            position.X = Convert.ToDouble(drill.Transform.x0);
            position.Y = Convert.ToDouble(drill.Transform.y0);
            position.Z = Convert.ToDouble(drill.Transform.z0);
            Face = Convert.ToInt32(drill.Transform.face);
            Diam = Convert.ToDouble(drill.Diam);
            Depth = Convert.ToDouble(drill.Depth);
            Length = Convert.ToDouble(drill.Length);
            startpoint[0] = Convert.ToDouble(drill.Transform.x01);
            startpoint[1] = Convert.ToDouble(drill.Transform.y01);
            startpoint[2] = Convert.ToDouble(drill.Transform.z01);

            endpoint[0] = Convert.ToDouble(drill.Transform.x02);
            endpoint[1] = Convert.ToDouble(drill.Transform.y02);
            endpoint[2] = Convert.ToDouble(drill.Transform.z02);
        }

        /// <summary>
        /// The part's thinnest dimension decides which faces can carry a slot. Thinnest height
        /// allows faces 0 and 1 with depth along Z, thinnest width faces 2 and 3 with depth along
        /// X, and thinnest length faces 4 and 5 with depth along Y. Returns null when no case fits,
        /// such as equal dimensions or a face outside the chosen case.
        /// </summary>
        public Acad3DSolid DrawSlotting(double width, double height, double length)
        {
            Acad3DSolid solid = null;
            if (width > height && length > height)
            {
                // Ends that differ only in X give a slot along X; anything else is treated as
                // running along Y. Example: start (100,50,18), end (300,50,18), face 1 and Depth 8
                // give centre (200,50,22), so the box spans Z 18 to 26.
                if (startpoint[0] != endpoint[0] && startpoint[1] == endpoint[1] && startpoint[2] == endpoint[2])
                {
                    center[0] = startpoint[0] + (endpoint[0] - startpoint[0]) / 2;
                    center[1] = startpoint[1];
                    if (Face == 0)
                    {
                        center[2] = startpoint[2] - Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Length, Diam, Depth);
                    }
                    else if (Face == 1)
                    {
                        center[2] = startpoint[2] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Length, Diam, Depth);
                    }
                }
                else
                {
                    center[0] = startpoint[0];
                    center[1] = startpoint[1] + (endpoint[1] - startpoint[1]) / 2;
                    if (Face == 0)
                    {
                        center[2] = startpoint[2] - Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Diam, Length, Depth);
                    }
                    else if (Face == 1)
                    {
                        center[2] = startpoint[2] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Diam, Length, Depth);
                    }
                }
            }
            else if (length > width && height > width)
            {
                // Ends that differ only in Z give a slot along Z; otherwise it runs along Y. The
                // centre X sits Depth/2 from startpoint, towards +X for face 2 and −X for face 3.
                if (startpoint[2] != endpoint[2] && startpoint[0] == endpoint[0] && startpoint[1] == endpoint[1])
                {
                    center[1] = startpoint[1];
                    center[2] = startpoint[2] + (endpoint[2] - startpoint[2]) / 2;
                    if (Face == 2)
                    {
                        center[0] = startpoint[0] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Depth, Diam, Length);
                    }
                    else if (Face == 3)
                    {
                        center[0] = startpoint[0] - Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Depth, Diam, Length);
                    }
                }
                else
                {
                    center[1] = startpoint[1] + (endpoint[1] - startpoint[1]) / 2;
                    center[2] = startpoint[2];
                    if (Face == 2)
                    {
                        center[0] = startpoint[0] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Depth, Length, Diam);
                    }
                    else if (Face == 3)
                    {
                        center[0] = startpoint[0] - Depth / 2;
                        double width1 = Math.Abs(endpoint[1] - startpoint[1]);
                        double height1 = Math.Abs(endpoint[2] - startpoint[2]);
                        solid = AcadDoc.ModelSpace.AddBox(center, Depth, Length, Diam);
                    }
                }
            }
            else if (width > length && height > length)
            {
                // Ends that differ only in X give a slot along X, otherwise along Z. The
                // block-local center hides the field here. Face 4 shifts the centre Y by +Depth/2
                // and face 5 by −Depth/2.
                if (startpoint[0] != endpoint[0] && startpoint[1] == endpoint[1] && startpoint[2] == endpoint[2])
                {
                    double[] center = new double[3];
                    center[0] = startpoint[0] + (endpoint[0] - startpoint[0]) / 2;
                    center[2] = startpoint[2];
                    if (Face == 4)
                    {
                        center[1] = startpoint[1] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Length, Depth, Diam);
                    }
                    else if (Face == 5)
                    {
                        center[1] = startpoint[1] - Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Length, Depth, Diam);
                    }
                }
                else
                {
                    double[] center = new double[3];
                    center[0] = startpoint[0];
                    center[2] = startpoint[2] + (endpoint[2] - startpoint[2]) / 2;
                    if (Face == 5)
                    {
                        center[1] = startpoint[1] - Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Diam, Depth, Length);
                    }
                    else if (Face == 4)
                    {
                        center[1] = startpoint[1] + Depth / 2;
                        solid = AcadDoc.ModelSpace.AddBox(center, Diam, Depth, Length);
                    }
                }
            }
            // The box is returned uncut and unmoved; DrawDrill subtracts it from the part solid.
            return solid;
        }
    }
}
