/*
 * Runs a sword-selection panel whose per-sword lists (objects, prefabs, sprites, colours, names,
 * addition texts, unlock heights) all share one index. Turning left or right moves the viewed
 * index and swaps the name, sprite and property bars through short coroutines timed with
 * Time.deltaTime. A sword whose unlockHeight entry is above the saved height record only shows a
 * lock with that height. inUseIndex tracks the sword being viewed and swordIndex the last unlocked
 * one chosen, which HideSwordPage writes back to the saved player data. InitSwordEquip loads the
 * saved index and height record, and Start must have set swordNum before any turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SwordPage : MonoBehaviour
{
    public PlayerControl PC;

    /// <summary>
    /// Count of swordObject, taken in Start; ChangeInUseIndex keeps indices within 0..swordNum-1
    /// with it.
    /// </summary>
    int swordNum;
    public List<GameObject> swordObject;
    public List<Sword> swordPrefab;
    public List<Sprite> swordSprite;
    /// <summary>
    /// Tint for SwordMain; the shadow reuses it with alpha forced to 75/255.
    /// </summary>
    public List<Color> swordSpriteColor;
    public List<string> swordName;
    /// <summary>
    /// Per-sword addition text; the exact string "NULL" means none, and ShowSwordAdditionAnim then
    /// fades the addition out instead.
    /// </summary>
    public List<string> swordAddition;
    Sword curSword;
    int inUseIndex; //正在检阅的剑的序号 就是按左右进来的那个
    /// <summary>
    /// Height record from saved data; a sword counts as unlocked when this is at least its
    /// unlockHeight entry.
    /// </summary>
    int curHeight;
    /// <summary>
    /// The turn methods only assign it an index that passed the unlock check, so locked swords can
    /// be previewed but not selected by turning.
    /// </summary>
    int swordIndex; //将要使用的装备的NUM

    //Sword Main
    [Header("Sword Main")]
    public Image SwordMain;
    public Image SwordShadow;
    public Image SwordHighlight;
    public Text SwordNameText;
    public Transform SwordNameTrans;
    /// <summary>
    /// Resting positions captured in Start; the name and lock animations move their transforms and
    /// then snap back to these.
    /// </summary>
    Vector3 swordNamePos;
    Vector3 lockPos;
    public Text SwordAdditionText;
    public Image SwordAdditionSign;
    public Color SwordAdditionSign_initColor;

    [Header("Lock")]
    public int[] unlockHeight;
    public Text LockText;
    public GameObject Lock;
    public Image L0;
    public Image L1;

    //Simple Property
    [Header("Simple Property")]
    public Transform SimplePropertyTrans;
    public RectTransform DecorationP;
    public RectTransform CutExcludeP;
    /// <summary>
    /// x is the low and y the high end of the value used to scale this bar; x must differ from y or
    /// the height calculation divides by zero.
    /// </summary>
    public Vector2 cutExcludeRange;
    public RectTransform CutForceP;
    public Vector2 cutForceRange;
    public RectTransform CutLossP;
    public Vector2 cutLossRange;
    float cutExcludeValue;
    float cutForceValue;
    float cutLossValue;
    /// <summary>
    /// Target bar heights from the last ShowPropertyAnim; HidePropertyAnim shrinks from these and
    /// ShowPropertyText places the value labels by them.
    /// </summary>
    float cutExcludeHeight;
    float cutForceHeight;
    float cutLossHeight;
    float decorationSize;
    /// <summary>
    /// Shared bar size: the width stays 40 and only y is rewritten before each assignment to a bar.
    /// </summary>
    Vector2 pSize = new Vector2(40,60);

    //Simple Property Detail
    [Header("Simple Property Detail")]
    //发光的数字区域 变大
    public Transform cutExcludeTextTrans;
    public Transform cutForceTextTrans;
    public Transform cutLossTextTrans;
    /// <summary>
    /// True while the value labels are hidden and the dials spin; ShowPropertyText clears it,
    /// HidePropertyText and HidePropertyTextImmdiately set it again.
    /// </summary>
    bool keepRotate = true;

    //-----------------------------------------------------------
    bool inDisplay = false;
    //================================

    //初始化装备
    public void InitSwordEquip()
    {
        // Both indices start at the saved sword, so closing without turning saves the same value
        // back.
        inUseIndex = DataManager.DM.PD.SwordIndex;
        swordIndex = inUseIndex;
        curSword = swordPrefab[inUseIndex];
        curHeight = DataManager.DM.PD.HeightRecord;
        AddSword();
    }
    private void Start()
    {
        swordNum = swordObject.Count;
        swordNamePos = SwordNameTrans.position;
        lockPos = Lock.transform.position;
    }
    private void Update()
    {
        if (keepRotate)
        {
            // The two rings turn in opposite directions at 5 and 9 degrees per second, paused
            // while the value labels are shown.
            SimplePropertyTrans.Rotate(0, 0, -Time.deltaTime * 5);
            DecorationP.Rotate(0, 0, Time.deltaTime * 9);
        }
    }
    //-----------------------------------------------------------
    //播放动画 入场
    public void ShowSwordPage()
    {
        if (inDisplay) return;
        inDisplay = true;
        // Re-reads the prefab so the property bars describe the viewed sword.
        curSword = swordPrefab[inUseIndex];
        this.gameObject.SetActive(true);
        AddSword();
        ShowProperty();
        StartCoroutine(ShowSwordAdditionAnim());
        StartCoroutine(ShowSwordMainAnim());
        StartCoroutine(ShowSwordNameAnim());
        //动画还没到规定时间 提前隐藏
        HidePropertyTextImmdiately();
    }
    //退出动画 
    public void HideSwordPage()
    {
        if (!inDisplay) return;
        inDisplay = false;
        //属性标签的隐藏动画
        StartCoroutine(HidePropertyAnim());
        StartCoroutine(HideSwordAdditionAnim());
        StartCoroutine(HideSwordMainAnim());
        StartCoroutine(HideSwordNameAnim());
        // Deactivates the object after 0.4 s, once the 0.1 to 0.3 s hide animations have run.
        StartCoroutine(ClosePageAnim());
        HideLockSign();
        // If the last viewed sword was locked, the next opening starts from the last unlocked one.
        inUseIndex = swordIndex;
        DataManager.DM.PD.SwordIndex = swordIndex; //保存这次选择的剑
        DataManager.DM.SavaPlayerData();
    }
    //右转
    public void TurnRight()
    {
        ChangeInUseIndex(1);
        curSword = swordPrefab[inUseIndex];
        ExchangeSwordProperty();

        ExchangeSwordMain();

        ExchangeSwordName(1);

        // Shown value labels are shrunk away because they were placed for the previous sword's
        // bars.
        HidePropertyText();
        // Locked: only the lock appears; swordIndex, the active sword object and the addition text
        // keep the last unlocked sword's values.
        if (curHeight < unlockHeight[inUseIndex]) //没解锁
        {
            StartCoroutine(ShowLock()); //锁
        }
        else
        {
            swordIndex = inUseIndex;
            AddSword();
            StartCoroutine(ShowSwordAdditionAnim());
            HideLockSign(); //以防解锁又上锁
        }
    }
    //左转
    public void TurnLeft()
    {
        ChangeInUseIndex(-1);
        curSword = swordPrefab[inUseIndex];
        ExchangeSwordProperty();

        ExchangeSwordMain();

        ExchangeSwordName(-1);

        HidePropertyText();
        // Same unlock check as TurnRight; only the name slide direction differs.
        if (curHeight < unlockHeight[inUseIndex]) //没解锁
        {
            StartCoroutine(ShowLock()); //锁
        }
        else
        {
            swordIndex = inUseIndex;
            AddSword();
            StartCoroutine(ShowSwordAdditionAnim());
            HideLockSign();
        }
    }
    IEnumerator ClosePageAnim()
    {
        yield return new WaitForSeconds(0.4f);
        // Skips deactivation if ShowSwordPage ran again during the wait.
        if (!inDisplay) this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 只存在+或-
    /// </summary>
    /// <param name="step"></param>
    void ChangeInUseIndex(int step)
    {
        // Example with 4 swords: 3 + 1 = 4 wraps to 0, and 0 - 1 = -1 wraps to 3; one correction
        // suffices because step is only +1 or -1.
        inUseIndex += step;
        if (inUseIndex >= swordNum) inUseIndex -= swordNum;
        if (inUseIndex < 0) inUseIndex += swordNum;

    }
    /// <summary>
    /// 添加当前剑
    /// </summary>
    void AddSword()
    {
        // Hides every object but the viewed one, then activates the one at swordIndex; after a
        // turn to an unlocked sword both indices are equal.
        for (int i = 0; i < swordObject.Count; i++)
        {
            if (i != inUseIndex)
            {
                swordObject[i].SetActive(false);
            }
        }
        swordObject[swordIndex].SetActive(true);
    }

    //------------------------------------Lock
    public void HideLockSign()
    {
        Lock.SetActive(false);
    }
    IEnumerator ShowLock()
    {
        // Lock images start with all four channels at zero and fade toward white as r grows.
        L0.color = Vector4.zero;
        L1.color = Vector4.zero;
        Lock.SetActive(true);
        // Shows the required height, not the current record.
        LockText.text = unlockHeight[inUseIndex].ToString();
        Vector3 pos = lockPos;
        float t = 0, duration = 0.4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            L0.color = Vector4.one * r;
            L1.color = Vector4.one * r;
            // Rises 30 units per second, about 12 units over the 0.4 s, then snaps back to
            // lockPos.
            Lock.transform.position += Vector3.up * Time.deltaTime * 30;
        }
        Lock.transform.position = pos;
    }

    //------------------------------------Name
    void ExchangeSwordName(int dir)
    {
        StartCoroutine(TurnSwordNameAnim(dir));
    }
    IEnumerator TurnSwordNameAnim(int dir)
    {
        float t = 0, duration = 0.3f;
        while (t < duration)
        {
            t += Time.deltaTime;
            yield return null;
            // Slides the name against dir at 200 units per second, about 60 units over 0.3 s,
            // before resetting and swapping the text.
            SwordNameTrans.position -= dir * new Vector3(200 * Time.deltaTime, 0, 0);
        }
        SwordNameTrans.position = swordNamePos;
        // The new name is set only after the slide, so the old one is what moves out.
        SwordNameText.text = swordName[inUseIndex];
    }
    IEnumerator ShowSwordNameAnim()
    {
        SwordNameText.text = swordName[inUseIndex];
        float t = 0, duration = 0.4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            SwordNameText.color = Vector4.one * r;
        }
    }
    IEnumerator HideSwordNameAnim()
    {
        float t = 0, duration = 0.3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            SwordNameText.color = Vector4.one * r;
        }
    }
    #region swordMain
    void ExchangeSwordMain()
    {
        StartCoroutine(HideSwordMainAnim());
        StartCoroutine(ShowSwordMainAnim());
    }
    IEnumerator ShowSwordMainAnim()
    {
        // Waits out HideSwordMainAnim (0.1 s) so the sprite is swapped while the fill is empty.
        yield return new WaitForSeconds(0.3f);
        Color c = swordSpriteColor[inUseIndex];
        SwordMain.color = c;
        SwordMain.sprite = swordSprite[inUseIndex];
        // Shadow keeps the sword tint at about 29% opacity.
        c.a = 75 / 255f;
        SwordShadow.color = c;
        SwordShadow.sprite = swordSprite[inUseIndex];
        float t = 0, duration = 0.3f;
        float r = 0;
        //按照顺序 先显示剑主体 后显示高光
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            SwordMain.fillAmount = r;
        }
        t = 0; duration = 0.2f;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            SwordShadow.fillAmount = r;
            // The highlight lags the shadow: r - 0.5 stays below zero (clamped to 0 by Image) for
            // the first half and reaches about 0.5, hence the final set to 1.
            SwordHighlight.fillAmount = r - 0.5f;
        }
        SwordHighlight.fillAmount = 1;
    }
    IEnumerator HideSwordMainAnim()
    {
        float t = 0, duration = 0.1f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            SwordMain.fillAmount = r;
            SwordShadow.fillAmount = r;
            // Highlight drops straight to half fill and shrinks to zero with the others.
            SwordHighlight.fillAmount = r / 2;
        }
    }
    #endregion
    IEnumerator ShowSwordAdditionAnim()
    {
        string s = swordAddition[inUseIndex];
        // With "NULL" the text is left as it was and the current addition fades out.
        if (s.Equals("NULL"))
        {
            StartCoroutine(HideSwordAdditionAnim());
            yield break; //退出
        }
        SwordAdditionText.text = s;
        float t = 0, duration = 0.3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            SwordAdditionText.color = Vector4.one * r;
            // The sign's inspector colour is scaled in all channels, alpha included.
            SwordAdditionSign.color = SwordAdditionSign_initColor * r;
        }
    }
    IEnumerator HideSwordAdditionAnim()
    {
        float t = 0, duration = 0.3f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            // Skips the fade when the sign is already almost invisible, so hiding twice does not
            // flash it back; both are zeroed at the end anyway.
            if (SwordAdditionSign.color.a >= 0.1f)
            {
                SwordAdditionText.color = Vector4.one * r;
                SwordAdditionSign.color = SwordAdditionSign_initColor * r;
            }
        }
        SwordAdditionText.color = Vector4.zero;
        SwordAdditionSign.color = Vector4.zero;
    }
    //--------------------------------------------SimpleProperty
    void ExchangeSwordProperty()
    {
        // The bars shrink over 0.2 s while ShowPropertyAnim waits 0.3 s before growing the new
        // ones, so the two do not overlap.
        StartCoroutine(HidePropertyAnim());
        ShowProperty();
    }
    void ShowProperty()
    {
        // Values are captured now; the growth uses them after its 0.3 s delay.
        cutExcludeValue = curSword.cutExcludeDistance;
        cutForceValue = curSword.cutMinSpeed;
        cutLossValue = curSword.cutLossVelocity;
        StartCoroutine(ShowPropertyAnim());
    }
    IEnumerator ShowPropertyAnim()
    {
        yield return new WaitForSeconds(0.3f);
        #region 归0
        // All four shapes snap to the 60 base so growth always starts from the minimum.
        DecorationP.sizeDelta = Vector2.one * 60;
        CutExcludeP.sizeDelta = Vector2.one * 60;
        CutForceP.sizeDelta = Vector2.one * 60;
        CutLossP.sizeDelta = Vector2.one * 60;
        yield return null;
        #endregion
        // Maps each value into 60..180; exclude grows with its value while force and loss are
        // inverted. Example: range (2,10), cutForce 4 gives 60 + 120*(10-4)/8 = 150.
        cutExcludeHeight = 60 + 120 * (cutExcludeValue - cutExcludeRange.x) / (cutExcludeRange.y - cutExcludeRange.x);
        cutForceHeight = 60 + 120 * (cutForceRange.y - cutForceValue) / (cutForceRange.y - cutForceRange.x);
        cutLossHeight = 60 + 120 * (cutLossRange.y - cutLossValue) / (cutLossRange.y - cutLossRange.x);
        // The decoration ring grows to the mean of the three bar heights.
        decorationSize = (cutExcludeHeight + cutForceHeight + cutLossHeight) / 3;
        float t = 0, duration = 0.6f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            // Mathf.Lerp clamps r, so the last frame's overshoot leaves the bars exactly at their
            // targets.
            pSize.y = Mathf.Lerp(60, cutExcludeHeight, r);
            CutExcludeP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, cutForceHeight, r);
            CutForceP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, cutLossHeight, r);
            CutLossP.sizeDelta = pSize;
            DecorationP.sizeDelta = Vector2.one * Mathf.Lerp(60, decorationSize, r);
        }
    }
    IEnumerator HidePropertyAnim()
    {
        float t = 0, duration = 0.2f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            // r runs from 1 down to 0, shrinking each bar from its stored target back to 60.
            pSize.y = Mathf.Lerp(60, cutExcludeHeight, r);
            CutExcludeP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, cutForceHeight, r);
            CutForceP.sizeDelta = pSize;
            pSize.y = Mathf.Lerp(60, cutLossHeight, r);
            CutLossP.sizeDelta = pSize;
            DecorationP.sizeDelta = Vector2.one * Mathf.Lerp(60, decorationSize, r);
        }
    }
    //--------------------------------------------SimplePropertyDetail
    public void ShowPropertyText()
    {
        // Acts only while labels are hidden; repeat calls do nothing until the flag is set again.
        if (!keepRotate) return;
        keepRotate = false;
        // Each label sits 1.25 times its bar height along that bar's up direction, measured from
        // CutExcludeP's position.
        cutExcludeTextTrans.position = CutExcludeP.position + CutExcludeP.up * cutExcludeHeight * 1.25f;
        cutForceTextTrans.position = CutExcludeP.position + CutForceP.up * cutForceHeight * 1.25f;
        cutLossTextTrans.position = CutExcludeP.position + CutLossP.up * cutLossHeight * 1.25f;
        StartCoroutine(ShowPropertyTextAnim());
    }
    void HidePropertyText()
    {
        // Starts the shrink only if the labels were shown; otherwise returns with the flag
        // unchanged.
        if (!keepRotate) keepRotate = true;
        else return;
        StartCoroutine(HidePropertyTextAnim());
    }
    IEnumerator ShowPropertyTextAnim()
    {
        // Labels are activated here and deactivated only at the end of HidePropertyTextAnim.
        cutExcludeTextTrans.gameObject.SetActive(true);
        cutForceTextTrans.gameObject.SetActive(true);
        cutLossTextTrans.gameObject.SetActive(true);
        float t = 0, duration = 0.4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = t / duration;
            yield return null;
            Vector3 v = Vector3.one * r;
            cutExcludeTextTrans.localScale = v;
            cutForceTextTrans.localScale = v;
            cutLossTextTrans.localScale = v;
        }
    }
    IEnumerator HidePropertyTextAnim()
    {
        float t = 0, duration = 0.4f;
        float r = 0;
        while (t < duration)
        {
            t += Time.deltaTime;
            r = 1 - t / duration;
            yield return null;
            Vector3 v = Vector3.one * r;
            cutExcludeTextTrans.localScale = v;
            cutForceTextTrans.localScale = v;
            cutLossTextTrans.localScale = v;
        }
        cutExcludeTextTrans.gameObject.SetActive(false);
        cutForceTextTrans.gameObject.SetActive(false);
        cutLossTextTrans.gameObject.SetActive(false);
    }
    /// <summary>
    /// Called from ShowSwordPage so the labels start closed without waiting for the 0.4 s shrink.
    /// </summary>
    void HidePropertyTextImmdiately()
    {
        // Only the scale is zeroed here and the text counts as hidden again. The objects stay active.
        keepRotate = true;
        cutExcludeTextTrans.localScale = Vector3.zero;
        cutForceTextTrans.localScale = Vector3.zero;
        cutLossTextTrans.localScale = Vector3.zero;
    }
}
