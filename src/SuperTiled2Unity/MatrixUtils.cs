/*
 * Writes the given 2x2 block into an identity matrix, leaving z and translation unchanged;
 * (0,-1,1,0) turns (1,0) into (0,1).
 */
using UnityEngine;

namespace SuperTiled2Unity
{
    public static class MatrixUtils
    {
        public static Matrix4x4 Rotate2d(float m00, float m01, float m10, float m11)
        {
            var m = Matrix4x4.identity;
            m.m00 = m00;
            m.m01 = m01;
            m.m10 = m10;
            m.m11 = m11;

            return m;
        }
    }
}
