using UnityEngine;

/// <summary>
/// The bar of a paint fill's progress, counted in steps: it is shown with the number of steps,
/// moves a step forward or back, and is cleared when the fill ends.
/// </summary>
internal sealed class PaintFillProgressView : MonoBehaviour
{
	public UIProgressBar progressBar;

	private int stepCount;

	private int step;

	public void ShowProgressBar(int steps)
	{
		stepCount = steps;
		step = 0;
		progressBar.gameObject.SetActive(true);
		Refresh();
	}

	public void StepForward()
	{
		step = Mathf.Min(step + 1, stepCount);
		Refresh();
	}

	public void StepBackward()
	{
		step = Mathf.Max(step - 1, 0);
		Refresh();
	}

	public void ClearProgressBar()
	{
		stepCount = 0;
		step = 0;
		progressBar.value = 0f;
		progressBar.gameObject.SetActive(false);
	}

	private void Refresh()
	{
		progressBar.value = stepCount > 0 ? (float)step / stepCount : 0f;
	}
}
