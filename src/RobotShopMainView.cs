using UnityEngine;

/// <summary>
/// The robot shop screen: it shows either the showroom (the community list) or one robot in full.
/// </summary>
internal sealed class RobotShopMainView : MonoBehaviour
{
    public GameObject showroomView;
    public GameObject modelView;

    public bool IsActive { get { return gameObject.activeSelf; } }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SwitchToModelView()
    {
        showroomView.SetActive(false);
        modelView.SetActive(true);
    }

    public void SwitchToShowroomView()
    {
        modelView.SetActive(false);
        showroomView.SetActive(true);
    }
}
