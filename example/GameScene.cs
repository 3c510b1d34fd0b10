/*
 * Builds one level's scene in code. Load runs two load passes, each between EngineHost.BeginLoad
 * and EndLoad. The first creates the managers, the player rig with its camera, the canvas with
 * every screen, and a GameManager. The second creates a PropsRoot whose rounds depend on
 * LevelManager.Instance.currentLevel, and links it into the GameManager built earlier. Splitting
 * the passes lets the level be read, or overridden, after LevelManager exists and before its props
 * are made. Every object comes from Make or Body, and Add, SetAll and Set fill serialized fields
 * by name through reflection.
 */
using AldeRa.BottleShoot.Objects;
using AldeRa.BottleShoot.Player;
using AldeRa.BottleShoot.Scriptable;
using AldeRa.BottleShoot.Screen;
using AldeRa.BottleShoot.System;
using AldeRa.BottleShoot.UI;
using AldeRa.BottleShoot.Weapon;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static AldeRa.BottleShoot.System.GameEnums;

namespace BottleShoot.Example
{
    /// <summary>
    /// Builds the game's scene in code, as Unity's scene loader would: objects, components and their
    /// serialized fields first, then Awake and OnEnable. Art is a blank placeholder: objects carry names only.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Builds a fresh array on each read, so the count is five with the table in Levels.
        /// </summary>
        public static int LevelCount => Levels().Length;

        /// <summary>
        /// The rig sits here and the camera at its local origin, so At measures every prop from the
        /// camera itself. With the rig unrotated, the yaw and pitch passed to At equal those the
        /// console prints.
        /// </summary>
        private static readonly Vector3 Eye = new Vector3(0f, 1.5f, 0f);
        /// <summary>
        /// Keyed by clip name, so each name yields one AudioClip shared by all its users within one
        /// load.
        /// </summary>
        private static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

        /// <summary>
        /// Loads the scene of a level: the given one, or else the highest unlocked, which LevelManager
        /// reads from the saved data.
        /// </summary>
        public static void Load(int? level)
        {
            // Emptied first, so a second Load creates new clips instead of reusing the last
            // scene's.
            Clips.Clear();
            EngineHost.BeginLoad();
            // The only player entry, a sniper rifle whose controller is built by PlayerPrefab; it
            // reaches GameManager's m_Player.
            Player[] players = { new Player { weaponType = WeaponType.SniperRifle, playerController = PlayerPrefab() } };

            // Default player data: normal member, sensitivity 1, sound and music on.
            var playerManager = Add<PlayerManager>(Make("PlayerManager"), "m_DefaultPlayerData",
                new PlayerData { memberType = MemberType.Normal, sensitivity = 1f, isSoundOn = true, isMusicOn = true });
            // Created in code with the same WeaponType as the single player entry above.
            var weapon = ScriptableObject.CreateInstance<BaseWeaponScriptableData>();
            weapon.ItemName = "Sniper";
            weapon.WeaponCategory = WeaponCategory.Rifle;
            weapon.WeaponType = WeaponType.SniperRifle;
            playerManager.currentWeapon = weapon;
            // LevelManager gets its own copy of the five-level table.
            Add<LevelManager>(Make("LevelManager"), "m_Levels", Levels());
            // The music source sits on the SoundManager's object with a looping clip, and the next
            // line points m_MusicSource at it.
            var music = Add<AudioSource>(Make("SoundManager"), "clip", Clip("music"), "loop", true);
            var soundManager = Add<SoundManager>(music.gameObject, "m_MusicSource", music);
            // Test ads, with m_MaxAd set to 2.
            Add<AdManager>(Make("AdManager"), "m_MaxAd", 2, "m_IsTestAds", true);
            Add<InAppPurchase>(Make("InAppPurchase"));

            // Both MouseLook transforms are the rig itself. Horizontal rotation is limited to
            // -60..60 and vertical to -30..30.
            var rig = Make("Player", null, Eye, "Player");
            Add<MouseLook>(rig, "verticalTransform", rig.transform, "horizontalTransform", rig.transform,
                "m_MinimumHorizontalRotation", -60f, "m_MaximumHorizontalRotation", 60f,
                "m_MinimumVerticalRotation", -30f, "m_MaximumVerticalRotation", 30f);
            // The MainCamera tag is what lets Camera.main, used by the console's Print, find this
            // camera.
            Add<Camera>(Make("MainCamera", rig.transform, Vector3.zero, "MainCamera"));

            // The UIManager is created empty here and filled by Screens, which also builds every
            // screen under the canvas.
            var canvas = Add<Canvas>(Make("Canvas"));
            var ui = Add<UIManager>(Make("UIManager"));
            Screens(canvas.transform, ui, soundManager);
            Add<TopScreen>(Make("TopScreen", canvas.transform));
            var gunRack = Make("GunRack", canvas.transform);
            // Both rack guns start hidden; ToggleGuns gets them in order: pistol, then sniper.
            Add<ToggleGuns>(gunRack, "m_Guns", new[] { RackGun(gunRack.transform, "Pistol"), RackGun(gunRack.transform, "Sniper") });
            // GameManager gets the canvas, the UIManager and the players now, but its m_PropsRoot
            // only in the second pass.
            var gameManager = Add<GameManager>(Make("GameManager"), "m_Canvas", canvas, "m_UIManager", ui, "m_Player", players);
            // Ends the first pass, so LevelManager.Instance is usable below.
            EngineHost.EndLoad();

            // A given level overrides the one LevelManager took from the saved data. With null,
            // currentLevel stays as LevelManager set it.
            if (level.HasValue)
            {
                LevelManager.Instance.currentLevel = level.Value;
            }
            // The second pass builds props for whichever level is now current.
            EngineHost.BeginLoad();
            var propsRoot = Add<PropsRoot>(Make("PropsRoot"));
            Props(propsRoot.transform, LevelManager.Instance.currentLevel);
            // Linked after the fact, because GameManager already exists from the first pass.
            Set(gameManager, "m_PropsRoot", propsRoot);
            EngineHost.EndLoad();
        }

        #region Levels
        /// <summary>
        /// Five levels in order. The first has two rounds: 30 s with score 3 and 6 bullets, then 20
        /// s with score 2 and 8 bullets. The second has one round with infinite score and bullets.
        /// The fourth is a bonus level with reward multiplier 2, and the fifth uses slow motion.
        /// </summary>
        private static Level[] Levels()
        {
            return new[]
            {
                Level(false, 1, false, Round(30f, 3, 6), Round(20f, 2, 8)),
                Level(false, 1, false, new Round { time = 20f, bullets = 1, infiniteScore = true, infiniteBullets = true }),
                Level(false, 10, false, Round(40f, 4, 10), Round(20f, 2, 4)),
                Level(true, 2, false, Round(30f, 6, 5)),
                Level(false, 1, true, Round(30f, 2, 4))
            };
        }

        /// <summary>
        /// The params rounds become the level's round array in the order given.
        /// </summary>
        private static Level Level(bool isBonusLevel, int rewardMultiplier, bool slowMotion, params Round[] rounds)
        {
            return new Level { isBonusLevel = isBonusLevel, rewardMultiplier = rewardMultiplier, slowMotion = slowMotion, round = rounds };
        }

        /// <summary>
        /// Sets time, score and bullets only; both infinite flags keep their default, false.
        /// </summary>
        private static Round Round(float time, int score, int bullets)
        {
            return new Round { time = time, score = score, bullets = bullets };
        }

        /// <summary>
        /// One child of PropsRoot for each round of the level, hidden until its round starts.
        /// </summary>
        private static void Props(Transform root, int level)
        {
            // One shards object serves every prop of the level.
            var shards = Shards();
            // Every level gets an inactive Round1; the switch below fills it.
            Transform round1 = Make("Round1", root, Vector3.zero, null, false).transform;
            switch (level)
            {
                // Level 1: three bottles at yaw -10, 0 and 10. Round 2 adds two more bottles, a
                // bonus bottle, a hostage and one tagged surface for each hit material.
                case 1:
                    Bottles(round1, shards, "Bottle", -10f, 0f, 10f);
                    Transform round2 = Make("Round2", root, Vector3.zero, null, false).transform;
                    // Names restart here, so Round2 has its own Bottle1 and Bottle2, at yaw -20
                    // and -8.
                    Bottles(round2, shards, "Bottle", -20f, -8f);
                    Prop(round2, shards, "BonusBottle", Tag.PROP_BONUS, Propstype.Bonus, 5f, 0f);
                    Prop(round2, shards, "Hostage", Tag.PROPS, Propstype.Hostage, 20f, 0f);
                    // Surfaces sit at pitch -6, below the props, and spread from yaw -25 to 25.
                    Surface(round2, "CementBlock", Tag.CEMENT, -25f, -6f);
                    Surface(round2, "WoodCrate", Tag.WOOD, -12f, -6f);
                    Surface(round2, "MetalPlate", Tag.METAL, 12f, -6f);
                    Surface(round2, "GroundPatch", Tag.GROUND, 25f, -6f);
                    break;
                // Level 2 has a single round of moving props.
                case 2:
                    MovingProps(round1, shards);
                    break;
                // Level 3: flip targets first, then a second round of fixed point targets worth 5,
                // 10 and 25 at yaw -10, 0 and 10.
                case 3:
                    FlipTargets(round1);
                    Transform points = Make("Round2", root, Vector3.zero, null, false).transform;
                    PointTarget(points, "PointTarget5", 5, -10f, 0f, false, null);
                    PointTarget(points, "PointTarget10", 10, 0f, 0f, false, null);
                    PointTarget(points, "PointTarget25", 25, 10f, 0f, false, null);
                    break;
                // Any other level number, including 0 and 4 or more, gets the three bottles of
                // level 1's first round.
                default:
                    Bottles(round1, shards, "Bottle", -10f, 0f, 10f);
                    break;
            }
        }

        /// <summary>
        /// Names are the given name plus a 1-based index. With yaws -10, 0 and 10 you get Bottle1
        /// at yaw -10, Bottle2 at yaw 0 and Bottle3 at yaw 10, all at pitch 0.
        /// </summary>
        private static void Bottles(Transform parent, ShatterMesh shards, string name, params float[] yaws)
        {
            for (int i = 0; i < yaws.Length; i++)
            {
                Prop(parent, shards, name + (i + 1), Tag.PROPS, Propstype.Bottle, yaws[i], 0f);
            }
        }

        /// <summary>
        /// Each prop stands 10 units from the eye, in a 0.3 × 0.6 × 0.3 box. Props gets its type
        /// and an m_DisableTime of 6, and MeshExploder gets the shared shards.
        /// </summary>
        private static GameObject Prop(Transform parent, ShatterMesh shards, string name, string tag, Propstype type, float yaw, float pitch)
        {
            var prop = Body(name, parent, At(yaw, pitch, 10f), tag, new Vector3(0.3f, 0.6f, 0.3f));
            Add<Props>(prop, "m_Type", type, "m_DisableTime", 6f);
            Add<MeshExploder>(prop, "m_ShatteredPrefab", shards);
            return prop;
        }

        /// <summary>
        /// Only a tagged body, with no Props or MeshExploder, so its tag is all that tells it
        /// apart.
        /// </summary>
        private static void Surface(Transform parent, string name, string tag, float yaw, float pitch)
        {
            Body(name, parent, At(yaw, pitch, 10f), tag, Vector3.one);
        }

        /// <summary>
        /// Balloons from SpawnBalloon, bottles that ToggleTween sends out one by one, props that
        /// ToggleAllTween keeps moving, and a crate that ContinousForce pushes away.
        /// </summary>
        private static void MovingProps(Transform round, ShatterMesh shards)
        {
            // The balloon template is made at the world origin, outside the round. Its prop is
            // then moved back to the tween root's local zero, because Prop placed it at a point
            // from the eye.
            var balloon = Make("BalloonTween", null, Vector3.zero);
            Add<Tween>(balloon, "m_TweenType", Tween.TweenType.Position, "m_TweenDirection", Tween.TweenDirection.YAxis);
            var prop = Prop(balloon.transform, shards, "Balloon", Tag.PROPS, Propstype.Balloon, 0f, 0f);
            prop.transform.localPosition = Vector3.zero;
            Add<OnInvisible>(prop);
            EngineHost.MakePrefab(balloon);
            // Spawn points sit at x -4 and 4, 12 units forward, under the round. Spawning repeats
            // every 2 with tween speed 0.2.
            Add<SpawnBalloon>(Make("BalloonSpawner", round), "m_Tweens", new[] { balloon.GetComponent<Tween>() },
                "m_TweenSpeed", 0.2f, "m_RepeatRate", 2f,
                "m_BalloonLeftTransform", Make("BalloonLeft", round, new Vector3(-4f, 0f, 12f)).transform,
                "m_BalloonRightTransform", Make("BalloonRight", round, new Vector3(4f, 0f, 12f)).transform);

            // End points of the flying bottle, at yaw -30 and 30.
            var from = Make("FlyFrom", round, At(-30f, 0f, 10f)).transform;
            var to = Make("FlyTo", round, At(30f, 0f, 10f)).transform;
            var sliding = MovingBottle(round, shards, "SlidingBottle", -20f, Tween.TweenType.Position, Tween.TweenDirection.XAxis, null, null);
            var flying = MovingBottle(round, shards, "FlyingBottle", -30f, Tween.TweenType.Position, Tween.TweenDirection.All, from, to, "m_DisableOnReach", true, "m_StartFromBeginning", true);
            // Both start inactive, and ToggleTween sends them out one at a time with m_RepeatRate
            // 4.
            sliding.gameObject.SetActive(false);
            flying.gameObject.SetActive(false);
            Add<ToggleTween>(Make("BottleLauncher", round), "m_Tweens", new[] { sliding, flying }, "m_RepeatRate", 4f);

            // These three tweens stay disabled, since MovingBottle enables only Position tweens.
            // ToggleAllTween gets all three.
            var spinning = MovingBottle(round, shards, "SpinningBottle", -5f, Tween.TweenType.Rotation, Tween.TweenDirection.YAxis, null, null);
            var swinging = MovingBottle(round, shards, "SwingingBottle", 5f, Tween.TweenType.PingPong, Tween.TweenDirection.XAxis,
                Make("SwingFrom", round, At(0f, 5f, 10f)).transform, Make("SwingTo", round, At(15f, 5f, 10f)).transform);
            // Rocking swings between a marker at no rotation and one turned 90° about Y.
            var rocking = MovingBottle(round, shards, "RockingBottle", 15f, Tween.TweenType.PingPongRotation, Tween.TweenDirection.YAxis,
                Make("RockFrom", round, Vector3.zero).transform, Make("RockTo", round, Vector3.zero, null, true, new Vector3(0f, 90f, 0f)).transform);
            Add<ToggleAllTween>(Make("MovingBottles", round), "m_Tweens", new[] { spinning, swinging, rocking });

            // A wooden crate at yaw 25 with a Rigidbody, pushed by ContinousForce with m_Force -1
            // every 0.5.
            var crate = Body("DriftingCrate", round, At(25f, 0f, 10f), Tag.WOOD, Vector3.one);
            Add<Rigidbody>(crate);
            Add<ContinousForce>(crate, "m_Force", -1f, "m_RepeatRate", 0.5f);
        }

        /// <summary>
        /// Bottles sit at pitch 5 with tween speed 1. Extra fields come as name and value pairs
        /// through SetAll, after the common ones, so they can override them.
        /// </summary>
        private static Tween MovingBottle(Transform parent, ShatterMesh shards, string name, float yaw, Tween.TweenType type, Tween.TweenDirection direction, Transform from, Transform to, params object[] fields)
        {
            var bottle = Prop(parent, shards, name, Tag.PROPS, Propstype.Bottle, yaw, 5f);
            var tween = Add<Tween>(bottle, "m_TweenType", type, "m_TweenDirection", direction, "m_TweenSpeed", 1f, "m_FromTransform", from, "m_ToTransform", to);
            SetAll(tween, fields);
            tween.enabled = type == Tween.TweenType.Position;
            return tween;
        }

        /// <summary>
        /// Flip targets that ToggleTweenAnimator plays one after another, and a row from which
        /// ToggleTweenRandom shows unhit targets at random.
        /// </summary>
        private static void FlipTargets(Transform round)
        {
            // The flip row starts inactive; ToggleTweenAnimator gets it as m_TweenParent.
            var row = Make("FlipRow", round, Vector3.zero, null, false).transform;
            var swing = Make("SwingFrom", round, At(-20f, 5f, 10f)).transform;
            // Three targets at yaw -15, -5 and 5, pitch 5; only the second is mounted on a
            // swinging tween.
            var animators = new[]
            {
                FlipTarget(row, "FlipTarget1", -15f, 5f, TargetType.Flip, null),
                FlipTarget(row, "FlipTarget2", -5f, 5f, TargetType.FlipAndMove, swing),
                FlipTarget(row, "FlipTarget3", 5f, 5f, TargetType.FlipPingPong, null)
            };
            Add<ToggleTweenAnimator>(Make("FlipTargets", round), "m_TweenParent", row.gameObject, "m_TweenAnimators", animators);

            // Random targets sit at yaw 10i - 25: i = 1, 2 and 3 give -15, -5 and 5, all at pitch
            // -5, below the flip row.
            var randomRow = Make("RandomRow", round, Vector3.zero, null, false).transform;
            var randoms = new List<TweenAnimator>();
            for (int i = 1; i <= 3; i++)
            {
                var target = FlipTarget(randomRow, "RandomTarget" + i, 10f * i - 25f, -5f, TargetType.Flip, null);
                // Each object starts inactive, but its Animator is re-enabled here, unlike the
                // flip row's.
                target.gameObject.SetActive(false);
                target.enabled = true;
                randoms.Add(target.GetComponent<TweenAnimator>());
            }
            Add<ToggleTweenRandom>(Make("RandomTargets", round), "m_TweenParent", randomRow.gameObject, "m_TweenAnimators", randoms);
        }

        /// <summary>
        /// A flip target whose default clip opens it and whose hit clip closes it; a ping-pong target
        /// also closes by itself.
        /// </summary>
        private static Animator FlipTarget(Transform parent, string name, float yaw, float pitch, TargetType type, Transform swingFrom)
        {
            // Stays null for fixed targets and reaches TargetHit's m_Tween.
            Tween tween = null;
            if (swingFrom != null)
            {
                // The swing end point goes under the round (parent.parent), 10 degrees to the
                // right of the target. For FlipTarget2 at yaw -5 that is yaw 5.
                var swingTo = Make(name + "SwingTo", parent.parent, At(yaw + 10f, pitch, 10f)).transform;
                // The mount sits at local zero inside the row and ping-pongs slowly, at speed 0.1.
                // The target is then built under it, so it moves with the mount.
                tween = Add<Tween>(Make(name + "Mount", parent, Vector3.zero), "m_TweenType", Tween.TweenType.PingPong,
                    "m_TweenDirection", Tween.TweenDirection.XAxis, "m_TweenSpeed", 0.1f, "m_FromTransform", swingFrom, "m_ToTransform", swingTo);
                parent = tween.transform;
            }
            // Flip targets are worth 10 and flip on hit.
            var target = PointTarget(parent, name, 10, yaw, pitch, true, tween);
            // Added disabled; the random targets re-enable theirs.
            var animator = Add<Animator>(target);
            animator.enabled = false;
            Add<TweenAnimator>(target, "m_TargetType", type);
            // Linked here because PointTarget added TargetHit before the TweenAnimator existed.
            Set(target.GetComponent<TargetHit>(), "m_TweenAnimator", target.GetComponent<TweenAnimator>());
            // The default clip (null name) reports FlipXOpen at 0.3, and the Hit clip reports
            // FlipXClose at 0.3.
            EngineHost.AddClipEvent(animator, null, 0.3f, "AnimationFinished", (int)TargetAnimationType.FlipXOpen);
            EngineHost.AddClipEvent(animator, "Hit", 0.3f, "AnimationFinished", (int)TargetAnimationType.FlipXClose);
            // The ping-pong target's default clip also reports FlipXClose at 2.5, so it closes
            // without a hit.
            if (type == TargetType.FlipPingPong)
            {
                EngineHost.AddClipEvent(animator, null, 2.5f, "AnimationFinished", (int)TargetAnimationType.FlipXClose);
            }
            return animator;
        }

        /// <summary>
        /// A thin 0.6 × 0.6 × 0.1 board tagged PROP_TARGET. TargetHit gets the score, whether to
        /// flip on hit, and the mount's tween or null.
        /// </summary>
        private static GameObject PointTarget(Transform parent, string name, int score, float yaw, float pitch, bool flipOnHit, Tween tween)
        {
            var target = Body(name, parent, At(yaw, pitch, 10f), Tag.PROP_TARGET, new Vector3(0.6f, 0.6f, 0.1f));
            Add<TargetHit>(target, "score", score, "m_FlipOnHit", flipOnHit, "m_Tween", tween);
            return target;
        }
        #endregion

        #region Player
        /// <summary>
        /// The sniper's player prefab: hands with their animator clips, the gun, its effects and the
        /// slow-motion bullet.
        /// </summary>
        private static PlayerController PlayerPrefab()
        {
            var root = Make("SniperPlayer");
            // The hand starts inactive, offset right, down and forward of the root; the gun and
            // everything it fires hang under it.
            var hand = Make("Hand", root.transform, new Vector3(0.2f, -0.2f, 0.3f), null, false);
            var gunObject = Make("Gun", hand.transform, new Vector3(0f, 0f, 0.2f));
            Add<MeshRenderer>(hand);
            Add<MeshRenderer>(gunObject);
            var bulletSpawn = Make("BulletSpawn", gunObject.transform, new Vector3(0f, 0f, 0.5f)).transform;
            // The bullet starts inactive, 0.5 ahead of the gun under BulletSpawn. BulletForce
            // pushes it with m_Force 150, and SlowMotion follows it with time scale 0.2.
            var bullet = Make("Bullet", bulletSpawn, Vector3.zero, null, false);
            Add<MeshRenderer>(bullet);
            Add<Rigidbody>(bullet);
            var slowMotion = Add<SlowMotion>(Make("SlowMotionView", bulletSpawn, Vector3.zero, null, false),
                "m_Bullet", bullet.transform, "m_TimeScale", 0.2f, "m_Offset", new Vector3(0f, 0.2f, -1f));
            var bulletForce = Add<BulletForce>(bullet, "m_Force", 150f, "m_SlowMotion", slowMotion);

            var data = ScriptableObject.CreateInstance<GunScriptableData>();
            // Semi-automatic rifle data, with a UI scope for zoom. Field names are matched by Set,
            // so a mistyped name throws at load.
            SetAll(data, "itemName", "Sniper", "weaponCategory", WeaponCategory.Rifle, "weaponType", WeaponType.SniperRifle,
                "gunFireType", GunFireType.SemiAutomatic, "damage", 50f, "accuracy", 90, "accuracyDropPerShot", 5f,
                "accuracyRecoverRate", 2f, "zoomType", ZoomType.UIScope, "zoomSpeed", 4f, "zoomFOV", 20f,
                "cameraShake", 2f, "recoilSmoothTime", 5f, "rateOfFire", 30f, "range", 100);
            // The shell is passed to EngineHost.MakePrefab and handed to the gun as m_BulletShell.
            var shell = Make("BulletShell");
            Add<BulletShell>(shell);
            Add<MeshRenderer>(shell);
            EngineHost.MakePrefab(shell);
            var muzzle = Make("MuzzleFlash", bulletSpawn, Vector3.zero, null, false);
            // ZoomOut sits at the hand's own local position, (0.2, -0.2, 0.3), and ZoomIn nearer
            // the centre, at (0, -0.1, 0.2).
            var gun = Add<Gun>(gunObject, "m_GunScriptable", data, "handTransform", hand.transform, "m_CanRecoil", true,
                "m_MuzzleFLash", muzzle, "m_BulletShellSpawn", Make("ShellSpawn", gunObject.transform, new Vector3(0.1f, 0f, 0.1f)).transform,
                "m_BulletShell", shell, "m_BulletSpawn", bulletSpawn,
                "m_ZoomInTransform", Make("ZoomIn", root.transform, new Vector3(0f, -0.1f, 0.2f)).transform,
                "m_ZoomOutTransform", Make("ZoomOut", root.transform, hand.transform.localPosition).transform,
                "m_FireClip", Clip("fire"), "m_WeaponPickClip", Clip("pick"), "m_DryFireClip", Clip("dryfire"), "m_ReloadClip", Clip("reload"));

            // WeaponHUD, PlayerHand and PlayerAnimator all share the same Gun, and PlayerHand also
            // gets the HUD.
            var hud = Add<WeaponHUD>(hand, "m_Gun", gun, "m_UpdateCrossHair", true);
            var playerHand = Add<PlayerHand>(hand, "m_Gun", gun, "m_WeaponCategory", WeaponCategory.Rifle, "m_WeaponHUD", hud);
            Add<PlayerAnimator>(hand, "m_Gun", gun, "m_WeaponCategory", WeaponCategory.Rifle);
            var animator = Add<Animator>(hand);
            // Default clip: OnAnimationCompleted with 1 at 0.3. Reload clip: RefillAmmo at 1.0,
            // then OnAnimationCompleted with 4 at 1.2, so the refill comes first.
            EngineHost.AddClipEvent(animator, null, 0.3f, "OnAnimationCompleted", 1);
            EngineHost.AddClipEvent(animator, "Reload", 1f, "RefillAmmo", 0);
            EngineHost.AddClipEvent(animator, "Reload", 1.2f, "OnAnimationCompleted", 4);

            Add<AudioSource>(root);
            // PlayerEffects gets one effect object for each surface material, plus the hit clips.
            Add<PlayerEffects>(root, "m_BulletForce", bulletForce, "m_CementEffect", Effect("CementEffect"), "m_WoodEffect", Effect("WoodEffect"),
                "m_MetalEffect", Effect("MetalEffect"), "m_GroundEffect", Effect("GroundEffect"),
                "m_BottleClip", Clip("bottle"), "m_BalloonClip", Clip("balloon"), "m_TargetHitClip", Clip("target"), "m_objHitClip", Clip("hit"));
            var controller = Add<PlayerController>(root, "m_playerHand", playerHand);
            // Passed to MakePrefab last, once every child and component exists.
            EngineHost.MakePrefab(root);
            return controller;
        }

        /// <summary>
        /// A bare named object, given only to MakePrefab.
        /// </summary>
        private static GameObject Effect(string name)
        {
            var effect = Make(name);
            EngineHost.MakePrefab(effect);
            return effect;
        }

        /// <summary>
        /// The shattered bottle: fragments with bodies that ShatterMesh pushes apart.
        /// </summary>
        private static ShatterMesh Shards()
        {
            // Three 0.05 boxes with Rigidbodies at (-0.1, 0, 0), (0, 0.1, 0) and (0.1, 0.2, 0).
            // ShatterMesh uses power 300 and radius 1.
            var shards = Make("Shards");
            for (int i = 0; i < 3; i++)
            {
                var shard = Body("Shard" + (i + 1), shards.transform, new Vector3(0.1f * (i - 1), 0.1f * i, 0f), null, new Vector3(0.05f, 0.05f, 0.05f));
                Add<Rigidbody>(shard);
            }
            var shatter = Add<ShatterMesh>(shards, "m_Power", 300f, "m_Radius", 1f);
            EngineHost.MakePrefab(shards);
            return shatter;
        }
        #endregion

        #region UI
        private static void Screens(Transform canvas, UIManager ui, SoundManager soundManager)
        {
            // The input screen and its crosshair start inactive.
            var inputScreen = Make("InputScreen", canvas, Vector3.zero, null, false);
            var crossHair = Make("CrossHair", inputScreen.transform, Vector3.zero, null, false);
            // The console reads the crosshair's size from this RectTransform's sizeDelta.x.
            Add<RectTransform>(crossHair);
            var images = new Image[4];
            for (int i = 0; i < images.Length; i++)
            {
                images[i] = Add<Image>(Make("CrossHairLine" + (i + 1), crossHair.transform));
            }
            // Four line images; the crosshair size ranges from 40 to 200, with m_ZoomCrossHair
            // -20.
            var hair = Add<CrossHair>(crossHair, "minCrossHairSize", 40f, "maxCrossHairSize", 200f, "m_ZoomCrossHair", -20f, "m_LerpSpeed", 10f, "m_CrossHairImages", images);
            var scope = Make("Scope", inputScreen.transform, Vector3.zero, null, false);
            Add<Image>(scope);
            Add<InputScreen>(inputScreen, "m_CrossHair", hair, "m_Scope", scope, "m_Score", Text(inputScreen.transform, "ScoreText"),
                "m_Ammo", Text(inputScreen.transform, "AmmoText"), "m_Time", Text(inputScreen.transform, "TimeText"));

            var settings = Screen<SettingsScreen>(canvas, "SettingsScreen");
            // Sensitivity runs from 0.1 to 3.
            var slider = Add<Slider>(Make("SensitivitySlider", settings.transform), "minValue", 0.1f, "maxValue", 3f);
            SetAll(settings, "m_SoundManager", soundManager, "m_Sound", Text(settings.transform, "SoundText"),
                "m_Music", Text(settings.transform, "MusicText"), "m_SensitivitySlider", slider);
            // A changed slider value calls OnSensitivityChanged; the console's slide command
            // relies on this.
            slider.onValueChanged.AddListener(value => settings.OnSensitivityChanged());

            var pause = Screen<PauseScreen>(canvas, "PauseScreen");
            // The pause screen fades in through LerpCanvas at alpha speed 2.
            Add<LerpCanvas>(pause.gameObject, "alphaSpeed", 2f, "fadeType", FadeType.FadeIn);

            // Each screen is created inactive under the canvas, and its Text fields are named in
            // pairs.
            SetAll(ui, "m_InputScreen", inputScreen.GetComponent<InputScreen>(), "m_Settings", settings, "m_Pause", pause,
                "m_ObjectiveScreen", Screen<ObjectiveScreen>(canvas, "ObjectiveScreen", "m_Round", "RoundText", "m_Objective", "ObjectiveText"),
                "m_LevelClear", Screen<LevelClearScreen>(canvas, "LevelClearScreen"),
                "m_LevelFail", Screen<LevelFailScreen>(canvas, "LevelFailScreen"),
                "m_RoundPopUp", Screen<RoundPopUp>(canvas, "RoundPopUp"),
                "m_LevelFailPopUp", Screen<LevelFailPopUp>(canvas, "LevelFailPopUp", "m_Score", "FailScoreText"),
                "m_LevelClearPopUp", Screen<LevelClearPopUp>(canvas, "LevelClearPopUp", "m_Score", "ClearScoreText", "m_Bonus", "BonusText"),
                "m_OneMoreChance", Screen<OneMoreChance>(canvas, "OneMoreChance"),
                "m_InsufficientCoins", Screen<InsufficientCoins>(canvas, "InsufficientCoins"),
                "m_ScorePopUp", Screen<ScorePopUp>(canvas, "ScorePopUp", "m_Score", "PointsText"));
            // Reads the popup back through ui.ScorePopUp, which the line above has just set; it
            // fades out.
            Add<LerpCanvas>(ui.ScorePopUp.gameObject, "alphaSpeed", 2f, "fadeType", FadeType.FadeOut);
        }

        /// <summary>
        /// An inactive screen with the named Text fields, given as field and object name pairs.
        /// </summary>
        private static T Screen<T>(Transform canvas, string name, params string[] texts) where T : ScreenBase
        {
            // Texts come in pairs: field name, then object name. For LevelClearPopUp, m_Score gets
            // ClearScoreText and m_Bonus gets BonusText.
            var screen = Add<T>(Make(name, canvas, Vector3.zero, null, false));
            for (int i = 0; i < texts.Length; i += 2)
            {
                Set(screen, texts[i], Text(screen.transform, texts[i + 1]));
            }
            return screen;
        }

        /// <summary>
        /// An active Text child named as given; its content stays empty unless set.
        /// </summary>
        private static Text Text(Transform parent, string name)
        {
            return Add<Text>(Make(name, parent));
        }

        /// <summary>
        /// A hidden gun of the rack, labelled with its name.
        /// </summary>
        private static GameObject RackGun(Transform rack, string name)
        {
            var gun = Make(name, rack, Vector3.zero, null, false);
            // Upper-case label: "Sniper" shows "SNIPER".
            Text(gun.transform, name + "Label").text = name.ToUpperInvariant();
            return gun;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// SetParent with false keeps position as local. Tag is applied only when given, and
        /// activation comes last.
        /// </summary>
        private static GameObject Make(string name, Transform parent = null, Vector3 position = default, string tag = null, bool active = true, Vector3 euler = default)
        {
            var go = new GameObject(name);
            if (tag != null)
            {
                go.tag = tag;
            }
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localEulerAngles = euler;
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// A tagged placeholder with a renderer and a box collider, at a world position.
        /// </summary>
        private static GameObject Body(string name, Transform parent, Vector3 position, string tag, Vector3 size)
        {
            // Made at local zero, then set in world space, so the point from At holds under any
            // parent, such as a moving mount.
            var body = Make(name, parent, Vector3.zero, tag);
            body.transform.position = position;
            Add<MeshRenderer>(body);
            Add<BoxCollider>(body, "size", size);
            return body;
        }

        /// <summary>
        /// The point at the given yaw and pitch in degrees and distance from the player's eye.
        /// </summary>
        private static Vector3 At(float yaw, float pitch, float distance)
        {
            // Pitch is negated because a positive X rotation in Unity turns forward downward. Yaw
            // 0, pitch 0, distance 10 gives (0, 1.5, 10); yaw 90 gives (10, 1.5, 0).
            return Eye + Quaternion.Euler(-pitch, yaw, 0f) * Vector3.forward * distance;
        }

        private static AudioClip Clip(string name)
        {
            if (!Clips.TryGetValue(name, out AudioClip clip))
            {
                // One second long: 44100 samples at 44100 Hz, mono, not streamed.
                clip = AudioClip.Create(name, 44100, 1, 44100, false);
                Clips.Add(name, clip);
            }
            return clip;
        }

        private static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            // Fields are set right after AddComponent, before the load pass ends.
            var component = go.AddComponent<T>();
            SetAll(component, fields);
            return component;
        }

        private static void SetAll(object target, params object[] fields)
        {
            // Pairs of name and value; each name must be a string.
            for (int i = 0; i < fields.Length; i += 2)
            {
                Set(target, (string)fields[i], fields[i + 1]);
            }
        }

        /// <summary>
        /// Sets a serialized field or property by name, as the scene loader does, private ones included.
        /// </summary>
        private static void Set(object target, string name, object value)
        {
            // DeclaredOnly with a walk down the base types finds private fields of base classes,
            // which GetField on the derived type alone would miss.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                // At each level a field wins over a property with the same name.
                FieldInfo field = type.GetField(name, flags);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
                PropertyInfo property = type.GetProperty(name, flags);
                if (property != null)
                {
                    property.SetValue(target, value);
                    return;
                }
            }
            // No match at any level throws, so a misspelled name fails the load.
            throw new MissingFieldException(target.GetType().Name, name);
        }
        #endregion
    }
}
