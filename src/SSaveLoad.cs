/*
 * Keeps the player's profile (SGamePackageSave, every field, the bird list included) in one file
 * under Application.persistentDataPath, written by a DataContractSerializer.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;

public static class SSaveLoad
{
    private const string m_FileName = "profile.xml";

    private static string getPath()
    {
        return Path.Combine(Application.persistentDataPath, m_FileName);
    }

    /// <summary>
    /// With no saved file the fresh profile stays the current one.
    /// </summary>
    public static void load()
    {
        string path = getPath();
        if (!File.Exists(path))
            return;
        using (FileStream stream = File.OpenRead(path))
        {
            SGamePackageSave save = (SGamePackageSave)new DataContractSerializer(typeof(SGamePackageSave)).ReadObject(stream);
            SGamePackageSave.GetInstance().setSave(save);
        }
    }

    public static void save()
    {
        using (FileStream stream = File.Create(getPath()))
        {
            new DataContractSerializer(typeof(SGamePackageSave)).WriteObject(stream, SGamePackageSave.GetInstance());
        }
    }

    /// <summary>
    /// A new, empty profile takes the current one's place and is saved.
    /// </summary>
    public static void resetSave()
    {
        SGamePackageSave.GetInstance().setSave(new SGamePackageSave());
        save();
    }
}
