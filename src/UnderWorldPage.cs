/*
 * Plays the opening of the underworld scene and hands over to gameplay. Start hides gameplay
 * objects, loads sword and rope equipment, lowers the camera while the title sprite moves and then
 * fades, and opens the tutorial if it has not been seen. StartGame plays the start-button collapse
 * once; partway through, it releases the player's rigidbody with an upward force and starts
 * TranslateCameraLight. That coroutine blends camera and light angles by how far the player has
 * climbed and, on reaching playHeight, enables gameplay and sets the static GameStart flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnderWorldPage : MonoBehaviour
{
    public GameObject GameControl;
    public SwordPage SP;
    public RopePage RP;

    public GameObject Ground;

    public GameObject StartBtnObj;
    public RectTransform StartBtn;
    public Image StartImg;
    public GameObject UnderWallCanvas;

    public Transform LightTrans;
    public Transform CameraTrans;
    public Vector3 cameraPosUW;
    public Vector3 cameraAngleUW;
    public Vector3 cameraAngleGP;
    public Vector3 lightAngleUW;
    public Vector3 lightAngleGP;

    public Transform PlayerTrans;
    public float playHeight;
    public Rigidbody PlayerRigid;
    Vector2 startBtnSize;

    /// <summary>
    /// Static, so its value outlives this component; in this class only TranslateCameraLight sets
    /// it, to true.
    /// </summary>
    public static bool GameStart = false;

    public GameObject TutorialPage;

    public Transform NameTrans;
    public SpriteRenderer NameSprite;
    public AnimationCurve downCurve;

    public float FlyForce;

    public CameraFollow CF;

    public GameObject Canvas_Game;
    //============================================
    private void Start()
    {
        GameControl.SetActive(false);
        Ground.SetActive(false);
        SP.InitSwordEquip();
        RP.InitRopeEquip();
        startBtnSize = StartBtn.sizeDelta;

        StartCoroutine(ShowUnderWorld());
        LightTrans.eulerAngles = lightAngleUW;

        if (!DataManager.DM.PD.HaveTutorial) //没有看过教程
        {
            TutorialPage.SetActive(true);
        }
    }

    IEnumerator ShowUnderWorld()
    {
        float t = 0, duration = 2;
        float r = 0;
        // Camera starts 2 units above its resting point; the curve value v scales that offset
        // while the title moves by 3*(1-v), so they move in opposite directions.
        CameraTrans.position = cameraPosUW + new Vector3(0, 2, 0);
        CameraTrans.eulerAngles = cameraAngleUW;
        Vector3 namePos = NameTrans.localPosition;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            float v = downCurve.Evaluate(r);
            CameraTrans.position = cameraPosUW + new Vector3(0, 2 * v, 0);
            NameTrans.localPosition = namePos + new Vector3(0, 3 * (1 - v), 0);
        }
        yield return null;
        CameraTrans.position = cameraPosUW;
        CameraTrans.eulerAngles = cameraAngleUW;
        StartBtnObj.SetActive(true);
        //名字变淡
        Color c = NameSprite.color;
        t = 0;
        // The title fade takes half the descent time, 1 s.
        duration /= 2;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            c.a = 1 - r;
            NameSprite.color = c;
        }
        NameSprite.color = Color.clear;
    }




    IEnumerator StartBtnAnim()
    {
        Vector3 size = startBtnSize;
        Color c = Vector4.one;
        bool Fly = false;
        float t = 0, duration = 0.3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            size.x = Mathf.Lerp(startBtnSize.x, 550, r);
            size.y = Mathf.Lerp(startBtnSize.y, 0, r);
            StartBtn.sizeDelta = size; //逐渐变成更宽更薄
            StartBtn.localPosition -= new Vector3(0, Time.deltaTime * 2000, 0); //逐渐下移
            c.a = 1 - r;
            StartImg.color = c; //逐渐消失

            // Fires once, after 60% of the 0.3 s (about 0.18 s), guarded by Fly.
            if (r > 0.6f & !Fly)
            {
                StartCoroutine(TranslateCameraLight());
                PlayerRigid.isKinematic = false;
                // One frame passes after physics is enabled before the force is applied.
                yield return null;
                PlayerRigid.AddForce(Vector3.up * FlyForce);
                Fly = true;
            }
        }
        UnderWallCanvas.SetActive(false);
    }
    bool inStart = false;
    public void StartGame()
    {
        // inStart is never cleared in this class, so the start runs once per instance.
        if (inStart) return;
        inStart = true;
        StartCoroutine(StartBtnAnim());
    }
    /// <summary>
    /// Frame budget for the climb loop; as a field it is not refilled, counting down over every
    /// loop frame.
    /// </summary>
    int guardFrames = 10000;
    IEnumerator TranslateCameraLight()
    {
        Canvas_Game.SetActive(true);

        CF.enabled = true;
        float r = 0;
        float totalHeight = playHeight - PlayerTrans.localPosition.y;
        while (PlayerTrans.localPosition.y < playHeight)
        {
            // Fraction of the climb done: start at 0, playHeight 10 and player at 4 give r = 1 -
            // 6/10 = 0.4.
            r = 1 - (playHeight - PlayerTrans.localPosition.y) / totalHeight;
            yield return null;
            CameraTrans.eulerAngles = Vector3.Lerp(cameraAngleUW, cameraAngleGP, r);
            LightTrans.eulerAngles = Vector3.Lerp(lightAngleUW, lightAngleGP, r);
            guardFrames--; //跳出保护 不跳会错
            // On running out, the coroutine ends without enabling gameplay or setting GameStart.
            if (guardFrames < 0) yield break;
        }
        // Angles snap to the gameplay values because the last loop frame can stop short of r = 1.
        CameraTrans.eulerAngles = cameraAngleGP;
        LightTrans.eulerAngles = lightAngleGP;
        GameControl.SetActive(true);
        Ground.SetActive(true);
        Debug.Log("GAME START");
        GameStart = true;
    }
}
