/*
 * Plays one of six randomly chosen crowd animations, and on every frame turns the spectator to
 * face the player position published by Cyclist_Career_Step5.
 */
using UnityEngine;

public class Public_Career_Step5 : MonoBehaviour
{
    private Animation animations;
    private int rand_anim;
    // Start is called before the first frame update
    void Start()
    {
        rand_anim=Random.Range(0,6);
    }

    // Update is called once per frame
    void Update()
    {
        animations = gameObject.GetComponent<Animation>();
        // Direction from this spectator to the player. LookRotation builds a full rotation along
        // it, so the spectator also tilts when the player is higher or lower.
        Vector3 playerDir = Cyclist_Career_Step5.Position_HT - transform.position;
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
        Quaternion rotationTarget = Quaternion.LookRotation(playerDir, Vector3.up);
        transform.rotation= rotationTarget;
    }
}
