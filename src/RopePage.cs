/*
 * Drives a rope selection screen that cycles through ropePrefab with wraparound and animates a
 * colour bar, a name label, four stat bars on a slowly spinning graphic, and a lock badge.
 * inUseIndex is the rope on screen, and it may be locked. ropeIndex is the last rope browsed whose
 * unlock height the player's record meets. HideRopePage equips ropeIndex and saves it.
 * InitRopeEquip must run before ShowRopePage, because it loads the saved index and height record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RopePage : MonoBehaviour
{
    public PlayerControl PC;

    /// <summary>
    /// Set from ropePrefab.Count in Start; ChangeInUseIndex wraps indices by this count.
    /// </summary>
    int ropeNum;
    public GraspEff ropeEff;
    public List<Rope> ropePrefab;

    //操作
    Rope curRope;
    /// <summary>
    /// Index of the rope on screen, which may still be locked.
    /// </summary>
    int inUseIndex;
    /// <summary>
    /// The player's height record, compared with unlockHeight to decide whether a rope is locked.
    /// </summary>
    int curHeight;
    /// <summary>
    /// Last unlocked rope browsed; this is the one equipped and saved when the page closes.
    /// </summary>
    int ropeIndex;

    [Header("Rope Main ")]
    public Image RopeMain;
    public Image RopeShadow;
    public Text RopeName;
    public Transform RopeNameTrans;
    /// <summary>
    /// Rest positions captured in Start; the slide animations move these objects and then snap them
    /// back here.
    /// </summary>
    Vector3 ropeNamePos;
    Vector3 lockPos;

    /// <summary>
    /// Parallel to ropePrefab: entry i names rope i.
    /// </summary>
    public string[] ropeName;

    [Header("Lock")]
    public int[] unlockHeight;
    public Text LockText;
    public GameObject Lock;
    public Image L0, L1;


    //绳子属性
    [Header("Simple Property")]
    public Transform SimplePropertyTrans;//旋转大图标 装饰属性图
    public RectTransform DecorationP;
    public RectTransform LengthP;
    /// <summary>
    /// x maps to the minimum bar height of 60 and y to the maximum of 180.
    /// </summary>
    public Vector2 lengthRange;
    public RectTransform SpeedP;
    public Vector2 speedRange;
    public RectTransform ForceP;
    public Vector2 forceRange;
    public RectTransform ControlP;
    public Vector2 controlRange;

    //绳子属性数值 以及 对应长度
    float lengthValue;
    float speedValue;
    float forceValue;
    float controlValue;
    float lengthHeight;
    float speedHeight;
    float forceHeight;
    float controlHeight;

    float decorationSize;
    /// <summary>
    /// True while the stat graphic spins and the value texts are hidden; ShowPropertyText and
    /// HidePropertyText also use it as their toggle state.
    /// </summary>
    bool keepRotate = true;

    /// <summary>
    /// Shared size buffer: width stays 40 and only y is rewritten for each bar.
    /// </summary>
    Vector2 pSize = new Vector2(40, 60);

    [Header("Simple Property Detail")]
    public Transform LengthTextTrans;
    public Transform SpeedTextTrans;
    public Transform ForceTextTrans;
    public Transform ControlTextTrans;


    /// <summary>
    /// Stops ShowRopePage and HideRopePage from running twice in a row.
    /// </summary>
    bool inDisplay;

    public void InitRopeEquip()
    {
        inUseIndex = DataManager.DM.PD.RopeIndex;
        ropeIndex = inUseIndex;
        curHeight = DataManager.DM.PD.HeightRecord;

        // Equips the saved rope at once, without the page being shown.
        curRope = ropePrefab[inUseIndex];
        PC.EquipRope(curRope.gameObject);
    }
    void Start()
    {
        ropeNum = ropePrefab.Count;


        ropeNamePos = RopeNameTrans.position;
        lockPos = Lock.transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        // Spins the stat graphic clockwise at 5 degrees per second.
        if (keepRotate)
            SimplePropertyTrans.Rotate(0, 0, -Time.deltaTime * 5f);
    }

    #region 页面开启
    //显示首页
    public void ShowRopePage()
    {
        if (inDisplay)
            return;
        inDisplay = true;

        curRope = ropePrefab[inUseIndex];
        gameObject.SetActive(true);

        ShowRopeEff();
        ShowProperty();

        StartCoroutine(ShowRopeMainAnim());
        StartCoroutine(ShowRopeNameAnim());
        // Opening always starts with the value texts hidden and the graphic spinning.
        HidePropertyTextImmdiately();
    }

    //放弃装备
    public void HideRopePage()
    {
        if (!inDisplay)
            return;
        inDisplay = false;

        StartCoroutine(HidePropertyAnim());
        StartCoroutine(HideRopeMainAnim());
        StartCoroutine(HideRopeNameAnim());
        StartCoroutine(ClosePageAnim());
        HideLockSign();

        // Browsing back to the last unlocked rope means a locked rope left on screen is never
        // equipped.
        inUseIndex = ropeIndex;//回退
        PC.EquipRope(ropePrefab[ropeIndex].gameObject);
        DataManager.DM.PD.RopeIndex = ropeIndex;
        DataManager.DM.SavaPlayerData();
    }

    #endregion

    #region 左右切换
    //右切换
    public void TurnRight()
    {
        ChangeInUseIndex(1);
        curRope = ropePrefab[inUseIndex];

        ExchangeRopeProperty();
        ExchangeRopeMain();
        ExchangeRopeName(1);
        HidePropertyText();

        // Example: with unlockHeight[2] = 100 and curHeight = 80, the lock badge shows, ropeIndex
        // keeps its old value, and the effect colour is not changed.
        if (curHeight < unlockHeight[inUseIndex])
        {
            StartCoroutine(ShowLock());
            return;
        }
        ropeIndex = inUseIndex;
        ShowRopeEff();
        HideLockSign();
    }
    //左切换
    public void TurnLeft()
    {
        ChangeInUseIndex(-1);
        curRope = ropePrefab[inUseIndex];

        ExchangeRopeProperty();
        ExchangeRopeMain();
        ExchangeRopeName(-1);
        HidePropertyText();

        if (curHeight < unlockHeight[inUseIndex])
        {
            StartCoroutine(ShowLock());
            return;
        }
        ropeIndex = inUseIndex;
        ShowRopeEff();
        HideLockSign();
    }
    #endregion
    public void HideLockSign()
    {
        Lock.SetActive(false);
    }
    /// <summary>
    /// Waits 0.4 s, longer than the 0.3 s hide animations. It checks inDisplay again so a reopen
    /// during the wait doesn't get deactivated.
    /// </summary>
    IEnumerator ClosePageAnim()
    {
        yield return new WaitForSeconds(.4f);
        if (!inDisplay) gameObject.SetActive(false);
    }

    #region UI操作
    void ShowRopeEff()
    {
        // A single key gives the effect one flat colour, the start colour of the rope's gradient.
        GradientColorKey[] gcK = new GradientColorKey[1];
        GradientAlphaKey[] gaK = new GradientAlphaKey[1];

        gcK[0].color = curRope.ropeColor.Evaluate(0);
        gcK[0].time = 0;
        gaK[0].alpha = 1.0f;
        gaK[0].time = 0.0f;

        ropeEff.colorChange.SetKeys(gcK, gaK);
        ropeEff.inUse = true;
    }

    IEnumerator ShowLock()
    {
        // The badge fades from transparent to white while rising 30 units per second, then snaps
        // back to lockPos.
        L0.color = Vector4.zero; L1.color = Vector4.zero;
        Lock.SetActive(true);
        LockText.text = unlockHeight[inUseIndex].ToString();
        Vector3 pos = lockPos;
        float t = 0;
        float duration = .4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;

            L0.color = (Vector4.one) * r;
            L1.color = (Vector4.one) * r;
            Lock.transform.position += Vector3.up * Time.deltaTime * 30;
        }
        Lock.transform.position = pos;
    }

    void ExchangeRopeName(int dir)
    {
        StartCoroutine(TurnRopeNameAnim(dir));
    }

    IEnumerator TurnRopeNameAnim(int dir)
    {
        float t = 0;
        float duration = .3f;
        while (t < duration)
        {
            t += Time.deltaTime;
            yield return null;

            // With dir = 1 the name slides left at 200 units per second, and with dir = -1 it
            // slides right. After 0.3 s the label returns to its rest position showing the new
            // name.
            RopeNameTrans.position -= dir * new Vector3(200 * Time.deltaTime, 0, 0);
        }

        RopeNameTrans.position = ropeNamePos;
        RopeName.text = ropeName[inUseIndex];
    }
    IEnumerator ShowRopeNameAnim()
    {
        RopeName.text = ropeName[inUseIndex];
        float t = 0;
        float duration = .4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            RopeName.color = (Vector4.one) * r;
        }
    }
    IEnumerator HideRopeNameAnim()
    {
        float t = 0;
        float duration = .3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            RopeName.color = (Vector4.one) * r;
        }
    }

    void ExchangeRopeMain()
    {
        // Both start in the same frame; the show coroutine waits 0.2 s before it begins filling in
        // the new rope's colour.
        StartCoroutine(HideRopeMainAnim());
        StartCoroutine(ShowRopeMainAnim());
    }
    IEnumerator ShowRopeMainAnim()
    {
        yield return new WaitForSeconds(.2f);
        Color c = curRope.ropeColor.Evaluate(0);
        RopeMain.color = c;
        // The shadow uses the same colour at alpha 75/255.
        c.a = 75 / 255f;
        RopeShadow.color = c;

        float t = 0;
        float duration = .6f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            RopeMain.fillAmount = r;
            // The shadow trails the main fill by 0.1 and is set to full once the loop ends.
            RopeShadow.fillAmount = r - 0.1f;
        }
        RopeShadow.fillAmount = 1;
    }
    IEnumerator HideRopeMainAnim()
    {
        float t = 0;
        float duration = .3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            RopeMain.fillAmount = r;
            RopeShadow.fillAmount = r;
        }
    }

    //刷新属性图像
    void ExchangeRopeProperty()
    {
        // The hide animation reads the old heights every frame for 0.3 s. ShowPropertyAnim waits
        // 0.3 s before recomputing them, so the bars shrink from the old rope's sizes before
        // growing to the new ones.
        StartCoroutine(HidePropertyAnim());
        ShowProperty();
    }

    void ShowProperty()
    {
        lengthValue = curRope.maxLength;
        speedValue = curRope.stretchSpeed;
        forceValue = curRope.dragForce_Player;
        controlValue = curRope.dragMinAngle_Player;

        StartCoroutine(ShowPropertyAnim());
    }
    IEnumerator ShowPropertyAnim()
    {
        yield return new WaitForSeconds(.3f);

        // Resets every bar to its 60-unit base before the new heights are applied.
        DecorationP.sizeDelta = Vector2.one * 60; //长、速度、力量、精度
        LengthP.sizeDelta = Vector2.one * 60; //长、速度、力量、精度
        SpeedP.sizeDelta = Vector2.one * 60; //长、速度、力量、精度
        ForceP.sizeDelta = Vector2.one * 60; //长、速度、力量、精度
        ControlP.sizeDelta = Vector2.one * 60; //长、速度、力量、精度
        yield return null;

        // Maps each stat linearly into 60 to 180. Example: lengthRange (10, 30) with maxLength 20
        // gives 60 + 120 * 10 / 20 = 120.
        lengthHeight = 60 + 120 * (lengthValue - lengthRange.x) / (lengthRange.y - lengthRange.x);
        speedHeight = 60 + 120 * (speedValue - speedRange.x) / (speedRange.y - speedRange.x);
        forceHeight = 60 + 120 * (forceValue - forceRange.x) / (forceRange.y - forceRange.x);
        controlHeight = 60 + 120 * (controlValue - controlRange.x) / (controlRange.y - controlRange.x);
        // The decoration square's side is the mean of the four bar heights.
        decorationSize = (lengthHeight + speedHeight + forceHeight + controlHeight) / 4;
        float t = 0;
        float duration = .6f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;

            pSize.y = Mathf.Lerp(60, lengthHeight, r);
            LengthP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, speedHeight, r);
            SpeedP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, forceHeight, r);
            ForceP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, controlHeight, r);
            ControlP.sizeDelta = pSize;
            DecorationP.sizeDelta = Vector2.one * Mathf.Lerp(60, decorationSize, r);
        }
    }
    IEnumerator HidePropertyAnim()
    {
        float t = 0;
        float duration = .3f;
        float r = 0;

        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;

            pSize.y = Mathf.Lerp(lengthHeight, 60, r);
            LengthP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(speedHeight, 60, r);
            SpeedP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(forceHeight, 60, r);
            ForceP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(controlHeight, 60, r);
            ControlP.sizeDelta = pSize;
            DecorationP.sizeDelta = Vector2.one * Mathf.Lerp(decorationSize, 60, r);
        }
    }

    //显示除号，调看具体属性数值
    public void ShowPropertyText()
    {
        // Runs only while the graphic spins; clearing keepRotate stops the rotation in Update.
        if (!keepRotate)
            return;

        keepRotate = false;

        // Each text sits along its bar's up direction at 1.25 times that bar's height, offset from
        // LengthP's position.
        Vector3 v = LengthP.up * lengthHeight * 1.25f;
        LengthTextTrans.position = LengthP.position + v;
        v = SpeedP.up * speedHeight * 1.25f;
        SpeedTextTrans.position = LengthP.position + v;
        v = ForceP.up * forceHeight * 1.25f;
        ForceTextTrans.position = LengthP.position + v;
        v = ControlP.up * controlHeight * 1.25f;
        ControlTextTrans.position = LengthP.position + v;

        StartCoroutine(ShowPropertyTextAnim());
    }
    //显示图标，关闭属性数值
    void HidePropertyText()
    {
        // Acts only if the texts are showing, and resumes rotation before shrinking them.
        if (!keepRotate)
            keepRotate = true;
        else
            return;

        StartCoroutine(HidePropertyTextAnim());
    }
    IEnumerator ShowPropertyTextAnim()
    {
        LengthTextTrans.gameObject.SetActive(true);
        SpeedTextTrans.gameObject.SetActive(true);
        ForceTextTrans.gameObject.SetActive(true);
        ControlTextTrans.gameObject.SetActive(true);

        float t = 0;
        float duration = .4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;

            Vector3 v = Vector3.one * r;
            LengthTextTrans.localScale = v;
            SpeedTextTrans.localScale = v;
            ForceTextTrans.localScale = v;
            ControlTextTrans.localScale = v;
        }
    }

    IEnumerator HidePropertyTextAnim()
    {
        float t = 0;
        float duration = .4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;

            Vector3 v = Vector3.one * r;
            LengthTextTrans.localScale = v;
            SpeedTextTrans.localScale = v;
            ForceTextTrans.localScale = v;
            ControlTextTrans.localScale = v;
        }
        // The texts are deactivated only after shrinking to zero, so ShowPropertyTextAnim must
        // re-enable them.
        LengthTextTrans.gameObject.SetActive(false);
        SpeedTextTrans.gameObject.SetActive(false);
        ForceTextTrans.gameObject.SetActive(false);
        ControlTextTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales the texts to zero without deactivating them and resets keepRotate so the toggles
    /// start from the hidden state.
    /// </summary>
    void HidePropertyTextImmdiately()
    {
        keepRotate = true;
        LengthTextTrans.localScale = Vector3.zero;
        SpeedTextTrans.localScale = Vector3.zero;
        ForceTextTrans.localScale = Vector3.zero;
        ControlTextTrans.localScale = Vector3.zero;
    }
    #endregion

    /// <summary>
    /// Wraps by one step. With 4 ropes, 3 + 1 = 4 becomes 0, and 0 - 1 = -1 becomes 3.
    /// </summary>
    void ChangeInUseIndex(int step)
    {
        inUseIndex += step;
        if (inUseIndex >= ropeNum)
            inUseIndex -= ropeNum;
        if (inUseIndex < 0)
            inUseIndex += ropeNum;
    }
}
