/*
 * Kinds of collectible pickup: air capsules, rings, the goal and neon capsules.
 */
using UnityEngine;

public enum PickupType
{
    AirCapsule,
    Ring,
    Goal,
    NeonCapsule
}
