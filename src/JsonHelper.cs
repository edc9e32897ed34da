/*
 * Reads and writes bare arrays through JsonUtility, which cannot handle a top-level array, by
 * wrapping them in an object whose one field is Level. The JSON therefore looks like
 * {"Level":[...]}.
 */
using UnityEngine;
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Level;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Level = array;        
        return JsonUtility.ToJson(wrapper);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Level;
    }
}
