/*
 * 4x4 affine transform helpers over double[,] arrays that callers allocate and own; each method
 * writes into a passed matrix or vector instead of returning one. Matrices act on column vectors
 * with translation in column 3. A caller starts with makeIdentity or makeMirrorY, then applies
 * setRotationRadians and setTranslation, which touch disjoint cells and can run in either order,
 * and maps points with transformVect.
 */
using System;
namespace CadDraw.Method
{
    /// <summary>
    /// 矩阵方法
    /// </summary>
    public class MatrixMethod
    {
        /// <summary>
        /// 单位矩阵
        /// </summary>
        /// <param name="M"></param>
        public static void makeIdentity(double[,] M)
        {
            int i;
            int j;

            // All 16 cells are cleared before the diagonal is set, so any earlier rotation or
            // translation in M is discarded; M must be at least 4x4.
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 4; j++)
                    M[i, j] = 0;
            }
            M[0, 0] = M[1, 1] = M[2, 2] = M[3, 3] = 1;
        }
        /// <summary>
        /// 单位矩阵反应D 轴对称
        /// </summary>
        /// <param name="M"></param>
        public static  void makeMirrorY(double[,] M)
        {
            int i;
            int j;

            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 4; j++)
                    M[i, j] = 0;
            }
            M[0, 0] = M[1, 1] = M[2, 2] = M[3, 3] = 1;
            // This is the identity with the Y scale negated, so transformVect maps (2,3,0) to
            // (2,-3,0).
            M[1, 1] = -1;
        }
        /// <summary>
        /// defines a translation
        /// </summary>
        /// <param name="M"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public static void setTranslation(double[,] M, double x, double y, double z)
        {
            // Only rows 0 to 2 of column 3 are written and the rest of M is kept. On an identity
            // this gives a pure shift, so x = 5 moves (1,1,1) to (6,1,1).
            M[0, 3] = x;
            M[1, 3] = y;
            M[2, 3] = z;
        }
        /// <summary>
        /// rotation ordering: R = ZYX:
        /// X=yaw
        /// Y=pitch
        /// Z=roll
        /// </summary>
        /// <param name="M"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="Z"></param>
        public static void setRotationRadians(double[,] M, double X, double Y, double Z)
        {
            // Only the upper-left 3x3 block is filled; column 3 and row 3 stay untouched, so a
            // translation set earlier survives. With X = Y = 0 and Z = π/2 the block reduces, up
            // to rounding, to M[0,1] = 1 and M[1,0] = -1, which sends (1,0,0) to (0,-1,0).
            double A = Math.Cos(X);
            double B = Math.Sin(X);
            double C = Math.Cos(Y);
            double D = Math.Sin(Y);
            double E = Math.Cos(Z);
            double F = Math.Sin(Z);
            double AD = A * D;
            double BD = B * D;

            M[0, 0] = (C * E);
            M[0, 1] = (C * F);
            M[0, 2] = (-D);

            M[1, 0] = (BD * E - A * F);
            M[1, 1] = (BD * F + A * E);
            M[1, 2] = (B * C);

            M[2, 0] = (AD * E + B * F);
            M[2, 1] = (AD * F - B * E);
            M[2, 2] = (A * C);

        }
   

        public static void transformVect(double[,] M, double[] pt0, double[]pt)
        {
            // Only the top three rows are applied, so row 3 is ignored and there is no perspective
            // divide. pt must be a different array from pt0, because pt[0] is written before the
            // next rows read pt0[0].
            pt[0] = pt0[0] * M[0, 0] + pt0[1] * M[0, 1] + pt0[2] * M[0, 2] + M[0, 3];
            pt[1] = pt0[0] * M[1, 0] + pt0[1] * M[1, 1] + pt0[2] * M[1, 2] + M[1, 3];
            pt[2] = pt0[0] * M[2, 0] + pt0[1] * M[2, 1] + pt0[2] * M[2, 2] + M[2, 3];
        }

        /// <summary>
        /// 获取matrix 逆矩阵
        /// </summary>
        /// <param name="m"></param>
        /// <param name="M"></param>
        /// <returns></returns>
        public static bool getInverse(double[,] m, double[,] M)
        {
            // The determinant is expanded as a sum of products of 2x2 minors taken from columns
            // 0-1 and columns 2-3.
            double det = (m[0,0]*m[1,1]-m[1,0]*m[0,1])*(m[2,2]*m[3,3]-m[3,2]*m[2,3]) -
					(m[0,0]*m[2,1]-m[2,0]*m[0,1])*(m[1,2]*m[3,3]-m[3,2]*m[1,3]) +
					(m[0,0]*m[3,1]-m[3,0]*m[0,1])*(m[1,2]*m[2,3]-m[2,2]*m[1,3]) +
					(m[1,0]*m[2,1]-m[2,0]*m[1,1])*(m[0,2]*m[3,3]-m[3,2]*m[0,3]) -
					(m[1,0]*m[3,1]-m[3,0]*m[1,1])*(m[0,2]*m[2,3]-m[2,2]*m[0,3]) +
					(m[2,0]*m[3,1]-m[3,0]*m[2,1])*(m[0,2]*m[1,3]-m[1,2]*m[0,3]) ;
	
		    // Only an exactly zero determinant is rejected, and M is left unchanged. A nearly
		    // singular matrix still returns true, with very large entries.
		    if (det == 0)   return false;

		    det = 1.0 / det;   
		    // Each entry is a cofactor scaled by 1/det and read straight from m, so M and m must
		    // be different arrays or later entries would read overwritten values.
		    M[0,0] = det * (m[1,1]*( m[2,2]*m[3,3] - m[3,2]*m[2,3] ) + m[2,1]*( m[3,2]*m[1,3] - m[1,2]*m[3,3] ) + m[3,1]*( m[1,2]*m[2,3] - m[2,2]*m[1,3] )); 
		    M[1,0] = det * (m[1,2]*( m[2,0]*m[3,3] - m[3,0]*m[2,3] ) + m[2,2]*( m[3,0]*m[1,3] - m[1,0]*m[3,3] ) + m[3,2]*( m[1,0]*m[2,3] - m[2,0]*m[1,3] )); 
		    M[2,0] = det * (m[1,3]*( m[2,0]*m[3,1] - m[3,0]*m[2,1] ) + m[2,3]*( m[3,0]*m[1,1] - m[1,0]*m[3,1] ) + m[3,3]*( m[1,0]*m[2,1] - m[2,0]*m[1,1] )); 
		    M[3,0] = det * (m[1,0]*( m[3,1]*m[2,2] - m[2,1]*m[3,2] ) + m[2,0]*( m[1,1]*m[3,2] - m[3,1]*m[1,2] ) + m[3,0]*( m[2,1]*m[1,2] - m[1,1]*m[2,2] )); 
		    M[0,1] = det * (m[2,1]*( m[0,2]*m[3,3] - m[3,2]*m[0,3] ) + m[3,1]*( m[2,2]*m[0,3] - m[0,2]*m[2,3] ) + m[0,1]*( m[3,2]*m[2,3] - m[2,2]*m[3,3] )); 
		    M[1,1] = det * (m[2,2]*( m[0,0]*m[3,3] - m[3,0]*m[0,3] ) + m[3,2]*( m[2,0]*m[0,3] - m[0,0]*m[2,3] ) + m[0,2]*( m[3,0]*m[2,3] - m[2,0]*m[3,3] )); 
		    M[2,1] = det * (m[2,3]*( m[0,0]*m[3,1] - m[3,0]*m[0,1] ) + m[3,3]*( m[2,0]*m[0,1] - m[0,0]*m[2,1] ) + m[0,3]*( m[3,0]*m[2,1] - m[2,0]*m[3,1] )); 
		    M[3,1] = det * (m[2,0]*( m[3,1]*m[0,2] - m[0,1]*m[3,2] ) + m[3,0]*( m[0,1]*m[2,2] - m[2,1]*m[0,2] ) + m[0,0]*( m[2,1]*m[3,2] - m[3,1]*m[2,2] )); 
		    M[0,2] = det * (m[3,1]*( m[0,2]*m[1,3] - m[1,2]*m[0,3] ) + m[0,1]*( m[1,2]*m[3,3] - m[3,2]*m[1,3] ) + m[1,1]*( m[3,2]*m[0,3] - m[0,2]*m[3,3] )); 
		    M[1,2] = det * (m[3,2]*( m[0,0]*m[1,3] - m[1,0]*m[0,3] ) + m[0,2]*( m[1,0]*m[3,3] - m[3,0]*m[1,3] ) + m[1,2]*( m[3,0]*m[0,3] - m[0,0]*m[3,3] )); 
		    M[2,2] = det * (m[3,3]*( m[0,0]*m[1,1] - m[1,0]*m[0,1] ) + m[0,3]*( m[1,0]*m[3,1] - m[3,0]*m[1,1] ) + m[1,3]*( m[3,0]*m[0,1] - m[0,0]*m[3,1] )); 
		    M[3,2] = det * (m[3,0]*( m[1,1]*m[0,2] - m[0,1]*m[1,2] ) + m[0,0]*( m[3,1]*m[1,2] - m[1,1]*m[3,2] ) + m[1,0]*( m[0,1]*m[3,2] - m[3,1]*m[0,2] )); 
		    M[0,3] = det * (m[0,1]*( m[2,2]*m[1,3] - m[1,2]*m[2,3] ) + m[1,1]*( m[0,2]*m[2,3] - m[2,2]*m[0,3] ) + m[2,1]*( m[1,2]*m[0,3] - m[0,2]*m[1,3] )); 
		    M[1,3] = det * (m[0,2]*( m[2,0]*m[1,3] - m[1,0]*m[2,3] ) + m[1,2]*( m[0,0]*m[2,3] - m[2,0]*m[0,3] ) + m[2,2]*( m[1,0]*m[0,3] - m[0,0]*m[1,3] )); 
		    M[2,3] = det * (m[0,3]*( m[2,0]*m[1,1] - m[1,0]*m[2,1] ) + m[1,3]*( m[0,0]*m[2,1] - m[2,0]*m[0,1] ) + m[2,3]*( m[1,0]*m[0,1] - m[0,0]*m[1,1] )); 
		    M[3,3] = det * (m[0,0]*( m[1,1]*m[2,2] - m[2,1]*m[1,2] ) + m[1,0]*( m[2,1]*m[0,2] - m[0,1]*m[2,2] ) + m[2,0]*( m[0,1]*m[1,2] - m[1,1]*m[0,2] )); 

		    return true;
        }
    }
}
