/*
 * Serves as the XML root for one scene's levels; ClassicSceneLevelData reads Items at the level
 * serial minus one.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class LevelDatas
	{
		[XmlElement]
		public List<LevelData> Items;
	}
}
