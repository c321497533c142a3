/*
 * Evaluates Bézier curves of any degree over a list of 2D control points with Bernstein weights.
 * It also gives the curve's heading and turns direction vectors into radians or degrees.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Util
{
    public static class BezierHelper
    {
        public static float Bernstein(int n, int m, float t)
        {       
            // Here n is the term index and m the degree, giving C(m, n)·t^n·(1 - t)^(m - n); for
            // three points at t = 0.5 the weights are 0.25, 0.5 and 0.25.
            return (float)(Combination(n, m) * System.Math.Pow(t, n) * System.Math.Pow(1 - t, m - n));
        }

        /// <summary>
        /// 从m个中挑出n个有多少种方法
        /// </summary>
        /// <param name="n"></param>
        /// <param name="m"></param>
        /// <returns></returns>
        private static double Combination(int n, int m)
        {
            // Multiplies m(m-1)…(m-n+1) and divides by n!; n = 0 gives 1, and C(3, 2) is 6 / 2 =
            // 3.
            double numerator = 1;
            double denominator = 1;
            for (int i = 0; i < n; i++)
            {
                numerator *= (m - i);
                denominator *= (i + 1);
            }
            return numerator / denominator;
        }

        /// <summary>
        /// 贝赛尔曲线插值 : 返回根据时间插值后的 坐标点 -- -- 用法 :  quene.Bezier(t);
        /// </summary>
        /// <param name="Vector2s">需要插值的坐标点集</param>
        /// <param name="t">时间参数</param>
        public static Vector2 Bezier(this List<Vector2> Vector2s, float t)
        {
            Vector2 point = Vector2.zero;
            for (int i = 0; i < Vector2s.Count; i++)
            {
                // The degree is Count - 1, and an empty list returns Vector2.zero.
                point += Bernstein(i, Vector2s.Count - 1, t) * Vector2s[i];
            }
            return point;
        }

        /// <summary>
        /// 贝赛尔曲线插值 : 返回根据时间插值后的 朝向 -- --用法  : quene.BezierSlope(t)
        /// </summary>
        /// <param name="Vector2s">需要插值的坐标点集</param>
        /// <param name="t">时间参数</param>
        public static float BezierSlope(this List<Vector2> Vector2s, float t)
        {
            int count = Vector2s.Count;
            // The heading comes from the difference between the curves over the first and the last
            // Count - 1 points; an empty list makes GetRange throw.
            List<Vector2> quene1 = Vector2s.GetRange(0, count - 1);
            List<Vector2> quene2 = Vector2s.GetRange(1, count - 1);
            Vector2 vt = quene2.Bezier(t) - quene1.Bezier(t);
            return vt.Radian();
        }


        /// <summary>
        /// 矢量方向转换为弧度 -- --用法 : moveDir.Radian();
        /// </summary>
        /// <param name="v">方向矢量</param>
        public static float Radian(this Vector2 v)
        {
            // Normalises v, takes asin of y, and for negative x reflects into the left half-plane:
            // (-1, 1) gives π - π/4 = 3π/4. Results lie in [-π, π).
            Vector2 vn = v / Mathf.Pow(Mathf.Pow(v.x, 2) + Mathf.Pow(v.y, 2), 0.5f);
            float r = (float)System.Math.Asin(vn.y);
            if (vn.x < 0)
            {
                r = (vn.y > 0 ? 1 : -1) * Mathf.PI - r;
            }
            return r; //弧度
        }

        /// <summary>
        /// 矢量方向转换为角度 -- --用法 : moveDir.Angle();
        /// </summary>
        /// <param name="v">方向矢量</param>
        public static float Angle(this Vector2 v)
        {
            // For example, 3π/4 radians becomes 135 degrees.
            return v.Radian() * 180 / Mathf.PI;
        }

    }
}
