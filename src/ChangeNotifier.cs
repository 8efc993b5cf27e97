/*
 * An Observable that carries PlayerCubeSlotData to its observers; it adds no members.
 */
using Svelto.Observer;

sealed class ChangeNotifier : Observable<PlayerCubeSlotData>
{
}
