using UnityEngine;


namespace Mothership
{
	public class PrebuiltRobotOption
	{
		public PrebuiltRobotType optionType;
		
		/// <summary>
		/// mostly a token to uniquely identify a CRF in some configuration
		/// </summary>
		public string id;
		
		public string strKey;
		
		/// <summary>
		/// A single key makes a robot class option with no id.
		/// </summary>
		public PrebuiltRobotOption(string key)
		{
			strKey = key;
			optionType = PrebuiltRobotType.RobotClass;
		}

		/// <summary>
		/// The first argument becomes the id and the second the string key, which makes this a
		/// category option.
		/// </summary>
		public PrebuiltRobotOption(string key, string val)
		{
			id = key;
			strKey = val;
			optionType = PrebuiltRobotType.RobotCategory;
		}
		
	}
}
