/*
 * Closes the tutorial panel, or marks the tutorial seen, saves, and loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialPage : MonoBehaviour
{
    public void ExitPage()
    {
        this.gameObject.SetActive(false);
    }
    public void PlayTutorial()
    {
        DataManager.DM.PD.HaveTutorial = true;
        DataManager.DM.SavaPlayerData();
        SceneManager.LoadScene(1);
    }
}
