/*
 * Runs the race HUD. On Start it registers itself in Globals, takes RaceData from the object
 * tagged WaypointMaster, and shows the pre-race panel with the HUD and every end screen hidden.
 * startCountDown swaps in the HUD and, after a half-second wait and a three-second countdown,
 * calls StartRace. Each frame, Update handles the skip, previous-level and pause keys, eases
 * Time.timeScale toward 0, 0.1 or 1, and refreshes labels and bars from the first player. The
 * Finished and ChampWon methods hide the HUD and switch on the matching result objects.
 */
using UnityEngine;
using System.Collections;

using AnimationOrTween;

/// <summary>
/// Handles in game gui widgets and race start/finish screens.
/// </summary>

public class inGameGui : MonoBehaviour
{
    /// <summary>
    /// Update copies Globals.paused() into both this field and Pause every frame.
    /// </summary>
    bool paused = false;
    public float deltaT;
    public bool Pause;
    /// <summary>
    /// Measured from realtimeSinceStartup, so it keeps advancing while Time.timeScale is zero; the
    /// easing of timeScl depends on this, since Time.deltaTime would stay at zero during a pause.
    /// </summary>
    public float localDeltaT = 0;
    float lastRealTime = 0;

    Transform menupause;
    /// <summary>
    /// Written to Time.timeScale at the end of every Update after being clamped to 0..100.
    /// </summary>
    public float timeScl = 1; //Aims at the variable being lerped within the current class.

    TextMesh txtPos; // - text component for pos label
    TextMesh txtPos_sh; // - text component for pos label
    TextMesh txtTmeLap; //- text component for lap time label
    TextMesh txtTmeLap_sh; //- text component for lap time
    TextMesh txtTmeRace; //- text component for race time label
    TextMesh txtTmeRace_sh;

    protected RaceData _raceData;		// reference for race data script

    public gpsMinimap _gps;
    public spdMeter _spdMeter;
    public GameObject gameGuiHolder;
    public GameObject predRaceHolder;    
    public UILabel _lblTime;
    public UILabel _lblLapTime;
    public UILabel _lblBest;    
    public UILabel _lblPos;
    public UILabel _lblPosSuf;
    public UILabel _lblPosTotal;    
    public UILabel _lblDamage;
    public UILabel _lblPlayerLap;    
    public UILabel _lblPlayerTime;
    public UILabel _lblNitro;
    public UILabel _lbInfo;
    public UILabel _lbNextrace;
    public UIWidget _BtnNext;
    
    public AudioClip sndCountdown;
    public AudioClip sndNotification;
    public AudioClip sndWiner;
    public AudioClip sndLooser;
    public AudioClip sndPickupNitro;
    public AudioClip sndPickupRepair;

    public enum sfxEnum
    {
        notification,
        countdown,
        lostrace,
        repair,
        nitro
    };
    public Transform nitroBar;
	public Transform _inGameMenu;
	public Transform _EndScreen;
	public Transform _DefeatScreen;
    AudioSource _audioSrc;
    Transform nitroLines;
    public Notifction Notifcation;
    public EndRaceTable Endrace;
    public GameObject WonChamp;
    public GameObject LostChamp;
    public UILabel TutorialLevel;
    public string[] TutText;

    public UIProgressBar _NitroBar;
    public UIProgressBar _HpBar;

    bool canUpdate = false;
    public GameObject TimeLose;
    public GameObject TimeWin;

    void Start()
    {
        Globals._inGameGui = this;              // set globals inGameGui as this

        // Initialization custom controlers
        _audioSrc = GetComponent<AudioSource>();        // get audio source
        // Seeding the last real time here makes the first localDeltaT the time since Start rather
        // than since startup.
        lastRealTime = Time.realtimeSinceStartup;

        if (_lblTime)
        {
            _lblTime.text = "--:--:--";
        }
        _lbInfo.text = Globals.raceInfo;
        // Needs an object tagged WaypointMaster that carries RaceData; Update reads players[0]
        // from it every frame.
        _raceData = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
        _lblPlayerTime.text = MathExt.formatTime(_raceData.raceTime);

        // In a time trial, the position label becomes a time readout: the suffix reads TIME, the
        // label is re-pivoted and re-anchored, and the total is hidden.
        if (_raceData.raceType == RaceData.RaceType.TimeTrial)
        {
            _lblPosSuf.text = "TIME";
            _lblPos.text = MathExt.formatTime(_raceData.raceTime);
            _lblPos.pivot = UIWidget.Pivot.Bottom;
            _lblPos.SetAnchor(_lblPos.rightAnchor.target.gameObject, 0, 0, 1, 1);
            _lblPosTotal.enabled = false;
        }

        nitroLines = GameObject.Find("lines").transform;
        // Indexed by the integer value of raceType, so TutText needs an entry at each value used;
        // for example, a value of 2 reads TutText[2].
        TutorialLevel.text = TutText[((int)_raceData.raceType)];
        _inGameMenu.gameObject.SetActive(false);

        gameGuiHolder.SetActive(false);
        predRaceHolder.SetActive(true);

        _EndScreen.gameObject.SetActive(false);
        _DefeatScreen.gameObject.SetActive(false);
        // The "lines" object, found by name, stays hidden until updateNitroLines shows it.
        nitroLines.gameObject.SetActive(false);
    }

    /// <summary>
    /// fadeOut courotine. Use as: StartCoroutine( fadeOut(_sprite, [float time to fade in sec]) )
    /// </summary>
    IEnumerator fadeOut(UISprite spr, float t)
    {
        // Alpha restarts at 1 and falls by deltaTime/t each frame; with t = 2 at 60 fps it drops
        // about 0.0083 per frame and reaches zero after roughly 120 frames. It stalls while
        // timeScale is zero.
        spr.transform.localPosition = Vector3.zero;
        Color c = spr.color;
        c.a = 1;
        while (c.a > 0)
        {
            yield return null;
            c.a -= Time.deltaTime / t;
            spr.color = c;
        }
    }


    void Update()
    {
        if (!Globals.playerFinished)
        {
            // HUD tilt follows the car's roll. A z angle of 350 becomes -10, is halved to -5 and
            // clamped to -4, then scaled by speed/30; at speed 15 that gives -2 degrees.
            float rot = _raceData.players[0].transform.localEulerAngles.z;
            if (rot > 180)
                rot -= 360;
            rot *= 0.5f;
            rot = Mathf.Clamp(rot, -4, 4);
            rot *= Mathf.Abs(_raceData.players[0].forwardSpeed / 30f);
            gameGuiHolder.transform.localEulerAngles = new Vector3(0, 0, rot);
        }
        else
            gameGuiHolder.transform.localEulerAngles = Vector3.zero;
        localDeltaT = Time.realtimeSinceStartup - lastRealTime;      // keep track of local delta time
        lastRealTime = Time.realtimeSinceStartup;                    // keep track of the last real time

        // B flips is_player on the first car.
        if (Input.GetKeyDown(KeyCode.B))
            _raceData.players[0].is_player = !_raceData.players[0].is_player;

        if ((Input.GetKeyDown(KeyCode.F1) || UniversalInput.SkipKey))
        {
            // F1 or SkipKey moves up one level while the level is below 9, then reloads through
            // LoadingScreen; F2 mirrors this downward while the level is above 1.
            if (Globals.level < 9)
            {
                UniversalInput.SkipKey = false;
                Globals.level++;
                Application.LoadLevel("LoadingScreen");
            }
        }
        if ((Input.GetKeyDown(KeyCode.F2) || UniversalInput.PrevKey))
        {
            if (Globals.level > 1)
            {
                UniversalInput.PrevKey = false;
                Globals.level--;
                Application.LoadLevel("LoadingScreen");
            }
        }

        if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("p") || UniversalInput.PauseKey))
        {
            // Pausing is ignored before the start and after the player finishes; a PauseKey press
            // is used up either way.
            UniversalInput.PauseKey = false;
            if (Globals.raceIsOn && !Globals.playerFinished)
            {
                if (Globals.paused())
                {
                    Globals.unpause(false);
                }
                else
                {
                    Globals.pause();
                }
            }
        }

        // checks the current game state: paused, slow motion or normal
        // and adjusts the time scale and the pause menu accordingly
        if (Globals.paused())
        {
            // Paused: the scale falls at 5 per real second, so from 1 it reaches 0 in about 0.2 s.
            // The menu shows and the HUD dims to 0.4 alpha.
            if (timeScl > 0)
            {
                timeScl -= localDeltaT * 5f;
            }
            else
            {
                timeScl = 0;
            }
            _inGameMenu.gameObject.SetActive(true);
            gameGuiHolder.GetComponent<UIWidget>().alpha = .4f;
        }
        else if (Globals.slomo)
        {
            // Slow motion: the scale rises toward 0.1 at the same rate. Any value at or above 0.1,
            // such as 1, snaps straight to 0.1.
            if (timeScl < 0.1f)
            {
                timeScl += localDeltaT * 5;
            }
            else
            {
                timeScl = 0.1f;
            }
        }
        else
        {
            // Normal play: any value other than 1, above or below, becomes 1 at once, and the menu
            // and HUD alpha are restored.
            if (timeScl < 1f)
            {
                timeScl = 1;
                _inGameMenu.gameObject.SetActive(false);
                gameGuiHolder.GetComponent<UIWidget>().alpha = 1f;
            }
            else
            {
                timeScl = 1f;
            }
            _inGameMenu.gameObject.SetActive(false);
            gameGuiHolder.GetComponent<UIWidget>().alpha = 1f;
        }
        
        // fixedDeltaTime is not scaled by timeScale, so deltaT does not change with pause or slow
        // motion.
        deltaT = Time.fixedDeltaTime;
        // The pause easing can step below zero; clamping keeps Time.timeScale within 0 to 100.
        timeScl = timeScl < 0 ? 0 : timeScl;
        timeScl = timeScl>100?100:timeScl;

        Time.timeScale = timeScl;	// change our timeScale to the time factor (for slowmo and pause)
        paused = Globals.paused();
        Pause = paused;

        // update gui
        _lblPosTotal.text = "/" + Globals.numberOfPlayers;

        // These checks only log; execution continues to the reads below.
        if (_raceData == null) { Debug.Log("_raceData NULL"); }
        if (_raceData.players[0] == null) { Debug.Log("_raceData.players[0] NULL"); }
        if (_raceData.players[0].pData == null) { Debug.Log("_raceData.players[0].pData NULL"); }
        if (MathExt.formatTime(_raceData.players[0].pData.raceTime) == null) { Debug.Log("MathExt.formatTime(_raceData.players[0].pData.raceTime) NULL"); }

        _lblTime.text = MathExt.formatTime(_raceData.players[0].pData.raceTime);
        // Nitro and damage are read on a 0 to 100 scale. Damage 37.6 shows "Health : 63" (100
        // minus floor 37) and sets the bar to 0.624.
        _lblNitro.text = "Nitro: " + Mathf.FloorToInt(_raceData.players[0].nitro) + "%";
        _NitroBar.value = _raceData.players[0].nitro / 100f;
        _lblLapTime.text = MathExt.formatTime(_raceData.players[0].pData.lapTime);
        _lblBest.text = MathExt.formatTime(_raceData.players[0].pData.bestLap);
        _lblDamage.text = "Health : " + (100 - Mathf.FloorToInt(_raceData.players[0].damage));
        _HpBar.value = 1f-(_raceData.players[0].damage / 100f);
        // The displayed lap is clamped to 1..Globals.numberOfLaps, while the denominator comes
        // from _raceData.numberOfLaps.
        int lap = _raceData.players[0].pData.lap;
        if (lap < 1) lap = 1;
        if (lap > Globals.numberOfLaps) lap = Globals.numberOfLaps;
        if (_lblPlayerLap) _lblPlayerLap.text = "Lap " + lap + "/" + _raceData.numberOfLaps;

        if (_raceData.raceType == RaceData.RaceType.TimeTrial)
        {
            // The label turns red at 15 seconds or less; nothing here sets it back.
            float time = _raceData.raceTime;
            if (time <= 15f) _lblPlayerTime.color = Color.red;
            _lblPlayerTime.text = MathExt.formatTime(time);
        }
        else
        {
            // Positions 1, 2 and 3 get st, nd and rd; every other position gets th.
            _lblPos.text = _raceData.positions[0].ToString();
            switch (_raceData.positions[0])
            {
                case 1:
                    _lblPos.text += "st";
                    break;
                case 2:
                    _lblPos.text += "nd";
                    break;
                case 3:
                    _lblPos.text += "rd";
                    break;
                default:
                    _lblPos.text += "th";
                    break;
            }
        }
    }





    /// <summary>
    /// Swaps the pre-race panel for the HUD and runs the countdown; the race begins when it ends.
    /// </summary>
    public void startCountDown()
    {
        Globals.introCameraView = false;
        predRaceHolder.SetActive(false);
        gameGuiHolder.SetActive(true);
        StartCoroutine("StartCounting");
    }



    IEnumerator StartCounting()
    {
        // WaitForSeconds uses scaled time, so both waits stretch if timeScl has been lowered.
        yield return new WaitForSeconds(.5f);

        playSFX(sfxEnum.countdown);

        // Plays the tween on the object named lbl_3 alongside the countdown sound.
        GameObject.Find("lbl_3").GetComponent<UITweener>().PlayForward();

        yield return new WaitForSeconds(3f);
        StartRace();
    }



    /// <summary>
    /// Raise flag and let them all go!
    /// </summary>
    public void StartRace()
    {
        // raceIsOn is set before Globals.startRace; the pause key is ignored until it is true.
        Globals.raceIsOn = true;
        Globals.startRace();
    }

    public void DisplayNotification(string nText, Color txtcolor, bool playSound = true)
    {
        Notifcation.SetMesage(nText, txtcolor);
        // The notification sound needs both playSound and Globals.soundEnabled; direct playSFX
        // calls check neither.
        if (playSound && Globals.soundEnabled) playSFX(sfxEnum.notification);
    }

    public void updateNumOfPlayers()
    {
    }


    public void updateNitroLines(float a)
    {
        nitroLines.gameObject.SetActive(true);
        // The argument is not read. Random.Range with ints gives a whole-degree roll from 0 to
        // 359, so repeated calls make the lines jump.
        nitroLines.localEulerAngles = new Vector3(0, 180, Random.Range(0, 360));
    }

    public void disableNitroLines()
    {
        // Resets the roll before hiding, so the lines start level when shown again.
        nitroLines.localEulerAngles = new Vector3(0, 180, 0);
        nitroLines.gameObject.SetActive(false);
    }

    public void playSFX(sfxEnum sfx)
    {
        // Each of the five sfxEnum values plays its own clip at its own volume, for example
        // countdown at 0.7 and notification at 0.4.
        switch (sfx)
        {
            case (sfxEnum.countdown):
                _audioSrc.PlayOneShot(sndCountdown, .7f);
                break;
            case (sfxEnum.lostrace):
                _audioSrc.PlayOneShot(sndLooser, 1f);
                break;
            case (sfxEnum.nitro):
                _audioSrc.PlayOneShot(sndPickupNitro, .5f);
                break;
            case (sfxEnum.repair):
                _audioSrc.PlayOneShot(sndPickupRepair, .8f);
                break;
            case (sfxEnum.notification):
                _audioSrc.PlayOneShot(sndNotification, .4f);
                break;
        }
    }

    public void FinishedRace() {
        gameGuiHolder.SetActive(false);
        _EndScreen.gameObject.SetActive(true);
    }

    /// <summary>
    /// The message is not used; this does the same as FinishedRace.
    /// </summary>
    public void FinishedTimeTrial(string Mesage)
    {
        gameGuiHolder.SetActive(false);
        _EndScreen.gameObject.SetActive(true);
    }

    public void FinishedTimeTrial(bool Win)
    {
        // The flag decides which one of TimeWin and TimeLose is shown.
        TimeWin.SetActive(Win);
        TimeLose.SetActive(!Win);

        gameGuiHolder.SetActive(false);
        _EndScreen.gameObject.SetActive(true);
    }

    public void setWin(int _Finished, float Time, float bestTime, Color CarColor)
    {
    }

    public void ChampWon(bool Won)
    {
        // Exactly one of WonChamp and LostChamp ends up active.
        if (Won)
        {
            WonChamp.SetActive(true);
            LostChamp.SetActive(false);
        }
        else
        {
            WonChamp.SetActive(false);
            LostChamp.SetActive(true);
        }
    }
}
