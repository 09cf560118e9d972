/*
 * Responds to a pointer click on this object by loading the Register scene, then invoking every
 * listener attached to onClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Text_Click_Register : MonoBehaviour, IPointerClickHandler
{
    
    public UnityEvent onClick;

    public void OnPointerClick(PointerEventData pointerEventData)
    {
         SceneManager.LoadScene("Register");   
        onClick.Invoke();
    }
}
