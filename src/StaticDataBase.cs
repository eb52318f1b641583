/*
 * Declares one part of a partial Unity component class, holding a single private BigNumbers field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using DG.Tweening;

public partial class StaticDataBase : MonoBehaviour {
    private BigNumbers bn;
}
