// Stand-in for the Tenjin attribution SDK's API (global class Tenjin): one instance per API key; Connect only writes
// to the log, since nothing is reported anywhere.
using System.Collections.Generic;
using UnityEngine;

public class Tenjin
{
    static readonly Dictionary<string, Tenjin> instances = new Dictionary<string, Tenjin>();
    readonly string apiKey;

    Tenjin(string apiKey)
    {
        this.apiKey = apiKey;
    }

    public static Tenjin getInstance(string apiKey)
    {
        string key = apiKey ?? "";
        if (!instances.TryGetValue(key, out Tenjin instance)) instances[key] = instance = new Tenjin(key);
        Debug.Log("Tenjin.getInstance " + key);
        return instance;
    }

    public void Connect() => Debug.Log("Tenjin.Connect " + apiKey);
}
