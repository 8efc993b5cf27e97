using UnityEngine;

public class AnimatedProjector : MonoBehaviour {

	private Material _material;
	public Color color;
	private Color _color;

	// Use this for initialization
	void Awake () {
		_material = GetComponent<Projector> ().material;
		_color = _material.GetColor (StringLookup.Lookup(1458736824));
		color = _color;
	}
	
	// Update is called once per frame
	void Update () {
		// Writes to the material only when the public color has changed, for example through an
		// animation.
		if (color != _color) {
			_color = color;
			_material.SetColor(StringLookup.Lookup(1458736824), _color);
		}
	}
}
