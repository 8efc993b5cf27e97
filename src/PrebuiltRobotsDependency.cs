/*
 * Turns a map of prebuilt robot records into RobotPartData objects and indexes them two ways. Each
 * record is a Photon Hashtable read by RobotsTable column keys. The objects are grouped into lists
 * by robot class and can also be looked up one at a time by the source dictionary key. Both
 * indexes hold the same object instances.
 */
using Svelto.DataStructures;
using ExitGames.Client.Photon;

using System.Collections.Generic;

public class PrebuiltRobotsDependency
{
	public Dictionary<string, FasterList<RobotPartData>> prebuiltRobotsByClass = new Dictionary<string, FasterList<RobotPartData> >();
	public Dictionary<string, RobotPartData> prebuiltRobotsById = new Dictionary<string, RobotPartData>();

	public PrebuiltRobotsDependency(Dictionary<string, Hashtable> prebuiltRobots)
	{
		foreach (var pair in prebuiltRobots)
		{
			string partName = pair.Key;

			string className = (string)pair.Value[RobotsTable.DbRobotClass];
			string robotName = (string)pair.Value[RobotsTable.DbRobotName];
			string robotDescStrKey = (string)pair.Value[RobotsTable.DbRobotDescStrKey];
			byte[] data1 = (byte[])pair.Value[RobotsTable.DbRobotsDataPart1];
			byte[] data2 = (byte[])pair.Value[RobotsTable.DbRobotsDataPart2];

			RobotPartData prebuiltRobotData = new RobotPartData(partName, robotName, className, robotDescStrKey, data1, data2);

			// The first robot of a class creates that class's list, so every class key has at
			// least one robot.
			if (!prebuiltRobotsByClass.ContainsKey(className))
			{
				prebuiltRobotsByClass.Add(className, new FasterList<RobotPartData>());
			}

			prebuiltRobotsByClass[className].Add(prebuiltRobotData);

			// The source dictionary's keys are unique and this index starts empty, so Add cannot
			// meet a repeated key within one construction.
			prebuiltRobotsById.Add(partName, prebuiltRobotData);
		}
	}
}
