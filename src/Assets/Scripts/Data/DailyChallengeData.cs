/*
 * Records one daily challenge result: a pass flag, a star count, a reward string and a score.
 */
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
	public class DailyChallengeData
	{
		public DailyChallengeData ()
		{
		}
		
		public bool IsPassed{ get; set; }
		
		public int Star{ get; set; }
		
		public string Rewards{ get; set; }
		
		public int Score{ get; set; }
	}
}
