/*
 * Static wrappers over PlayerPrefs. Bools are stored as ints 1 and 0 and read back as true only
 * for exactly 1; the other types pass straight through. Overloads with a default cover missing
 * keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSaveControl
{

    //加载
    public static bool LoadBool(string strKey)
    {
        // A missing key reads 0 and so gives false; any stored value other than 1, such as 2, is
        // also false.
        if (PlayerPrefs.GetInt(strKey) != 1)
        {
            return false;
        }
        return true;
    }

    public static bool LoadBool(string strKey, bool defaultValue)
    {
        int defaultVal;
        // The default uses the same encoding, so a missing key with a true default reads 1 and
        // gives true.
        defaultVal = (defaultValue ? 1 : 0);
        if (PlayerPrefs.GetInt(strKey, defaultVal) != 1)
        {
            return false;
        }
        return true;
    }

    public static string LoadString(string strKey)
    {
        return PlayerPrefs.GetString(strKey);
    }

    /// <summary>
    /// Reads a string despite the name, returning defaultValue when the key is missing.
    /// </summary>
    public static string LoadData(string strKey, string defaultValue)
    {
        return PlayerPrefs.GetString(strKey, defaultValue);
    }

    public static int LoadInt(string strKey)
    {
        return PlayerPrefs.GetInt(strKey);
    }

    public static int LoadInt(string strKey, int defaultValue)
    {
        return PlayerPrefs.GetInt(strKey, defaultValue);
    }

    public static float LoadFloat(string strKey)
    {
        return PlayerPrefs.GetFloat(strKey);
    }

    public static float LoadFloat(string strKey, float defaultValue)
    {
        return PlayerPrefs.GetFloat(strKey, defaultValue);
    }
    //保存
    public static void SaveData(string strKey, bool value)
    {
        // Stores true as 1 and false as 0, matching what LoadBool expects.
        if (value)
        {
            PlayerPrefs.SetInt(strKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(strKey, 0);
        }

    }

    public static void SaveData(string strKey, string value)
    {
        PlayerPrefs.SetString(strKey, value);
    }

    public static void SaveData(string strKey, int value)
    {
        PlayerPrefs.SetInt(strKey, value);
    }

    public static void SaveData(string strKey, float value)
    {
        PlayerPrefs.SetFloat(strKey, value);
    }
}
