/*
 * Checks the 4x4 matrices MatrixMethod builds by pushing points through transformVect. It covers a
 * translation with a quarter turn about Z, a Y mirror, an inverse round trip and a singular
 * matrix.
 */
using CadDraw.Method;
using Xunit;

namespace CadDraw.Tests
{
    /// <summary>The 4x4 matrices that the drawing code hands to TransformBy.</summary>
    public class MatrixMethodTests
    {
        private static double[] Apply(double[,] m, double x, double y, double z)
        {
            double[] p = new double[3];
            // transformVect writes its result into the third array rather than returning it.
            MatrixMethod.transformVect(m, new[] { x, y, z }, p);
            return p;
        }

        [Fact]
        public void TranslationSitsInColumnThreeAndRotationTurnsClockwiseAboutZ()
        {
            double[,] m = new double[4, 4];
            MatrixMethod.makeIdentity(m);
            MatrixMethod.setTranslation(m, 100, 200, 300);
            MatrixMethod.setRotationRadians(m, 0, 0, System.Math.PI / 2);
            // The point (10,0,0) turned a quarter turn clockwise is (0,-10,0), and adding the
            // translation gives (100,190,300); the rotation set after the translation leaves the
            // translation in place.
            double[] p = Apply(m, 10, 0, 0);
            Assert.Equal(100, p[0], 6);
            Assert.Equal(190, p[1], 6);
            Assert.Equal(300, p[2], 6);
        }

        [Fact]
        public void MirrorFlipsOnlyY()
        {
            double[,] m = new double[4, 4];
            MatrixMethod.makeMirrorY(m);
            Assert.Equal(new double[] { 2, -5, 7 }, Apply(m, 2, 5, 7));
        }

        [Fact]
        public void InverseUndoesTranslationAndRotation()
        {
            double[,] m = new double[4, 4], inv = new double[4, 4];
            MatrixMethod.makeIdentity(m);
            MatrixMethod.setTranslation(m, 5, -7, 9);
            MatrixMethod.setRotationRadians(m, 0.3, -0.4, 1.1);
            // getInverse fills the second array and returns true; mapping (1,2,3) forward and then
            // back must land on it within six decimals.
            Assert.True(MatrixMethod.getInverse(m, inv));
            double[] p = Apply(m, 1, 2, 3), back = Apply(inv, p[0], p[1], p[2]);
            Assert.Equal(1, back[0], 6);
            Assert.Equal(2, back[1], 6);
            Assert.Equal(3, back[2], 6);
        }

        [Fact]
        public void SingularMatrixHasNoInverse()
        {
            // An all-zero matrix cannot be inverted, so getInverse returns false.
            Assert.False(MatrixMethod.getInverse(new double[4, 4], new double[4, 4]));
        }
    }
}
