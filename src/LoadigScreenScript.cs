/*
 * Shows the current level's minimap, then loads the next scene asynchronously. On the first pass,
 * with loadingFrontScreen set, it hides the race info and goes to MainMenu. Otherwise it builds a
 * race summary from the race type, direction and level into Globals.raceInfo and loads the scene
 * for the level. Both loads are coroutines, started by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadigScreenScript : MonoBehaviour
{

    public UITexture Map;
    public UILabel Info;
    public GameObject LevelInfo;

    // Use this for initialization
    void Start()
    {
        Map.mainTexture = Globals.getRacePathTex();

        // StartLoadingFrontScreen clears loadingFrontScreen, so only the first pass through this
        // screen goes to the main menu; later passes load the chosen level.
        if (Globals.loadingFrontScreen)
        {
            HideRaceInfo();

            if (Globals.loadingFrontScreen)
            {
                StartCoroutine("StartLoadingFrontScreen");
            }
        }
        else // We are loading level
        {
            // TimeTrial drops the opponents line, and Elimination shows 4 laps instead of 3; for
            // example, a reversed Elimination race lists its type, 4 opponents, 4 laps and
            // direction Reverse.
            String op = "\nOPPONENTS: [c]4[/c]";
            if (Globals.RaceType == RaceData.RaceType.TimeTrial)
            {
                op = String.Empty;
            }

            String laps = "[/c]\nLAPS: [c]3[/c]";
            if (Globals.RaceType == RaceData.RaceType.Elimination)
            {
                laps = "[/c]\nLAPS: [c]4[/c]";
            }

            String direction = "[/c]\nDIRECTION: [c]";
            if (Globals.Reversed)
            {
                direction += "Reverse[/c]";
            }
            else
            {
                direction += "Normal[/c]";
            }


            Globals.raceInfo = "TYPE: [c]" + Globals.RaceType + "[/c]" + op + laps + direction;
                // Only levels 1 to 4 add a weather line. Any other level hides the info panel,
                // though Info.text is still assigned.
                switch (Globals.level)
                {
                    case 1:
                        Globals.raceInfo += "\nWEATHER: [c]Clear[/c]";
                        break;
                    case 2:
                        Globals.raceInfo += "\nWEATHER: [c]Clear[/c]";
                        break;
                    case 3:
                        Globals.raceInfo += "\nWEATHER: [c]Snow[/c]";
                        break;
                    case 4:
                        Globals.raceInfo += "\nWEATHER: [c]Sunny[/c]";
                        break;
                    default:
                        HideRaceInfo();
                        break;
                }
            Info.text = Globals.raceInfo;
            StartCoroutine("StartLoadingLevel");
        }
    }

    void HideRaceInfo()
    {
        LevelInfo.SetActive(false);
    }

    IEnumerator StartLoadingLevel()
    {
        // After a 0.2 s wait, levels 1 to 4 load scenes Level1 to Level4 and level 9 loads
        // WinscreenSR2. Any other level, 5 to 8 included, goes to MainMenu.
        yield return new WaitForSeconds(0.2f);
        AsyncOperation async;
        switch (Globals.level)
        {
            case 1:
                async = Application.LoadLevelAsync("Level1");
                // resetValues runs as soon as the load starts, so the race flags are cleared and
                // the time scale is back to 1 before the loaded scene runs.
                Globals.resetValues();
                break;
            case 2:
                async = Application.LoadLevelAsync("Level2");
                Globals.resetValues();
                break;
            case 3:
                async = Application.LoadLevelAsync("Level3");
                Globals.resetValues();
                break;
            case 4:
                async = Application.LoadLevelAsync("Level4");
                Globals.resetValues();
                break;
            case 9:
                async = Application.LoadLevelAsync("WinscreenSR2");
                Globals.resetValues();
                break;
            default:
                async = Application.LoadLevelAsync("MainMenu");
                Globals.resetValues();
                break;
        }

        // Yielding the AsyncOperation keeps the coroutine alive until the load finishes.
        yield return async;
    }

    IEnumerator StartLoadingFrontScreen()
    {
        Globals.loadingFrontScreen = false;
        AsyncOperation async = Application.LoadLevelAsync("MainMenu");
        Globals.resetValues();

        yield return async;
    }
}
