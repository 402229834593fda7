using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

/// <summary>Runs the example as a player does: in a folder of its own, fed the lines that clicks send.</summary>
static class Play
{
    /// <summary>A new folder, holding a PlayerData.xml with that data when it is given.</summary>
    public static string Folder(PlayerData saved = null)
    {
        string folder = Directory.CreateTempSubdirectory("underworld").FullName;
        if (saved != null)
            using (FileStream fs = File.Create(Path.Combine(folder, "PlayerData.xml")))
                new XmlSerializer(typeof(PlayerData)).Serialize(fs, saved);
        return folder;
    }

    public static PlayerData Saved(string folder)
    {
        using (FileStream fs = File.OpenRead(Path.Combine(folder, "PlayerData.xml")))
            return (PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(fs);
    }

    /// <summary>What the example printed for these lines.</summary>
    public static string Run(string folder, params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(string.Join("\n", lines) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    /// <summary>The lines of each show, by the object's path.</summary>
    public static List<Dictionary<string, string>> Shows(string output)
    {
        List<Dictionary<string, string>> shows = new List<Dictionary<string, string>>();
        foreach (string line in output.Split('\n'))
        {
            int pos = line.IndexOf(" pos (");
            if (pos < 0) continue;
            if (line.StartsWith("DataManager ")) shows.Add(new Dictionary<string, string>());
            shows[shows.Count - 1][line.Substring(0, pos)] = line;
        }
        return shows;
    }

    /// <summary>The numbers in brackets after the key on a show line, such as "scale" or "color".</summary>
    public static float[] Numbers(string line, string key)
    {
        Match m = Regex.Match(line, " " + key + @" \(([^)]*)\)");
        return System.Array.ConvertAll(m.Groups[1].Value.Split(", "), s => float.Parse(s, CultureInfo.InvariantCulture));
    }
}
