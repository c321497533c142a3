/*
 * Converts a distance and an angle in radians into X and Y offsets; for example, distance 2 at
 * angle π/2 gives X ≈ 0 and Y = 2.
 */
using System;

namespace Assets.Scripts.Util
{
    public class AngleHelper
    {
        private AngleHelper()
        {

        }

        public double X;

        public double Y;

        public static AngleHelper DeltaXYFromAngle(double Distance, double Angle)
        {
            AngleHelper delta = new AngleHelper();
            delta.X = Distance * Math.Cos(Angle);
            delta.Y = Distance * Math.Sin(Angle);
            return delta;
        }
    }
}
