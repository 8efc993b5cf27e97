/// <summary>
/// What a view controller hands the cubes that are dropped on its view to.
/// </summary>
internal interface CubeHandler
{
}
