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
            double tmpdx, tmpdy;
            AngleHelper a = new AngleHelper();
            tmpdx = Distance * Math.Cos(Angle);
            tmpdy = Distance * Math.Sin(Angle);
            a.X = tmpdx;
            a.Y = tmpdy;
            return a;
        }
    }
}
