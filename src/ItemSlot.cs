/*
 * Plain value pair of a game mode result code and game room settings.
 */
using UnityEngine;

internal struct ItemSlot
{
	public ItemSlot(GameModeResultCode primary, GameRoomSettings secondary)
	{
		this.Primary = primary;
		this.Secondary = secondary;
	}

	public GameModeResultCode Primary;

	public GameRoomSettings Secondary;
}
