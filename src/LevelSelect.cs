/*
 * Drives one level button on the map: its number, lock and boss markers, star row and three reward
 * chests. SetLevelNumber stores the level that OnLevelSelectClicked uses to open the level window
 * and that RefreshChests uses to look up collected rewards. SetStarsCount should run before
 * RefreshChests, because chest icons depend on which stars are active.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
    int LevelNumber;
    GameObject levelSelectContainer;
    public UILabel LevelNumberLabel;

    public GameObject bossGo;
    public GameObject lockGo;
    public GameObject unlockGo;
    public GameObject lockBossFlag;

    public UIGrid starsGrid;

    public GameObject particleStars;
    public GameObject[] stars = new GameObject[0];

    public UI2DSprite[] chests = new UI2DSprite[0];
    public Sprite[] chestsOpen = new Sprite[0];
    public Sprite[] chestsClose = new Sprite[0];

    public GameObject[] chestRewardIcons = new GameObject[0];


    // LOGIC


    void Awake()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// The click is ignored while the equipment tutorial is running and not yet completed.
    /// </summary>
    public void OnLevelSelectClicked()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

        TutorialBase tutorial_equip = MonoBehaviourSingleton<Holder>.Instance.GetTutororial("Tutorial_Equipment");
        if(tutorial_equip != null)
        {
            if(tutorial_equip.IsWorking() && !tutorial_equip.IsCompleted())
                return;
        }

        Debug.Log("OnLevelSelectClicked");

        var lsc = MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.containerLevelSelect.GetComponent<LevelSelectContainer>();
        lsc.OpenWindow();
        lsc.LoadCurrentLevelQuests(LevelNumber);
    }

    public void SetStarsCount(int activeStars, int totalStars)
    {

        // Shows the first activeStars stars, so 2 active out of 5 shows stars 0 and 1.
        for (int i = 0; i < stars.Length; i++)
        {
            GameObject star = stars[i];
            if (star != null)
            {
                if (i < activeStars)
                    star.SetActive(true);
                else
                    star.SetActive(false);
            }
        }

        // Star slots from totalStars onward are removed by destroying their parent objects, so a
        // level with 3 stars and 6 slots loses slots 3 to 5.
        for (int i = totalStars; i < stars.Length; i++)
        {
            GameObject star = stars[i];
            if (star && star.transform.parent.gameObject)
            {
                GameObject.Destroy(star.transform.parent.gameObject);
            }
        }

        // Cell spacing is 14 when there are fewer than 6 stars and 6 otherwise.
        if (totalStars < 6)
            starsGrid.cellWidth = 14.0f;
        else
            starsGrid.cellWidth = 6.0f;

        starsGrid.Reposition();
        starsGrid.repositionNow = true;
    }

    public void RefreshChests()
    {
        if (chests.Length > 0 && chestRewardIcons.Length > 0)
        {
            PersistenceData persistence = MonoBehaviourSingleton<PersistenceData>.Instance;

            // Exactly three chests are checked against the first three stars, so chests, both
            // sprite arrays, chestRewardIcons and stars each need at least three entries.
            for (int i = 0; i < 3; i++)
            {
                bool isRewardCollected = persistence.IsRewardCollected(LevelNumber, i);

                // A collected chest is open with no icon. An uncollected chest with an earned star
                // is closed and shows its icon. Any other chest is closed with no icon.
                if (isRewardCollected)
                {
                    chests[i].sprite2D = chestsOpen[i];
                    chestRewardIcons[i].SetActive(false);
                }
                else
                    if (stars[i].activeSelf && !isRewardCollected)
                    {
                        chestRewardIcons[i].SetActive(true);
                        chests[i].sprite2D = chestsClose[i];
                    }
                    else
                    {
                        chests[i].sprite2D = chestsClose[i];
                        chestRewardIcons[i].SetActive(false);
                    }
            }
        }
    }

    public void SetLevelNumber(int level)
    {
        LevelNumber = level;
        LevelNumberLabel.text = LevelNumber.ToString();
    }

    /// <summary>
    /// When value is true, the lock is shown and the unlock object hidden. isBoss toggles the boss
    /// marker and boss flag only when they are assigned.
    /// </summary>
    public void SetLock(bool value, bool isBoss)
    {
        lockGo.SetActive(value);
        if(bossGo != null)
            bossGo.SetActive(isBoss);
        if (lockBossFlag != null)
            lockBossFlag.SetActive(isBoss);

        unlockGo.SetActive(!value);
    }

}
