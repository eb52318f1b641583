/*
 * Toggles an achievement list panel on and off, and uses the button's current sprite as the record
 * of whether the panel is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AchievementButton : MonoBehaviour
{
    //Spirte
    public GameObject achievementList;
    public Sprite neutral, highlight;
    Image sprite;


    private void Awake()
    {
        sprite = GetComponent<Image>();
    }

    public void Click()
    {
        // A sprite that is neither neutral nor highlight falls to the else branch, so the panel
        // closes.
        if (sprite.sprite == neutral)
        {
            sprite.sprite = highlight;
            achievementList.SetActive(true);
        }
        else
        {
            sprite.sprite = neutral;
            achievementList.SetActive(false);
        }
    }
}
