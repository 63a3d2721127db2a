/*
 * Ring colours a level can contain: green, blue, gold and purple.
 */
using UnityEngine;

public enum RingType
{
    Green,
    Blue,
    Gold,
    Purple
}
