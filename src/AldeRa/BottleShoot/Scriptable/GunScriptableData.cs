using System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Scriptable
{
    /// <summary>
    /// Standalone gun asset that does not derive from StoreScriptableData. It repeats its own name,
    /// description, cost and path members, so a change to those store fields must be made in both
    /// classes.
    /// </summary>
    [Serializable]
    public class GunScriptableData : ScriptableObject
    {
        /// <summary>
        /// Path for the Store
        /// </summary>
        protected const string STORE_PATH = "Prefabs/UIPrefabs/";

        /// <summary>
        /// Path for the hands
        /// </summary>
        protected const string HAND_PATH = "Prefabs/PlayerHandsPrefab/";

        /// <summary>
        /// Same sprite folder as BaseWeaponScriptableData. Keep the two strings equal if the folder
        /// moves.
        /// </summary>
        private const string SPRITE_PATH = "Sprites/MainScreen/Guns/";
        
        /// <summary>
        /// Name of the item. Used for Text fields
        /// </summary>
        [SerializeField]
        protected string itemName;

        /// <summary>
        /// Description of the item. Used for Text fields
        /// </summary>
        [SerializeField]
        protected string itemDescription;

        /// <summary>
        /// Weapon category
        /// </summary>
        [SerializeField]
        protected WeaponCategory weaponCategory;

        /// <summary>
        /// Weapon type. Different from category as there may be different weapon types of the same category
        /// </summary>
        [SerializeField]
        protected WeaponType weaponType;

        /// <summary>
        /// The Gun Category e.g. Pistol, Smg, Rifle
        /// </summary>
        [SerializeField]
        private GunCategory category =  GunCategory.None;

        /// <summary>
        /// The Gun Type e.g. Pistol A, Pistol B
        /// </summary>
        [SerializeField]
        private GunType gunType = GunType.None;

        /// <summary>
        /// Type of gun firing e.g. riffle, auto
        /// </summary>
        [SerializeField]
        private GunFireType gunFireType;

        /// <summary>
        /// Value of the item in form of Coin or Diamonds
        /// </summary>
        [SerializeField]
        private CostType valueType = CostType.None;

        /// <summary>
        /// Cost of the item. Either in coins or diamonds
        /// </summary>
        [SerializeField]
        protected int cost;

        /// <summary>
        /// Image of the shoping item
        /// </summary>
        [SerializeField]
        private Sprite gunSprite = null;

        /// <summary>
        /// Checks weather item is unlocked or not. Used to show dialog box when the item is selected in shop
        /// </summary>
        [SerializeField]
        private bool isUnlocked;

        /// <summary>
        /// Checks if player is already using this Gun
        /// </summary>
        [SerializeField]
        private bool inUse;

        /// <summary>
        /// The damage done by Gun to the props
        /// </summary>
        [SerializeField]
        protected float damage;

        /// <summary>
        /// How accurate the Gun is 90-100 degree represent 90%-100% accuracy
        /// </summary>
        [SerializeField]
        private int accuracy;

        /// <summary>
        /// Accuracy decreases each shot at this rate. Value between 0-1. 
        ///  0.001 means the accuracy will drop by 0.1 with every shot
        /// </summary>
        [SerializeField]
        private float accuracyDropPerShot;

        /// <summary>
        /// Accuracy will recover by this rate over a dalta time. Value between 0-1
        /// </summary>
        [SerializeField]
        private float accuracyRecoverRate;

        /// <summary>
        /// The type of zoom of the gun
        /// </summary>
        [SerializeField]
        private ZoomType zoomType;

        /// <summary>
        /// How fast the gun zoom is. Value between 0-1
        /// </summary>
        [SerializeField]
        private float zoomSpeed;

        /// <summary>
        /// The field of view when player zoom in to use the weapon. E.g. 0#-90#
        /// </summary>
        [SerializeField]
        private float zoomFOV;

        /// <summary>
        /// The recoil to the weapon when player fire
        /// </summary>
        [SerializeField]
        private float recoil;

        /// <summary>
        /// The screen shake amount when player fire
        /// </summary>
        [SerializeField]
        private float cameraShake;

        /// <summary>
        /// The recoil lerp follow
        /// </summary>
        [SerializeField]
        private float recoilSmoothTime;

        /// <summary>
        /// How fast the Gun can fire its bullets
        /// </summary>
        [SerializeField]
        private float rateOfFire;

        /// <summary>
        /// Quickness in which the player can switch weapon
        /// </summary>
        [SerializeField]
        private float mobility;

        /// <summary>
        /// Range of effect of weapon damage
        /// </summary>
        [SerializeField]
        private int range;
        
        /// <summary>
        /// Gets and sets the gun category
        /// </summary>
        public GunCategory GunCategory
        {
            // category starts as GunCategory.None until it is set on the asset.
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// Gets and sets the weapon category
        /// </summary>
        public WeaponCategory WeaponCategory
        {
            get
            {
                return weaponCategory;
            }
            set
            {
                weaponCategory = value;
            }
        }

        /// <summary>
        /// Gets and sets the weapon type
        /// </summary>
        public WeaponType WeaponType
        {
            get
            {
                return weaponType;
            }
            set
            {
                weaponType = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun type
        /// </summary>
        public GunType GunType
        {
            // gunType starts as GunType.None until it is set on the asset.
            get
            {
                return gunType;
            }
            set
            {
                gunType = value;
            }
        }
        /// <summary>
        /// Gets and sets the type of gun fire
        /// </summary>
        public GunFireType GunFireType
        {
            get
            {
                return gunFireType;
            }
            set
            {
                gunFireType = value;
            }
        }
    
        /// <summary>
        /// Gets and sets the gun Damage
        /// </summary>
        public float Damage
        {
            // A float here but an int in BaseWeaponScriptableData. An explicit (int) cast between
            // them truncates, so 12.7 becomes 12.
            get
            {
                return damage;
            }
            set
            {
                damage = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun Accuracy
        /// </summary>
        public int Accuracy
        {
            // Whole numbers only. Per the field doc, 90 to 100 stands for 90% to 100% accuracy.
            get
            {
                return accuracy;
            }
            set
            {
                accuracy = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun's accuracy reduction after each shot
        /// </summary>
        public float AccuracyDropPerShot
        {
            // Per the field doc, the drop is scaled by 100: 0.001 takes 0.1 off each shot, so ten
            // shots at 0.001 cost one accuracy point. The 0-1 range is not enforced by the setter.
            get
            {
                return accuracyDropPerShot;
            }
            set
            {
                accuracyDropPerShot = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun's accuracy recover rate
        /// </summary>
        public float AccuracyRecoverRate
        {
            // Expected between 0 and 1 and applied over delta time. The setter stores any value.
            get
            {
                return accuracyRecoverRate;
            }
            set
            {
                accuracyRecoverRate = value;
            }
        }

        /// <summary>
        /// Gets the type of zoom for weapon
        /// </summary>
        public ZoomType ZoomType
        {
            // Read-only, so the zoom type can only be chosen on the asset in the inspector.
            get
            {
                return zoomType;
            }
        }

        /// <summary>
        /// Gets and sets the gun's zoom speed
        /// </summary>
        public float ZoomSpeed
        {
            // Expected between 0 and 1, but not checked here.
            get
            {
                return zoomSpeed;
            }
            set
            {
                zoomSpeed = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun's ZOOM FOV
        /// </summary>
        public float ZoomFOV
        {
            // Field of view used while zoomed, which the field doc puts between 0 and 90.
            get
            {
                return zoomFOV;
            }
            set
            {
                zoomFOV = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun Recoil
        /// </summary>
        public float Recoil
        {
            get
            {
                return recoil;
            }
            set
            {
                recoil = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun Camera Shake
        /// </summary>
        public float CameraShake
        {
            get
            {
                return cameraShake;
            }
            set
            {
                cameraShake = value;
            }
        }

        /// <summary>
        /// Gets and sets the recoil smooth time
        /// </summary>
        public float RecoilSmoothTime
        {
            // Smoothing time for the recoil follow. Stored as given.
            get
            {
                return recoilSmoothTime;
            }
            set
            {
                recoilSmoothTime = value;
            }
        }

        /// <summary>
        /// Gets and sets the rate at which the gun can fire
        /// </summary>
        public float RateOfFire
        {
            // The setter accepts any value, including zero or negative.
            get
            {
                return rateOfFire;
            }
            set
            {
                rateOfFire = value;
            }
        }

        /// <summary>
        /// Gets and sets the mobility of weapon
        /// </summary>
        public float Mobility
        {
            get
            {
                return mobility;
            }
            set
            {
                mobility = value;
            }
        }

        /// <summary>
        /// Gets and sets the gun Range
        /// </summary>
        public int Range
        {
            // An int, unlike the float stats around it.
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }

        /// <summary>
        /// Gets and sets the ItemName
        /// </summary>
        public string ItemName
        {
            get
            {
                return itemName;
            }
            set
            {
                itemName = value;
            }
        }

        /// <summary>
        /// Gets and sets the ValueType
        /// </summary>
        public CostType ValueType
        {
            // valueType starts as CostType.None until it is set on the asset.
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

        /// <summary>
        /// Gets the Sprite
        /// </summary>
        public Sprite GunSprite
        {
            // Read-only and null until a sprite is assigned on the asset in the inspector.
            get
            {
                return gunSprite;
            }
        }

        /// <summary>
        /// Gets and sets the Description
        /// </summary>
        public string Description
        {
            get
            {
                return itemDescription;
            }
            set
            {
                itemDescription = value;
            }
        }

        /// <summary>
        /// Gets and sets the IsUnLocked state
        /// </summary>
        public bool IsUnlocked
        {
            get
            {
                return isUnlocked;
            }
            // Writes go to the shared asset instance, so every holder of this asset sees the
            // change. In the editor, changes made during play mode stay on the asset.
            set
            {
                isUnlocked = value;
            }
        }

        /// <summary>
        /// Gets and sets the InUse state
        /// </summary>
        public bool InUse
        {
            get
            {
                return inUse;
            }
            // Same shared-asset rule as IsUnlocked.
            set
            {
                inUse = value;
            }
        }

        /// <summary>
        /// Gets and sets the Cost
        /// </summary>
        public int Cost
        {
            get
            {
                return cost;
            }
            set
            {
                cost = value;
            }
        }

        /// <summary>
        /// Returns the store path
        /// </summary>
        /// <returns></returns>
        public virtual string StoreObjPath()
        {
            // For example, itemName "PistolA" gives "Prefabs/UIPrefabs/PistolA". Virtual so a
            // subclass can build another path.
            return STORE_PATH + itemName;
        }

        /// <summary>
        /// The base returns only the folder, without the item name.
        /// </summary>
        public virtual string HandPrefabPath()
        {
            return HAND_PATH;
        }
    }
}
