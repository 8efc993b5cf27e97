/*
 * Chooses how prebuilt robots are grouped, by class or by category.
 */
namespace Mothership
{
	public enum PrebuiltRobotType
	{
		RobotClass,
		RobotCategory,
	}
}
