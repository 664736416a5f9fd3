/*
 * Maps the order layout XML for XmlSerializer: a SceneBOM or ComposeList root holds ComposeGroup
 * cabinets, which hold SingleGroup units, which hold Object parts with their transforms,
 * variables, drilling, material and shapes. Most attributes are kept as strings, so absent or
 * empty values survive reading and are parsed later, for example by cxObject.setTransform. Lists
 * marked XmlElement are read from repeated child elements sitting directly under the parent with
 * no wrapper element, and they start empty, so a missing child leaves an empty list rather than
 * null. ExtentMemo, Position and Model.Content are reachable from neither root, so the layout file
 * never fills them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Model
{
    /// <summary>
    /// 订单布局 (.cxb): 场景清单根节点
    /// </summary>
    public class SceneBOM
    {
        /// <summary>
        /// With no XmlRoot attribute the root element must be named SceneBOM; a file whose root is
        /// ComposeList fails to read as this type, and LocalCacheFactory.FromFile turns that
        /// failure into null.
        /// </summary>
        [XmlAttribute] public string OrderCode { get; set; }
        [XmlAttribute] public string ManuFactName { get; set; }
        [XmlElement("ComposeGroup")] public List<ComposeGroup> ComposeGroup { get; set; } = new List<ComposeGroup>();
    }

    /// <summary>
    /// 组合清单根节点 (没有订单属性)
    /// </summary>
    public class ComposeList
    {
        /// <summary>
        /// Matches only a root element named ComposeList; its cabinets are read exactly as they are
        /// under SceneBOM.
        /// </summary>
        [XmlElement("ComposeGroup")] public List<ComposeGroup> ComposeGroup { get; set; } = new List<ComposeGroup>();
    }

    /// <summary>
    /// 柜子 (组合)
    /// </summary>
    public class ComposeGroup
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string GoodsType { get; set; }
        [XmlAttribute] public string NodeID { get; set; }
        [XmlAttribute] public string GroupID { get; set; }
        [XmlAttribute] public string GroupHead { get; set; }
        [XmlAttribute] public string NearWall { get; set; }
        [XmlAttribute] public string RoomNumber { get; set; }
        [XmlAttribute] public string Memo { get; set; }
        /// <summary>
        /// XML names are case-sensitive, so az and AZ read two separate attributes; either can be
        /// present without the other, and neither is tied to Transform.az.
        /// </summary>
        [XmlAttribute] public string az { get; set; }
        [XmlAttribute] public string AZ { get; set; }
        /// <summary>
        /// These strings are separate from Transform's coordinates; cxCompose places the cabinet
        /// from Transform alone.
        /// </summary>
        [XmlAttribute] public string x { get; set; }
        [XmlAttribute] public string y { get; set; }
        [XmlAttribute] public string z { get; set; }
        /// <summary>
        /// Child element named Transform; it is null when absent, and setTransform then leaves
        /// position, rotation and sizes as they were.
        /// </summary>
        public Transform Transform { get; set; }
        public VarList VarList { get; set; }
        [XmlElement("SingleGroup")] public List<SingleGroup> SingleGroup { get; set; } = new List<SingleGroup>();
    }

    /// <summary>
    /// 单元 (柜体、门、抽屉…)
    /// </summary>
    public class SingleGroup
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string GoodsType { get; set; }
        [XmlAttribute] public string BaseName { get; set; }
        [XmlAttribute] public string ColorName { get; set; }
        [XmlAttribute] public string CrmClass { get; set; }
        [XmlAttribute] public string CrmName { get; set; }
        [XmlAttribute] public string LinkCode { get; set; }
        [XmlAttribute] public string Memo { get; set; }
        [XmlAttribute] public string OpenDir { get; set; }
        public Transform Transform { get; set; }
        public VarList VarList { get; set; }
        /// <summary>
        /// In namespace Model the simple name Object binds to Model.Object, not System.Object,
        /// because types of the enclosing namespace are found before those a using directive brings
        /// in; write object for the system type.
        /// </summary>
        [XmlElement("Object")] public List<Object> Object { get; set; } = new List<Object>();
    }

    /// <summary>
    /// 部件
    /// </summary>
    public class Object
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string CrmName { get; set; }
        [XmlAttribute] public string Sect { get; set; }
        [XmlAttribute] public string cclass { get; set; }
        [XmlAttribute] public string ObjType { get; set; }
        [XmlAttribute] public string DoorPanel { get; set; }
        [XmlAttribute] public string AZ { get; set; }
        [XmlAttribute] public string DrawerFace { get; set; }
        public Transform Transform { get; set; }
        /// <summary>
        /// Var elements sit directly under Object, unlike SingleGroup and ComposeGroup, where they
        /// are wrapped in a VarList element.
        /// </summary>
        [XmlElement("Var")] public List<Var> Var { get; set; } = new List<Var>();
        /// <summary>
        /// An Object may carry several DrillData elements; cxObjectPart.getPart concatenates their
        /// SpecialDrill entries into one list in document order.
        /// </summary>
        [XmlElement("DrillData")] public List<DrillData> DrillData { get; set; } = new List<DrillData>();
        public CncCode CncCode { get; set; }
        public Material Material { get; set; }
        public FinishShape FinishShape { get; set; }
        public HoleShape HoleShape { get; set; }

        /// <summary>开料长度: 变量 Length, 没有时为 0</summary>
        public double getCutLength()
        {
            // GetVar fills length, width and thickness in one call and only length is kept, so
            // calling both getters runs the whole lookup twice.
            double length, width, thickness;
            CadDraw.Method.BuiltMethod.GetVar(this, out length, out width, out thickness);
            return length;
        }

        /// <summary>开料宽度: 变量 Width, 没有时为 0</summary>
        public double getCutDepth()
        {
            // Same lookup as getCutLength, keeping the second output instead.
            double length, width, thickness;
            CadDraw.Method.BuiltMethod.GetVar(this, out length, out width, out thickness);
            return width;
        }
    }

    /// <summary>
    /// 位置、旋转 (度)、尺寸与形状; 坐标为字符串, 缺省为 null
    /// </summary>
    public class Transform
    {
        [XmlAttribute] public string x { get; set; }
        [XmlAttribute] public string y { get; set; }
        [XmlAttribute] public string z { get; set; }
        [XmlAttribute] public string ax { get; set; }
        [XmlAttribute] public string ay { get; set; }
        [XmlAttribute] public string az { get; set; }
        /// <summary>
        /// width, length and height become cxObject's sizes; setTransform does not read the x0 to
        /// z02 attributes below.
        /// </summary>
        [XmlAttribute] public string width { get; set; }
        [XmlAttribute] public string length { get; set; }
        [XmlAttribute] public string height { get; set; }
        [XmlAttribute] public string x0 { get; set; }
        [XmlAttribute] public string y0 { get; set; }
        [XmlAttribute] public string z0 { get; set; }
        [XmlAttribute] public string x1 { get; set; }
        [XmlAttribute] public string y1 { get; set; }
        [XmlAttribute] public string z1 { get; set; }
        [XmlAttribute] public string x2 { get; set; }
        [XmlAttribute] public string y2 { get; set; }
        [XmlAttribute] public string z2 { get; set; }
        [XmlAttribute] public string x01 { get; set; }
        [XmlAttribute] public string y01 { get; set; }
        [XmlAttribute] public string z01 { get; set; }
        [XmlAttribute] public string x02 { get; set; }
        [XmlAttribute] public string y02 { get; set; }
        [XmlAttribute] public string z02 { get; set; }
        [XmlAttribute] public string shapedata { get; set; }
        [XmlAttribute] public string Shape { get; set; }
        [XmlAttribute] public string LoftShape { get; set; }
        [XmlAttribute] public string pathdata { get; set; }
        [XmlAttribute] public string Path { get; set; }
        [XmlAttribute] public string modelfile { get; set; }
        /// <summary>
        /// Unlike the string attributes, these are typed, so XmlSerializer parses them
        /// culture-invariantly, gives 0 when the attribute is absent and fails the whole read on
        /// text that is not a number.
        /// </summary>
        [XmlAttribute] public double rotx { get; set; }
        [XmlAttribute] public double roty { get; set; }
        [XmlAttribute] public double rotz { get; set; }
        [XmlAttribute] public int face { get; set; }
        [XmlAttribute] public int Flip { get; set; }
        [XmlAttribute] public int closed { get; set; }
        [XmlAttribute] public int PosType { get; set; }
        [XmlAttribute] public int Side { get; set; }
        [XmlAttribute] public double shapewidth { get; set; }
        [XmlAttribute] public double SectWidth { get; set; }
        /// <summary>
        /// Never read from or written to XML, so it is 0 after deserialisation.
        /// </summary>
        [XmlIgnore] public double diff { get; set; }
    }

    /// <summary>
    /// One NickName and Value pair; Value stays a string and is parsed only where the name is
    /// looked up.
    /// </summary>
    public class Var
    {
        [XmlAttribute] public string NickName { get; set; }
        [XmlAttribute] public string Value { get; set; }
    }

    /// <summary>
    /// Wrapper element whose Var children sit directly under it.
    /// </summary>
    public class VarList
    {
        [XmlElement("Var")] public List<Var> Var { get; set; } = new List<Var>();
    }

    /// <summary>
    /// Only SpecialDrill children are mapped; XmlSerializer skips any other child element of
    /// DrillData without failing.
    /// </summary>
    public class DrillData
    {
        [XmlElement("SpecialDrill")] public List<SpecialDrill> SpecialDrill { get; set; } = new List<SpecialDrill>();
    }

    /// <summary>
    /// 孔
    /// </summary>
    public class Drill
    {
        /// <summary>
        /// Drill is never read directly, because DrillData maps only SpecialDrill elements, which
        /// inherit these three attributes; Diam and Depth stay strings.
        /// </summary>
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Diam { get; set; }
        [XmlAttribute] public string Depth { get; set; }
        public Transform Transform { get; set; }
    }

    /// <summary>
    /// 孔、槽 (XA/YA 起点, XE/YE 终点)
    /// </summary>
    public class SpecialDrill : Drill
    {
        [XmlAttribute] public string Face { get; set; }
        [XmlAttribute] public string Length { get; set; }
        [XmlAttribute] public string XA { get; set; }
        [XmlAttribute] public string YA { get; set; }
        [XmlAttribute] public string ZA { get; set; }
        [XmlAttribute] public string XE { get; set; }
        [XmlAttribute] public string YE { get; set; }
        [XmlAttribute] public string Z { get; set; }
    }

    public class CncCode
    {
        [XmlAttribute] public string Code { get; set; }
        [XmlAttribute] public string Code1 { get; set; }
        [XmlAttribute] public string Code2 { get; set; }
    }

    /// <summary>
    /// A child element of Object only; SingleGroup keeps its own ColorName and BaseName as
    /// attributes.
    /// </summary>
    public class Material
    {
        [XmlAttribute] public string ColorName { get; set; }
        [XmlAttribute] public string MapDir { get; set; }
        [XmlAttribute] public string BaseName { get; set; }
    }

    public class FinishShape
    {
        [XmlAttribute] public string Shape { get; set; }
    }

    /// <summary>
    /// 台面开孔: type "1" 为圆 "x,y,r", 其它为 "x,y;x,y;…"
    /// </summary>
    public class HoleShape
    {
        /// <summary>
        /// Each Shape child is one hole; an Object without a HoleShape element leaves this null,
        /// while an empty HoleShape element gives an empty list.
        /// </summary>
        [XmlElement("Shape")] public List<HoleShapeItem> Shape { get; set; } = new List<HoleShapeItem>();
    }

    public class HoleShapeItem
    {
        [XmlAttribute] public string data { get; set; }
        [XmlAttribute] public string type { get; set; }
    }

    /// <summary>
    /// 装配备注
    /// </summary>
    public class ExtentMemo
    {
        /// <summary>
        /// Plain numbers rather than strings, since it is not part of the XML mapping.
        /// </summary>
        public string Memo { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public double Height { get; set; }
    }

    /// <summary>
    /// 轮廓点: R 为圆弧角 (弧度), Type 1 为过点圆弧
    /// </summary>
    public class Position
    {
        /// <summary>
        /// cxObject.getMinPt and getMaxPt take X and Y of the extreme points from BuiltMethod and
        /// set Z to 0.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
        public double R { get; set; }
        public int Type { get; set; }
    }

    /// <summary>
    /// Inside namespace Model the simple name Model refers to this class, so Model.Content there
    /// names the nested type.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// 自定义模板文字
        /// </summary>
        public class Content
        {
            /// <summary>
            /// Every field, fontsize and hidden included, is a string, so callers must parse them.
            /// </summary>
            public string x { get; set; }
            public string y { get; set; }
            public string hidden { get; set; }
            public string fontsize { get; set; }
            public string caption { get; set; }
        }
    }
}
