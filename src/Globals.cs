/*
 * Holds race state shared across scenes in static fields: the player's choices, lap and player
 * counts, race flags, volume, the level number, and references to the in-game GUI and race data.
 * resetValues puts the flags back to their pre-race state and forces the time scale to 1.
 * restartRace and StartRace call it before they load a scene, and the loading screen calls it
 * right after it starts its load. The GUI helpers at the end all go through _inGameGui.
 */
using System;
using UnityEngine;

public static class Globals
{
    
    public static Int32 numberOfLaps = 3;

    public static Material[] playerColors;
    public static Material[] playerDecals;

    public static int chosenColor = 0;
    public static int chosenModel = 0;

    private static bool ispaused = false;

    public static bool raceIsOn = false;
    public static bool playerFinished = false;
    public static bool introCameraView = true;

    public static int numberOfPlayers = 0;
    public static int lastFinished = 0;

    private static float VOLUME = 1f;

    public static bool soundEnabled = true;

    public static inGameGui _inGameGui = null;
    public static Transform mainCamera;

    public static int level = 1; // Level selector

    public static bool loadingFrontScreen = true;

    public static void setVolume(float volume)
    {
        VOLUME = volume;
    }

    public static bool getMuted()
    {
        // Counts as muted only when the volume is exactly 0; any positive value counts as audible.
        return VOLUME == 0f;
    }

    public static float getVolume()
    {
        return VOLUME;
    }

    public static void pause()
    {
        ispaused = true;
    }

    /// <summary>
    /// Clears only the pause flag. Time.timeScale, which the camera's M key can set to 0.1, goes
    /// back to 1 only when forceUnpause is true.
    /// </summary>
    public static void unpause(bool forceUnpause = false)
    {
        ispaused = false;
        if (forceUnpause)
        {
            Time.timeScale = 1f;
        }
    }

    public static Boolean paused()
    {
        return ispaused;
    }

    public static void startRace()
    {
        raceIsOn = true;
    }

    public static void restartRace()
    {
        resetValues();
        Application.LoadLevel(Application.loadedLevel);
    }

    public static void resetValues()
    {
        raceIsOn = false;
        playerFinished = false;
        introCameraView = true;
        lastFinished = 0;

        // Passing true here makes every reset race start at normal speed, even if the last one
        // ended in slow motion.
        unpause(true);
    }

    public static void playerFinishedRace()
    {
        playerFinished = true;

        // The GUI is looked up only when first needed. If none exists, the player is still marked
        // as finished, but no finish screen is shown.
        if (_inGameGui == null)
        {
            _inGameGui = GameObject.FindObjectOfType(typeof(inGameGui)) as inGameGui;
        }

        if (_inGameGui == null)
        {
            return;
        }
        _inGameGui.FinishedRace();
    }

    public static void StartRace()
    {
        resetValues();
        Application.LoadLevel("LoadingScreen");
    }

    /// <summary>
    /// Unlike playerFinishedRace, this method does no lookup, so _inGameGui must already be set.
    /// </summary>
    public static void DisplayCarFinish(int _Finished, float Time, float bestTime, Color CarColor, String DriverFin)
    {
        _inGameGui.setWin(_Finished, Time, bestTime, CarColor);
        _inGameGui.DisplayNotification(DriverFin, CarColor, true);
    }

    public static String raceInfo = String.Empty;

    public static RaceData _raceData;
    public static RaceData.RaceType RaceType;

    public static bool Reversed = false;

    public static void displayBadNewsMessage(String frs, String msg, bool hideUI = true)
    {
        _inGameGui.gameGuiHolder.SetActive(false);
        _inGameGui._DefeatScreen.gameObject.SetActive(true);

        if (soundEnabled)
        {
            _inGameGui.playSFX(inGameGui.sfxEnum.lostrace);
        }
    }

    /// <summary>
    /// The defeat screen has both a Wrecked and an Eliminated child, and the one that does not
    /// match the cause is hidden; for example, wrecked true hides Eliminated.
    /// </summary>
    public static void displayBadNewsMessage(bool wrecked)
    {
        _inGameGui.gameGuiHolder.SetActive(false);
        _inGameGui._DefeatScreen.gameObject.SetActive(true);

        if (wrecked)
        {
            _inGameGui._DefeatScreen.transform.FindChild("Eliminated").gameObject.SetActive(false);
        }
        else
        {
            _inGameGui._DefeatScreen.transform.FindChild("Wrecked").gameObject.SetActive(false);
        }

        if (soundEnabled)
        {
            _inGameGui.playSFX(inGameGui.sfxEnum.lostrace);
        }
    }

    public static bool slomo = false;

    public static Texture getRacePathTex()
    {
        string levelRoadName = "minimapNoPath";
        // This is to display it on the front screen but if we are loadingLevel
        // and we have a proper Level number
        if (!loadingFrontScreen)
        {
            // Levels 5 to 8 reuse the minimaps of levels 1 to 4, so level 6 loads minimapTrack2.
            // Any other level, and the front screen, gets minimapNoPath.
            switch (Globals.level)
            {
                case 1:
                    levelRoadName = "minimapTrack1";
                    break;
                case 2:
                    levelRoadName = "minimapTrack2";
                    break;
                case 3:
                    levelRoadName = "minimapTrack3";
                    break;
                case 4:
                    levelRoadName = "minimapTrack4";
                    break;
                case 5:
                    levelRoadName = "minimapTrack1";
                    break;
                case 6:
                    levelRoadName = "minimapTrack2";
                    break;
                case 7:
                    levelRoadName = "minimapTrack3";
                    break;
                case 8:
                    levelRoadName = "minimapTrack4";
                    break;
                default:
                    levelRoadName = "minimapNoPath";
                    break;
            }
        }
        return Resources.Load(levelRoadName) as Texture;
    }
}
