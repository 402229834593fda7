using UnityEngine;
using UnityEngine.UI;

public class StartBtn : MonoBehaviour
{
    Image img;
    Color imgC;
    Vector3 size;
    Vector3 targetSize;

    float duration = 2f;
    float t = 0;
    float r;
    // Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        imgC = img.color;
        size = transform.localScale;
        targetSize = size * 1.2f;
    }

    // Update is called once per frame
    void Update()
    {
        t += Time.deltaTime;
        if (t > duration)
            t = -2;
        r = Mathf.Abs(t) / duration;
        imgC.a = r;
        img.color = imgC;

        transform.localScale = Vector3.Lerp(size, targetSize, r);
    }
}
