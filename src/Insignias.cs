/*
 * Builds a fixed catalogue of insignias, each a name paired with a description, and keeps it in a
 * public list on a Unity component, filled in Awake so other code can read it after the component
 * wakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Insignias : MonoBehaviour
{
    /// <summary>
    /// Unity calls Awake once per instance as it loads; entries are appended, not replaced, so
    /// anything already in the list stays ahead of these fourteen, and index follows call order,
    /// e.g. Twitch Mortal is index 0 on an empty list.
    /// </summary>
    public void Awake ()
    {
        InsigniasList.Add(new InsigniasData("Twitch Mortal", "Subscribed on Twitch"));
        InsigniasList.Add(new InsigniasData("Twitch Hero", "Subscribed on Twitch for a year"));
        InsigniasList.Add(new InsigniasData("Twitch Demigod", "Subscribed on Twitch for two years"));
        InsigniasList.Add(new InsigniasData("Twitch God", "Subscribed on Twitch for 3 years"));
        InsigniasList.Add(new InsigniasData("Police", "Your are a Discord mod"));
        InsigniasList.Add(new InsigniasData("Giveaway", "You won a giveaway"));
        InsigniasList.Add(new InsigniasData("Marble Alpha", "1st possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Marble Beta", "2nd possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Marble Delta", "3rd possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Marble God", "1st possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Marble Demigod", "2nd possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Marble Hero", "3rd possition in a Marble Tournament"));
        InsigniasList.Add(new InsigniasData("Discord Supporter", "Boost the Discord"));
        InsigniasList.Add(new InsigniasData("Patreon Hero", "Be a Patreon"));
    }

    /// <summary>
    /// Saves all the Insignias
    /// </summary>
    public List<InsigniasData> InsigniasList = new List<InsigniasData>();
}

/// <summary>
/// The data for Insignias
/// </summary>
[System.Serializable]
public class InsigniasData
{
    /// <summary>
    /// The Name of the Insignias
    /// </summary>
    public string NAME { get; set; }
    /// <summary>
    /// The Explanation of the Insignias
    /// </summary>
    public string DESC { get; set; }

    /// <summary>
    /// Sets the Insignias with the given data
    /// </summary>
    public InsigniasData(string _NAME, string _DESC)
    {
        // Both strings are stored as given, with no null or empty check, so readers of NAME and
        // DESC must allow for either.
        NAME = _NAME;
        DESC = _DESC;
    }
}
