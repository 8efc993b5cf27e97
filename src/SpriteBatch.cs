/*
 * Plain holder of start and end indices and a UISprite list; it has no methods.
 */
using System.Collections.Generic;

internal sealed class SpriteBatch
{
	public int start;
	public int end;
	public List<UISprite> sprites;
}
