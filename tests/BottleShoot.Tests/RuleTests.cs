/*
 * Checks the rules that the game's features depend on: fire modes and ammo, accuracy, prop
 * reactions, losing a level, random targets, ad limits, billing, pool edge cases and limits on
 * turning the view. The tests use the same GameTest helpers and change gun data through reflection
 * where the scene has no such case. Several numeric expectations depend on the seeded randomness
 * and on the 0.5 s settling waits in Play and Aim.
 */
using AldeRa.BottleShoot.Scriptable;
using AldeRa.BottleShoot.Weapon;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static AldeRa.BottleShoot.System.GameEnums;

namespace BottleShoot.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : GameTest
    {
        private static GunScriptableData GunData()
        {
            // Reads the private m_GunScriptable field of the scene's gun, so a test can change the
            // fire type of the live gun data.
            return (GunScriptableData)typeof(Gun).GetField("m_GunScriptable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<Gun>());
        }

        private void ClearRoundOne()
        {
            Play(1);
            Shoot("Bottle1");
            Shoot("Bottle2");
            Shoot("Bottle3");
            // After round 1 is cleared this also presses play on round 2, leaving the game running
            // in round 2.
            Do("wait 0.5", "click ObjectiveScreen.OnPlayClick", "wait 0.5");
        }

        [Fact]
        public void Firing_SemiAutomaticShootsOncePerPressAndAutomaticAtItsRate()
        {
            Play(1);
            Do("drag 0 25", "click GameManager.OnFireDown", "wait 1");
            // Holding the trigger for 1 s in semi-automatic mode spends only one bullet.
            Assert.Contains("AmmoText: 5", Screen);
            Do("click GameManager.OnFireUp");

            GunData().GunFireType = GunFireType.Automatic;
            Do("click GameManager.OnFireDown", "wait 0.5");
            // On automatic, half a second of holding leaves 1 or 2 bullets, depending on the frame
            // timing at the fire rate.
            Assert.Matches("AmmoText: [12]\r?\n", Screen);
            Do("wait 1", "click GameManager.OnFireUp");
            Assert.Contains("AmmoText: 0", Screen);
        }

        [Fact]
        public void Firing_InfiniteBulletsNeverRunOut()
        {
            Play(2);
            Do("drag 0 -25");
            for (int i = 0; i < 3; i++)
            {
                Fire();
            }
            Do("wait 0.5");
            // Level 2 shots into the ground leave the ammo text at 1 and never offer another
            // chance.
            Assert.Contains("AmmoText: 1", Screen);
            Assert.DoesNotContain("OneMoreChance", Screen);
        }

        [Fact]
        public void Firing_AccuracyDropsPerShotAndRecovers()
        {
            Play(1);
            Do("drag 0 25", "wait 1");
            Gun gun = Find<Gun>();
            Do("wait 2");
            // After settling, the accuracy loss is 0 to the nearest whole number; one shot raises
            // it above 3, and 3 s bring it back to 0.
            Assert.Equal(0f, gun.GetAccuracyLoss(), 0);
            Fire();
            Assert.True(gun.GetAccuracyLoss() > 3f);
            Do("wait 3");
            Assert.Equal(0f, gun.GetAccuracyLoss(), 0);
        }

        [Fact]
        public void Firing_ZoomBlocksFireForOneOverZoomSpeed()
        {
            Play(1);
            GunData().GunFireType = GunFireType.Automatic;
            Do("drag 0 25", "click GameManager.OnFireDown", "click GameManager.OnZoomDown", "wait 0.2");
            // Zooming right after the first shot stops a second one for at least 0.2 s, and one
            // arrives by 0.3 s.
            Assert.Contains("AmmoText: 5", Screen);
            Do("wait 0.1");
            Assert.Contains("AmmoText: 4", Screen);
        }

        [Fact]
        public void Props_BonusHostageAndSurfacesReactTheirOwnWay()
        {
            ClearRoundOne();
            Shoot("BonusBottle");
            // The bonus bottle adds to bonusScore, not to the round score, and disappears from the
            // targets.
            Assert.Equal(1f, Find<GameManager>().bonusScore);
            Assert.Contains("ScoreText: 0", Screen);
            Assert.Null(Angles("BonusBottle"));

            // Each surface has to log the hit sound and spawn its own impact effect.
            foreach ((string surface, string effect) in new[] { ("CementBlock", "CementEffect"), ("WoodCrate", "WoodEffect"), ("MetalPlate", "MetalEffect"), ("GroundPatch", "GroundEffect") })
            {
                Shoot(surface);
                Assert.Contains("> sound hit", Screen);
                Assert.NotNull(Named(effect));
            }

            Shoot("Hostage");
            Do("wait 0.5");
            // Shooting the hostage ends the round with a one-more-chance offer.
            Assert.Contains("OneMoreChance", Screen);
        }

        [Fact]
        public void GameOver_TimeUpOffersOneMoreChanceAndGivingUpFailsTheLevel()
        {
            Play(1);
            // Waiting 31 s runs past round 1's 30 s clock.
            Do("wait 31");
            Assert.Contains("OneMoreChance", Screen);

            Do("click OneMoreChance.OnGiveUpClick", "wait 0.1");
            Assert.Contains("LevelFailPopUp", Screen);
            Assert.DoesNotContain("OneMoreChance", Screen);
            Assert.Contains("FailScoreText: 0", Screen);
        }

        [Fact]
        public void PointTargets_TooFewPointsFailTheLevelAndTheLastBulletOffersNoChance()
        {
            Play(3);
            Shoot("FlipTarget1");
            FinishFlipRound();
            Do("drag 0 25");
            // Four shots aimed at the sky use up bullets without scoring, so the point targets get
            // the last two bullets.
            for (int i = 0; i < 4; i++)
            {
                Do("wait 1");
                Fire();
            }
            Shoot("PointTarget5");
            Shoot("PointTarget10");
            Do("wait 1");
            Assert.Contains("AmmoText: 0", Screen);
            Assert.Contains("LevelFailPopUp", Screen);
            // 55 points is below what the level needs; because the last bullet ended it, no extra
            // chance is offered.
            Assert.Contains("FailScoreText: 55", Screen);
            Assert.DoesNotContain("OneMoreChance", Screen);
        }

        [Fact]
        public void Targets_ToggleTweenRandomNeverShowsAHitTargetAgain()
        {
            Play(3);
            Do("wait 2");
            string hit = ShownRandomTarget();
            Shoot(hit);
            GameObject target = Named(hit);
            target.SetActive(false);
            Do("wait 20");
            Assert.False(target.activeSelf);
            // GetComponentsInChildren skips inactive objects by default, so the hit target is left
            // out and two animators remain.
            Assert.Equal(2, Named("RandomRow").GetComponentsInChildren<TweenAnimator>().Length);
        }

        [Fact]
        public void Ads_InterstitialsAreCappedAndOnlyNormalMembersSeeAds()
        {
            Start(1);
            for (int i = 0; i < 6; i++)
            {
                AdManager.Instance.ShowInterstitialAd();
            }
            // Six requests log only four interstitials; splitting on the log text gives one piece
            // more than the number of matches.
            Assert.Equal(4, Do("wait 0").Split("> ad interstitial").Length - 1);

            Start(4, () => UnityPurchasing.MarkOwnedForTest("shootingexpert.pluspack"));
            Assert.DoesNotContain("> ad", Screen);
            AdManager.Instance.ShowInterstitialAd();
            Assert.Equal(MemberType.Plus, PlayerManager.Instance.playerData.memberType);
            // A Plus member sees no ad, either at start or when an interstitial is requested.
            Assert.DoesNotContain("> ad", Do("wait 0"));
        }

        [Fact]
        public void Billing_OnlyATestPaidPurchaseSucceedsAndRestoreIsForApple()
        {
            InAppProduct bought = null;
            System.Action<InAppProduct> onSuccess = product => bought = product;
            InAppPurchase.OnPurchaseSuccess += onSuccess;
            try
            {
                Start(1);
                Do("buy shootingexpert.unknown");
                // An unknown product never raises the success event.
                Assert.Null(bought);
                UnityPurchasing.MarkPaidForTest("shootingexpert.1000coins");
                Do("buy shootingexpert.1000coins");
                Assert.Equal("shootingexpert.1000coins", bought?.itemId);
            }
            finally
            {
                // The static success handler is removed even if a check fails, so it cannot catch
                // purchases from later tests.
                InAppPurchase.OnPurchaseSuccess -= onSuccess;
            }

            Do("click InAppPurchase.RestorePurchases");
            Assert.DoesNotContain("restore", Screen);
            EngineHost.SetPlatform(RuntimePlatform.IPhonePlayer);
            Do("click InAppPurchase.RestorePurchases");
            // Restore does nothing by default and logs a restore only after the platform is set to
            // iPhone.
            Assert.Contains("> restore purchases", Screen);
        }

        [Fact]
        public void Pool_ListsAppendOrRefillAndUnpooledObjectsAreDestroyed()
        {
            Start(1);
            var prefab = new GameObject("Pooled");
            EngineHost.MakePrefab(prefab);
            var list = new List<GameObject> { prefab };

            GameObject spawned = prefab.Spawn();
            // Passing true appends the spawned copy to the list and keeps the prefab already in
            // it; without it, the list is cleared before being filled.
            Assert.Equal(new List<GameObject> { prefab, spawned }, prefab.GetSpawned(list, true));
            Assert.Equal(new List<GameObject> { spawned }, prefab.GetSpawned(list));
            spawned.Recycle();
            spawned.Recycle();
            Do("wait 0.1");
            // Recycling twice pools the copy only once and does not destroy it.
            Assert.Equal(1, prefab.CountPooled());
            Assert.True(spawned != null);
            prefab.DestroyPooled();
            Do("wait 0.1");
            Assert.True(spawned == null);
            Assert.Empty(prefab.GetPooled());

            var loose = new GameObject("Loose");
            loose.Recycle();
            Do("wait 0.1");
            // An object that never came from a pool is destroyed by Recycle instead of being
            // pooled.
            Assert.True(loose == null);
        }

        [Fact]
        public void MouseLook_ClampsTheTurnAndItsTarget()
        {
            Play(1);
            Do("drag 100 100", "wait 0.5");
            // Turning is limited to 60 degrees right and 30 up; from there a drag of -100 -100
            // stops at 40 left and 30 down.
            Assert.Equal((60f, 30f), View());

            Do("drag -100 -100", "wait 0.5");
            Assert.Equal((-40f, -30f), View());
        }
    }
}
