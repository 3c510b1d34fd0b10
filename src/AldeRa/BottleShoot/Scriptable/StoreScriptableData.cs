using System;
using UnityEngine;
using static AldeRa.BottleShoot.System.GameEnums;

namespace AldeRa.BottleShoot.Scriptable
{
    /// <summary>
    /// Base asset for shop items. It holds the display name, a separate id, the lock state, the
    /// currency and the cost. Runtime writes change the shared asset instance that every reference
    /// sees.
    /// </summary>
    [Serializable]
    public class StoreScriptableData : ScriptableObject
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
        /// Name of the item. Used for Text fields
        /// </summary>
        [SerializeField]
        protected string itemName;

        /// <summary>
        /// Identifier for the back-end logic
        /// </summary>
        [SerializeField]
        protected string id;

        /// <summary>
        /// Description of the item. Used for Text fields
        /// </summary>
        [SerializeField]
        protected string itemDescription;

        /// <summary>
        /// Checks weather item is locked or not. Used to show dialog box when the item is selected in shop
        /// </summary>
        [SerializeField]
        protected bool isLocked;

        /// <summary>
        /// Value of the item in form of Coin or Diamonds
        /// </summary>
        [SerializeField]
        private CostType valueType;

        /// <summary>
        /// Cost of the item. Either in coins or diamonds
        /// </summary>
        [SerializeField]
        protected int cost;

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
        /// Kept separate from ItemName, which is used for display text and for building paths.
        /// </summary>
        public string ItemID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public CostType ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }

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
        /// True means locked, the opposite sense of GunScriptableData.IsUnlocked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                isLocked = value;
            }
        }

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
        /// Prefab path from the item name, for example "PistolA" gives "Prefabs/UIPrefabs/PistolA".
        /// A null name gives just the folder.
        /// </summary>
        public virtual string StoreObjPath()
        {
            return STORE_PATH + itemName;
        }

        /// <summary>
        /// Folder only; overrides can append an item-specific part.
        /// </summary>
        public virtual string HandPrefabPath()
        {
            return HAND_PATH;
        }
    }
}
