/*
 * Converts combo counts and cleared or dropped counts into points. The startIndex overloads score
 * only the part of a run above startIndex.
 */
namespace Assets.Scripts.Component.Page
{
    public class GetScore
    {
        private int combo;

        public int Combo
        {
            get { return combo; }
            set { combo = value; }
        }

        /// <summary>
        /// A combo of 1 scores 100 and 2 scores 200; from 3 on, each step adds 500, so 4 scores
        /// 1000.
        /// </summary>
        public int GetComboScore()
        {
            if (Combo <= 0) return 0;
            if (Combo < 3)
                return Combo == 1 ? 100 : 200;
            return 500 + (Combo - 3) * 500;
        }
        
        //消除爆破得分
        public int GetShootScore(int num)
        {
            // Example: num 5 gives 100+100+100+200+300 = 800.
            int ShootScore = 0;
            for (int i=1;i<=num;i++)
            {
                ShootScore += GetRemoveScoreByCount(i);
            }
            return ShootScore;
        }
        
        //根据爆破个数获取得分
        public int GetRemoveScoreByCount(int count)
        {
            if (count < 1)
                return 0;
            if ((count >= 1)&&(count <= 3))
                return 100;
            return (count-2) * 100;
        }
        
        //掉落得分
        public int GetFallScore(int num)
        {
            // Example: num 3 gives 100 × 6 = 600.
            return 100 * ((1 + num) * num / 2);
        }
        
        //特殊规则消除爆破得分
        public int GetShootScore(int num, int startIndex)
        {
            int ShootScore = 0;
            for (int i=startIndex+1;i<=num;i++)
            {
                ShootScore += GetRemoveScoreByCount(i);
            }
            return ShootScore;
        }

		//特殊规则掉落得分
		public int GetFallScore(int num, int startIndex)
		{
			// This sums startIndex+1 through num; for example, num 4 and startIndex 2 give 100 × 7
			// = 700.
			return 100 * ((startIndex+num +1) * (num-startIndex) / 2);
		}
    }
}
