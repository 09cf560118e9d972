/*
 * Sets check_collision to 1 and destroys its own GameObject when a collider tagged Check_Object
 * enters its trigger.
 */
using UnityEngine;

public class Check_Collider : MonoBehaviour
{
    public int check_collision;

    void Start()
    {
        check_collision = 0;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Check_Object")
        {
            check_collision = 1;
            Destroy(gameObject);
        }
    }
}
