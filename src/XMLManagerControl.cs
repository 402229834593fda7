/*
 * Keeps one SaveClass, fills its number and word from two UI texts, and writes both into showText
 * when ShowSC is called.
 */
using System.Xml.Serialization;
using UnityEngine.UI;


public class SaveClass
{
    public int num;
    public string word;
    public SaveClass(int n, string w )
    {
        this.num = n;
        this.word = w;
    }
    public SaveClass()
    {
    }
}

public class XMLManagerControl : UnityEngine.MonoBehaviour
{
    
    public Text intText;
    public Text stringText;
    public Text showText;

    private SaveClass sc;
    private string path;

    private void Start()
    {
        print(path);

        sc = new SaveClass();
    }

    void SetSCNum(string n)
    {
        // int.Parse throws FormatException for text that is not a whole number, leaving sc.num
        // unchanged.
        sc.num = int.Parse(n);
    }

    void SetSCWord(string s)
    {
        sc.word = s;
    }

    public void ShowSC()
    {
        string s = "sc num: " + sc.num;
        s += "\nsc word: " + sc.word;
        showText.text = s;
    }

    public void ReadIntText()
    {
        SetSCNum(intText.text);

    }
    public void ReadStringText()
    {
        SetSCWord(stringText.text);
    }
}
