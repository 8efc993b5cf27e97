/*
 * Drives Fabric sound events for a legged machine. UpdateLegs merges per-leg state into one set of
 * flags and an averaged tier, and snaps that tier onto a key of the static event-name tables. It
 * then hands each flag to a Check method that compares it with the value kept from the previous
 * call. Rising edges post one-shot or looping events on the MachineCenter object, falling edges
 * stop loops, and the currentLoopedSound fields remember which loop name to stop. OnLegStep and
 * OnLegJump post per-leg events through a gate that skips repeats.
 */
using Mothership;
using Simulation;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MechAudioController
{
    static readonly System.Collections.Generic.Dictionary<int, string> idleStart;
    static readonly System.Collections.Generic.Dictionary<int, string> idleStop;
    static readonly System.Collections.Generic.Dictionary<int, string> runLowStart;
    static readonly System.Collections.Generic.Dictionary<int, string> runLowStop;
    static readonly System.Collections.Generic.Dictionary<int, string> jump;
    static readonly System.Collections.Generic.Dictionary<int, string> longJump;
    static readonly System.Collections.Generic.Dictionary<int, string> landLight;
    static readonly System.Collections.Generic.Dictionary<int, string> boostIdle;
    static readonly System.Collections.Generic.Dictionary<int, string> boostRun;
    static readonly System.Collections.Generic.Dictionary<int, string> slide;
    static readonly System.Collections.Generic.Dictionary<int, string> championJump;
    static readonly System.Collections.Generic.Dictionary<int, string> championLand;
    /// <summary>
    /// Keys for every table; AssignInternalValues maps an averaged tier onto one of these seven
    /// values.
    /// </summary>
    const int T15Idle = 1;
    const int T15RunLow = 5;
    const int T15RunMed = 9;
    const int T15RunHigh = 11;
    const int MechIdle = 12;
    const int MechRun = 13;
    const int ChampionRun = 14;

	/// <summary>
	/// GameObject of the MachineCenter under the machine; the private Play, Start and Stop methods
	/// post their events on it.
	/// </summary>
	GameObject mCenterPiece;

    /// <summary>
    /// Stays -1 until UpdateLegs counts a leg, and the Dictionary indexer lookups in PostTierEvent,
    /// OnLegStep, OnLegJump and several Play methods throw KeyNotFoundException for any value that
    /// is not a table key.
    /// </summary>
    int currTier = -1;
    /// <summary>
    /// The aacr value of the leg that last sounded through PlayEvent, -1 before any has.
    /// </summary>
    int lastMovementSoundRegister = -1;

    /// <summary>
    /// Event names currently looping, or null when none is; the matching Stop method posts
    /// StopSound with the same name and then clears it.
    /// </summary>
    string currentLoopedSoundRunLow;
    string currentLoopedSoundBoost;
    string currentLoopedSoundSlide;

    /// <summary>
    /// Flag values from the previous UpdateLegs call, which the Check methods compare against to
    /// detect changes.
    /// </summary>
    bool isMoving;
    bool isLongJumpReady;
    bool isJumping = false;
    bool isStopping;
    bool isFullyStopping;
    bool isLanding;
    bool isBoosting;
    bool isSliding = false;

    public MechAudioController(GameObject cubeMech)
    {
        // GetComponentInChildren returns null when there is no MachineCenter, and reading
        // gameObject then throws, so the machine must contain one.
        mCenterPiece = cubeMech.GetComponentInChildren<MachineCenter>().gameObject;
    }

    /// <summary>
    /// Every table but idleStop and runLowStop has all seven tier keys; those two only have
    /// MechIdle, MechRun and ChampionRun, so PlayStop and PlayFullStop skip their event for a
    /// T15 tier.
    /// </summary>
    static MechAudioController()
    {
        idleStart = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_idle_low_start_01"},
            {T15RunLow, "t15_leg_idle_low_start_01"},
            {MechIdle, "Mech_MechLeg_Idle_Start_01"},
            {MechRun, "Mech_MechLeg_Idle_Start_01"},
            {T15RunMed, "t15_leg_idle_low_start_01"},
            {T15RunHigh, "t15_leg_idle_low_start_01"},
            {ChampionRun, "t15_leg_idle_low_start_01"}
        };

        idleStop = new System.Collections.Generic.Dictionary<int, string>
        {
            {MechIdle, "Mech_MechLeg_Idle_Stop_01"},
            {MechRun, "Mech_MechLeg_Idle_Stop_01"},
            {ChampionRun, "ChampionLegs_Grass_Run_Stop_01"}
        };

        runLowStart = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_run_low_start_01"},
            {T15RunLow, "t15_leg_run_low_start_01"},
            {T15RunMed, "t15_leg_run_low_start_01"},
            {T15RunHigh, "t15_leg_run_low_start_01"},
            {MechIdle, "Mech_MechLeg_Run_Start_01"},
            {MechRun, "Mech_MechLeg_Run_Start_01"},
            {ChampionRun, "ChampionLegs_Grass_Run_Start_01"}
        };

        runLowStop = new System.Collections.Generic.Dictionary<int, string>
        {
            {MechIdle, "Mech_MechLeg_Run_Stop_01"},
            {MechRun, "Mech_MechLeg_Run_Stop_01"},
            {ChampionRun, "ChampionLegs_Grass_Run_Stop_01"}
        };

        jump = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_jump_01"},
            {T15RunLow, "t15_leg_jump_02"},
            {T15RunMed, "t15_leg_jump_02"},
            {T15RunHigh, "t15_leg_jump_02"},
            {MechIdle, "Mech_MechLeg_Jump_01"},
            {MechRun, "Mech_MechLeg_Jump_01"},
            {ChampionRun, "ChampionLegs_Grass_Jump_01"}
        };

        longJump = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_longjump_01"},
            {T15RunLow, "t15_leg_longjump_01"},
            {T15RunMed, "t15_leg_longjump_01"},
            {T15RunHigh, "t15_leg_longjump_01"},
            {MechIdle, "Mech_MechLeg_Longjump_01"},
            {MechRun, "Mech_MechLeg_Longjump_01"},
            {ChampionRun, "ChampionLegs_Grass_LongJump_01"}
        };

        landLight = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_land_01"},
            {T15RunLow, "t15_leg_land_01"},
            {T15RunMed, "t15_leg_land_01"},
            {T15RunHigh, "t15_leg_land_01"},
            {MechIdle, "Mech_MechLeg_Land_01"},
            {MechRun, "Mech_MechLeg_Land_01"},
            {ChampionRun, "ChampionLegs_Grass_Land_01"}
        };

        boostIdle = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_boost_start_01"},
            {T15RunLow, "t15_boost_start_01"},
            {T15RunMed, "t15_boost_start_01"},
            {T15RunHigh, "t15_boost_start_01"},
            {MechIdle, "Mech_MechLeg_Boost_Start_01"},
            {MechRun, "Mech_MechLeg_Boost_Start_01"},
            {ChampionRun, "Mech_MechLeg_Boost_Start_01"}
        };

        boostRun = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_boost_loop_01"},
            {T15RunLow, "t15_boost_loop_01"},
            {T15RunMed, "t15_boost_loop_01"},
            {T15RunHigh, "t15_boost_loop_01"},
            {MechIdle, "Mech_MechLeg_Boost_Loop_01"},
            {MechRun, "Mech_MechLeg_Boost_Loop_01"},
            {ChampionRun, "Mech_MechLeg_Boost_Loop_01"}
        };

        slide = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_slide_loop_01"},
            {T15RunLow, "t15_slide_loop_01"},
            {T15RunMed, "t15_slide_loop_01"},
            {T15RunHigh, "t15_slide_loop_01"},
            {MechIdle, "Mech_MechLeg_Slide_Loop_01"},
            {MechRun, "Mech_MechLeg_Slide_Loop_01"},
            {ChampionRun, "ChampionLegs_Grass_Forwards_Slide_Loop"}
        };

        // championJump and championLand map every tier but ChampionRun to the t15 names; OnLegJump
        // and OnLegStep use them for per-leg sounds.
        championJump = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_jump_01"},
            {T15RunLow, "t15_leg_jump_01"},
            {T15RunMed, "t15_leg_jump_01"},
            {T15RunHigh, "t15_leg_jump_01"},
            {MechIdle, "t15_leg_jump_01"},
            {MechRun, "t15_leg_jump_01"},
            {ChampionRun, "ChampionLegs_Grass_Jump_01"}
        };

        championLand = new System.Collections.Generic.Dictionary<int, string>
        {
            {T15Idle, "t15_leg_land_01"},
            {T15RunLow, "t15_leg_land_01"},
            {T15RunMed, "t15_leg_land_01"},
            {T15RunHigh, "t15_leg_land_01"},
            {MechIdle, "t15_leg_land_01"},
            {MechRun, "t15_leg_land_01"},
            {ChampionRun, "ChampionLegs_Grass_Land_01"}
        };
    }

	public void StopLoops()
	{
        // Both stop methods post through the Instance, so with no EventManager nothing is posted
        // and the remembered loop names stay set.
        if (Fabric.EventManager.Instance != null)
        {
            StopRunLoop();
            StopBoostLoop();
        }
	}

	public void PostTierEvent(GameObject legPart)
	{
        // StartRunLoop, StopRunLoop, PlayJump, PlayStop and PlayLand call this first, so each of
        // their events is preceded by the tier's idle-start event.
        Fabric.EventManager.Instance.PostEvent(idleStart[currTier], Fabric.EventAction.PlaySound, null, legPart);
	}

    public void OnLegStep(CubeMechLeg activelegComponent, int prevActiveLegCount, int legCount)
    {
        // Uses championLand, so a T15 or Mech tier still gets the t15 landing name; PlayEvent
        // decides whether it actually posts.
        PlayEvent(activelegComponent, championLand[currTier], prevActiveLegCount, legCount);
    }

    public void OnLegJump(CubeMechLeg activelegComponent, int prevActiveLegCount, int legCount)
    {
        PlayEvent(activelegComponent, championJump[currTier], prevActiveLegCount, legCount);
    }

    /// <summary>
    /// Sound changes come only from differences between consecutive calls, so a state that starts
    /// and ends between two calls posts nothing.
    /// </summary>
    public void UpdateLegs(FasterList<CubeMechLeg> legs)
    {
        bool moving = false;
        bool jumping = false;
        bool landing = false;
        bool boosting = false;
        bool sliding = false;
        bool stopping = false;
        bool fullyStopping = false;
        bool longJumpReady = false;
        float tierSum = 0f;
        int tierCount = 0;

        for (int i = 0; i < legs.Count; i++)
        {
            CubeMechLeg leg = legs[i];
            LegData legData = leg.legData;
            MovementState legGraphics = leg.legGraphics;

            // Legs whose T is null add nothing to the flags, the tier sum or the divisor below.
            if (leg.T == null)
            {
                continue;
            }

            // && binds tighter than ||, so a leg counts as moving when yym() holds and either yxm
            // is false or aack is set without aacl; one such leg sets moving for the whole
            // machine.
            moving |= legData.yym() && (!legData.yxm || legGraphics.aack && !legGraphics.aacl);
            jumping |= legData.yyg();
            landing |= legData.yym() && legGraphics.aaco;
            boosting |= legData.yxt;
            sliding |= legData.yxv;
            stopping |= legData.yxk;
            fullyStopping |= legData.yyf;
            // The leg must also have a positive longJumpForce and a yxg above 0.8.
            longJumpReady |= leg.legMovement.longJumpForce > 0f && legData.yym() && legData.yxg > 0.8f;
            tierSum += leg.tier;
            tierCount++;
        }

        // With no counted legs the previous tier is kept. With legs it averages their tiers, for
        // example tiers 5, 5 and 9 give 19/3, which is about 6.33 and rounds to 6, then snaps to
        // T15RunLow.
        if (tierCount > 0)
        {
            currTier = Mathf.RoundToInt(tierSum / tierCount);
            AssignInternalValues();
        }

        if (legs.Count == 0)
        {
            moving = false;
            boosting = false;
        }

        // A stop overrides a jump, and either one clears moving, so starting a jump or a stop also
        // stops the run loop in CheckRunningSound.
        if (stopping)
        {
            jumping = false;
        }

        if (jumping || stopping)
        {
            moving = false;
        }

        // CheckRunningSound runs first, so the run loop is already stopped when the jump or stop
        // one-shots post in the same call.
        CheckRunningSound(moving, longJumpReady);
        CheckJumpSound(jumping);
        CheckStopSound(stopping);
        // A full stop counts only while stopping is also set; fullyStopping alone plays nothing.
        CheckFullStopSound(stopping && fullyStopping);
        CheckLandSound(landing);
        CheckBoostingSound(boosting);
        CheckSlidingSound(sliding);
    }

    void PlayEvent(CubeMechLeg activelegComponent, string PlayEvent, int prevActiveLegCount, int legCount)
    {
        // Posts when the machine has a single leg, or when at least one leg was active before and
        // this leg's aacr differs from the last one sounded. For example, two legs reporting aacr
        // 3 in a row sound once, and with prevActiveLegCount 0 and legCount 2 nothing plays.
        if (legCount == 1 || (prevActiveLegCount >= 1 && activelegComponent.legGraphics.aacr != lastMovementSoundRegister))
        {
            Fabric.EventManager.Instance.PostEvent(PlayEvent, Fabric.EventAction.PlaySound, null, activelegComponent.gameObject);
            lastMovementSoundRegister = activelegComponent.legGraphics.aacr;
        }
    }

    void StartRunLoop()
    {
        // Stopping first keeps at most one run loop name active; the currTier check skips the
        // start while the tier is still -1.
        StopRunLoop();

        if (currTier >= 0)
        {
            currentLoopedSoundRunLow = runLowStart[currTier];
            PostTierEvent(mCenterPiece.gameObject);
            Fabric.EventManager.Instance.PostEvent(currentLoopedSoundRunLow, Fabric.EventAction.PlaySound, null, mCenterPiece);
        }
    }

    void StopRunLoop()
    {
        if (currentLoopedSoundRunLow != null)
        {
            // The idle-start event is posted before the run loop is stopped, and clearing the name
            // afterwards makes a repeat call do nothing.
            PostTierEvent(mCenterPiece.gameObject);
            Fabric.EventManager.Instance.PostEvent(currentLoopedSoundRunLow, Fabric.EventAction.StopSound, null, mCenterPiece);
            currentLoopedSoundRunLow = null;
        }
    }

    void PlayFullStop()
    {
        string stopEvent;
        if (idleStop.TryGetValue(currTier, out stopEvent))
        {
            Fabric.EventManager.Instance.PostEvent(stopEvent, Fabric.EventAction.PlaySound, null, mCenterPiece);
        }
    }

    void PlayJump()
    {
        PostTierEvent(mCenterPiece.gameObject);
        Fabric.EventManager.Instance.PostEvent(jump[currTier], Fabric.EventAction.PlaySound, null, mCenterPiece);
    }

    void PlayStop()
    {
        PostTierEvent(mCenterPiece.gameObject);
        string stopEvent;
        if (runLowStop.TryGetValue(currTier, out stopEvent))
        {
            Fabric.EventManager.Instance.PostEvent(stopEvent, Fabric.EventAction.PlaySound, null, mCenterPiece);
        }
    }

    void PlayLand()
    {
        PostTierEvent(mCenterPiece.gameObject);
        Fabric.EventManager.Instance.PostEvent(landLight[currTier], Fabric.EventAction.PlaySound, null, mCenterPiece);
    }

    void PlaySlideStart()
    {
        // Reached only on a rising slide edge, after any earlier slide name was cleared by
        // PlaySlideStop.
        currentLoopedSoundSlide = slide[currTier];
        Fabric.EventManager.Instance.PostEvent(currentLoopedSoundSlide, Fabric.EventAction.PlaySound, null, mCenterPiece);
    }

    void PlaySlideStop()
    {
        if (currentLoopedSoundSlide != null)
        {
            Fabric.EventManager.Instance.PostEvent(currentLoopedSoundSlide, Fabric.EventAction.StopSound, null, mCenterPiece);
            currentLoopedSoundSlide = null;
        }
        // Posted on every slide end, whether or not a slide name was remembered.
        Fabric.EventManager.Instance.PostEvent(longJump[currTier], Fabric.EventAction.PlaySound, null, mCenterPiece);
    }

    void StartBoostLoop()
    {
        StopBoostLoop();

        if (currTier >= 0)
        {
            // The loop starts first, then the boostIdle one-shot; only the loop name is kept,
            // since only it needs stopping.
            currentLoopedSoundBoost = boostRun[currTier];
            Fabric.EventManager.Instance.PostEvent(currentLoopedSoundBoost, Fabric.EventAction.PlaySound, null, mCenterPiece.gameObject);
            Fabric.EventManager.Instance.PostEvent(boostIdle[currTier], Fabric.EventAction.PlaySound, null, mCenterPiece.gameObject);
        }
    }

    void StopBoostLoop()
    {
        if (currentLoopedSoundBoost != null)
        {
            Fabric.EventManager.Instance.PostEvent(currentLoopedSoundBoost, Fabric.EventAction.StopSound, null, mCenterPiece.gameObject);
            currentLoopedSoundBoost = null;
        }
    }

    void CheckRunningSound(bool moving, bool longJumpReady)
	{
        // Starts the loop only on false to true and stops it only on true to false, so a steady
        // state posts nothing.
        if (!isMoving && moving)
        {
            isMoving = moving;
            StartRunLoop();
        }
        else if (isMoving && !moving)
        {
            isMoving = moving;
            StopRunLoop();
        }

        // isMoving already holds the new value here, so a readiness change in the same call that
        // starts running updates the parameter right after the loop starts. While stopped, only
        // the flag is stored.
        if (longJumpReady != isLongJumpReady)
        {
            isLongJumpReady = longJumpReady;
            if (isMoving)
            {
                UpdateLongJumpParameter();
            }
        }

        isMoving = moving;
	}

	void UpdateLongJumpParameter()
	{
        // Sends 1 or 0 for the named parameter on the current tier's runLowStart event, on the
        // center piece.
        Fabric.EventManager.Instance.SetParameter(runLowStart[currTier], "Cubemech_MegaBoost_SetIsFrened", (isLongJumpReady ? 1 : 0), mCenterPiece);
	}

    void CheckFullStopSound(bool fullyStopping)
    {
        // One-shot checks like this one post only on false to true; a falling edge just records
        // the new value.
        if (!isFullyStopping && fullyStopping)
        {
            isFullyStopping = fullyStopping;
            PlayFullStop();
        }
        isFullyStopping = fullyStopping;
    }

    void CheckJumpSound(bool jumping)
    {
        if (!isJumping && jumping)
        {
            isJumping = jumping;
            PlayJump();
        }
        isJumping = jumping;
    }

    void CheckStopSound(bool stopping)
    {
        if (!isStopping && stopping)
        {
            isStopping = stopping;
            PlayStop();
        }
        isStopping = stopping;
    }

    void CheckLandSound(bool landing)
    {
        if (!isLanding && landing)
        {
            isLanding = landing;
            PlayLand();
        }
        isLanding = landing;
    }

	void CheckBoostingSound(bool boosting)
	{
        // Boost, like running, is a loop: StartBoostLoop runs on the rising edge and StopBoostLoop
        // on the falling edge.
        if (!isBoosting && boosting)
        {
            isBoosting = boosting;
            StartBoostLoop();
        }
        else if (isBoosting && !boosting)
        {
            isBoosting = boosting;
            StopBoostLoop();
        }
        isBoosting = boosting;
	}

    void CheckSlidingSound(bool sliding)
    {
        // The slide loop starts on the rising edge; the falling edge stops it and plays the
        // long-jump event.
        if (!isSliding && sliding)
        {
            isSliding = sliding;
            PlaySlideStart();
        }
        else if (isSliding && !sliding)
        {
            isSliding = sliding;
            PlaySlideStop();
        }
        isSliding = sliding;
    }

    void AssignInternalValues()
    {
        // Ranges: 1 to 4 become T15Idle, 5 to 8 T15RunLow, 9 and 10 T15RunMed, 11 T15RunHigh, 12
        // MechIdle, 13 MechRun, and 14 and up ChampionRun; values below 1 are left as they are.
        // For example, an average of 10 snaps to 9.
        if (currTier >= T15Idle && currTier < T15RunLow)
		{
			currTier = T15Idle;
		}
		else if (currTier >= T15RunLow && currTier < T15RunMed)
		{
			currTier = T15RunLow;
		}
		else if (currTier >= T15RunMed && currTier <= 10)
		{
			currTier = T15RunMed;
		}
		else if (currTier > 10 && currTier <= T15RunHigh)
		{
			currTier = T15RunHigh;
		}
        else if (currTier > T15RunHigh && currTier < MechRun)
		{
            currTier = MechIdle;
		}
        else if (currTier >= MechRun && currTier < ChampionRun)
		{
			currTier = MechRun;
		}
		else if (currTier >= ChampionRun)
		{
			currTier = ChampionRun;
		}
    }
}
