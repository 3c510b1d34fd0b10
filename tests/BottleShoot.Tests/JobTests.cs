/*
 * Drives each player-facing feature of the game through the GameTest helpers and checks the
 * printed screen, the log lines and the live engine objects. Each test starts or plays a level,
 * then sends commands such as clicks, drags, key presses and waits. Because Do puts the last
 * screen before the log lines, a check can match either the current state or something logged by
 * an earlier command in the same call. Every numeric check depends on the shared seed set in
 * Start, so the random targets and the timings repeat from run to run.
 */
using AldeRa.BottleShoot.Objects;
using AldeRa.BottleShoot.Player;
using AldeRa.BottleShoot.Screen;
using AldeRa.BottleShoot.UI;
using AldeRa.BottleShoot.Weapon;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace BottleShoot.Tests
{
    /// <summary>
    /// One test for each job, played through the start.
    /// </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartLevel_BuildsTheGunAndShowsRoundOne()
        {
            // Level 4 is loaded without pressing play, so round 1's objective screen is still
            // showing and the opening video ad has already been logged.
            Start(4);

            Assert.Contains("screens: ObjectiveScreen, TopScreen", Screen);
            Assert.Contains("RoundText: ROUND 1", Screen);
            Assert.Contains("ObjectiveText: Hit 6 in 30 s with 5 bullets", Screen);
            Assert.Contains("> ad video", Screen);
            // The hand has to sit two levels below the object named Player, under the view that
            // turns with the mouse.
            Assert.Equal("Player", Find<GameManager>().PlayerHand.transform.parent.parent.name);
        }

        [Fact]
        public void PlayRound_ShowsPropsLoadsBulletsAndRunsTheClock()
        {
            Start(1);
            // Before play is pressed the screen lists no props, so Bottle1 only shows up once the
            // round begins.
            Assert.DoesNotContain("target Bottle1", Screen);

            // Play restarts the level, so this is a fresh scene and not the one checked above.
            Play(1);
            Do("wait 2");

            Assert.Contains("screens: InputScreen, TopScreen", Screen);
            Assert.Contains("AmmoText: 6", Screen);
            Assert.Contains("ScoreText: 0", Screen);
            // The clock started at 30 s, and 0.5 s inside Play plus the 2 s wait leaves 27 s on
            // the display.
            Assert.Contains("TimeText: 00 : 27", Screen);
            // Printed angles are relative to the view, so a bottle 10 degrees to the left of the
            // start reads yaw -10.0.
            Assert.Contains("target Bottle1 (Props) yaw -10.0 pitch 0.0", Screen);
        }

        [Fact]
        public void Aim_TurnsTheViewOnlyWhileTheGameRuns()
        {
            Start(1);
            Do("drag 10 0", "wait 0.5");
            // Before play the drag is ignored and the view stays straight ahead.
            Assert.Equal((0f, 0f), View());

            Play(1);
            Do("drag 10 4");
            // Right after the drag the view has only turned halfway, 5 and 2 out of 10 and 4, so
            // the turn is eased over time rather than applied at once.
            Assert.Equal((5f, 2f), View());
            Do("wait 0.5");

            Assert.Equal((10f, 4f), View());
            // After a full turn of 10 right and 4 up, Bottle3 sits dead ahead and 4 degrees below
            // the view.
            Assert.Contains("target Bottle3 (Props) yaw 0.0 pitch -4.0", Screen);
        }

        [Fact]
        public void Fire_BreaksAndScoresABottle()
        {
            Play(1);
            Shoot("Bottle2");

            Assert.Contains("> sound fire", Screen);
            Assert.Contains("> sound bottle", Screen);
            // Recoil tilts the camera's local yaw; the check needs a turn of more than 0.3
            // degrees.
            Assert.True(Camera.main.transform.localEulerAngles.y > 0.3f);
            Assert.Contains("AmmoText: 5", Screen);
            Assert.Contains("ScoreText: 1", Screen);
            // A broken bottle is no longer printed as a target, so Angles returns null for it.
            Assert.Null(Angles("Bottle2"));
            Assert.NotNull(Find<ShatterMesh>());
            Assert.True(Find<BulletShell>() != null);
            Assert.NotNull(Named("MuzzleFlash"));

            Aim("Bottle1");
            // The LeftControl key fires just like the fire button; the second bottle takes the
            // score to 2.
            Do("key LeftControl down", "key LeftControl up");
            Assert.Contains("ScoreText: 2", Screen);
        }

        [Fact]
        public void RoundAndLevelClear_OpenTheNextRoundThenUnlockTheNextLevel()
        {
            Play(1);
            Shoot("Bottle1");
            Shoot("Bottle2");
            Shoot("Bottle3");
            Do("wait 0.5");
            // Breaking all three round-1 bottles opens round 2's objective screen after the short
            // wait.
            Assert.Contains("RoundText: ROUND 2", Screen);
            // Round 2 starts with a clock of more than 40 s, longer than round 1's 30 s.
            Assert.True(Find<GameManager>().CurrentTime > 40f);

            Do("click ObjectiveScreen.OnPlayClick", "wait 0.5");
            Shoot("Bottle1");
            Shoot("Bottle2");
            Do("wait 0.5");

            // Round 2 needs only two bottles; clearing it shows the level-clear popup and an
            // interstitial ad.
            Assert.Contains("LevelClearPopUp", Screen);
            Assert.Contains("> ad interstitial", Screen);
            // Starting with no level number opens the newly unlocked level, whose objective is
            // checked below.
            Start(null);
            Assert.Contains("ObjectiveText: Hit as many as you can in 20 s with unlimited bullets", Screen);

            // Double points pass a score of 5 on the third bottle.
            Start(4);
            // The score needed is set on round 1's data before play is pressed, lowering level 4's
            // target from 6 hits.
            LevelManager.Instance.GetCurrentRound().score = 5;
            Do("click ObjectiveScreen.OnPlayClick", "wait 0.5");
            Shoot("Bottle1");
            Shoot("Bottle2");
            Shoot("Bottle3");
            Do("wait 0.5");
            Assert.Contains("LevelClearPopUp", Screen);
        }

        [Fact]
        public void OutOfAmmo_OneMoreChanceContinuesAfterTheRewardVideo()
        {
            Play(1);
            // Aiming 25 degrees up points away from the bottles, so all six shots miss and the
            // magazine runs dry.
            Do("drag 0 25", "wait 0.5");
            for (int i = 0; i < 6; i++)
            {
                Fire();
                Do("wait 0.2");
            }
            Do("wait 0.5");
            Assert.Contains("OneMoreChance", Screen);
            // With the chance offered, play is blocked until the player chooses.
            Assert.False(Find<GameManager>().canPlay);

            Do("click OneMoreChance.OnContinueClick", "wait 0.1");

            Assert.Contains("> ad rewardedVideo", Screen);
            Assert.DoesNotContain("OneMoreChance", Screen);
            // Continuing logs a rewarded video, closes the offer and restores play with 5 bullets
            // and a clock showing 29.
            Assert.Contains("AmmoText: 5", Screen);
            Assert.Contains("TimeText: 00 : 29", Screen);
            Assert.True(Find<GameManager>().canPlay);
        }

        [Fact]
        public void Zoom_NarrowsTheViewAndShowsTheScope()
        {
            Start(1);
            // Pressed at once, before the gun's pick-up has ended: nothing throws and the gun does not zoom yet.
            Do("click ObjectiveScreen.OnPlayClick", "click GameManager.OnZoomDown");
            Assert.DoesNotContain("exception", Screen);
            // The field of view is still the unzoomed 60 degrees.
            Assert.Equal(60f, Camera.main.fieldOfView, 0);
            // Once the pick-up has finished, a second press zooms in.
            Do("wait 0.5", "click GameManager.OnZoomDown", "wait 2");

            Assert.Contains("images: Scope", Screen);
            // Zoomed in, the field of view narrows to 20, the scope image replaces the crosshair
            // and the hand's renderers are switched off.
            Assert.Equal(20f, Camera.main.fieldOfView, 0);
            Assert.All(Find<PlayerHand>().GetComponentsInChildren<Renderer>(), renderer => Assert.False(renderer.enabled));

            Do("click GameManager.OnZoomDown", "wait 2");
            // Pressing zoom a second time zooms back out, bringing back the four crosshair lines
            // and the 60-degree view.
            Assert.Contains("images: CrossHairLine1, CrossHairLine2, CrossHairLine3, CrossHairLine4", Screen);
            Assert.Equal(60f, Camera.main.fieldOfView, 0);

            // A gun switched off while zoomed comes back unzoomed.
            Do("click GameManager.OnZoomDown", "wait 2");
            GameObject gun = Find<Gun>().gameObject;
            // Turning the gun off and on again while it is zoomed should reset the zoom.
            gun.SetActive(false);
            gun.SetActive(true);
            Do("wait 2");
            Assert.Equal(60f, Camera.main.fieldOfView, 0);
        }

        [Fact]
        public void Reload_RefillsTheBulletsThroughTheAnimation()
        {
            Play(1);
            Do("drag 0 25", "wait 0.5");
            Fire();
            // Reloading while zoomed logs the reload sound and takes down the scope.
            Do("click GameManager.OnZoomDown", "wait 0.5", "click InputScreen.OnReloadClick");

            Assert.Contains("> sound reload", Screen);
            Assert.DoesNotContain("Scope", Screen);
            Assert.True(Find<Gun>().isReloading);
            Do("wait 1.5");
            // After the 1.5 s animation the ammo text reads 11 and the gun is no longer reloading.
            Assert.Contains("AmmoText: 11", Screen);
            Assert.False(Find<Gun>().isReloading);
        }

        [Fact]
        public void CrossHair_GrowsWithAccuracyLossAndHidesOnGameOver()
        {
            Play(1);
            var crossHair = Find<CrossHair>().GetComponent<RectTransform>();
            // The 3 s wait lets accuracy settle, so the measured size is the resting crosshair.
            Do("wait 3");
            float size = crossHair.sizeDelta.x;
            Fire();
            Do("wait 0.1");
            // One shot widens the crosshair by more than a pixel within 0.1 s.
            Assert.True(crossHair.sizeDelta.x > size + 1f);

            Do("click PlayerHand.OnGameOver");
            // On game over the images list is printed empty; carriage returns are removed so the
            // check works with either line ending.
            Assert.Contains("images: \n", Screen.Replace("\r", ""));
            Do("click PlayerHand.OnRespawn");
            Assert.Contains("CrossHairLine1", Screen);
            // Respawning restores the crosshair and the ammo text reads 11.
            Assert.Contains("AmmoText: 11", Screen);
        }

        [Fact]
        public void PointTargets_ScoreFlipInTurnAndDecideTheLevel()
        {
            Play(3);
            // The single ToggleTweenAnimator steps through the flip targets; m_CurrentGameObj is
            // the index of the next one to flip.
            var animators = Find<ToggleTweenAnimator>();
            Shoot("FlipTarget1");
            Assert.Contains("PointsText: +10", Screen);
            Assert.Contains("> sound target", Screen);
            Do("wait 0.5");
            Assert.Equal(10f, Find<GameManager>().Score);
            // After the first hit the index moves to 1, and only the second flip target's animator
            // is switched on.
            Assert.Equal(1, animators.m_CurrentGameObj);
            Assert.True(Named("FlipTarget2").GetComponent<Animator>().enabled);
            Assert.False(Named("FlipTarget3").GetComponent<Animator>().enabled);

            // With a plain Flip target last, the index passes the end; pausing then touches no animator.
            Set(Named("FlipTarget3").GetComponent<TweenAnimator>(), "m_TargetType", TargetType.Flip);
            Shoot("FlipTarget2");
            Shoot("FlipTarget3");
            Do("wait 0.5", "click InputScreen.OnPauseClick", "click PauseScreen.OnResumeClick", "wait 1.5");
            // Three hits leave the index at 3, one past the last flip target.
            Assert.Equal(3, animators.m_CurrentGameObj);
            Assert.DoesNotContain("exception", Screen);
            Shoot(ShownRandomTarget());
            Do("wait 0.5");
            // Hitting the random target brings up the point targets of the next round.
            Assert.Contains("target PointTarget25", Screen);

            Shoot("PointTarget25");
            Shoot("PointTarget10");
            Do("wait 1");
            Assert.Contains("LevelClearPopUp", Screen);
            // 75 is the total for the level: the three flip targets at 10 each, the random target,
            // and the 25 and 10 point targets.
            Assert.Contains("ClearScoreText: 75", Screen);
        }

        [Fact]
        public void SlowMotion_TheLastShotFliesSlowlyAndScores()
        {
            Play(5);
            Shoot("Bottle1");
            Aim("Bottle2");
            Fire();

            // The last bullet of level 5 drops the time scale to 0.2 and hides all screens while
            // the shot flies.
            Assert.Equal(0.2f, Time.timeScale);
            Assert.Contains("screens: \n", Screen.Replace("\r", ""));
            // The 8 s wait gives the slowed bullet time to reach the bottle; afterwards the level
            // clears and the time scale is back at 1.
            Do("wait 8");
            Assert.Contains("> sound bottle", Screen);
            Assert.Null(Angles("Bottle2"));
            Assert.Contains("LevelClearPopUp", Screen);
            Assert.Contains("ScoreText: 2", Screen);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void MovingProps_MoveWithTheGameAndBalloonsGoBackToThePool()
        {
            Play(2);
            Do("wait 0.5");
            Vector3 swing = Named("SwingingBottle").transform.position;
            Vector3 crate = Named("DriftingCrate").transform.position;
            // The active balloon is kept so the test can check the same object once it has been
            // hit.
            GameObject first = Named("Balloon");
            Shoot("Balloon");
            Assert.Contains("> sound balloon", Screen);
            // A hit balloon goes back to the pool and is made inactive, not destroyed.
            Assert.False(first.activeInHierarchy);

            Do("wait 3");
            Assert.Contains("target FlyingBottle", Screen);
            Assert.NotEqual(swing, Named("SwingingBottle").transform.position);
            // The drifting crate moves towards positive z.
            Assert.True(Named("DriftingCrate").transform.position.z > crate.z);
            GameObject seen = Named("Balloon");
            Do("drag 60 30", "wait 0.3");
            // Turning the view far away makes the balloon that was in view inactive as well.
            Assert.False(seen.activeInHierarchy);

            Do("wait 22");
            Assert.Contains("LevelClearPopUp", Screen);
            // Once the level is clear, no balloon is left active.
            Assert.Null(Named("Balloon"));

            // A turned bottle slides along its own right and is recycled on passing a target beside its
            // path; a rocking bottle swings the short way between 0 and -30 degrees.
            Play(2);
            GameObject sliding = Named("SlidingBottle");
            // A yaw of 90 degrees turns the bottle's right vector to world -z, so the slide should
            // keep x fixed and decrease z.
            sliding.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Vector3 start = sliding.transform.position;
            var end = new GameObject("SlideEnd").transform;
            // The end point is 1 back along the path and 0.5 above it, so the bottle passes beside
            // it rather than reaching it exactly.
            end.position = start + new Vector3(0f, 0.5f, -1f);
            Set(sliding.GetComponent<Tween>(), "m_RecycleOnReach", true);
            Set(sliding.GetComponent<Tween>(), "m_ToTransform", end);
            Named("RockTo").transform.localEulerAngles = new Vector3(0f, -30f, 0f);
            Tween rocking = Named("RockingBottle").GetComponent<Tween>();
            rocking.TweenSpeed = 30f;
            Do("wait 0.5");
            Assert.Equal(start.x, sliding.transform.position.x, 2);
            // After 0.5 s the bottle has moved more than 0.4 along -z while its x stays the same.
            Assert.True(sliding.transform.position.z < start.z - 0.4f);
            Do("wait 1");
            // Unity's overloaded equality makes a destroyed object compare equal to null, which
            // shows the slider was recycled away.
            Assert.True(sliding == null);
            float rock = -Mathf.PingPong(Time.time * 30f, 30f);
            // DeltaAngle maps a stored 330 degrees to -30, so the angle can be compared with the
            // expected swing, which ping-pongs between 0 and -30 at 30 degrees per second.
            Assert.InRange(Mathf.DeltaAngle(0f, rocking.transform.localEulerAngles.y), rock - 1f, rock + 1f);
        }

        [Fact]
        public void Pause_StopsTheClockTheTargetsAndAimingUntilResumed()
        {
            Play(2);
            Do("click InputScreen.OnPauseClick");
            Vector3 swing = Named("SwingingBottle").transform.position;
            Do("wait 2", "drag 10 0", "wait 0.5");

            Assert.Contains("PauseScreen", Screen);
            // While paused the 2 s wait does not move the clock, which stays at 19, and the drag
            // does not turn the view.
            Assert.Contains("TimeText: 00 : 19", Screen);
            Assert.Equal(swing, Named("SwingingBottle").transform.position);
            Assert.Equal((0f, 0f), View());

            Do("click PauseScreen.OnResumeClick", "wait 2");
            // After resuming, 2 s take the clock from 19 down to 17.
            Assert.Contains("TimeText: 00 : 17", Screen);
            Assert.NotEqual(swing, Named("SwingingBottle").transform.position);
        }

        [Fact]
        public void Settings_ToggleAtOnceAndAreSavedOnBack()
        {
            Start(1);
            Do("click TopScreen.OnSettingsClick");
            Assert.Contains("SoundText: ON", Screen);
            Do("click SettingsScreen.OnSoundClick");
            Assert.Contains("SoundText: OFF", Screen);
            // Sound off takes effect at once and mutes the AudioListener volume.
            Assert.Equal(0f, AudioListener.volume);
            Do("click SettingsScreen.OnMusicClick");
            Assert.Contains("MusicText: OFF", Screen);
            Do("click SettingsScreen.OnMusicClick");
            Assert.Contains("MusicText: ON", Screen);

            // The slider is set to 2 before leaving; going back saves the settings, which the
            // restart below reads.
            Do("slide 2", "click SettingsScreen.OnBackButtonClick");
            Assert.DoesNotContain("SettingsScreen", Screen);
            Start(null);
            // Music, switched off and on again, still plays after the restart.
            Assert.Contains("> sound music", Screen);
            Do("click ObjectiveScreen.OnPlayClick", "wait 0.5", "drag 5 0", "wait 0.5");

            // No pick-up sound is logged because the sound setting was saved as off.
            Assert.DoesNotContain("> sound pick", Screen);
            // With the slider at 2, a drag of 5 turns the view as far as a drag of 10 did at the
            // start, putting Bottle3 dead ahead.
            Assert.Contains("target Bottle3 (Props) yaw 0.0", Screen);
        }

        [Fact]
        public void Purchases_UnpaidFailsAndOwnedPremiumSetsTheMember()
        {
            int failed = 0;
            System.Action onFail = () => failed++;
            // OnPurchaseFail is a static event, so the handler is taken off in finally; otherwise
            // it would keep counting in later tests.
            InAppPurchase.OnPurchaseFail += onFail;
            try
            {
                Start(1);
                foreach (string product in new[] { "300coins", "1000coins", "2500coins", "pluspack", "premiumpack" })
                {
                    Do("buy shootingexpert." + product);
                    Assert.Contains("> purchase shootingexpert." + product + " declined", Screen);
                }
                // Each of the five products raises the failure event once.
                Assert.Equal(5, failed);
            }
            finally
            {
                InAppPurchase.OnPurchaseFail -= onFail;
            }
            // The mark is made in setUp, before the scene loads, so the premium pack already
            // counts as owned while the scene starts up.
            Start(1, () => UnityPurchasing.MarkOwnedForTest("shootingexpert.premiumpack"));
            Assert.Equal(MemberType.Premium, PlayerManager.Instance.playerData.memberType);
        }

        [Fact]
        public void ObjectPool_SpawnsRecyclesAndDestroys()
        {
            Start(1);
            var prefab = new GameObject("Pooled");
            // The object is registered as a prefab so the pool extension methods can treat it as a
            // source.
            EngineHost.MakePrefab(prefab);

            GameObject first = prefab.Spawn(Vector3.one);
            GameObject second = prefab.Spawn();
            first.Recycle();
            Assert.Equal(1, prefab.CountSpawned());
            Assert.Equal(1, prefab.CountPooled());
            Assert.False(first.activeSelf);
            // Spawning again reuses the recycled instance, placing it under the given parent at
            // the given position.
            Assert.Same(first, prefab.Spawn(second.transform, Vector3.up));
            Assert.Equal(Vector3.up, first.transform.position);
            Assert.Same(second.transform, first.transform.parent);

            prefab.RecycleAll();
            // RecycleAll returns both the spawned and the reused instance to the pool, making two
            // pooled.
            Assert.Equal(2, prefab.CountPooled());
            Assert.Contains(second, prefab.GetPooled());
            prefab.Spawn();
            prefab.DestroyAll();
            // Unity's Destroy completes at the end of the frame, so the wait lets the pooled
            // copies disappear before counting.
            Do("wait 0.1");
            Assert.Equal(0, prefab.CountPooled());
            Assert.True(first == null);
        }

        [Fact]
        public void ToggleGuns_ShowsOneGun()
        {
            Start(1);
            // Enabling gun 1 after gun 0 leaves only the sniper's label on screen.
            Do("click ToggleGuns.EnableGun 0", "click ToggleGuns.EnableGun 1");
            Assert.Contains("SniperLabel: SNIPER", Screen);
            Assert.DoesNotContain("PistolLabel", Screen);
        }

        [Fact]
        public void LerpCanvas_FadesPanelsInAndOut()
        {
            Play(3);
            Shoot("FlipTarget1");
            // Right after the hit the score popup is still fading in, with an alpha somewhere from
            // 0.5 up to 1.
            Assert.Matches(@"ScorePopUp \(alpha 0\.[5-9]", Screen);

            Do("click InputScreen.OnPauseClick");
            Assert.Matches(@"PauseScreen \(alpha 0\.[0-4]", Screen);
            Do("wait 0.6");
            // The pause screen starts below 0.5 alpha and is fully shown after 0.6 s.
            Assert.Contains("PauseScreen (alpha 1.00)", Screen);
        }
    }
}
