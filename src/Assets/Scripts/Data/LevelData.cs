/*
 * Holds one level layout as stored in a scene's XML: its level number and a Row string.
 */
using System;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class LevelData
	{
		[XmlElement]
		public int Level;
		[XmlElement]
		public string Row;
	}
}
