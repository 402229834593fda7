/*
 * Pause menu: showing it sets the time scale to 0, Continue restores 1 and hides it, and Exit
 * restores 1 and reloads the world once, guarded by inExit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StopPage : MonoBehaviour
{
    bool inExit=false;
    public GameObject debugPage;
    public void ShowStopPage()
    {
        Time.timeScale = 0;
        gameObject.SetActive(true);
    }
    public void ContinueBtn()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
    public void ExitBtn()
    {
        if (inExit)
            return;
        inExit = true;

        Time.timeScale = 1;
        GameManager.GM.ReLoadWorld();
    }

    public void ShowDebug()
    {
        debugPage.SetActive(!debugPage.active);
    }
}
