/*
 * On start, finds a child label and the root of this transform, then runs the injected presenter's
 * label-update coroutine for them.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class RobotNameWriter : MonoBehaviour
{
    private void Start()
    {
        var label = GetComponentInChildren<UILabel>();
        var robotGO = TransformUtility.GetRoot(transform);
        StartCoroutine(presenter.UpdateLabelRoutine(robotGO, label));
    }

    [Inject]
    internal PlayerLabelBase presenter
    { private get; set; }
}
