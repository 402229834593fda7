/*
 * Activates the assigned T object whenever ShowTPage is called.
 */
using UnityEngine;

public class TBtn : MonoBehaviour
{
    public GameObject T;

    public void ShowTPage()
    {
        T.SetActive(true);
    }
    
}
