/*
 * Holds per-difficulty tuning values and asset references, and hands out random picks from them:
 * songs, level patterns, bonus codes, obstacle meshes and materials. Songs and textures named by
 * resource paths are loaded by loadResources and released by unloadResources, which pairs each
 * songs entry with songResources, so it expects loadResources to have filled songs first. Pattern
 * text assets are parsed into arrays of row strings once and cached on the first getRandomPattern
 * call, while story levels are parsed again on every getStoryLevel call. getMaxScore walks a
 * parsed story level to compute a score ceiling from scoreMultiplier and multiplierChar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class DifficultySettings : MonoBehaviour
{

    public float scoreMultiplier = 1.0f;
    public float startSpeed = 9.0f;
    public float speedIncrement = 1.0f;
    public float musicMinimum = 0.3f;
    public float musicMultiplier = 0.8f;
    public float musicMinimum2 = 0.3f;
    public float musicMultiplier2 = 0.8f;
    public int rowWidth = 9;
    public int scoreMultiplierDist = 80;
    public int powerUpDist = 133;
    public int forcePattern = -1;
    public Material[] groundMaterials;
    public string[] groundDecorationPattern;
    public string multiplierChar = "7";
    public Mesh[] staticObstacleMeshes;
    public Material[] staticObstacleMaterials;
    public Material[] staticObstacleDisintegrateMaterials;
    public Material[] cylinderMaterials;
    public string cylinderTextureResource;
    public Texture2D cylinderTexture;
    public Color toroideColor;

    public string introSongResource;
    public AudioClip introSong;
    public string[] songResources;
    public AudioClip[] songs;
    public float[] songEntryPoints;
    public Material[] musicMaterials;
    public Material[] musicMaterials2;

    /// <summary>
    /// Returned when no pattern or story level is available: three rows of nine characters, the
    /// same width as the default rowWidth.
    /// </summary>
    private string[] emptyPattern = new string[] { "111111111", "111111111", "111111111"};
    public TextAsset[] patterns;
    public TextAsset[] storyLevels;
    public string randomBonusCodes = "89AB";
    public int forceStartLevelRow = 0;

    /// <summary>
    /// Parallel to patterns: index i holds the parsed rows of patterns[i], filled by
    /// preloadPatterns.
    /// </summary>
    private string[][] cachedPatterns;
    private bool _patternsLoaded = false;
    /// <summary>
    /// A loop counter kept as a field and shared by loadResources and unloadResources.
    /// </summary>
    private int iter;

    void Awake()
    { 
        // Forces the patterns to be parsed again on the first getRandomPattern call.
        _patternsLoaded = false;
    }

    public AudioClip getSong()
    {
        // The integer Random.Range excludes its upper bound, so the index is always within the
        // array.
        if (songs.Length > 0)
            return songs[UnityEngine.Random.Range(0, songs.Length)];
        else
            return null;
    }

    public void loadResources()
    {
        // load resources
        if (!String.IsNullOrEmpty(introSongResource))
            introSong = Resources.Load(introSongResource) as AudioClip;
        // Songs are replaced only when resource paths are given; otherwise songs assigned in the
        // Inspector are kept.
        if (songResources.Length > 0)
        {
            songs = new AudioClip[songResources.Length];
            iter = 0;
			while(iter < songResources.Length)
            {
				// The "as" cast leaves a null entry when the asset is missing or is not an
				// AudioClip.
				songs[iter] = Resources.Load(songResources[iter]) as AudioClip;
                iter++;
            }
        }
        if (!String.IsNullOrEmpty(cylinderTextureResource))
            cylinderTexture = Resources.Load(cylinderTextureResource) as Texture2D;
    }

    public void unloadResources()
    {
        // unload resources
        if (introSong != null)
            Resources.UnloadAsset(introSong);
        for (iter = 0; iter < songResources.Length; iter++)
        {
            if (songs[iter] != null)
                Resources.UnloadAsset(songs[iter]);
        }
        if (cylinderTexture != null)
            Resources.UnloadAsset(cylinderTexture);
    }
    
    public string[] getRandomPattern(out string patternName)
    {
        if (!_patternsLoaded)
            preloadPatterns();

        if (patterns.Length > 0)
        {
            // A non-negative forcePattern overrides the random choice and must be below
            // patterns.Length; for example, forcePattern 2 always returns the third pattern.
            int index = forcePattern < 0 ? UnityEngine.Random.Range(0, patterns.Length) : forcePattern;
            patternName = patterns[index].name;
            // The cached array itself is returned, so every caller for that index shares one
            // instance.
            return cachedPatterns[index];
        }
        else
        {
            patternName = String.Empty;
            return emptyPattern;
        }
    }
    
    public string[] getStoryLevel(int level, out string levelName)
    {
        if (level < storyLevels.Length)
        {
            levelName = storyLevels[level].name;
            return loadPatternInMemory(storyLevels[level]);
        }
        else
        {
            levelName = String.Empty;
            return emptyPattern;
        }
    }
    
    public bool isLastLevel(int levelNumber)
    {
        // True at or past the final index, so with 5 levels both 4 and 7 count as last; with no
        // story levels every level is last.
        if (storyLevels.Length > 0)
            return (levelNumber >= storyLevels.Length-1);
        else
            return true;
    }
    
    /// <summary>
    /// Scores 10 times scoreMultiplier for each empty row except one, then for each level row adds
    /// 10 times the current multiplier, raising the multiplier after any row containing
    /// multiplierChar, up to 5. Example with emptyRows 3, scoreMultiplier 1 and rows "A", "7B",
    /// "C": the start is 20, then 30, then 40 with the multiplier rising to 2, then 60.
    /// </summary>
    public int getMaxScore(string[] storyLevel, int emptyRows)
    {
        int currX = 1;
        float result = (emptyRows - 1) * 10 * scoreMultiplier;

        foreach (string currRow in storyLevel)
        {
            result += currX * scoreMultiplier * 10;
            if (currRow.Contains(multiplierChar))
                currX = Mathf.Min(5, currX + 1);
        }

        // The cast truncates any fractional score toward zero.
        return (int)result;
        
    }

    /// <summary>
    /// Can be called ahead of time so the first getRandomPattern call does no parsing.
    /// </summary>
    public void preloadPatterns()
    {
        cachedPatterns = new string[patterns.Length][];
        for (int i = 0; i < patterns.Length; i++)
        {
            cachedPatterns[i] = loadPatternInMemory(patterns[i]);
        }
        _patternsLoaded = true;
    }

    private string[] loadPatternInMemory(TextAsset ta)
    {
        var srt = new List<string>();
        StringReader theReader = new StringReader(ta.text);
        string line;
        // Reading stops at the first empty line or at the end of the text, so any rows after a
        // blank line are dropped.
        while (!String.IsNullOrEmpty((line = theReader.ReadLine())))
            srt.Add(line);

        return srt.ToArray();
    }

    public char getRandomBonusCode()
    {
        // With no codes configured, '1' is returned.
        if (randomBonusCodes.Length == 0)
            return '1';
        return randomBonusCodes[UnityEngine.Random.Range(0, randomBonusCodes.Length)];
    }

    public Mesh getRandomStaticObstacleMesh()
    {
        if (staticObstacleMeshes.Length > 0)
            return staticObstacleMeshes[UnityEngine.Random.Range(0, staticObstacleMeshes.Length)];
        else
            return null;
    }
    public Material getRandomStaticObstacleMaterial(out int index)
    {
        if (staticObstacleMaterials.Length > 0)
        {
            index = UnityEngine.Random.Range(0, staticObstacleMaterials.Length);
            return staticObstacleMaterials[index];
        }
        else
        {
            // With no materials, the caller gets index 0 together with a null material.
            index = 0;
            return null;
        }
    }

}
