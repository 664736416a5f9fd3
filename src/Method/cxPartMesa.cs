/*
 * Turns one countertop object's coordinate strings into AutoCAD entities in a document's model
 * space. The constructor parses semicolon-separated "x,y" entries into Shape and the optional
 * Path, fills FinishShape through BuiltMethod.getShape2, and copies the group's position and the
 * given angle. AcadDoc must be set before MesaDraw, DrawHold or BaffleDraw is called, because each
 * of them adds entities through it and then moves each entity with getTransform. MesaDraw outlines
 * FinishShape, DrawHold draws the HoleShape entries and BaffleDraw draws an offset line along
 * Path. Outline edges longer than 30 units on either axis also get an aligned dimension from
 * DrawDim.
 */
#region U8命名空间

using System;
using System.Xml;
using System.Collections.Generic;
using System.Drawing; 
using AutoCAD;
using Model;
using System.Windows.Forms;
using System.IO;
using log4net;
#endregion


namespace CadDraw.Method
{
    /// <summary>
    /// 台面对象CAD-绘制的单个对象
    /// </summary>
    public class cxPartMesa : cxObjectPart
    {
        #region 属性
        /// <summary>
        /// acad文档对象
        /// </summary>
        public AcadDocument AcadDoc { get; set; }

        /// <summary>
        /// 型材路径路径
        /// </summary>
        public List<cxPoint3D> Path { get; set; }
        /// <summary>
        /// 型材截面
        /// </summary>
        public List<Position> Shape { get; set; }
        /// <summary>
        /// 型材截面长度截面宽度
        /// </summary>
        public double SectWidth { get; set; }
      
        /// <summary>
        /// 点座
        /// </summary>
        public XmlNodeList ColorSetNode { get; set; }

        /// <summary>
        /// GoodsType
        /// </summary>
        public string GoodsType { get; set; }

        /// <summary>
        /// side
        /// </summary>
        public int Side { get; set; }

        /// <summary>
        /// sect
        /// </summary>
        public string Sect { get; set; }


        public string CgName { get; set; }



        public double angle{ get; set; }
	    #endregion

        public int closed = 0;


        public double[] origin = new double[3];


        //设计图纸各位置点
        public List<Position> FinishShape { get; set; }

        //灯口
        public HoleShape HoleShape { get; set; }


        /// <remarks>根据各型材的不同特征信息，创建各个cxObjBase对象</remarks>
        public cxPartMesa(Model.Object obj, cxObject parent, SingleGroup compose, double angle1)
        {
            getPart(obj, this);
            this.Parent = parent;
            // Requires parent and parent.Parent to be non-null; the product name is read from the
            // grandparent.
            CgName = parent.Parent.name;                                 //产品名称
            SectWidth = obj.Transform.SectWidth;                                    //截面形状长度
            closed = obj.Transform.closed;                                //截面 是否封闭          
            Side = obj.Transform.Side;                                        //1内墙面    2 外墙面 3分隔墙 
            Sect = obj.Sect;
            // origin is the group's position and is used by getTransform to place every entity this
            // part draws.
            origin[0] = Convert.ToDouble(compose.Transform.x);
            origin[1] = (Convert.ToDouble(compose.Transform.y));
            origin[2] = (Convert.ToDouble(compose.Transform.z));
            //角度
            angle = angle1;

            //截面左边
            Shape = new List<Position>();
            HoleShape = obj.HoleShape;
            string[] cordsArray = obj.Transform.shapedata.Split(';');
            for (int i = 0; i < cordsArray.Length; i++)
            {
                Position p = new Position();//定义一个点对象
                string[] aa = cordsArray[i].Split(',');
                // Only the first two comma fields are read; any further fields in an entry are
                // ignored.
                p.X = Convert.ToDouble(aa[0]);
                p.Y = Convert.ToDouble(aa[1]);
                Shape.Add(p);
            }

            Path = new List<cxPoint3D>();
            // Path is optional. When it is null, the list stays empty and BaffleDraw draws
            // nothing.
            if (obj.Transform.Path != null)
            {
                string[] cordsArray1 = obj.Transform.Path.Split(';');

                for (int i = 0; i < cordsArray1.Length; i++)
                {
                    cxPoint3D p = new cxPoint3D();//定义一个点对象
                    string[] aa = cordsArray1[i].Split(',');
                    // Only X and Y are parsed, so Z keeps its default value.
                    p.X = Convert.ToDouble(aa[0]);
                    p.Y = Convert.ToDouble(aa[1]);
                    Path.Add(p);
                }
            }

            FinishShape = new List<Position>();
            if (obj.FinishShape != null)
            {
                string shape = obj.FinishShape.Shape;
                // The list is passed in and filled in place. It stays empty when obj.FinishShape
                // is null, and then MesaDraw returns without drawing.
                BuiltMethod.getShape2(shape, FinishShape, false,0,0);
            }

        }

        /// <summary>
        /// 台面
        /// </summary>
        public void MesaDraw()
        {
            if (FinishShape.Count == 0) return;
            // Holds flat x,y pairs, the 2D layout AddLightWeightPolyline expects. Four points give
            // eight doubles.
            double[] points = new double[FinishShape.Count * 2];


            int i = 0;
            for (int j = 0; j < FinishShape.Count; j++)
            {
                points[i] = FinishShape[j].X;
                i++;
                points[i] = FinishShape[j].Y;
                i++;

                // The last vertex is compared with the first so that the closing edge is
                // dimensioned too. For (0,0),(600,0),(600,20),(0,20), the two 600-unit edges get
                // dimensions, but the 20-unit edges do not, since neither axis difference exceeds
                // 30.
                if (j == FinishShape.Count - 1)
                {
                    // The threshold is checked per axis, not on edge length. A diagonal with dx=25
                    // and dy=25 (about 35 long) gets no dimension.
                    if (Math.Abs(FinishShape[j].X - FinishShape[0].X) > 30 || Math.Abs(FinishShape[j].Y - FinishShape[0].Y) > 30)
                    {
                        DrawDim(FinishShape[j], FinishShape[0]);
                    }
                }
                else
                {
                    if (Math.Abs(FinishShape[j].X - FinishShape[j + 1].X) > 30 || Math.Abs(FinishShape[j].Y - FinishShape[j + 1].Y) > 30)
                    {
                        DrawDim(FinishShape[j], FinishShape[j + 1]);
                    }
                }
            }

            AcadLWPolyline detailCurve = AcadDoc.ModelSpace.AddLightWeightPolyline(points);
            // Closing the polyline supplies the final edge, so the first point is not repeated in
            // points.
            detailCurve.Closed = true;
            detailCurve.LinetypeScale = 1;
            // Points are drawn in part coordinates first and then moved into place with the part's
            // transform, which uses origin and angle.
            detailCurve.TransformBy(this.getTransform());

            string path = "F:\\1Auser工作\\台面下单工具开发需求\\CBA-01.dwg";

            // The template block is inserted at the world origin at scale 3 on every axis and is
            // not transformed with the part, so it stays in the same place whatever the part's
            // position. It is left out where that file does not exist.
            if (File.Exists(path))
            {
                AcadBlockReference acadBlockReference = AcadDoc.ModelSpace.InsertBlock(new double[3] { 0, 0, 0 }, path, 3, 3, 3, 0);
            }

        }

        /// <summary>
        /// 绘制标注
        /// </summary>
        public void DrawDim(Position startPT, Position endPT)
        {

            PointF startVector = new PointF(Convert.ToSingle(startPT.X), Convert.ToSingle(startPT.Y));
            PointF endVector = new PointF(Convert.ToSingle(endPT.X), Convert.ToSingle(endPT.Y));
            // return_vector is used only as an offset: it is subtracted from X and added to Y at
            // both ends, which shifts the dimension off the edge.
            PointF return_vector = CalHelper.Cal_LineCenterPoint(startVector, endVector, 20);

            double[] ExtLine = new double[3], DimLine = new double[3], TextPosition = new double[3];

            // The first two arguments are the shifted start and end of the edge. The text position
            // reuses the shifted start point.
            SetPoint.ConvertPoint(Convert.ToDouble(startPT.X - return_vector.X), Convert.ToDouble(startPT.Y + return_vector.Y), 0, ExtLine);

            SetPoint.ConvertPoint(Convert.ToDouble(endPT.X - return_vector.X), Convert.ToDouble(endPT.Y + return_vector.Y), 0, DimLine);

            SetPoint.ConvertPoint(Convert.ToDouble(startPT.X - return_vector.X), Convert.ToDouble(startPT.Y + return_vector.Y), 0, TextPosition);

            AcadDimAligned dimline = AcadDoc.ModelSpace.AddDimAligned(ExtLine, DimLine, TextPosition);
            // ScaleFactor enlarges the arrows and text 20 times. Zero precision shows the
            // measurement in whole units.
            dimline.ScaleFactor = 20;
            dimline.TextColor = ACAD_COLOR.acGreen;
            dimline.color = ACAD_COLOR.acCyan;
            dimline.PrimaryUnitsPrecision = AcDimPrecision.acDimPrecisionZero;
            // Uses the same transform as the outline, so the dimension stays beside its edge after
            // the part is placed.
            dimline.TransformBy(this.getTransform());
        }

        /// <summary>
        /// 画孔
        /// </summary>
        public void DrawHold()
        {
            // Both points are reused for every dimension. Conversion overwrites X and Y right
            // before each DrawDim call reads them.
            Position sPT = new Position();
            Position ePT = new Position();
            // HoleShape must be non-null here, because this method has no early return for a
            // missing hole shape.
            for (int i = 0; i < HoleShape.Shape.Count; i++)
            {
                string[] ptList2 = HoleShape.Shape[i].data.Split(';');
                // Type "1" is a circle, and only its first entry is read, as "x,y,radius". Any
                // other type is drawn as a closed polygon through every entry.
                if (HoleShape.Shape[i].type == "1")
                {
                    // center[2] stays 0, so the circle is created in the XY plane before it is
                    // transformed.
                    double[] center = new double[3];
                    center[0] = Convert.ToDouble(ptList2[0].Split(',')[0]);
                    center[1] = Convert.ToDouble(ptList2[0].Split(',')[1]);
                    AcadCircle cir = AcadDoc.ModelSpace.AddCircle(center, Convert.ToDouble(ptList2[0].Split(',')[2]));
                    cir.TransformBy(this.getTransform());
                }
                else
                {
                    double[] points1 = new double[ptList2.Length * 2];
                
                    int j1 = 0;
                    for (int j = 0; j < ptList2.Length; j++)
                    {
                        string[] pt = ptList2[j].Split(','); ;
                        points1[j1] = Convert.ToDouble(pt[0]);
                        j1++;
                        points1[j1] = Convert.ToDouble(pt[1]);
                        j1++;
                        //孔尺寸标注

                        if (j == ptList2.Length - 1)
                        {
                            // Uses the same per-axis 30-unit rule and closing-edge check as
                            // MesaDraw, applied to the parsed hole vertices.
                            if (Math.Abs(Convert.ToDouble(ptList2[j].Split(',')[0]) - Convert.ToDouble(ptList2[0].Split(',')[0])) > 30 || Math.Abs(Convert.ToDouble(ptList2[j].Split(',')[1]) - Convert.ToDouble(ptList2[0].Split(',')[1])) > 30)
                            {
                                // Each ptList2 entry already came from Split(';'), so splitting it
                                // again gives a one-element array whose "x,y" Conversion reads.
                                Conversion(ptList2[j].Split(';'), sPT);
                                Conversion(ptList2[0].Split(';'), ePT);
                                DrawDim(sPT, ePT);

                            }
                        }
                        else
                        {
                            if (Math.Abs(Convert.ToDouble(ptList2[j].Split(',')[0]) - Convert.ToDouble(ptList2[j + 1].Split(',')[0])) > 30 || Math.Abs(Convert.ToDouble(ptList2[j].Split(',')[1]) - Convert.ToDouble(ptList2[j + 1].Split(',')[1])) > 30)
                            {
                                Conversion(ptList2[j].Split(';'), sPT);
                                Conversion(ptList2[j + 1].Split(';'), ePT);
                                DrawDim(sPT, ePT);
                            }
                        }
                    }
                    AcadLWPolyline detailCurve2 = AcadDoc.ModelSpace.AddLightWeightPolyline(points1);
                    detailCurve2.Closed = true;
                    detailCurve2.LinetypeScale = 1;
                    detailCurve2.TransformBy(this.getTransform());
                }
            }
        }

        /// <summary>
        /// 挡水条
        /// </summary>
        public void BaffleDraw()
        {
            // An empty Path, including one that was null in the source object, draws nothing.
            if (Path.Count == 0) return;
            double[] points = new double[Path.Count * 2];

            int j1 = 0;
            foreach (cxPoint3D p in Path)
            {
                // Every vertex is offset by +20 in X and -20 in Y, so (100,50) becomes (120,30).
                // Closed is never set, so this line stays open.
                points[j1] = p.X + 20;
                j1++;
                points[j1] = p.Y - 20;
                j1++;
            }
            AcadLWPolyline detailCurve = AcadDoc.ModelSpace.AddLightWeightPolyline(points);
            detailCurve.LinetypeScale = 1;
            detailCurve.TransformBy(this.getTransform());
        }


        /// <summary>
        /// Reads only the first array element and its first two comma fields, writing them into Pt
        /// in place. Pt must be non-null.
        /// </summary>
        public void Conversion(string[] arr, Position Pt)
        {
            string[] pt = arr[0].Split(',');
            Pt.X = Convert.ToDouble(pt[0]);
            Pt.Y = Convert.ToDouble(pt[1]);
        }
    }
}
