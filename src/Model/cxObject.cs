/*
 * Builds a tree of cabinets, units and parts from the deserialized layout and maps local points to
 * drawing coordinates. Each node holds a Parent link, a position, a rotation in degrees and three
 * sizes, filled from a Transform by setTransform. getTransform composes the node's matrix with
 * those of its parents, and getGlobal applies the result to a point. cxCompose wraps a
 * ComposeGroup, cxGroup a SingleGroup, and cxObjectPart copies one Object with its drilling. The
 * constructors leave Parent null, so a node counts as a root until it is linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadDraw.Method;

namespace Model
{
    /// <summary>
    /// 三维点
    /// </summary>
    public class cxPoint3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public cxPoint3D() { }

        public cxPoint3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>每次返回新数组</summary>
        public double[] getPos()
        {
            return new double[] { X, Y, Z };
        }

        public void getPos(double[] p)
        {
            // Writes into an array the caller supplies, which needs at least three elements, so no
            // new array is allocated.
            p[0] = X;
            p[1] = Y;
            p[2] = Z;
        }
    }

    public static class SetPoint
    {
        public static void ConvertPoint(double x, double y, double z, double[] pt)
        {
            pt[0] = x;
            pt[1] = y;
            pt[2] = z;
        }
    }

    /// <summary>
    /// 场景节点: 位置相对父节点, 旋转为度
    /// </summary>
    public class cxObject
    {
        public string name;
        public cxPoint3D position = new cxPoint3D();
        public cxPoint3D rotation = new cxPoint3D();
        public double width;
        public double length;
        public double height;
        /// <summary>
        /// Null marks a root; the links must form a chain that ends at a root, because getTransform
        /// recurses along them.
        /// </summary>
        public cxObject Parent;

        /// <summary>
        /// 局部坐标到图纸坐标的矩阵 (行主序, 平移在第 3 列):
        /// 父节点矩阵 × 平移 × 旋转; 根节点 (柜子) 之外再做 Y 轴对称, 与 BuiltMethod.RotateMethod 相同.
        /// </summary>
        public double[,] getTransform()
        {
            double[,] m = new double[4, 4];
            MatrixMethod.makeIdentity(m);
            MatrixMethod.setTranslation(m, position.X, position.Y, position.Z);
            // Degrees become radians here; for example, az 90 gives π/2 ≈ 1.5708.
            MatrixMethod.setRotationRadians(m, Math.PI * rotation.X / 180.0, Math.PI * rotation.Y / 180.0, Math.PI * rotation.Z / 180.0);
            // A root's outer matrix comes from makeMirrorY instead of identity, and each child
            // uses its parent's full result, so the mirror is applied once, at the top of the
            // chain.
            double[,] outer = new double[4, 4];
            if (Parent != null)
                outer = Parent.getTransform();
            else
                MatrixMethod.makeMirrorY(outer);
            double[,] r = new double[4, 4];
            // Plain 4x4 product outer × m, so the local matrix acts on a point first and the
            // parents' after it; r starts at zero because new arrays are zero-filled.
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += outer[i, k] * m[k, j];
            return r;
        }

        public cxPoint3D getGlobal(cxPoint3D local)
        {
            double[] p = new double[3];
            // The chain's matrix is rebuilt on every call; for a part under a unit under a cabinet
            // that means three getTransform calls per point.
            MatrixMethod.transformVect(getTransform(), local.getPos(), p);
            return new cxPoint3D(p[0], p[1], p[2]);
        }

        public static cxPoint3D getMinPt(List<cxPoint3D> pts)
        {
            // Takes the minimum of each axis separately, so the result need not be one of the
            // points; an empty list makes Min throw InvalidOperationException.
            return new cxPoint3D(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z));
        }

        public static cxPoint3D getMinPt(List<Position> pts)
        {
            Position p = BuiltMethod.getMinPt(pts);
            return new cxPoint3D(p.X, p.Y, 0);
        }

        public static cxPoint3D getMaxPt(List<Position> pts)
        {
            Position p = BuiltMethod.getMaxPt(pts);
            return new cxPoint3D(p.X, p.Y, 0);
        }

        protected void setTransform(Transform t)
        {
            // A missing Transform keeps the earlier values, which for a new node are the origin,
            // zero rotation and zero sizes.
            if (t == null)
                return;
            position = new cxPoint3D(ToDouble(t.x), ToDouble(t.y), ToDouble(t.z));
            rotation = new cxPoint3D(ToDouble(t.ax), ToDouble(t.ay), ToDouble(t.az));
            width = ToDouble(t.width);
            length = ToDouble(t.length);
            height = ToDouble(t.height);
        }

        private static double ToDouble(string s)
        {
            return string.IsNullOrEmpty(s) ? 0 : Convert.ToDouble(s);
        }
    }

    /// <summary>
    /// 部件
    /// </summary>
    public class cxObjectPart : cxObject
    {
        public string Objtype;
        public List<Drill> DrillData = new List<Drill>();

        /// <summary>
        /// 把订单部件的名称、类型、位置、旋转、尺寸和孔位复制到 part
        /// </summary>
        public void getPart(Object obj, cxObjectPart part)
        {
            // Fills the part argument, not the instance the method is called on.
            part.name = obj.Name;
            part.Objtype = obj.ObjType;
            part.setTransform(obj.Transform);
            // The list is replaced rather than appended to, so calling getPart twice on one part
            // does not duplicate its drills.
            part.DrillData = new List<Drill>();
            if (obj.DrillData != null)
                foreach (DrillData data in obj.DrillData)
                    if (data.SpecialDrill != null)
                        part.DrillData.AddRange(data.SpecialDrill);
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Draw() { }
    }

    /// <summary>
    /// 单元
    /// </summary>
    public class cxGroup : cxObject
    {
        public string GoodsType;
        public List<cxObject> Objects = new List<cxObject>();

        public cxGroup(SingleGroup sg)
        {
            // Only name, goods type and transform are copied; Objects starts empty and Parent
            // stays null.
            name = sg.Name;
            GoodsType = sg.GoodsType;
            setTransform(sg.Transform);
        }
    }

    /// <summary>
    /// 柜子: 不是 180 度倍数的角度再转半圈, 与各处标注所用的角度相同
    /// </summary>
    public class cxCompose : cxObject
    {
        public List<cxGroup> Groups = new List<cxGroup>();

        public cxCompose(ComposeGroup cg)
        {
            name = cg.Name;
            setTransform(cg.Transform);
            // The C# remainder keeps the sign, so -90 % 180 is -90, which also gets the extra half
            // turn and becomes 90; 90 becomes 270, while 0, 180 and 360 are left unchanged.
            if (rotation.Z % 180 != 0)
                rotation.Z += 180;
        }
    }
}
