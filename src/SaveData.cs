using System.Collections.Generic;

/// <summary>
/// The game's progress and settings, kept by key with one table per value type, so a key read as
/// an int never sees a value stored as a bool. A missing key gives the default: 0, 0f, false and ""
/// unless the caller names another. MobileDataManager saves the four tables as JSON and loads them
/// back into a new instance.
/// </summary>
public class SaveData
{
    // Made when the class is first touched, so it is there before any Start runs.
    public static SaveData saveData = new SaveData();

    public Dictionary<string, int> ints = new Dictionary<string, int>();
    public Dictionary<string, float> floats = new Dictionary<string, float>();
    public Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public Dictionary<string, string> strings = new Dictionary<string, string>();

    public int GetInt(string key, int defaultValue = 0)
    {
        int value;
        return ints.TryGetValue(key, out value) ? value : defaultValue;
    }

    public float GetFloat(string key, float defaultValue = 0f)
    {
        float value;
        return floats.TryGetValue(key, out value) ? value : defaultValue;
    }

    public bool GetBool(string key, bool defaultValue = false)
    {
        bool value;
        return bools.TryGetValue(key, out value) ? value : defaultValue;
    }

    public string GetString(string key, string defaultValue = "")
    {
        string value;
        return strings.TryGetValue(key, out value) ? value : defaultValue;
    }

    public void SetInt(string key, int value)
    {
        ints[key] = value;
    }

    public void SetFloat(string key, float value)
    {
        floats[key] = value;
    }

    public void SetBool(string key, bool value)
    {
        bools[key] = value;
    }

    public void SetString(string key, string value)
    {
        strings[key] = value;
    }
}
