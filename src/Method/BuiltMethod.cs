/*
 * Static helpers that turn panel data from the Model types into AutoCAD drawing content through
 * the AutoCAD COM interface. Contour strings are parsed into Position lists: getArcVert turns
 * corner radii into tangent points and signed arc sweeps, and getArcA resolves three-point arcs,
 * while the get_pline_area overloads supply the signed areas those methods use to tell turning
 * direction. The RotateMethod family builds a translate-and-rotate matrix with MatrixMethod and
 * applies it to a drawn entity; the overloads without ax and ay also apply a mirror transform
 * built by makeMirrorY, and the one with a mirror flag does so only when it is true. DrillMethod
 * draws drilling and slotting outlines into model space or subtracts them from a solid, switching
 * layers through setLayer, and GetViewContent gathers text for views from an XML document. A
 * nested message filter lets COM calls that AutoCAD rejects as busy be retried.
 */
#define OUTAUTO
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using AutoCAD;
using Model;

namespace CadDraw.Method
{
    /// <summary>
    /// Every method is static and works only on its arguments, apart from the path override field,
    /// which is shared by every caller of GetRgeditMethod.
    /// </summary>
    public class BuiltMethod
    {
        /// <summary>
        /// Set this before the first lookup if the registry should be bypassed, because every later
        /// call returns whatever is stored here.
        /// </summary>
        public static string CynenorLibPath = null;
        public const int DrillLineLength = 20;

        /// <summary>
        /// When CynenorLibPath is set, it is returned and the registry is not read. Otherwise
        /// InstallPath is read from the current user's key, which must exist.
        /// </summary>
        public static void GetRgeditMethod(out string CachesPath)
        {
            if (CynenorLibPath != null)
                CachesPath = CynenorLibPath;
            else
            {
            Microsoft.Win32.RegistryKey RegistryCurrentuser = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey RegistryRegedit = RegistryCurrentuser.OpenSubKey("SOFTWARE\\CYNENOR\\JIAJU3D\\2.0");
            // A missing InstallPath value makes GetValue return null, and the ToString call then
            // throws NullReferenceException.
            CachesPath = RegistryRegedit.GetValue("InstallPath").ToString();
            }
        }

        /// <summary>
        /// 获取板件轮廓，确定插入点
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="listposition"></param>
        /// <returns></returns>
        public static bool getShape3D(string shape, List<cxPoint3D> listposition)
        {
            string[] arShape = shape?.Split(';');
            if (arShape == null)
                return false;
            for (int i = 0; i < arShape.Length; i++)
            {
                string item = arShape[i];
                cxPoint3D position = new cxPoint3D();
                position.X = Convert.ToDouble(item.Split(',')[0]);
                position.Y = Convert.ToDouble(item.Split(',')[1]);
                position.Z = Convert.ToDouble(item.Split(',')[2]);
                listposition.Add(position);
            }
            return true;
        }

        /// <summary>
        /// Parses a contour string into listposition as a closed outline with arcs. Each ';' entry
        /// is 'X,Y,R' with an optional sixth field, and on input R is a corner radius. Vertices are
        /// first collected, optionally with X and Y swapped, then optionally fitted to cutl by
        /// cutd, and finally expanded. R = 0 passes through unchanged, a Type 0 corner with a
        /// radius becomes two tangent points, and a Type 1 point is taken as the middle of a
        /// three-point arc. On output a vertex's R holds the signed sweep, in radians, of the arc
        /// starting there.
        /// </summary>
        public static bool getShape2(string shape, List<Position> listposition, bool swapxy = false, double cutl = 0, double cutd = 0)
        {
            string[] arShape = shape?.Split(';');
            if (arShape == null)
                return false;
            // Holds every parsed vertex before the fitting and arc steps, so the bounding box is
            // measured over all input points first.
            List<Position> tempList = new List<Position>();
            for (int i = 0; i < arShape.Length; i++)
            {
                string item = arShape[i];
                Position position = new Position();
                position.X = Convert.ToDouble(item.Split(',')[0]);
                position.Y = Convert.ToDouble(item.Split(',')[1]);
                position.R = Convert.ToDouble(item.Split(',')[2]);
                // Type is set to 1 only when the sixth field is "A". Entries with six or more
                // fields and any other value keep the Type the Position was created with.
                if (item.Split(',').Length > 5)
                {
                    if (item.Split(',')[5] == "A")
                        position.Type = 1;
                }
                else
                    position.Type = 0;
                // Swapping happens per vertex before the bounding box is measured, so cutl and
                // cutd apply to the swapped axes: with swapxy set, cutl limits what the string
                // gave as the Y extent.
                if (swapxy)
                    swapValue(ref position);
                tempList.Add(position);
            }
            // The two calls give the corners of the axis-aligned bounding box. An outline whose
            // points all share one X or all share one Y stops here with false, and nothing is
            // added to listposition.
            Position minPt = getMinPt(tempList), maxPt = getMaxPt(tempList);
            double shapeLen = maxPt.X - minPt.X;
            double shapeWid = maxPt.Y - minPt.Y;
            if (shapeLen == 0 || shapeWid == 0)
                return false;

            // Fitting runs only when both target sizes are positive. Otherwise the vertices keep
            // their parsed coordinates and are not moved to the origin.
            if (cutl > 0 && cutd > 0)
            {
                // If either target exceeds the shape, both axes are stretched so the box becomes
                // exactly cutl by cutd with its corner at 0,0. Example: a 100 by 50 outline with
                // cutl 200 and cutd 40 has X doubled and Y scaled by 0.8, because one larger axis
                // is enough to choose scaling.
                if (cutl > shapeLen || cutd > shapeWid)
                {
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        tempList[i].X = (tempList[i].X - minPt.X) * cutl / shapeLen;
                        tempList[i].Y = (tempList[i].Y - minPt.Y) * cutd / shapeWid;
                    }
                }
                else
                {
                    // Here the target fits inside the shape, so points are shifted to start at 0,0
                    // and any coordinate beyond the target is clamped to it. Example: with cutl 80
                    // and cutd 40, the point (100,50) of a 100 by 50 outline becomes (80,40),
                    // while (30,20) stays as it is.
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        tempList[i].X = tempList[i].X - minPt.X;
                        tempList[i].Y = tempList[i].Y - minPt.Y;
                        if (tempList[i].X > cutl)
                            tempList[i].X = cutl;
                        if (tempList[i].Y > cutd)
                            tempList[i].Y = cutd;
                    }
                }
            }

            #region 生成斜边图形

            // Neighbours wrap around because the outline is closed: the first vertex uses the last
            // as its predecessor, and the last uses the first as its successor.
            for (int i = 0; i < tempList.Count; i++)
            {
                // A plain vertex passes through as it is, and its R of 0 means a straight segment
                // to the next vertex.
                if (tempList[i].R == 0)
                {
                    listposition.Add(tempList[i]);
                }
                else if (tempList[i].R != 0 && tempList[i].Type == 0)
                {
                    // getArcVert replaces the corner with its two tangent points. The first
                    // carries the signed sweep in R and the second has R 0, so the arc runs
                    // between them. The centre in vertArray[2] is not kept, since the two points
                    // and the sweep already fix the arc.
                    Position pt = tempList[i], pt1, pt2;
                    if (i == 0)
                        pt1 = tempList[tempList.Count - 1];
                    else
                        pt1 = tempList[i - 1];
                    if (i == tempList.Count - 1)
                        pt2 = tempList[0];
                    else
                        pt2 = tempList[i + 1];
                    Position[] vertArray = new Position[3];
                    getArcVert(pt, pt1, pt2, vertArray);
                    Position first = vertArray[0], second = vertArray[1];
                    listposition.Add(first);
                    listposition.Add(second);
                }
                else if (tempList[i].R != 0 && tempList[i].Type == 1)
                {
                    Position pt = tempList[i], pt1, pt2;
                    if (i == 0)
                        pt1 = tempList[tempList.Count - 1];
                    else
                        pt1 = tempList[i - 1];
                    if (i == tempList.Count - 1)
                        pt2 = tempList[0];
                    else
                        pt2 = tempList[i + 1];
                    // The point is taken as the middle of an arc through its neighbours. When
                    // getArcA finds a circle, the point itself is dropped and the sweep is written
                    // onto the last vertex already in listposition, which is the arc's start.
                    Position ptc = new Position();
                    double r = 0;
                    if (getArcA(pt1, pt, pt2, ref ptc, ref r))
                    {
                        // When listposition is still empty, as at index 0 with an empty list, the
                        // predecessor (the last vertex of tempList) is added first with R cleared,
                        // so the sweep has a start vertex to sit on. This changes R on that same
                        // object in tempList.
                        if (listposition.Count == 0)
                        {
                            pt1.R = 0;
                            listposition.Add(pt1);
                        }
                        listposition[listposition.Count - 1].R = ptc.R;
                    }
                    else
                    {
                        // Collinear neighbours give no circle, so the point is kept as an ordinary
                        // vertex with R 0.
                        pt.R = 0;
                        listposition.Add(pt);
                    }
                }
            }
            #endregion
            return true;
        }
        /// <summary>
        /// Returns a new Position holding the smallest X and the smallest Y found, which may come
        /// from different vertices, with R 0. An empty list gives 0,0 rather than an error.
        /// </summary>
        public static Position getMinPt(List<Position> VertList)
        {
            Position minPt = new Position();
            minPt.X = 0;
            minPt.Y = 0;
            minPt.R = 0;
            if (VertList.Count == 0)
                return minPt;
            double minX = VertList[0].X;
            double minY = VertList[0].Y;
            for (int i = 1; i < VertList.Count; i++)
            {
                if (VertList[i].X < minX)
                    minX = VertList[i].X;
                if (VertList[i].Y < minY)
                    minY = VertList[i].Y;
            }
            minPt.X = minX;
            minPt.Y = minY;
            return minPt;
        }
        /// <summary>
        /// Counterpart of getMinPt: the largest X and the largest Y, possibly from different
        /// vertices, with 0,0 for an empty list.
        /// </summary>
        public static Position getMaxPt(List<Position> VertList)
        {
            Position maxPt = new Position();
            maxPt.X = 0;
            maxPt.Y = 0;
            maxPt.R = 0;
            if (VertList.Count == 0)
                return maxPt;
            double maxX = VertList[0].X;
            double maxY = VertList[0].Y;
            for (int i = 1; i < VertList.Count; i++)
            {
                if (VertList[i].X > maxX)
                    maxX = VertList[i].X;
                if (VertList[i].Y > maxY)
                    maxY = VertList[i].Y;
            }
            maxPt.X = maxX;
            maxPt.Y = maxY;
            return maxPt;
        }

        /// <summary>
        /// 计算多段线面积
        /// </summary>
        /// <param name="pt_arrayi"></param>
        /// <returns></returns>
        public static double get_pline_area(Position[] pt_arrayi)
        {
            // Signed area by the trapezoid rule over consecutive vertices, closed back to the
            // first. The sign gives the winding: the counter-clockwise square (0,0), (1,0), (1,1),
            // (0,1) sums to -1, and the same square in clockwise order sums to +1. Fewer than
            // three points give 0.
            double area = 0;
            if (pt_arrayi.Length < 3) return 0;
            double ytemp = pt_arrayi[0].Y;
            double xtemp = pt_arrayi[0].X;
            for (int i = 1; i < pt_arrayi.Length; i++)
            {
                double x = pt_arrayi[i].X;
                double y = pt_arrayi[i].Y;
                // Each edge adds (previous y + y) × (x − previous x) / 2, the signed area of the
                // strip between that edge and the X axis. Edges running toward −X subtract.
                area += (ytemp + y) * (x - xtemp) / 2;
                xtemp = x;
                ytemp = y;
            }
            double lastx = pt_arrayi[0].X;
            double lasty = pt_arrayi[0].Y;
            // The closing edge from the last vertex back to the first completes the loop. Without
            // it the sum would cover an open chain only.
            area += (ytemp + lasty) * (lastx - xtemp) / 2;
            return area;
        }
        /// <summary>
        /// Same signed trapezoid area as the array overload above, taken over a list.
        /// </summary>
        public static double get_pline_area(List<Position> pt_arrayi)
        {
            double area = 0;
            if (pt_arrayi.Count < 3) return 0;
            double ytemp = pt_arrayi[0].Y;
            double xtemp = pt_arrayi[0].X;
            for (int i = 1; i < pt_arrayi.Count; i++)
            {
                double x = pt_arrayi[i].X;
                double y = pt_arrayi[i].Y;
                area += (ytemp + y) * (x - xtemp) / 2;
                xtemp = x;
                ytemp = y;
            }
            double lastx = pt_arrayi[0].X;
            double lasty = pt_arrayi[0].Y;
            area += (ytemp + lasty) * (lastx - xtemp) / 2;
            return area;
        }

        /// <summary>
        /// Wraps the three points into an array for get_pline_area. The result is positive when
        /// pt1, pt2, pt3 turn clockwise, negative when they turn counter-clockwise, and 0 when they
        /// lie on one line. getArcVert and getArcA compare such signs to choose an arc's direction.
        /// </summary>
        public static double getTriArea(Position pt1, Position pt2, Position pt3)
        {
            Position[] tris = new Position[3];
            tris[0] = pt1;
            tris[1] = pt2;
            tris[2] = pt3;
            return get_pline_area(tris);
        }

        /// <summary>
        /// 根据过切圆弧起始点和过冲量R，计算得出另外两个点和过冲圆心坐标
        /// </summary>
        /// <returns></returns>
        public static void getArcVert(Position pt, Position pt1, Position pt2, Position[] pointArray)
        {
            Position p1 = new Position();
            Position p2 = new Position();
            Position pc = new Position();
            // The sign of area records whether the path pt1 → pt → pt2 turns clockwise (positive)
            // or counter-clockwise. It sets the sign of the opening angle and the arc direction
            // checked later.
            double area = getTriArea(pt1, pt, pt2);
            // angle1 and angle2 are the directions from the corner to its previous and next
            // vertices. Their average is used as the bisector direction along which the centre is
            // placed.
            double angle1 = Math.Atan2(pt1.Y - pt.Y, pt1.X - pt.X);
            double angle2 = Math.Atan2(pt2.Y - pt.Y, pt2.X - pt.X);
            double bisectAngle = (angle1 + angle2) / 2;
            // The opening angle is taken as angle1 − angle2 for counter-clockwise turns and the
            // reverse for clockwise ones.
            double angle = angle1 - angle2;
            if (area > 0)
                angle = angle2 - angle1;
            // dist = R / sin(half angle) is the distance from the corner to a circle of radius R
            // touching both edges, and tan = R / tan(half angle) is the distance from the corner
            // to each touching point. Example: corner (0,0) with neighbours (10,0) and (0,10) and
            // R 2 gives area +50 and angle π/2. dist ≈ 2.83 puts the centre at (2,2), and tan 2
            // gives p1 (2,0) and p2 (0,2).
            double dist = pt.R / Math.Sin(angle / 2);
            pc.X = pt.X + dist * Math.Cos(bisectAngle);
            pc.Y = pt.Y + dist * Math.Sin(bisectAngle);
            pc.R = 0;
            double tan = pt.R / Math.Tan(angle / 2);
            p1.X = pt.X + tan * Math.Cos(angle1);
            p1.Y = pt.Y + tan * Math.Sin(angle1);
            p2.X = pt.X + tan * Math.Cos(angle2);
            p2.Y = pt.Y + tan * Math.Sin(angle2);
            p2.R = 0;
            // The sweep is first taken as the plain difference of the tangent points' directions
            // from the centre. In the example that is π − (−π/2) = 3π/2, the long way round.
            angle1 = Math.Atan2(p1.Y - pc.Y, p1.X - pc.X);
            angle2 = Math.Atan2(p2.Y - pc.Y, p2.X - pc.X);
            angle = angle2 - angle1;
            // m1 is the midpoint of that trial arc. If triangle p1, m1, p2 turns the opposite way
            // from the corner, the arc bulges to the wrong side and must be redone.
            Position m1 = new Position();
            m1.X = pc.X + pt.R * Math.Cos(angle1 + angle / 2);
            m1.Y = pc.Y + pt.R * Math.Sin(angle1 + angle / 2);
            double area1 = getTriArea(p1, m1, p2);
            // With opposite signs, both directions are moved into 0..2π and the difference is
            // retaken, and if the midpoint is still on the wrong side the sweep is negated. In the
            // example angle1 becomes 3π/2 and the sweep −π/2, with midpoint about (0.59,0.59).
            // That triangle's area is positive like the corner's, so p1.R ends as −π/2.
            if (area * area1 < 0)
            {
                if (angle1 < 0)
                    angle1 += 2 * Math.PI;
                if (angle2 < 0)
                    angle2 += 2 * Math.PI;
                angle = angle2 - angle1;
                m1.X = pc.X + pt.R * Math.Cos(angle1 + angle / 2);
                m1.Y = pc.Y + pt.R * Math.Sin(angle1 + angle / 2);
                area1 = getTriArea(p1, m1, p2);
                if (area * area1 < 0)
                    angle = -angle;
            }
            // The sweep is stored in p1.R, so the arc starts at p1. pointArray needs at least
            // three slots and receives p1, p2 and the centre in that order.
            p1.R = angle;
            pointArray[0] = p1;
            pointArray[1] = p2;
            pointArray[2] = pc;
        }

        /// <summary>
        /// 计算pos在给定原点orgin和角度angle的局部坐标系
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="pos0"></param>
        /// <param name="pos"></param>
        public static void getLocal(double[] origin, double angle, double[] pos0, double[] pos)
        {
            // The placement matrix moves to origin and rotates about Z. Its inverse maps the world
            // point pos0 back into that local frame, and the result is written into pos. angle is
            // in degrees.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            double[,] resultMatrix = new double[4, 4];
            MatrixMethod.getInverse(MyMatrix, resultMatrix);
            MatrixMethod.transformVect(resultMatrix, pos0, pos);
        }

        /// <summary>
        /// 三维盒子旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, Acad3DSolid box1)
        {
            // Translation to origin plus a Z rotation in degrees, followed by a second transform
            // built by makeMirrorY. Both are applied in this order, so swapping them changes
            // where the solid ends up.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }
        /// <summary>
        /// A call with just origin, angle and a solid resolves to the three-parameter overload
        /// above, which mirrors, because C# prefers the candidate needing no default values. This
        /// overload is reached only when ax or ay is given, and it rotates about all three axes
        /// without mirroring.
        /// </summary>
        public static void RotateMethod(double[] origin, double angle, Acad3DSolid box1, double ax = 0, double ay = 0)
        {
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            // ax and ay are in degrees like angle, and each is converted to radians before
            // setRotationRadians.
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }

        /// <summary>
        /// 点旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="p"></param>
        public static void RotateMethod(double[] origin, double angle, AcadPoint p)
        {
            // Same translate, rotate and mirror sequence as the solid overload, applied to a point
            // object.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            p.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            p.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 块参照旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadBlockReference box1, bool mirror = true)
        {
            // A plain three-argument call on a block reference goes to the overload further down
            // that always mirrors. This one is chosen when a bool is passed for mirror, and false
            // skips the mirror step.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
            if (mirror)
            {
                double[,] MyMatrix1 = new double[4, 4];
                MatrixMethod.makeMirrorY(MyMatrix1);
                box1.TransformBy(MyMatrix1);
            }
        }
        public static void RotateMethod(double[] origin, double angle, AcadBlockReference box1, double ax = 0, double ay = 0)
        {
            // Chosen when doubles are passed for ax or ay. It never mirrors.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }

        /// <summary>
        /// 文字旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadText box1, double ax = 0, double ay = 0)
        {
            // Passing ax or ay selects this unmirrored version. A plain three-argument call on
            // text goes to the mirrored overload near the end of the group.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }

        /// <summary>
        /// 多段线旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadLWPolyline box1, double ax = 0, double ay = 0)
        {
            // No mirror step here. RotatePline is the polyline version that mirrors after
            // rotating.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }

        /// <summary>
        /// 标注旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadDimAligned[] box1, double ax = 0, double ay = 0)
        {
            // One matrix is built and applied to every dimension in turn, so all of them move
            // together about the same origin. An empty array leaves everything unchanged.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            for (int i = 0; i < box1.Length; i++)
            {
                box1[i].TransformBy(MyMatrix);
            }
        }

        /// <summary>
        /// 三维多段线旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, Acad3DPolyline box1, double ax = 0, double ay = 0)
        {
            // Same transform as the other ax/ay overloads, with no mirror.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }

        /// <summary>
        /// 块参照旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadBlockReference box1)
        {
            // Exact three-argument calls on a block reference land here rather than on the
            // overloads with defaults, so they always mirror.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 多段线旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotatePline(double[] origin, double angle, AcadLWPolyline box1)
        {
            // Polylines use a separate method name for the mirrored form. Unlike the ax/ay
            // RotateMethod overload for AcadLWPolyline, this one mirrors after rotating.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 标注旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadDimAligned box1)
        {
            // Single-dimension version that mirrors. The array overload above does not.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 梯形线旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadLine box1)
        {
            // Lines get the same two-step transform, with the mirror applied after the rotation
            // has been applied.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }
        /// <summary>
        /// 圆旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateMethod(double[] origin, double angle, AcadCircle box1)
        {
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 文字生成后旋转并镜像
        /// </summary>
        public static void RotateMethod(double[] origin, double angle, AcadText box1)
        {
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        public static void RotateMethod(double[] origin, double angle, AcadMText box1)
        {
            // Multiline text gets the same translate, rotate and mirror sequence as single-line
            // text.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, 0.0, 0.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);

            double[,] MyMatrix1 = new double[4, 4];
            MatrixMethod.makeMirrorY(MyMatrix1);
            box1.TransformBy(MyMatrix1);
        }

        /// <summary>
        /// 判断板件放置面
        /// </summary>
        /// <param name="width"></param>
        /// <param name="length"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static int Direction(double width, double length, double height)
        {
            // Classifies a panel by which size is smallest or by the order of its three sizes,
            // with ties settled by the earlier test. Example: width 600, length 400, height 18
            // gives 1. Width 18, length 400, height 600 gives 2, and width 400, length 18, height
            // 600 gives 3. Every ordering of real numbers is covered, so 0 comes back only when a
            // NaN makes all comparisons false.
            if (height <= width && height <= length)
            {
                return 1;
            }
            else if (width <= length && length <= height)
            {
                return 2;
            }
            else if (length <= width && width <= height)
            {
                return 3;
            }
            else if (length <= height && height <= width)
            {
                return 4;
            }
            else if (width <= height && height <= length)
            {
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// 计算多段线面积
        /// </summary>
        /// <param name="pathLine">参数为数组：X坐标，Y坐标和膨胀值</param>
        /// <returns></returns>
        public static double get_pline_area(double[] pathLine)
        {
            // The array holds flattened vertices of three values each. Only X and Y are read, so
            // arcs given by the third value count as straight chords. An empty array, or one whose
            // length is one more than a multiple of three, throws IndexOutOfRangeException.
            double area = 0;
            double ytemp = pathLine[1];
            double xtemp = pathLine[0];
            //多段线面积计算
            for (int i = 3; i < pathLine.Length;)
            {
                //pathlist[i]是X坐标 pathlist[i+1]是Y坐标 pathlist[i+2]是膨胀值
                double x = pathLine[i];
                double y = pathLine[i + 1];
                area += (ytemp + y) * (x - xtemp) / 2;
                xtemp = x;
                ytemp = y;
                i += 3;
            }
            double lastx = pathLine[0];
            double lasty = pathLine[1];
            area += (ytemp + lasty) * (lastx - xtemp) / 2;
            return area;
        }
        /// <summary>
        /// Inserts Layername into the viewport's existing ACAD extended data, two entries before
        /// its end, and then redraws the viewport.
        /// </summary>
        public static void HideLayer(AutoCAD.AcadDocument AcadDoc, AutoCAD.AcadPViewport viewport, string Layername)
        {
            //定义临时数组
            object XDataType = null;
            object XDataValue = null;
            // The viewport must already carry ACAD extended data. Otherwise the as-casts give
            // null, and reading Length throws NullReferenceException.
            viewport.GetXData("ACAD", out XDataType, out XDataValue);
            //读取已设置的XData的类型、值
            Int16[] NewDataType = XDataType as Int16[];
            object[] NewDataValue = XDataValue as object[];
            // Both new arrays are one entry longer. Entries before FruitCount are copied, the new
            // entry goes at FruitCount, and the old last two move up by one. Example: 10 old
            // entries become 11, with 0–7 copied, the name at 8, and old 8 and 9 at 9 and 10.
            Int16[] SettedDataType = new Int16[NewDataType.Length + 1];
            object[] SettedDataValue = new object[NewDataValue.Length + 1];
            int FruitCount = NewDataType.Length - 2;
            for (int RowCount = 0; RowCount < SettedDataType.Length; RowCount++)
            {
                if (RowCount < FruitCount)
                {
                    SettedDataType[RowCount] = NewDataType[RowCount];
                }
                else if (RowCount == FruitCount)
                {
                    // Code 1003 is paired with the layer name at the same index of the value
                    // array. The two loops must agree on that index, or types and values fall out
                    // of step.
                    SettedDataType[RowCount] = 1003;
                }
                else
                {
                    SettedDataType[RowCount] = NewDataType[RowCount - 1];
                }
            }
            for (int RowCount = 0; RowCount < SettedDataValue.Length; RowCount++)
            {
                if (RowCount < FruitCount)
                {
                    SettedDataValue[RowCount] = NewDataValue[RowCount];
                }
                else if (RowCount == FruitCount)
                {
                    SettedDataValue[RowCount] = Layername;
                }
                else
                {
                    SettedDataValue[RowCount] = NewDataValue[RowCount - 1];
                }
            }
            viewport.SetXData(SettedDataType, SettedDataValue);
            //刷新
            AcadDoc.MSpace = false;
            viewport.Display(false);
            viewport.Display(true);
            AcadDoc.MSpace = true;
        }


        /// <summary>
        /// Finds the circle through three points as the crossing of the perpendicular bisectors of
        /// pt1-pt2 and pt2-pt3. ptc gets the centre, with the signed sweep from pt1 to pt3 in
        /// ptc.R, and r gets the radius. Returns false only when the three points lie on one line
        /// within 1e-6.
        /// </summary>
        public static bool getArcA(Model.Position pt1, Model.Position pt2, Model.Position pt3, ref Model.Position ptc, ref double r)
        {
            double x1 = pt1.X;
            double y1 = pt1.Y;
            double x2 = pt2.X;
            double y2 = pt2.Y;
            double x3 = pt3.X;
            double y3 = pt3.Y;
            double x, y;
            bool flag = false;
            double offsetf = 0.000001;

            //三点共线
            if (Math.Abs((x2 - x1) * (y3 - y2) - (x3 - x2) * (y2 - y1)) < offsetf)
            {
                return flag;
            }
            //存在斜率不存在的情况
            //1,2不存在
            if (Math.Abs(y2 - y1) < offsetf)
            {
                double k1 = -(x3 - x2) / (y3 - y2);//AB的斜率
                double xbc = (x2 + x3) / 2;
                double ybc = (y2 + y3) / 2;
                x = (x2 + x1) / 2;
                y = k1 * (x - xbc) + ybc;
            }
            //2,3不存在斜率
            else if (Math.Abs(y3 - y2) < offsetf)
            {
                double k1 = -(x2 - x1) / (y2 - y1);//AB的斜率
                double xab = (x1 + x2) / 2;
                double yab = (y1 + y2) / 2;
                x = (x3 + x2) / 2;
                y = k1 * (x - xab) + yab;
            }
            else
            {
                //通过pt1和pt2确定一条直线，通过pt2和pt3确定另一条直线：
                double k1 = -(x2 - x1) / (y2 - y1);//AB的斜率
                double k2 = -(x3 - x2) / (y3 - y2);//BC的斜率
                double xab = (x1 + x2) / 2;
                double yab = (y1 + y2) / 2;
                double xbc = (x2 + x3) / 2;
                double ybc = (y2 + y3) / 2;
                //由直线方程：公式y = k1*(x - xab) + y1中，将已知的数值代入，并求解出x和y，这样，圆心的坐标就计算出来了
                //拓展：解出x和y的方法为。两条直线方程，联立两个公式，x = (k1*xab - k2*xbc + ybc - yab)/(k1 - k2)
                //然后将x带入其中一个方程中，则可求出y
                x = (k1 * xab - k2 * xbc + ybc - yab) / (k1 - k2);
                y = k1 * (x - xab) + yab;
            }
            //求半径
            double xa = x2 - x;
            double ya = y2 - y;
            double za = xa * xa + ya * ya;
            r = Math.Sqrt(za);
            ptc.X = x;
            ptc.Y = y;
            // The trial sweep is the plain difference of the end directions. Its midpoint must lie
            // on the same side of chord pt1–pt3 as pt2, which the sign test of the two triangle
            // areas checks, using the same 0..2π retry and negation as getArcVert.
            double angle1 = Math.Atan2(pt1.Y - ptc.Y, pt1.X - ptc.X);
            double angle2 = Math.Atan2(pt3.Y - ptc.Y, pt3.X - ptc.X);
            double angle = angle2 - angle1;
            //pt1,pt2,pt3的围成的多边形面积
            double area = getTriArea(pt1, pt2, pt3);
            Position pt = new Position();
            pt.X = x + r * Math.Cos(angle1 + angle / 2);
            pt.Y = y + r * Math.Sin(angle1 + angle / 2);
            double area1 = getTriArea(pt1, pt, pt3);
            if (area * area1 < 0)
            {
                if (angle2 < 0)
                    angle2 = 2 * Math.PI + angle2;
                if (angle1 < 0)
                    angle1 = 2 * Math.PI + angle1;
                angle = angle2 - angle1;
                pt.X = x + r * Math.Cos(angle1 + angle / 2);
                pt.Y = y + r * Math.Sin(angle1 + angle / 2);
                area1 = getTriArea(pt1, pt, pt3);
                if (area * area1 < 0)
                    angle = -angle;
            }
            // Example: (1,0), (0,1), (-1,0) give centre (0,0), r 1 and a trial sweep of π with
            // midpoint (0,1). Both triangles have area −1, so ptc.R is π, a counter-clockwise half
            // circle.
            ptc.R = angle;
            return true;
        }

        /// <summary>
        /// 互换横纵坐标
        /// </summary>
        /// <param name="p"></param>
        public static void swapValue(ref Position p)
        {
            // Only X and Y trade values. R and Type stay as they were.
            double tempX = p.X;
            p.X = p.Y;
            p.Y = tempX;
        }

        public static bool Is64BitOperatingSystem()
        {
            // This reports the operating system rather than the process, so it is true for a
            // 32-bit process on 64-bit Windows.
            bool is64bits = Environment.Is64BitOperatingSystem;
            return is64bits;
        }

        /// <summary>
        /// 判断排版组合类型
        /// </summary>
        /// <param name="cg"></param>
        /// <returns>0-自由组合 1-平摊 2-异形单板</returns>
        public static int isOnePanel(Model.ComposeGroup cg)
        {
            // More than one single group, or any group head, counts as a free combination (0).
            // Otherwise the single group's first object decides by substring of its type text:
            // "矩形板" gives 1, checked before "异形板", which gives 2. A group with several objects
            // gives 0, and an empty Object list throws when index 0 is read.
            if (cg.SingleGroup.Count > 1 || cg.GroupHead != null)
                return 0;
            foreach (Model.SingleGroup sg in cg.SingleGroup)
            {
                if (sg.Object.Count > 1)
                    return 0;
                if (sg.Object[0].ObjType.Contains("矩形板"))
                    return 1;
                if (sg.Object[0].ObjType.Contains("异形板"))
                    return 2;
            }
            return 0;
        }
        /// <summary>
        /// 是否为空组
        /// </summary>
        /// <param name="cg"></param>
        /// <returns></returns>
        public static bool isNullGroup(Model.ComposeGroup cg)
        {
            // True when every single group has no objects, including when there are no single
            // groups at all. The first non-empty group ends the search with false.
            foreach (Model.SingleGroup sg in cg.SingleGroup)
            {
                if (sg.Object.Count > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取视图视角
        /// </summary>
        /// <param name="ViewName">视角名称</param>
        /// <param name="GoodsType">成品类型</param>
        /// <returns>视角矩阵</returns>
        public static double[] getViewAngle(string ViewName, string GoodsType, double az)
        {
            // Returns a view-direction vector for the named view, and unknown names leave all
            // three components 0. For goods type "榻榻米" the front/back and top/bottom names trade
            // vectors, so "上" gives (0,-1,0) and "前" gives (0,0,1). The diagonal views are not
            // normalised: for example "东南" gives (1,-1,1).
            double[] a = new double[3];
            if ((ViewName == "前" && GoodsType != "榻榻米") || (GoodsType == "榻榻米" && ViewName == "上"))
            {
                a[0] = 0;
                a[1] = -1;
                a[2] = 0;
            }
            else if ((ViewName == "后" && GoodsType != "榻榻米") || (GoodsType == "榻榻米" && ViewName == "下"))
            {
                a[0] = 0;
                a[1] = 1;
                a[2] = 0;
            }
            else if (ViewName == "左")
            {
                a[0] = -1;
                a[1] = 0;
                a[2] = 0;
            }
            else if (ViewName == "右")
            {
                a[0] = 1;
                a[1] = 0;
                a[2] = 0;
            }
            else if ((ViewName == "上" && GoodsType != "榻榻米") || (GoodsType == "榻榻米" && ViewName == "前"))
            {
                a[0] = 0;
                a[1] = 0;
                a[2] = 1;
            }
            else if ((ViewName == "下" && GoodsType != "榻榻米") || (GoodsType == "榻榻米" && ViewName == "后"))
            {
                a[0] = 0;
                a[1] = 0;
                a[2] = -1;
            }
            else if (ViewName == "东南")
            {
                a[0] = 1;
                a[1] = -1;
                a[2] = 1;
            }
            else if (ViewName == "西南")
            {
                a[0] = -1;
                a[1] = -1;
                a[2] = 1;
            }
            else if (ViewName == "东北")
            {
                a[0] = 1;
                a[1] = 1;
                a[2] = 1;
            }
            else if (ViewName == "西北")
            {
                a[0] = -1;
                a[1] = 1;
                a[2] = 1;
            }
            return a;
        }

        /// <summary>
        /// 获取视图上的值（不可见）
        /// </summary>
        /// <param name="xmldoc"></param>
        /// <param name="exps"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static string GetViewContent(XmlDocument xmldoc, string exps, string split)
        {
            // exps has the form 'path;attributes'. The path is split on '、' or '#' into XPath
            // steps: a single step is read here, and longer paths go through GetContent.
            // attributes is one attribute name, "#Count" for the number of matched nodes, or a
            // comma list of these. Each node's text is followed by split, and one trailing
            // character is removed at the end. Any exception returns the text gathered so far,
            // untrimmed.
            string content = "";
            try
            {
                string[] arr = exps.Split(';');
                // Anything other than exactly one ';' gives an empty result.
                if (arr.Length != 2)
                    return "";
                string left = arr[0], right = arr[1];
                string[] expsArr = left.Split('、', '#');
                if (expsArr.Length == 0)
                    return "";
                if (expsArr.Length == 1)
                {
                    XmlNodeList nodes = xmldoc.SelectNodes(expsArr[0]);
                    foreach (XmlNode node in nodes)
                    {
                        string contentStr = "";
                        // Example: attributes "W,#Count,H" on one of 3 matched nodes with W=600
                        // and H=720 builds "600*3*720". A missing attribute is skipped with no
                        // placeholder, and the last '*' is trimmed.
                        if (right.Contains(","))
                        {
                            string[] arrRight = right.Split(',');
                            foreach (string item in arrRight)
                            {
                                switch (item)
                                {
                                    case "#Count":
                                        contentStr += nodes.Count + "*";
                                        continue;
                                }
                                XmlNode attr = node.Attributes.GetNamedItem(item);
                                if (attr == null)
                                    continue;
                                contentStr += attr.Value + "*";
                            }
                            if (contentStr.Contains("*") && contentStr.Length > 0)
                            {
                                contentStr = contentStr.Substring(0, contentStr.Length - 1);
                            }
                        }
                        else
                        {
                            // With a single attribute, a node lacking it is skipped entirely:
                            // continue moves on to the next node before anything is appended.
                            switch (right)
                            {
                                case "#Count":
                                    contentStr += nodes.Count;
                                    break;
                                default:
                                    XmlNode attr = node.Attributes.GetNamedItem(right);
                                    if (attr == null)
                                        continue;
                                    contentStr += attr.Value;
                                    break;
                            }
                        }
                        // The three overlay tags in full-width parentheses are removed, so values
                        // differing only by them collapse into one entry.
                        if (contentStr.Contains("全盖") || contentStr.Contains("半盖") || contentStr.Contains("内嵌"))
                        {
                            contentStr = contentStr.Replace("（全盖）", "");
                            contentStr = contentStr.Replace("（半盖）", "");
                            contentStr = contentStr.Replace("（内嵌）", "");
                        }
                        // De-duplication is by substring, so a value already contained anywhere in
                        // content is not added again. As a result an empty value is never added,
                        // and "60" is dropped once "600" is present.
                        if (!content.Contains(contentStr))
                        {
                            content += contentStr + split;
                        }
                    }
                }
                else
                {
                    // For multi-step paths, GetContent returns the joined text, which is split
                    // apart again, reduced to distinct values and rejoined with split.
                    XmlNodeList nodes = xmldoc.SelectNodes(expsArr[0]);
                    string text = GetContent(nodes, expsArr, 1, right, split);
                    string[] texts = text.Split(new[] { split }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> newTexts = texts.Select(a => a).Distinct().ToList();
                    foreach (string item in newTexts)
                    {
                        content += item + split;
                    }
                }
                if (content.Length > 0)
                {
                    content = content.Substring(0, content.Length - 1);
                }
            }
            catch (Exception)
            {
            }
            return content;
        }
        public static void GetVar(Model.Object ob, out double Length, out double Width, out double Thickness)
        {
            Length = 0;
            Width = 0;
            Thickness = 0;
            List<Model.Var> vars = ob.Var;
            foreach (Model.Var item in vars)
            {
                if (item.NickName == "Length")
                    Length = Convert.ToDouble(item.Value);
                else if (item.NickName == "Width")
                    Width = Convert.ToDouble(item.Value);
                else if (item.NickName == "Thickness")
                    Thickness = Convert.ToDouble(item.Value);
            }
        }

        /// <summary>
        /// Makes the layer named LayerName active, or creates it if there is none. Returns false if
        /// AutoCAD throws.
        /// </summary>
        public static bool setLayer(AcadDocument AcadDoc, string LayerName)
        {
            try
            {
                AcadLayers lyrs = AcadDoc.Layers;
                // The flag starts true and is cleared when a layer with exactly this name is found
                // and activated. If it is still true after the loop, the layer is added and
                // activated instead.
                bool exists = true;
                foreach (AcadLayer lyr in lyrs)
                {
                    if (lyr.Name == LayerName)
                    {
                        exists = false;
                        AcadDoc.ActiveLayer = lyr;
                        break;
                    }
                }
                if (exists)
                {
                    AcadLayer lyr = AcadDoc.Layers.Add(LayerName);
                    AcadDoc.ActiveLayer = lyr;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 根据排版组合，创建开孔辅助线，可分为组合大板排版辅助线、铝蜂巢板块排版辅助线和块件排版辅助线
        /// </summary>
        /// <param name="AcadDoc"></param>
        /// <param name="origin"></param>
        /// <param name="ob"></param>
        /// <param name="fx">辅助线放置面</param>
        /// <param name="MapDir">图形方向</param>
        public static void DrillMethod(AcadDocument AcadDoc, double[] origin, Model.Object ob, int fx, string MapDir)
        {
            // Any exception ends the whole pass silently. Outlines drawn before it stay in place,
            // later items are not drawn, and the caller is not told.
            try
            {
                if (ob == null)
                    return;
                foreach (Model.DrillData dd in ob.DrillData)
                {
                    foreach (Model.SpecialDrill item in dd.SpecialDrill)
                    {
                        // The position defaults to the drill's Transform x, y, z. The MapDir
                        // branches below replace it with the table values XA, YA and ZA, mapped to
                        // the layout's orientation.
                        Model.Transform transform = item.Transform;
                        double x = Convert.ToDouble(transform.x);
                        double y = Convert.ToDouble(transform.y);
                        double z = Convert.ToDouble(transform.z);
                        // vbar flips Y against the panel length from ob.Transform: a hole at YA
                        // 100 on a panel 600 long is drawn at y 500.
                        if (MapDir == "vbar")
                        {
                            x = Convert.ToDouble(item.XA);
                            y = Convert.ToDouble(ob.Transform.length) - Convert.ToDouble(item.YA);
                            z = Convert.ToDouble(item.ZA);
                        }
                        else if (MapDir == "hbar")
                        {
                            // In hbar mode a slot's table start (XA, YA) and end (XE, YE), sharing
                            // one Z, are copied into transform's endpoint fields, which the slot
                            // drawing below reads. The face becomes the table Face as an integer.
                            if (item.Name == "开槽")
                            {
                                transform.x1 = item.XA;
                                transform.y1 = item.YA;
                                transform.z1 = item.Z;
                                transform.x2 = item.XE;
                                transform.y2 = item.YE;
                                transform.z2 = item.Z;
                                item.Transform.face = Convert.ToInt32(item.Face);
                            }
                            else
                            {
                                x = Convert.ToDouble(item.XA);
                                y = Convert.ToDouble(item.YA);
                                z = Convert.ToDouble(item.ZA);
                                //每个辅助线的Face读表的那个Face才是准确面，需要进行转换
                                if (item.Transform.face == 1)
                                {
                                    item.Transform.face = 4;
                                }
                                else if (item.Transform.face == 0)
                                {
                                    item.Transform.face = 5;
                                }
                                else
                                {
                                    item.Transform.face = Convert.ToInt32(item.Face);
                                }
                            }
                        }
                        else if (MapDir == "dbar")
                        {
                            // dbar swaps the table X and Y and exchanges faces 4 with 1 and 5 with
                            // 0, leaving other faces alone. The faces are rewritten on
                            // item.Transform itself, so later tests in this loop see the new
                            // value, and so does any later call on the same object.
                            x = Convert.ToDouble(item.YA);
                            y = Convert.ToDouble(item.XA);
                            z = Convert.ToDouble(item.ZA);
                            if (item.Transform.face == 4)
                            {
                                item.Transform.face = 1;
                            }
                            else if (item.Transform.face == 1)
                            {
                                item.Transform.face = 4;
                            }
                            else if (item.Transform.face == 5)
                            {
                                item.Transform.face = 0;
                            }
                            else if (item.Transform.face == 0)
                            {
                                item.Transform.face = 5;
                            }
                        }
                        // Slots are drawn from transform's endpoints. In hbar mode these were just
                        // copied from the table, and in vbar and dbar they are used as stored.
                        if (item.Name == "开槽")
                        {
                            double diam = Convert.ToDouble(item.Diam);
                            double depth = Convert.ToDouble(item.Depth);
                            double length = Convert.ToDouble(item.Length);
                            double[] point1 = new double[3];
                            point1[0] = Convert.ToDouble(transform.x1);
                            point1[1] = Convert.ToDouble(transform.y1);
                            point1[2] = Convert.ToDouble(transform.z1);
                            double[] point2 = new double[3];
                            point2[0] = Convert.ToDouble(transform.x2);
                            point2[1] = Convert.ToDouble(transform.y2);
                            point2[2] = Convert.ToDouble(transform.z2);
                            //组合大板和铝蜂巢板块直接生成开槽辅助线
                            if (MapDir == "vbar" || MapDir == "dbar" || MapDir == "hbar")
                            {
                                // The layer name carries the slot diameter and depth, so each
                                // distinct size goes on its own layer, which setLayer creates on
                                // first use.
                                setLayer(AcadDoc, "ROUTER" + diam.ToString() + "T" + depth.ToString());
                                // Outlines are drawn only when fx is 1. Other fx values switch the
                                // layer but draw nothing.
                                if (fx == 1)
                                {
                                    // Ends that differ only in X mean a slot along X, drawn as a
                                    // closed rectangle diam wide, centred on the line. Example:
                                    // ends (100,50) and (300,50) with diam 8 give corners
                                    // (100,54), (300,54), (300,46), (100,46) and back to the
                                    // start.
                                    if (point1[0] != point2[0] && point1[1] == point2[1] && point1[2] == point2[2])
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0] + (point2[0] - point1[0]) / 2;
                                        insertPt[1] = point1[1];
                                        double[] polyLinePts = new double[10];
                                        polyLinePts[0] = point1[0];
                                        polyLinePts[1] = point1[1] + diam / 2;
                                        polyLinePts[2] = point2[0];
                                        polyLinePts[3] = point2[1] + diam / 2;
                                        polyLinePts[4] = point2[0];
                                        polyLinePts[5] = point2[1] - diam / 2;
                                        polyLinePts[6] = point1[0];
                                        polyLinePts[7] = point1[1] - diam / 2;
                                        polyLinePts[8] = point1[0];
                                        polyLinePts[9] = point1[1] + diam / 2;
                                        AcadLWPolyline plyLine = AcadDoc.ModelSpace.AddLightWeightPolyline(polyLinePts);
                                        plyLine.Closed = true;
                                    }
                                    else
                                    {
                                        // Any other pair of ends is treated as a slot along Y,
                                        // widened by half the diameter on each side in X. The
                                        // fifth vertex repeats the first.
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0];
                                        insertPt[1] = point1[1] + (point2[1] - point1[1]) / 2;
                                        double[] polyLinePts = new double[10];
                                        polyLinePts[0] = point1[0] + diam / 2;
                                        polyLinePts[1] = point1[1];
                                        polyLinePts[2] = point2[0] + diam / 2;
                                        polyLinePts[3] = point2[1];
                                        polyLinePts[4] = point2[0] - diam / 2;
                                        polyLinePts[5] = point2[1];
                                        polyLinePts[6] = point1[0] - diam / 2;
                                        polyLinePts[7] = point1[1];
                                        polyLinePts[8] = point1[0] + diam / 2;
                                        polyLinePts[9] = point1[1];
                                        AcadLWPolyline plyLine = AcadDoc.ModelSpace.AddLightWeightPolyline(polyLinePts);
                                    }
                                }
                            }
                            //块件生成开槽辅助线
                            else if (MapDir == "panel")
                            {
                                // In panel mode the outline comes straight from the table start
                                // and end, offset by half the diameter in Y. Its points are filled
                                // only for faces 2 and 3, and the four points are then joined and
                                // closed.
                                setLayer(AcadDoc, "ROUTER" + diam.ToString() + "T" + depth.ToString());
                                double[] polyLinePts = new double[8];
                                if (item.Transform.face == 2 || item.Transform.face == 3)
                                {
                                    polyLinePts[1] = Convert.ToDouble(item.YA) - diam / 2;
                                    polyLinePts[0] = Convert.ToDouble(item.XA);
                                    polyLinePts[3] = Convert.ToDouble(item.YA) + diam / 2;
                                    polyLinePts[2] = Convert.ToDouble(item.XA);
                                    polyLinePts[5] = Convert.ToDouble(item.YE) + diam / 2;
                                    polyLinePts[4] = Convert.ToDouble(item.XE);
                                    polyLinePts[7] = Convert.ToDouble(item.YE) - diam / 2;
                                    polyLinePts[6] = Convert.ToDouble(item.XE);
                                }
                                AcadLWPolyline plyLine = AcadDoc.ModelSpace.AddLightWeightPolyline(polyLinePts);
                                plyLine.Closed = true;
                            }
                        }
                        else
                        {
                            // Holes go on layer "VERTICAL" plus the depth. In the bar modes only
                            // face 0 holes are drawn, as circles of half the diameter at z 0 on
                            // the mapped x and y.
                            double diam = Convert.ToDouble(item.Diam);
                            double depth = Convert.ToDouble(item.Depth);
                            double[] center = new double[3];
                            center[0] = x;
                            center[1] = y;
                            center[2] = z + depth / 2;
                            if (MapDir == "vbar" || MapDir == "dbar" || MapDir == "hbar")
                            {
                                setLayer(AcadDoc, "VERTICAL" + depth.ToString());
                                if (item.Transform.face == 0)
                                {
                                    center[2] = 0;
                                    AcadDoc.ModelSpace.AddCircle(center, diam / 2);
                                }
                            }
                            else
                            {
                                //block里绘制辅助线是最正放的状态，并不是现在的放置状态，所以要根据faceNew确定辅助线的位置
                                //给定值前面来的Face == 0 是请求返回的Face，要用faceNew来确定辅助线的位置
                                if (ob.CncCode.Code1 == null && ob.CncCode.Code2 != null && MapDir == "panel" && (item.Face == "0" || item.Face == "1") || (ob.CncCode.Code1 != null && ob.CncCode.Code2 != null && item.Face == "1"))
                                {
                                    double[] center1 = new double[3];
                                    center1[0] = Convert.ToDouble(item.XA);
                                    center1[1] = Convert.ToDouble(item.YA);
                                    center1[2] = 0;
                                    setLayer(AcadDoc, "VERTICAL" + depth.ToString());
                                    AcadDoc.ModelSpace.AddCircle(center1, diam / 2);
                                }
                                else if (ob.CncCode.Code1 != null && ob.CncCode.Code2 == null && MapDir == "panel" && (item.Face == "0" || item.Face == "1"))
                                {
                                    double[] center1 = new double[3];
                                    center1[0] = Convert.ToDouble(item.XA);
                                    center1[1] = Convert.ToDouble(item.YA);
                                    center1[2] = 0;
                                    setLayer(AcadDoc, "VERTICAL" + depth.ToString());
                                    AcadDoc.ModelSpace.AddCircle(center1, diam / 2);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 块件三维视图开孔辅助线
        /// </summary>
        /// <param name="AcadDoc"></param>
        /// <param name="origin"></param>
        /// <param name="ob"></param>
        /// <param name="fx">辅助线放置方位，1前，2左，3右，4上，5下</param>
        /// <param name="MapDir">视图排版方向</param>
        public static void DrillMethod(AcadDocument AcadDoc, double[] origin, Model.Object ob, Acad3DSolid box1, int fx, string MapDir)
        {
            // Each slot or hole becomes a temporary box or cylinder that is subtracted from box1,
            // so the solid is changed in place. Any exception stops the remaining items silently,
            // and the cuts already made are kept.
            try
            {
                if (ob == null)
                    return;
                foreach (Model.DrillData dd in ob.DrillData)
                {
                    foreach (Model.SpecialDrill item in dd.SpecialDrill)
                    {
                        Model.Transform transform = item.Transform;
                        double x = Convert.ToDouble(transform.x);
                        double y = Convert.ToDouble(transform.y);
                        double z = Convert.ToDouble(transform.z);

                        if (item.Name == "开槽")
                        {
                            double diam = Convert.ToDouble(item.Diam);
                            double depth = Convert.ToDouble(item.Depth);
                            double length = Convert.ToDouble(item.Length);
                            double[] point1 = new double[3];
                            point1[0] = Convert.ToDouble(transform.x1);
                            point1[1] = Convert.ToDouble(transform.y1);
                            point1[2] = Convert.ToDouble(transform.z1);
                            double[] point2 = new double[3];
                            point2[0] = Convert.ToDouble(transform.x2);
                            point2[1] = Convert.ToDouble(transform.y2);
                            point2[2] = Convert.ToDouble(transform.z2);

                            // Slot ends come from the Transform endpoints, and a slot whose two
                            // ends are identical is skipped without a cut.
                            if (point1[0] == point2[0] && point1[1] == point2[1] && point1[2] == point2[2])
                            {
                            }
                            else
                            {
                                // fx picks the face group slots are cut from. 1 uses faces 0 and 1
                                // with depth along Z, 2 uses faces 2 and 3 with depth along X, and
                                // any other value uses faces 4 and 5 with depth along Y. Faces
                                // outside the group cut nothing.
                                if (fx == 1)
                                {
                                    if (point1[0] != point2[0] && point1[1] == point2[1] && point1[2] == point2[2])
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0] + (point2[0] - point1[0]) / 2;
                                        insertPt[1] = point1[1];
                                        // AddBox centres the box on insertPt, so the centre sits
                                        // half the depth off the slot line. Face 0 cuts from z1
                                        // down to z1 − depth, and face 1 from z1 up to z1 + depth.
                                        // Along the slot, the centre is the midpoint of the two
                                        // ends.
                                        if (item.Transform.face == 0)
                                        {
                                            //x方向的开槽图形是由 长度 母线直径 深度来控制
                                            insertPt[2] = point1[2] - depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, length, diam, depth);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 1)
                                        {
                                            insertPt[2] = point1[2] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, length, diam, depth);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }
                                    else
                                    {
                                        // Ends that do not differ in X alone are taken as a slot
                                        // along Y, so the box's first two sizes swap to diam, then
                                        // length.
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0];
                                        insertPt[1] = point1[1] + (point2[1] - point1[1]) / 2;
                                        if (item.Transform.face == 0)
                                        {
                                            //y方向的开槽图形是由 母线直径 长度 深度来控制
                                            insertPt[2] = point1[2] - depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, diam, length, depth);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 1)
                                        {
                                            insertPt[2] = point1[2] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, diam, length, depth);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }

                                }
                                else if (fx == 2)
                                {
                                    // Ends that differ only in Z give a slot along Z, cut as a box
                                    // of depth by diam by length in X, Y and Z. Otherwise the slot
                                    // runs along Y and the box is depth by length by diam.
                                    if (point1[2] != point2[2] && point1[0] == point2[0] && point1[1] == point2[1])
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[1] = point1[1];
                                        insertPt[2] = point1[2] + (point2[2] - point1[2]) / 2;
                                        if (item.Transform.face == 2)
                                        {
                                            //x方向的开槽图形是由 长度 母线直径 深度来控制
                                            insertPt[0] = point1[0] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, depth, diam, length);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 3)
                                        {
                                            insertPt[0] = point1[0] - depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, depth, diam, length);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }
                                    else
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[1] = point1[1] + (point2[1] - point1[1]) / 2;
                                        insertPt[2] = point1[2];
                                        if (item.Transform.face == 2)
                                        {
                                            //y方向的开槽图形是由 母线直径 长度 深度来控制
                                            insertPt[0] = point1[0] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, depth, length, diam);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 3)
                                        {
                                            insertPt[0] = point1[0] - depth / 2;
                                            double pointy = Math.Abs(point2[1] - point1[1]);
                                            double pointz = Math.Abs(point2[2] - point1[2]);
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, depth, length, diam);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }
                                }
                                else
                                {
                                    // Here a slot along X is a box of length by depth by diam. Any
                                    // other slot is taken to run along Z and is diam by depth by
                                    // length.
                                    if (point1[0] != point2[0] && point1[1] == point2[1] && point1[2] == point2[2])
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0] + (point2[0] - point1[0]) / 2;
                                        insertPt[2] = point1[2];
                                        if (item.Transform.face == 4)
                                        {
                                            //x方向的开槽图形是由 长度 母线直径 深度来控制
                                            insertPt[1] = point1[1] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, length, depth, diam);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 5)
                                        {
                                            insertPt[1] = point1[1] - depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, length, depth, diam);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }
                                    else
                                    {
                                        double[] insertPt = new double[3];
                                        insertPt[0] = point1[0];
                                        insertPt[2] = point1[2] + (point2[2] - point1[2]) / 2;
                                        if (item.Transform.face == 4)
                                        {
                                            //y方向的开槽图形是由 母线直径 长度 深度来控制
                                            insertPt[1] = point1[1] + depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, diam, depth, length);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                        else if (item.Transform.face == 5)
                                        {
                                            insertPt[1] = point1[1] - depth / 2;
                                            Acad3DSolid drillBox = AcadDoc.ModelSpace.AddBox(insertPt, diam, depth, length);
                                            box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Holes are cylinders of radius diam/2 and height depth. AddCylinder
                            // centres the cylinder on center, so starting at z + depth/2 makes a
                            // face 1 hole run upward from z. Face 0 moves the centre to z −
                            // depth/2 so the hole runs down.
                            double diam = Convert.ToDouble(item.Diam);
                            double depth = Convert.ToDouble(item.Depth);
                            double[] center = new double[3];
                            center[0] = x;
                            center[1] = y;
                            center[2] = z + depth / 2;
                            if (item.Transform.face == 0)
                            {
                                center[2] = z - depth / 2;
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                            else if (item.Transform.face == 1)
                            {
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                            else if (item.Transform.face == 2)
                            {
                                // The quarter turn is about an axis parallel to Y through (x, y,
                                // z), which swings the cylinder's length from Z into X. Faces 2
                                // and 3 turn in opposite directions, so their holes go toward
                                // opposite sides.
                                double[] point1 = new double[3];
                                point1[0] = x;
                                point1[1] = y - diam / 2;
                                point1[2] = z;
                                double[] point2 = new double[3];
                                point2[0] = x;
                                point2[1] = y + diam / 2;
                                point2[2] = z;
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                double rotateAngle = Math.PI / 2;
                                drillBox.Rotate3D(point1, point2, rotateAngle);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                            else if (item.Transform.face == 3)
                            {
                                double[] point1 = new double[3];
                                point1[0] = x;
                                point1[1] = y - diam / 2;
                                point1[2] = z;
                                double[] point2 = new double[3];
                                point2[0] = x;
                                point2[1] = y + diam / 2;
                                point2[2] = z;
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                double rotateAngle = -Math.PI / 2;
                                drillBox.Rotate3D(point1, point2, rotateAngle);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                            else if (item.Transform.face == 4)
                            {
                                // The same idea about an axis parallel to X lays the cylinder
                                // along Y. The final else treats face 5, and any other face value,
                                // with the opposite turn.
                                double[] point1 = new double[3];
                                point1[0] = x - diam / 2;
                                point1[1] = y;
                                point1[2] = z;
                                double[] point2 = new double[3];
                                point2[0] = x + diam / 2;
                                point2[1] = y;
                                point2[2] = z;
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                double rotateAngle = -Math.PI / 2;
                                drillBox.Rotate3D(point1, point2, rotateAngle);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                            else
                            {
                                double[] point1 = new double[3];
                                point1[0] = x - diam / 2;
                                point1[1] = y;
                                point1[2] = z;
                                double[] point2 = new double[3];
                                point2[0] = x + diam / 2;
                                point2[1] = y;
                                point2[2] = z;
                                Acad3DSolid drillBox = AcadDoc.ModelSpace.AddCylinder(center, diam / 2, depth);
                                double rotateAngle = Math.PI / 2;
                                drillBox.Rotate3D(point1, point2, rotateAngle);
                                box1.Boolean(AcBooleanType.acSubtraction, drillBox);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region 私有方法
        /// <summary>
        /// Recursive helper for GetViewContent. arr holds the XPath steps and index the step to
        /// apply next. At the last step each matched subnode is formatted and de-duplicated as in
        /// GetViewContent's single-step path. At an earlier step, each node's matches are passed
        /// down with the next index, and the returned text is appended.
        /// </summary>
        private static string GetContent(XmlNodeList nodes, string[] arr, int index, string attr, string split)
        {
            string content = "";
            for (int i = index; i < arr.Length; i++)
            {
                if (i == arr.Length - 1)
                {
                    foreach (XmlNode node in nodes)
                    {
                        XmlNodeList subNodes = node.SelectNodes(arr[i]);
                        foreach (XmlNode subnode in subNodes)
                        {
                            string contentStr = "";
                            if (attr.Contains(","))
                            {
                                string[] arrRight = attr.Split(',');
                                foreach (string item in arrRight)
                                {
                                    switch (item)
                                    {
                                        case "#Count":
                                            // #Count counts the nodes handed to this level, the
                                            // parents of the matched subnodes, not the subnodes
                                            // themselves.
                                            contentStr += nodes.Count + "*";
                                            continue;
                                    }
                                    XmlNode nodeAttr = subnode.Attributes.GetNamedItem(item);
                                    if (nodeAttr == null)
                                        continue;
                                    contentStr += nodeAttr.Value + "*";
                                }
                                if (contentStr.Contains("*") && contentStr.Length > 0)
                                {
                                    contentStr = contentStr.Substring(0, contentStr.Length - 1);
                                }
                            }
                            else
                            {
                                switch (attr)
                                {
                                    case "#Count":
                                        contentStr += nodes.Count;
                                        break;
                                    default:
                                        XmlNode nodeAttr = subnode.Attributes.GetNamedItem(attr);
                                        if (nodeAttr == null)
                                            continue;
                                        contentStr += nodeAttr.Value;
                                        break;
                                }
                            }
                            if (contentStr.Contains("全盖") || contentStr.Contains("半盖") || contentStr.Contains("内嵌"))
                            {
                                contentStr = contentStr.Replace("（全盖）", "");
                                contentStr = contentStr.Replace("（半盖）", "");
                                contentStr = contentStr.Replace("（内嵌）", "");
                            }
                            if (!content.Contains(contentStr))
                            {
                                content += contentStr + split;
                            }
                        }
                    }
                }
                else
                {
                    foreach (XmlNode node in nodes)
                    {
                        System.Xml.XmlNodeList subNodes = node.SelectNodes(arr[i]);
                        content += GetContent(subNodes, arr, i + 1, attr, split);
                    }
                }
            }
            return content;
        }
        #endregion
        /// <summary>
        /// 块件三维模型旋转angle角度
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="angle"></param>
        /// <param name="box1"></param>
        public static void RotateModel(double[] origin, double angle, AcadBlockReference box1, double ax = 0, double ay = 0)
        {
            // Same translate-and-rotate as the unmirrored block reference overload, under its own
            // name so a three-argument call reaches it without the mirror.
            double[,] MyMatrix = new double[4, 4];
            MatrixMethod.makeIdentity(MyMatrix);
            MatrixMethod.setTranslation(MyMatrix, origin[0], origin[1], origin[2]);
            MatrixMethod.setRotationRadians(MyMatrix, Math.PI * ax / 180.0, Math.PI * ay / 180.0, Math.PI * angle / 180.0);
            box1.TransformBy(MyMatrix);
        }
        /// <summary>
        /// 多板排版数量限定
        /// </summary>
        public class SinglePlate
        {
            public string WidthHeightLength { get; set; }
            public int PlateCount { get; set; }
        }
        /// <summary>  
        /// OleMessageFilter 类 
        /// 提供推迟消息的方法 
        /// 用OLE处理当当调用失败。 
        /// 参考消息过滤在 OLE 2.0 程序员参考，卷一和 MSDN 文档。 
        /// </summary>
        public class MessageFilter : IOleMessageFilter
        {
            /// <summary>
            /// CoRegisterMessageFilter installs a filter for the calling thread and hands back the
            /// one it replaced.
            /// </summary>
            [DllImport("Ole32.dll")]
            private static extern int CoRegisterMessageFilter(IOleMessageFilter newFilter, out IOleMessageFilter oldFilter);

            /// <summary> 
            /// 类的入口点 
            /// 开始消息过滤. 
            /// </summary>
            public static void Register()
            {
                // Call Register on the thread that makes the AutoCAD COM calls, before they start,
                // and Revoke on the same thread when done. Revoke registers null, which removes
                // filtering rather than restoring the filter that was there before.
                IOleMessageFilter newFilter = new MessageFilter();
                IOleMessageFilter oldFilter = null;
                CoRegisterMessageFilter(newFilter, out oldFilter);
            }
            /// <summary> 
            /// 类的出口点 
            /// 停止消息过滤.
            /// </summary>
            public static void Revoke()
            {
                IOleMessageFilter oldFilter = null;
                CoRegisterMessageFilter(null, out oldFilter);
            }

            #region IOleMessageFilter 成员

            //
            // IOleMessageFilter 具体实现 
            // 本例说明当一个程序调用另一个程序里方法返回 RPC_E_CALL_REJECTED  
            // 会发生什么它说明的消息过滤处理如何拯救这样的软件仍然可以正常工作
            //   

            int IOleMessageFilter.HandleInComingCall(
                int dwCallType,
                System.IntPtr hTaskCaller,
                int dwTickCount,
                System.IntPtr lpInterfaceInfo)
            {
                // 做必要的处理处理当一个程序调用另一个程序的方法  
                return 0;
            }

            /// <summary>
            /// The return value is the delay in milliseconds before COM retries the call, and -1
            /// makes COM give up so the call fails back to its caller. Only the busy reject type is
            /// retried, and it is retried every 99 ms for as long as it keeps being rejected.
            /// </summary>
            int IOleMessageFilter.RetryRejectedCall(
                System.IntPtr hTaskCallee,
                int dwTickCount,
                int dwRejectType)
            {
                // 当一个调用程序收到 RPC_E_CALL_REJECTED
                // 将调用该消息过滤的方法  
                // 参数为 SERVERCALL_RETRYLATER 时表示服务器忙碌，99毫秒后重试

                if (dwRejectType == 2)// 服务器是忙碌的  
                {
                    return 99;    // 重试呼叫在过99MS 
                }
                else
                    return -1;// 取消呼叫  

            }

            int IOleMessageFilter.MessagePending(
                System.IntPtr hTaskCallee,
                int dwTickCount,
                int dwPendingType)
            {
                return 2;// 调用激活处理 
            }
            #endregion
        }

        /// <summary>
        /// OleMessageFilter 接口 
        /// 声明方法 Ole 
        /// OLE 消息过滤 
        /// </summary>
        [ComImport(), Guid("00000016-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IOleMessageFilter
        {
            /// <summary>
            /// PreserveSig makes COM receive each method's int directly as the return value,
            /// instead of an HRESULT with the int moved to an out parameter. The retry delay and -1
            /// above depend on this.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int HandleInComingCall(int dwCallType, System.IntPtr hTaskCaller, int dwTickCount, System.IntPtr lpInterfaceInfo);
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int RetryRejectedCall(System.IntPtr hTaskCallee, int dwTickCount, int dwRejectType);
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            int MessagePending(System.IntPtr hTaskCallee, int dwTickCount, int dwPendingType);
        }
    }
}
