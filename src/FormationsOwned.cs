/*
 * Holds one formation record with four public properties, and is marked serializable so its
 * instances can be written and read by serializers.
 */
using UnityEngine;
using System;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FullSerializer;
using String = System.String;
using Random = System.Random;
using fsSupport;

[System.Serializable]
public class FormationsOwned
{
    public int ID { get; set; }
    public int LEVEL { get; set; }
    public int PINS { get; set; }
    public string LISTA { get; set; }
    /// <summary>
    /// Sets all four properties in one call; no parameterless constructor exists.
    /// </summary>
    public FormationsOwned(int _ID, int _LEVEL, int _PINS, string _LISTA)
    {
        this.ID = _ID;
        this.LEVEL = _LEVEL;
        this.PINS = _PINS;
        this.LISTA = _LISTA;
    }
}
