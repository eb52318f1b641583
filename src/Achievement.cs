/*
 * Holds one achievement's data together with the GameObject that displays it, and a list of other
 * achievements that must be unlocked first. EarnAchievement unlocks it only when it is still
 * locked and every dependency is already unlocked. It then swaps the displayed children to the
 * unlocked state, shows a reward marker when Reward is set, and passes the Child name to
 * AchievementManager.Instance so a linked achievement is earned in turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Achievement
{
    private string nombre;
    private string description;
    private bool unlocked;
    private int points;
    private int img;
    private GameObject achievementRef;

    private string child;
    private string type;
    private string reward;
    private double maxProgression;

    /// <summary>
    /// Starts as an empty list so AddDependency works straight away; an empty list means there are
    /// no prerequisites.
    /// </summary>
    private List<Achievement> dependencies = new List<Achievement>();

    public Achievement(string nombre, string description,int points, GameObject achievementRef, int img, double maxProgression, string type, string reward)
    {
        Nombre = nombre;
        Description = description;
        Points = points;
        AchievementRef = achievementRef;
        Img = img;
        MaxProgression = maxProgression;
        Type = type;
        Reward = reward;
    }


    //Getters & Setters
    public string Nombre { get => nombre; set => nombre = value; }
    public string Description { get => description; set => description = value; }
    public bool Unlocked { get => unlocked; set => unlocked = value; }
    public int Points { get => points; set => points = value; }
    public GameObject AchievementRef { get => achievementRef; set => achievementRef = value; }
    public int Img { get => img; set => img = value; }
    public string Child { get => child; set => child = value; }
    public double MaxProgression { get => maxProgression; set => maxProgression = value; }
    public string Type { get => type; set => type = value; }
    public string Reward { get => reward; set => reward = value; }
    public List<Achievement> Dependencies { get => dependencies; set => dependencies = value; }

    public void AddDependency(Achievement dependency) {
        dependencies.Add(dependency);
    }
    public bool EarnAchievement()
    {
        if (!Unlocked) { 
            // Exists finds no locked dependency in an empty list, so an achievement without
            // dependencies unlocks at once.
            if (!dependencies.Exists(x => x.unlocked == false)) { 
                Unlocked = true;
                // The referenced object needs at least three children: child 1 is hidden and child
                // 2 is shown once unlocked.
                achievementRef.transform.GetChild(1).gameObject.SetActive(false);
                achievementRef.transform.GetChild(2).gameObject.SetActive(true);
                if (Reward != null) 
                {
                    achievementRef.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
                }
                else
                    achievementRef.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);

                // Unlocked is already true here, so a chained achievement that lists this one as a
                // dependency sees it satisfied.
                if (child != null) { 
                    AchievementManager.Instance.EarnAchievement(child,true);
                }
                // True only when this call did the unlocking; already unlocked or blocked
                // achievements return false.
                return true;
            }
        }
        return false;
        
    }

}
