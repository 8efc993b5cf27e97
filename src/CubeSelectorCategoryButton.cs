/*
 * On hover, slides categoryIndicator vertically to this button's height over 0.3 seconds using a
 * DOTween move with a sine ease-out.
 */
using UnityEngine;
using DG.Tweening;

internal sealed class CubeSelectorCategoryButton : MonoBehaviour 
{
    public GameObject   categoryIndicator;
    
    /// <summary>
    /// The tween is static, so it is shared by every button. Hovering any button first snaps the
    /// previous move to its end before starting a new one.
    /// </summary>
    private static Tweener currentTween;
    
	public void OnHover(bool hover)
	{
	    if (hover == true)
	    {
	        if (currentTween != null &&  currentTween.IsComplete() == false)
            {
                currentTween.Complete();
            }
            
            Vector3 pos;
            pos = new Vector3();

            // Only y is replaced; the indicator keeps its current x and z, so it moves straight up
            // or down.
            pos = categoryIndicator.transform.position;
            pos.y = transform.position.y;

            currentTween = categoryIndicator.transform.DOMove(pos, 0.3f).SetEase(Ease.OutSine);
	    }
	}
}
