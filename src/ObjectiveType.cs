/*
 * Kinds of level objective: one per gas cup, a personal or local best, and an unlock.
 */
using UnityEngine;

internal enum ObjectiveType
{
    HeliumCup, 
    NeonCup, 
    ArgonCup, 
    KryptonCup, 
    XenonCup, 
    PersonalBest,
    LocalBest, 
    Unlock
}
