/*
 * Keeps the Camera found on the object tagged MainCamera when it starts; Update has an empty body.
 */
using TMPro;
using UnityEngine;

public class ClampName : MonoBehaviour
{
    public TextMeshProUGUI name_text;
    private Camera mCamera;
    private Vector2 pos;
    public GameObject Obj;

    void Start()
    {
        mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    void Update()
    {
    }
}
