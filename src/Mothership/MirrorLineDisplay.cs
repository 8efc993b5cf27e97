/*
 * Positions and scales this object's transform so it marks the mirror line reported by
 * MirrorModeController. Start caches the transform, subscribes to line moves and then applies the
 * current line once, so the marker is correct before any change event arrives. Each update
 * recomputes the x position and width from the line's left edge and width, and the z depth from a
 * fixed level size.
 */
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	internal sealed class MirrorLineDisplay : MonoBehaviour
	{
		[Inject]
		internal MirrorModeController mirrorMode { private get; set; }
		
		private Transform T;
		
		private void Start()
		{
			T = GetComponent<Transform>();
			mirrorMode.AddMirrorLineListener(OnMirrorLineMoved);
			
			int mirrorLineLeft, mirrorLineWidth;
			mirrorMode.GetMirrorLine(out mirrorLineLeft, out mirrorLineWidth);
			
			OnMirrorLineMoved(mirrorLineLeft, mirrorLineWidth);
		}
		
		private void OnMirrorLineMoved(int mirrorLineLeft, int mirrorLineWidth)
		{
			// The integer division below truncates: 49 / 2 gives 24, so a mirrorLineLeft of 3
			// passes 27 grid units to ScaleToWorld.
			Byte3 mirrorLevelSize = new Byte3((byte)49, (byte)49, (byte)49);
			
			Vector3 localPosition = T.localPosition;
			Vector3 localScale = T.localScale;
			
			localPosition.x = TargetGridMath.ScaleToWorld((float)(mirrorLevelSize.x / 2 + mirrorLineLeft), TargetType.Player);
			
			// fill in either the left or right hand area
			if (mirrorLineWidth == 0)
			{
				// A width of zero stretches the marker across one full player weight and shifts it
				// right by half of that, so it covers an area instead of drawing a line.
				localScale.x = WeaponTargetWeights.TargetWeights[TargetType.Player].Weight;
				localPosition.x += WeaponTargetWeights.TargetWeights[TargetType.Player].HalfWeight;
			}
			else
			{
				// A nonzero width gives a thin slab of 0.1 grid units; a positive width moves it
				// right by one full weight, while a negative width leaves it at the left edge.
				localScale.x = TargetGridMath.ScaleToWorld(0.1f, TargetType.Player);
				if (mirrorLineWidth > 0)
				{
					localPosition.x += WeaponTargetWeights.TargetWeights[TargetType.Player].Weight;
				}
			}
			
			localScale.z = TargetGridMath.ScaleToWorld((float)mirrorLevelSize.z, TargetType.Player);
			// Placing the centre at half the depth makes the marker start at local z 0 and span
			// the whole level depth.
			localPosition.z = localScale.z * 0.5f;
			
			T.localPosition = localPosition;
			T.localScale = localScale;
		}
	}
}
