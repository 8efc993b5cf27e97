/*
 * Drives two small components through EngineHost frames. One is a RotateObject beside a
 * HideAfterSomeTime left at its default time; the other is a LoadingIconAnimation whose Animation
 * clip must start looping when its object is activated. Each test destroys its object, so the
 * shared host keeps no leftovers.
 */
using UnityEngine;
using Xunit;

[Collection("EngineHost")]
public class EngineTests
{
    [Fact]
    public void AZeroTimeHidesTheObjectAtItsFirstUpdateAndStopsUpdating()
    {
        var go = new GameObject("hint");
        var spinner = go.AddComponent<RotateObject>();
        spinner.rotationVector = new Vector3(0f, 90f, 0f);
        go.AddComponent<HideAfterSomeTime>();

        EngineHost.RunFrame();

        Assert.False(go.activeSelf);
        float turned = spinner.transform.localEulerAngles.y;
        // At 90 degrees a second, one frame turns the object by 90 times deltaTime. The second
        // frame must leave that angle unchanged, since the hidden object no longer updates.
        Assert.Equal(90f * Time.deltaTime, turned, 3);
        EngineHost.RunFrame();
        Assert.Equal(turned, spinner.transform.localEulerAngles.y, 3);
        Object.Destroy(go);
    }

    [Fact]
    public void TheLoadingIconWakesOnActivationAndLoopsItsClip()
    {
        var go = new GameObject("loading");
        // The object is inactive while its parts are added, so activation, not creation, is what
        // has to start the clip.
        go.SetActive(false);
        var animation = go.AddComponent<Animation>();
        animation.clip = new AnimationClip { name = "spin", length = 0.5f };
        go.AddComponent<LoadingIconAnimation>();

        go.SetActive(true);

        Assert.Equal(WrapMode.Loop, animation.wrapMode);
        Assert.True(animation.IsPlaying("spin"));
        Object.Destroy(go);
    }
}
