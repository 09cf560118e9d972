using UnityEngine;


public class Test_Male_Cyclist : MonoBehaviour
{
    public Animator anim_Cyclist;
    public Animator anim_Bike;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Replays the victory clips every frame while moving forward at 2 units per second.
        anim_Cyclist.Play("ANIM_Male_Cyclist_Victory");
        anim_Bike.Play("ANIM_Racing_Bike_Victory");
        transform.Translate(Vector3.forward * 2 * Time.deltaTime);
    }
}
