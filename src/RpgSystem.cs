using System;
using UnityEngine;

/// <summary>
/// Levels, XP and stat points are kept in PlayerPrefs under keys suffixed with the ObjectId, so
/// they survive restarts per object.
/// </summary>
[RequireComponent(typeof(ObjectId))]
public class RpgSystem : MonoBehaviour
{
    /// <summary>
    /// XP variance per level. Set it in Editor dialog
    /// </summary>
    public int[] xpPerLevel;

    /// <summary>
    /// Max level attainable by this object.
    /// Is equal to number of xpPerLevel array
    /// </summary>
    public int MaxLevel { get; private set; }

    /// <summary>
    /// Max xp attainable by this object on the current level
    /// </summary>
    public int MaxXp { get; private set; }

    /// <summary>
    /// Current amount of xps gathered
    /// </summary>
    public int CurrentXp
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_xpforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_xpforobj_" + _id, value); }
    }

    /// <summary>
    /// Current level
    /// </summary>
    public int CurrentLevel
    {
        // Levels are 1-based; an object with no saved data starts at level 1.
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_lvlforobj_" + _id, 1); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_lvlforobj_" + _id, value); }
    }

    /// <summary>
    /// number of health points added
    /// </summary>
    public int HealthPts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_healthforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_healthforobj_" + _id, value); }
    }

    /// <summary>
    /// number of speed points added
    /// </summary>
    public int SpeedPts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_speedforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_speedforobj_" + _id, value); }
    }

    /// <summary>
    /// nubmer of attck points added
    /// </summary>
    public int AttackPts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_attackforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_attackforobj_" + _id, value); }
    }

    /// <summary>
    /// number of free points; each level up grants one
    /// </summary>
    public int FreePts
    {
        get { return PlayerPrefs.GetInt("velnotia_rpgsys_freeptsforobj_" + _id); }
        private set { PlayerPrefs.SetInt("velnotia_rpgsys_freeptsforobj_" + _id, value); }
    }

    /// <summary>
    /// Event on level up
    /// </summary>
    public Action<int> levelUp;

    string _id;

    void Awake()
    {
        _id = GetComponent<ObjectId>().Id;
        Init();
    }

    /// <summary>
    /// Set default values for max level and max xe
    /// </summary>
    public void Init()
    {
        // MaxXp is taken from the saved level. An empty xpPerLevel gives MaxLevel 0 and MaxXp 0.
        MaxLevel = xpPerLevel.Length;
        MaxXp = XpForCurrentLevel();
    }

    /// <summary>
    /// Increment number of xps. If obejct has enough xp to next level, 
    /// then a level up will be performed
    /// </summary>
    public void IncXp(int amount)
    {
        CurrentXp += amount;
        // Strictly greater: XP equal to MaxXp stays at the current level. With xpPerLevel {100,
        // 200}, level 1, 90 XP and IncXp(130), the 220 XP becomes level 2 with 120 of 200.
        while (CurrentXp > MaxXp)
        {
            LevelUp();
        }
    }

    /// <summary>
    /// Shows current level progress as a fraction
    /// </summary>
    public float GetXpPercents()
    {
        return (float)CurrentXp / MaxXp;
    }

    void LevelUp()
    {
        if (CurrentXp <= MaxXp)
        {
            return;
        }

        if (CurrentLevel < MaxLevel)
        {
            CurrentLevel++;
            FreePts++;
            // Excess XP carries into the next level.
            CurrentXp -= MaxXp;
            MaxXp = XpForCurrentLevel();

            if (levelUp != null)
                levelUp(CurrentLevel);
        }
        else
        {
            // At the last level XP is capped at MaxXp, which also ends the IncXp loop.
            CurrentXp = MaxXp;
        }
    }

    int XpForCurrentLevel()
    {
        if (xpPerLevel.Length == 0)
        {
            return 0;
        }
        return xpPerLevel[CurrentLevel - 1];
    }


    public void IncHealthPts()
    {
        // Spends one free point; does nothing when none are left.
        if (FreePts > 0)
        {
            HealthPts++;
            FreePts--;
        }
        
    }

    public void IncSpeedPts()
    {
        if (FreePts > 0)
        {
            SpeedPts++;
            FreePts--;
        }
    }

    public void IncAttackPts()
    {
        if (FreePts > 0)
        {
            AttackPts++;
            FreePts--;
        }
    }
}
