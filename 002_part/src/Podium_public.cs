/*
 * Gives a spectator one of six animation clips, chosen at random once in Start and then requested
 * by name on every frame.
 */
using UnityEngine;

public class Podium_public : MonoBehaviour
{
    private Animation animations;
    private int rand_anim;
    // Start is called before the first frame update
    void Start()
    {
        // The integer form of Random.Range excludes its upper bound, so rand_anim is 0 to 5, one
        // value for each clip name below.
        rand_anim=Random.Range(0,6);
    }

    // Update is called once per frame
    void Update()
    {
        animations = gameObject.GetComponent<Animation>();
        if(rand_anim==0)
        {
            animations.Play("idle");
        }
        if(rand_anim==1)
        {
            animations.Play("applause");
        }
        if(rand_anim==2)
        {
            animations.Play("applause2");
        }
        if(rand_anim==3)
        {
            animations.Play("celebration");
        }
        if(rand_anim==4)
        {
            animations.Play("celebration2");
        }
        if(rand_anim==5)
        {
            animations.Play("celebration3");
        }
    }
}
