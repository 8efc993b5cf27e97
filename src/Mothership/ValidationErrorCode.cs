/*
 * Robot validation results; SUCCESS is 0 and the default.
 */
namespace Mothership
{
	public enum ValidationErrorCode
	{
		SUCCESS,
		INSUFFICIENT_CUBES,
		INSUFFICIENT_CPU,
		TOO_MANY_WEAPON_TYPES,
		INVALID_CUBE_POSITION,
		MULTIPLE_PILOT_SEAT,
	}
}
