/*
 * Keeps one PlayerData in the static DM. Awake loads it with XmlSerializer from PlayerData.xml
 * under persistentDataPath, or starts a fresh one when no file exists, and SavaPlayerData writes
 * it back over the file.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager DM;
    public PlayerData PD;
    string path;

    private void Awake()
    {
        DM = this;
        path = Path.Combine(Application.persistentDataPath, "PlayerData.xml");
        if (!File.Exists(path))
        {
            PD = new PlayerData();
            return;
        }
        using (FileStream fs = File.OpenRead(path))
        {
            PD = (PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(fs);
        }
    }

    public void SavaPlayerData()
    {
        using (FileStream fs = File.Create(path))
        {
            new XmlSerializer(typeof(PlayerData)).Serialize(fs, PD);
        }
    }
}
