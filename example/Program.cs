// The engine's part (see README.md): loads the world, runs the frames at 60 a second and passes on
// the player's clicks and typing, read as lines from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // DataManager reads and writes PlayerData.xml under this path, so a run keeps its save in
        // whatever folder it was started from.
        Application.persistentDataPath = Directory.GetCurrentDirectory();
        Host.BuildScene = index =>
        {
            Console.WriteLine("scene " + index + " loaded");
            // Only index 0 builds anything. Any other index leaves the scene empty, because
            // LoadScene has already cleared every object.
            if (index == 0) World.Build();
        };
        Host.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splitting into at most three pieces lets "type stringText deep down" keep "deep
            // down" whole as the text to set.
            string[] words = line.Trim().Split(' ', 3);
            try
            {
                if (words[0] == "wait")
                {
                    // Seconds become whole frames of 1/60 s, rounded: "wait 1.7" runs 102 frames
                    // and "wait 0.1" runs 6.
                    int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
                    for (int i = 0; i < frames; i++) Host.Frame(1 / 60f);
                }
                else if (words[0] == "show") Show();
                else if (words[0] == "type") Find(words[1]).GetComponent<Text>().text = words.Length > 2 ? words[2] : "";
                else if (words[0] != "") Click(words[0]);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps whatever a clicked method throws, so the game's own exception
                // is logged instead; either way the loop goes on with the next line.
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Calls, as a button's On Click would, the public method of the script on the named object.</summary>
    static void Click(string target)
    {
        // In "StopPage.ShowStopPage" the object's name comes first, then the method's. A target
        // without a dot fails on parts[1] and is logged by Main.
        string[] parts = target.Split('.');
        foreach (MonoBehaviour script in Find(parts[0]).GetComponents<MonoBehaviour>())
        {
            // Looks for a public method of that name that takes no arguments. Only the first
            // script on the object that has one is called.
            MethodInfo method = script.GetType().GetMethod(parts[1], Type.EmptyTypes);
            if (method == null) continue;
            method.Invoke(script, null);
            return;
        }
        throw new MissingMethodException(parts[0], parts[1]);
    }

    static GameObject Find(string name)
    {
        // Returns the first object made with that name, so a name World uses twice, such as
        // SimplePropertyTrans, finds the sword page's.
        GameObject found = Host.objects.Find(o => o.name == name);
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    /// <summary>A line for each active object: its path, position, and what its parts hold.</summary>
    static void Show()
    {
        foreach (GameObject o in Host.objects)
        {
            // Inactive objects, and objects under an inactive parent, print nothing, so the tests
            // read a missing line as hidden.
            if (!o.activeInHierarchy) continue;
            Transform t = o.transform;
            string s = o.name;
            // Prefixes each parent's name, giving keys such as UnderWallCanvas/StartBtn.
            for (Transform p = t.parent; p != null; p = p.parent) s = p.gameObject.name + "/" + s;
            s += " pos " + t.position;
            // Compares the two-decimal strings, so angles that print as zero are left out; so is a
            // scale that prints as one.
            if (t.eulerAngles.ToString() != Vector3.zero.ToString()) s += " angles " + t.eulerAngles;
            if (t.localScale.ToString() != Vector3.one.ToString()) s += " scale " + t.localScale;
            if (t is RectTransform rect && (rect.sizeDelta.x != 0 || rect.sizeDelta.y != 0)) s += " size " + rect.sizeDelta;
            Text text = o.GetComponent<Text>();
            // Newlines are escaped so each object stays on one output line.
            if (text != null) s += " text \"" + text.text.Replace("\n", "\\n") + "\" color " + text.color;
            Image image = o.GetComponent<Image>();
            if (image != null)
                s += " color " + image.color + " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture)
                    + (image.sprite != null ? " sprite " + image.sprite.name : "");
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            if (sprite != null) s += " color " + sprite.color;
            Console.WriteLine(s);
        }
    }
}
