using UnityEngine;
using System.Collections;

/// <summary>
/// A generator on a board cell. Its charge level goes up to MAX_LEVEL; one light per level shows it.
/// </summary>
public class GeneratorBeh : MonoBehaviour
{
    public const int MAX_LEVEL = 3;

    public int id;
    public Cell cell;
    public int level;
    public GameObject[] levelLights;

    public bool IsCharged()
    {
        return level >= MAX_LEVEL;
    }

    /// <summary>
    /// The level changes at once; the lights follow one by one, one every stepTime seconds.
    /// </summary>
    public void SetLevel(int newLevel, float stepTime)
    {
        level = newLevel;
        StopCoroutine("Do_ShowLevel");
        StartCoroutine("Do_ShowLevel", stepTime);
    }

    private IEnumerator Do_ShowLevel(float stepTime)
    {
        for (int i = 0; i < levelLights.Length; i++)
        {
            bool on = i < level;
            if (levelLights[i].activeSelf == on)
                continue;

            yield return new WaitForSeconds(stepTime);
            levelLights[i].SetActive(on);
        }
    }
}
