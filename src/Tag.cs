/*
 * String constants for Unity tags, compared against object tags in collision checks and camera
 * lookup. Each value must match a tag defined in the project exactly, including case.
 */
using System;

/// <summary>
/// Tags that are pre-defined 
/// </summary>
public class Tag
{
    public const String PLAYER = "Player";
    public const String MAIN_CAMERA = "MainCamera";
    public const String PLAYER_CAMERA = "PlayerCamera";

    public const String PROPS = "Props";

    public const String PROP_TARGET = "PropTarget";
    public const String PROP_BONUS = "PropBonus";

    public const String CEMENT = "Cement";
    public const String WOOD = "Wood";
    public const String METAL = "Metal";
    
    public const String GROUND = "Ground";

    public const String UNTAGGED = "Untagged";
}
