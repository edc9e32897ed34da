/*
 * Picks a localization set and serves translated strings for text IDs. The language is resolved
 * lazily on the first GetFlag or GetLanguage call: the saved choice if there is one, otherwise the
 * device language. ChangeLanguage later switches sets, saves the choice and notifies onChange
 * listeners.
 */
using UnityEngine;

[System.Serializable]
public class PairLanguage
{
    public string local;
    public TextID id;
}

[System.Serializable]
public class Localization
{
    public string name;
    public SystemLanguage region;
    public Sprite flag;
    public PairLanguage[] languages;
}

public class LanguageManager : TSingleton<LanguageManager>
{
    public static readonly string Key_Language = "language_selected";
    public delegate void OnChangeEvent();

    public SystemLanguage region;
    public Localization[] data;
    public bool testing;

    public Localization myLocal;

    bool isLoaded;

    public OnChangeEvent onChange;

    void LoadSystemLanguage()
    {
        if (isLoaded)
        {
            return;
        }

        // In testing mode the region set in the inspector is kept. Otherwise a stored value of -1,
        // meaning nothing is saved, selects the device language.
        if (!testing)
        {
            int lan = PlayerPrefs.GetInt(Key_Language, -1);

            region = lan < 0 ? Application.systemLanguage : (SystemLanguage)lan;
        }

        // The first set with this region wins. With no match, myLocal keeps whatever it held
        // before.
        for (int i = 0; i < data.Length; i++)
        {
            if (region == data[i].region)
            {
                myLocal = data[i];
                break;
            }
        }
        isLoaded = true;
    }

    /// <summary>
    /// Returns false and changes nothing when the region is already current or has no set in data.
    /// Listeners run before the choice is saved.
    /// </summary>
    public bool ChangeLanguage(SystemLanguage newRegion)
    {
        if (newRegion != region)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (newRegion == data[i].region)
                {
                    myLocal = data[i];
                    region = newRegion;
                    if (onChange != null)
                    {
                        onChange.Invoke();
                    }
                    PlayerPrefs.SetInt(Key_Language, (int)newRegion);
                    return true;
                }
            }
        }
        return false;
    }

    public Sprite GetFlag()
    {
        LoadSystemLanguage();
        return myLocal.flag;
    }

    /// <summary>
    /// Returns an empty string when no set is chosen or the id has no entry.
    /// </summary>
    public string GetLanguage(TextID id)
    {
        LoadSystemLanguage();
        if (myLocal == null)
        {
            return string.Empty;
        }

        for (int i = 0; i < myLocal.languages.Length; i++)
        {
            if (id == myLocal.languages[i].id)
            {
                return myLocal.languages[i].local;
            }
        }
        return string.Empty;
    }
}
