/*
 * Holds itself in the static GM; ReLoadWorld asks SceneManager to load scene 0 again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager GM;

    private void Awake()
    {
        GM = this;
    }

    //重新加载世界 场景0
    public void ReLoadWorld()
    {
        SceneManager.LoadScene(0);
    }
}
