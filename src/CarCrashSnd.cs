/*
 * Plays crash, tyre-skid and nitro sounds for the car on the parent transform through three
 * AudioSources that Start adds to this GameObject. playTireSnd has to be called again and again
 * while the tyres skid: each call resets a 0.1 s timer, and Update stops the skid once that timer
 * runs out while the car is grounded. Meanwhile the skid volume ramps up from 0.2. Update starts
 * the nitro loop while nitroUsing is above zero and swaps to the nitroStop clip when it ends.
 * playCrashSnd picks the low or high clip at a magnitude of 30.
 */
using UnityEngine;

public class CarCrashSnd : MonoBehaviour
{

    public AudioClip crashSndLO, crashSndHI, Skid, nitroSnd, nitroStop;
    protected AudioSource AS_crash, AS_skid, AS_nitro;

    protected float shkripa = 0f;
    protected float skidVol = 0f;

    protected MCar _car;

    // Use this for initialization
    void Start()
    {
        _car = transform.parent.GetComponent<MCar>();

        AS_crash = gameObject.AddComponent<AudioSource>();
        AS_skid = gameObject.AddComponent<AudioSource>();
        AS_nitro = gameObject.AddComponent<AudioSource>();

        // All three sources use linear rolloff, so their volume reaches zero at 50 units from the
        // listener.
        AS_nitro.maxDistance = AS_crash.maxDistance = AS_skid.maxDistance = 50f;
        AS_nitro.rolloffMode = AS_crash.rolloffMode = AS_skid.rolloffMode = AudioRolloffMode.Linear;

        AS_skid.clip = Skid;
        AS_nitro.clip = nitroSnd;
        AS_nitro.volume = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {
        // Pisk v svisteni ked brzdime
        if (AS_skid.isPlaying && _car.isGrounded())
        {
            // Skid volume climbs by one per second from the 0.2 that playTireSnd sets, up to a cap
            // of 0.6, so it reaches full volume after 0.4 s of grounded skidding.
            if (skidVol < 0.6f)
            {
                skidVol += Time.deltaTime;
                if (skidVol > 0.6f)
                    skidVol = 0.6f;
            }
            AS_skid.volume = skidVol;

            // The timer only counts down while the car is grounded, so a skid that is playing
            // while the car is in the air keeps playing until the car lands and the timer lapses.
            shkripa -= Time.deltaTime;
            if (shkripa <= 0f)
            {
                AS_skid.Stop();
            }
        }

        if (_car)
        {
            if (_car.nitroUsing > 0)
            {
                if (!AS_nitro.isPlaying && Globals.soundEnabled)
                {
                    AS_nitro.clip = nitroSnd;
                    AS_nitro.Play();
                }
            }
            else
            {
                // The clip check keeps this branch from firing on every frame after the swap. The
                // loop clip is put back only when nitro is used again.
                if (AS_nitro.isPlaying && AS_nitro.clip != nitroStop)
                {
                    AS_nitro.Stop();
                    AS_nitro.clip = nitroStop;
                    AS_nitro.PlayOneShot(nitroStop);
                }
            }
        }
    }

    public void playCrashSnd(float vol)
    {
        if (Globals.soundEnabled)
        {
            if (!AS_crash.isPlaying)
            {
                // Example: vol 20 gives 0.5 + 20/60 ≈ 0.83 on the low clip, and vol 60 gives 0.4 +
                // 30/60 = 0.9 on the high one. A crash that arrives while another is still playing
                // is ignored.
                if (vol <= 30f)
                {
                    AS_crash.clip = crashSndLO;
                    AS_crash.volume = 0.5f + (vol / 60f);
                    AS_crash.Play();
                }
                else
                {
                    AS_crash.clip = crashSndHI;
                    AS_crash.volume = 0.4f + ((vol - 30f) / 60f);
                    AS_crash.Play();
                }
            }
        }
        else
        {
            if (AS_crash.isPlaying)
            {
                AS_crash.Stop();
            }
        }
    }

    public void playTireSnd()
    {
        if (Globals.soundEnabled)
        {
            shkripa = 0.1f;

            if (!AS_skid.isPlaying)
            {
                AS_skid.clip = Skid;
                AS_skid.volume = skidVol = 0.2f;
                AS_skid.Play();
            }
        }
        else
        {
            if (AS_skid.isPlaying)
            {
                AS_skid.Stop();
            }
        }
    }

    public void playNitroEmpty()
    {
        if (Globals.soundEnabled)
            AS_nitro.PlayOneShot(nitroStop);
    }
}
