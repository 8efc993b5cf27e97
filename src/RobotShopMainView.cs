using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The robot shop screen: it shows either the showroom (the community list) or one robot in full.
/// </summary>
internal sealed class RobotShopMainView : MonoBehaviour, IInitialize
{
    [Inject] internal RobotShopController controller { private get; set; }

    public GameObject showroomView;
    public GameObject modelView;

    void IInitialize.OnDependenciesInjected()
    {
        controller.SetMainView(this);
    }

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
