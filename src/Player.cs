using AldeRa.BottleShoot.Player;
using System;
using static AldeRa.BottleShoot.System.GameEnums;

/// <summary>
/// A weapon type and the player prefab that carries it.
/// </summary>
[Serializable]
public class Player
{
    public WeaponType weaponType;

    public PlayerController playerController;
}
