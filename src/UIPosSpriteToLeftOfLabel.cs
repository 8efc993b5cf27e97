/*
 * Each frame, while both label and sprite exist, places the sprite to the left of the label by a
 * distance that grows with the label's text length.
 */
using UnityEngine;

internal sealed class UIPosSpriteToLeftOfLabel : MonoBehaviour
{
	public UILabel label;
    public float fontSize;
    public Vector3 offset;

    private UISprite _sprite;
    private int _lastLength;

    public UIPosSpriteToLeftOfLabel() { }

    private void Start()
    {
        _sprite = GetComponent<UISprite>();
    }

    private void Update()
    {
        if(label != null && _sprite != null)
        {
            int currentLength = label.text.Length;

            if(_lastLength != currentLength)
            {
                // Distance is fontSize times the character count, then offset is subtracted;
                // fontSize 10 with a 6-character text moves it 60 units left of the label.
                _sprite.transform.localPosition = label.transform.localPosition - new Vector3(fontSize * currentLength, 0.0f, 0.0f) - offset;
            }
        }
    }
}
