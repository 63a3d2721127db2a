using UnityEngine;

// Contains code for using the Kongregate Stats API
public class KongregateStats
{
    public void Submit(string statName, int value)
    {
        Kongregate.LoggedExternalCall("kongregate.stats.submit",  statName, value);
    }

    public void SubmitNonZero(string statName, int value)
    {
        // Zero and negative values are never submitted.
        if (value > 0)
        {
            Submit(statName, value);
        }
    }
}
