/*
 * Lists the kinds of achievement the game tracks: multipliers, the five gas cups, popping enemies,
 * ring collection by colour, shop credits, no-popping and no-deflating runs, and unlocking bonus
 * levels.
 */
using UnityEngine;

public enum AchievementType
{
    ObtainMultiplier,
    ObtainHeliumCups,
    ObtainNeonCups,
    ObtainArgonCups,
    ObtainKryptonCups,
    ObtainXenonCups,
    PopEnemyBalloons,
    CollectGreenRings,
    CollectBlueRings,
    CollectGoldRings,
    CollectPurpleRings,
    ZeroRings,
    AllRings,
    EarnShopCredits,
    NoPopping,
    NoDeflating,
    UnlockBonusLevels
}
