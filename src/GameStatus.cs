/*
 * Keeps the game's settings and running statistics in static fields, so any script can read them
 * and they outlast scene loads, while the component itself survives them through
 * DontDestroyOnLoad. Start sets the third-person flag from the inspector's game type and clears
 * the totals when the start menu scene is the one loaded. ResetScore begins a level's counts and
 * clock, GetScore turns them into a level score and adds everything to the totals, and Update
 * gates projectors each frame.
 */
using System;
using UnityEngine;

[AddComponentMenu("Shooter Engine/Level/Game Status")]
[Serializable]
public class GameStatus : MonoBehaviour
{
    public GameType gameType = GameType.FirstPersonShooter;

    /// <summary>
    /// Scene names; only startMenu is read here, compared with the loaded scene in Start.
    /// </summary>
    public string startMenu = "StartMenu";
    public string startLevel = "Level01";
    public string scoreLevel = "Score";
    public string gameOverLevel = "GameOver";

    /// <summary>
    /// Cap on the static projectors counter; Update blocks projectors once the count reaches it.
    /// </summary>
    public int maxProjectors = 5;
    public GUISkin guiSkin;
    public Color guiColor = Color.white;

    /// <summary>
    /// Static, so shared by every instance and kept across scene loads while the game runs.
    /// </summary>
    [NonSerialized]
    public static string currentLevelName;
    [NonSerialized]
    public static string nextLevel;

    /// <summary>
    /// Per-level values read by GetScore; ResetScore zeroes the found, killed and death counts.
    /// </summary>
    [NonSerialized]
    public static int enemiesOnLevel;
    [NonSerialized]
    public static int enemiesKilled;
    [NonSerialized]
    public static int enemiesLeftAlive;
    [NonSerialized]
    public static int bossesOnLevel;
    [NonSerialized]
    public static int bossesKilled;
    [NonSerialized]
    public static int itemsOnLevel;
    [NonSerialized]
    public static int itemsFound;
    [NonSerialized]
    public static int playerDeaths;
    [NonSerialized]
    public static float timeOnLevelStart;
    [NonSerialized]
    public static float levelTime;
    [NonSerialized]
    public static float levelScore;

    /// <summary>
    /// Sums over levels, added to in GetScore and cleared by ResetTotalScore.
    /// </summary>
    [NonSerialized]
    public static int totalEnemies;
    [NonSerialized]
    public static int totalEnemiesKilled;
    [NonSerialized]
    public static int totalEnemiesLeftAlive;
    [NonSerialized]
    public static int totalBossesKilled;
    [NonSerialized]
    public static int totalItems;
    [NonSerialized]
    public static int totalItemsFound;
    [NonSerialized]
    public static int totalPlayerDeaths;
    [NonSerialized]
    public static float totalGameTime;
    [NonSerialized]
    public static float totalScore;

    /// <summary>
    /// Player options with defaults; static initializers run once, not on each scene load.
    /// </summary>
    [NonSerialized]
    public static bool combinedControls = true;
    [NonSerialized]
    public static bool scrollSelectsWeapons = true;
    [NonSerialized]
    public static bool fullscreenMode;
    [NonSerialized]
    public static float mouseSensitivityX = 4;
    [NonSerialized]
    public static float mouseSensitivityY = 1.6f;
    [NonSerialized]
    public static Resolution savedRes;
    [NonSerialized]
    public static bool thirdPerson;
    [NonSerialized]
    public static bool projectorsAllowed = true;
    [NonSerialized]
    public static int projectors;

    public void Start()
    {
        DontDestroyOnLoad(this);

        // Any value other than these two leaves thirdPerson as it was.
        switch (gameType)
        {
            case GameType.FirstPersonShooter:
                thirdPerson = false;
                break;
            case GameType.ThirdPersonShooter:
                thirdPerson = true;
                break;
        }

        // Totals restart only when this component starts in the start menu scene.
        if (Application.loadedLevelName == startMenu)
            ResetTotalScore();
    }

    public void Update()
    {
        // Example: with maxProjectors 5, counts 0 to 4 allow projectors, 5 or more block them.
        if (projectors >= maxProjectors)
            projectorsAllowed = false;
        else
            projectorsAllowed = true;
    }

    public void GetScore()
    {
        // Example: 10 killed, 2 alive, 1 death, 50 s gives round(100000*(1000-100-1)/50) =
        // 1798000. Calling this right after ResetScore makes levelTime zero and the score infinite
        // or NaN.
        enemiesLeftAlive = enemiesOnLevel - enemiesKilled;
        // Time runs from the mark ResetScore stores, so ResetScore must be called when the level
        // begins.
        levelTime = Time.time-timeOnLevelStart;
        // Kills add 100, survivors take 50 and deaths 1, scaled by 100000 and divided by seconds,
        // so faster clears score higher; the integer product is formed before dividing by the
        // float time.
        levelScore = Mathf.Round(100000*(100*enemiesKilled - 50*enemiesLeftAlive - playerDeaths) / levelTime);

        // Each call adds the level once more, so calling it twice for one level counts it twice.
        totalEnemies += enemiesOnLevel;
        totalEnemiesKilled += enemiesKilled;
        totalEnemiesLeftAlive += enemiesLeftAlive;
        totalBossesKilled += bossesKilled;
        totalItems += itemsOnLevel;
        totalItemsFound += itemsFound;
        totalPlayerDeaths += playerDeaths;
        totalGameTime += levelTime;
        totalScore += levelScore;
    }

    /// <summary>
    /// Leaves enemiesOnLevel, bossesOnLevel and itemsOnLevel as they are.
    /// </summary>
    public void ResetScore()
    {
        enemiesKilled = 0;
        enemiesLeftAlive = 0;
        bossesKilled = 0;
        itemsFound = 0;
        playerDeaths = 0;
        timeOnLevelStart = Time.time;
        levelTime = 0;
        levelScore = 0;
        projectors = 0;
    }

    /// <summary>
    /// Clears only the sums; the per-level values remain.
    /// </summary>
    public void ResetTotalScore()
    {
        totalEnemies = 0;
        totalEnemiesKilled = 0;
        totalBossesKilled = 0;
        totalItems = 0;
        totalItemsFound = 0;
        totalEnemiesLeftAlive = 0;
        totalPlayerDeaths = 0;
        totalGameTime = 0;
        totalScore = 0;
    }

    /// <summary>
    /// Static fields keep their values after the object is destroyed, as they don't belong to it.
    /// </summary>
    public void ResetGame()
    {
        Destroy(gameObject);
    }
}
