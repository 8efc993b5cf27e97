/*
 * Rocket launcher crosshair that follows a shared lock stage. On each update it compares the stage
 * from CrosshairConstants with its own, redraws the lock sprites and indicators when it changes,
 * then moves the visible indicator to the target's screen position.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class RocketLauncherCrosshair : CrosshairFeedback
{
    int lockStage;
    bool showIndicator;
    List<GameObject> locks;
    GameObject targetIndicator;
    GameObject acquiringTargetIndicator;
    UISprite targetIndicatorSprite;
    UISprite acquiringTargetIndicatorSprite;

    internal RocketLauncherCrosshair(CrosshairWidget widget, CrosshairContext context, float scale, RocketLauncherCrosshairInfo info)
        : base(info.Default, info.Damage, info.NoFire, null, context, widget, scale)
    {
        locks = info.Locks;
        targetIndicator = info.TargetIndicator;
        targetIndicatorSprite = targetIndicator.GetComponent<UISprite>();
        acquiringTargetIndicator = info.AcquiringTargetIndicator;
        acquiringTargetIndicatorSprite = acquiringTargetIndicator.GetComponent<UISprite>();

        // lockStage is still 0 here, so the crosshair starts with nothing locked.
        SetLockStage(lockStage);
    }

    internal override void UpdateState()
    {
        base.UpdateState();

        UpdateLockStage();
        UpdateIndicatorPosition();
    }

    void UpdateLockStage()
    {
        if (CrosshairConstants.GetLockStage() != lockStage)
        {
            SetLockStage(CrosshairConstants.GetLockStage());
        }
    }

    void UpdateIndicatorPosition()
    {
        if (showIndicator)
        {
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(CrosshairConstants.GetTargetPosition());
            // Moves the origin from the bottom-left corner to the screen centre.
            screenPosition = new Vector3(screenPosition.x - Screen.width / 2, screenPosition.y - Screen.height / 2, 0f);

            // Stage 3 moves the locked indicator; any other non-zero stage moves the acquiring
            // one.
            if (lockStage == 3)
            {
                targetIndicatorSprite.transform.localPosition = screenPosition;
            }
            else
            {
                acquiringTargetIndicatorSprite.transform.localPosition = screenPosition;
            }
        }
    }

    void SetLockStage(int stage)
    {
        lockStage = stage;

        // A single lock object is on for any non-zero stage. With several, only the one at the
        // stage's index is on, so stage 0 lights index 0.
        if (locks.Count == 1)
        {
            locks[0].SetActive(stage != 0);
        }
        else
        {
            for (int i = 0; i < locks.Count; i++)
            {
                locks[i].SetActive(i == stage);
            }
        }

        showIndicator = stage != 0;
        // For a non-zero stage exactly one indicator is active: the target one at 3, the acquiring
        // one otherwise.
        targetIndicator.SetActive(stage != 0 && stage == 3);
        acquiringTargetIndicator.SetActive(stage != 0 && stage != 3);
    }
}
