/*
 * Plane geometry helpers on PointF values: a tolerance comparison, a segment length, a segment
 * angle and a scaled offset vector. Only Cal_LineCenterPoint is public, and it divides by
 * GetLineLength. GetLineAngle uses checkfloat to send nearly vertical segments to fixed angles.
 */
using System;
using System.Drawing;
namespace CadDraw.Method
{
    public class CalHelper
    {
        /// <summary>
        /// 判断两个Float之差是否在1之内
        /// </summary>
        /// <param name="f1"></param>
        /// <param name="f2"></param>
        /// <returns></returns>
        static bool checkfloat(float f1, float f2, float span =1)
        {
            // The test is inclusive: with the default span of 1, 3.2 and 4.1 count as equal, and
            // so does a difference of exactly 1.
            float f = Math.Abs(f1 - f2);
            if (f <= span)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获得线段长度
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <returns></returns>
        static float GetLineLength(PointF startPt, PointF endPt)
        {
            float f = 0f;
            //只有两个点不一样才开始计算
            if (startPt != endPt)
            {
                // For example, (0,0) to (3,4) gives 5, and coincident points return 0 without any
                // math.
                f = (float)Math.Pow(Math.Pow((endPt.X - startPt.X), 2) + Math.Pow((endPt.Y - startPt.Y), 2), 0.5);
            }
            return f;
        }
        /// <summary>
        /// 根据线段的两个点坐标获得线段的角度
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <returns></returns>
        static float GetLineAngle(PointF startPt, PointF endPt)
        {
            // The result is in radians in [0, 2π), measured with Y growing downward; X ends within
            // 1 unit count as vertical, giving 3π/2 when the end point is lower and π/2 otherwise,
            // including coincident points.
            double a = 0;
            //如果等于90 度或者 270度
            if (checkfloat(endPt.X, startPt.X))
            {
                if (endPt.Y > startPt.Y)
                {
                    a = (Math.PI * 3) / 2;
                }
                else
                {
                    a = Math.PI / 2;
                }
            }
            else if (endPt.X > startPt.X)
            {
                // For example, (0,0) to (10,-10) gives b = -1 and π/4, while (0,0) to (10,10)
                // gives -π/4, shifted to 7π/4; the leftward branch below adds π instead.
                double b = (endPt.Y - startPt.Y) / (endPt.X - startPt.X);
                a = -Math.Atan(b);
                if (a < 0)
                {
                    a = a + 2 * Math.PI;
                }
            }
            else
            {
                float b = (endPt.Y - startPt.Y) / (endPt.X - startPt.X);
                a = -Math.Atan(b);
                a = a + Math.PI;
            }
            return (float)a;
        }
        /// <summary>
        /// 通过线段的两个坐标点计算线段中垂线上的点
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="endPT"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static PointF Cal_LineCenterPoint(PointF startPt, PointF endPT, float length)
        {
            // The components are the negated Y and X differences scaled by length over the segment
            // length, so (0,0) to (4,0) with length 2 gives (0, -2); coincident points make the
            // divisor 0 and both components NaN.
            float X = GetLineLength(startPt, endPT);
            //计算矩形第一个点坐标
            float f1 = -((endPT.Y - startPt.Y)) * length / X;
            float f2 = -(endPT.X - startPt.X) * length / X;
            return new PointF(f1, f2);
        }
    }
}
