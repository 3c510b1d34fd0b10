using System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Scriptable
{
    /// <summary>
    /// Shop item with weapon stats. Name, id, cost and the path helpers come from
    /// StoreScriptableData. Fields are set in the inspector and serialized with the asset.
    /// </summary>
    [Serializable]
    public class BaseWeaponScriptableData : StoreScriptableData
    {
        /// <summary>
        /// Weapon damage done to props
        /// </summary>
        [SerializeField]
        protected int damage;

        /// <summary>
        /// Base damage for the weapon
        /// </summary>
        [SerializeField]
        protected int baseDamage;

        /// <summary>
        /// Max Damage of the weapon
        /// </summary>
        [SerializeField]
        protected int maxDamage;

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
        /// Folder prefix for the main screen gun sprite. The item name is appended with no
        /// separator, so the name must match the sprite file name.
        /// </summary>
        private const string SPRITE_PATH = "Sprites/MainScreen/Guns/";

        /// <summary>
        /// Gets and sets the damage of the Weapon
        /// </summary>
        public int Damage
        {
            get
            {
                return damage;
            }
            // Stored as given, with no clamping against baseDamage or maxDamage.
            set
            {
                damage = value;
            }
        }

        /// <summary>
        /// Gets and sets the baseDamage done by the weapon
        /// </summary>
        public int BaseDamage
        {
            get
            {
                return baseDamage;
            }
            set
            {
                baseDamage = value;
            }
        }

        /// <summary>
        /// Gets and sets the maxDamage done by the weapon
        /// </summary>
        public int MaxDamage
        {
            get
            {
                return maxDamage;
            }
            set
            {
                maxDamage = value;
            }
        }

        /// <summary>
        /// Built on each read, for example ItemName "PistolA" gives
        /// "Sprites/MainScreen/Guns/PistolA". A null name gives just the folder prefix.
        /// </summary>
        public string MainScreenImgPath
        {
            get
            {
                return SPRITE_PATH + ItemName;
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
    }
}
