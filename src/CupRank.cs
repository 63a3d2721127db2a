/*
 * Ranks a cup award in ascending order, from None through Blue up to Platinum.
 */
using UnityEngine;

public enum CupRank
{
    None,
    Blue,
    Bronze,
    Silver,
    Gold,
    Platinum
}
