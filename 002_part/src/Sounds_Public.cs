/*
 * Plays one of three ambience clips at the object's position at random moments. The clip index is
 * drawn once in Start, so the same clip repeats for the component's lifetime. Each frame, while
 * idle, there is a 1-in-100 chance to trigger it; after playing, a fixed per-clip lock-out must
 * pass before the next trigger.
 */
using UnityEngine;

public class Sounds_Public : MonoBehaviour
{
  
    public AudioClip Ambiance1;
    public AudioClip Ambiance2;
    public AudioClip Ambiance3;
    public float timeAmb1 = 2f;
    public float timeAmb2 = 4f;
    public float timeAmb3 = 124f;

    private int rand_sound = 0;
    private int lancement_sound;
    private int Encours_sound;
    private float timer;

    void Start()
    {
        // The integer overload excludes the upper bound, giving 0, 1 or 2.
        rand_sound = UnityEngine.Random.Range(0, 3);
        lancement_sound = 0;
        Encours_sound = 0;
    }

    void Update()
    {
        // The timer runs every frame but is reset when a clip starts, so it measures time since
        // the last play.
        timer += Time.deltaTime;

        // lancement_sound marks a pending trigger and Encours_sound marks a clip in its lock-out.
        if (lancement_sound == 0)
        {
            if ((UnityEngine.Random.Range(0, 100)) == 1) lancement_sound = 1;
        }

        if ((lancement_sound == 1) & (Encours_sound == 0))
        {
            if (rand_sound == 0)
            {
                Ambiance_1();
                Encours_sound = 1;
                timer = 0f;
            }

            if (rand_sound == 1)
            {
                Ambiance_2();
                Encours_sound = 1;
                timer = 0f;
            }

            if (rand_sound == 2)
            {
                Ambiance_3();
                Encours_sound = 1;
                timer = 0f;
            }
        }
        // The lock-out lengths are the literals 2, 4 and 124 seconds; once one passes, both flags
        // clear and triggering resumes.
        if ((lancement_sound == 1) & (Encours_sound == 1))
        {
            if ((rand_sound == 0) & (timer > 2f))
            {
                Encours_sound = 0;
                lancement_sound = 0;
            }

            if ((rand_sound == 1) & (timer > 4f))
            {
                Encours_sound = 0;
                lancement_sound = 0;
            }

            if ((rand_sound == 2) & (timer > 124f))
            {
                Encours_sound = 0;
                lancement_sound = 0;
            }
        }
    }

    public void Ambiance_1()
    {
        MakeSound(Ambiance1);
    }

    public void Ambiance_2()
    {
        MakeSound(Ambiance2);
    }

    public void Ambiance_3()
    {
        MakeSound(Ambiance3);
    }

    /// <summary>
    /// PlayClipAtPoint creates a temporary source at this position, so overlapping plays are
    /// independent.
    /// </summary>
    private void MakeSound(AudioClip originalClip)
    {
        AudioSource.PlayClipAtPoint(originalClip, transform.position);
    }
}
