using UnityEngine;

/// <summary>
/// Asks the user for a file: it shows its panel with the given title, and hands on the path
/// typed into its input when submitted, or null when cancelled.
/// </summary>
internal sealed class FileBrowser : MonoBehaviour
{
	public delegate void FinishedCallback(string path);

	public GameObject panel;

	public UILabel titleLabel;

	public UIInput pathInput;

	private FinishedCallback onFinished;

	private void Awake()
	{
		EventDelegate.Add(pathInput.onSubmit, new EventDelegate.Callback(OnPathSubmitted));
	}

	public void ShowBrowser(string title, FinishedCallback finished)
	{
		onFinished = finished;
		titleLabel.text = title;
		pathInput.value = string.Empty;
		panel.SetActive(true);
	}

	public void Cancel()
	{
		Finish(null);
	}

	private void OnPathSubmitted()
	{
		Finish(pathInput.value);
	}

	private void Finish(string path)
	{
		panel.SetActive(false);
		FinishedCallback finished = onFinished;
		onFinished = null;
		if (finished != null)
		{
			finished(path);
		}
	}
}
