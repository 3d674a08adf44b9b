/*
 * Static helpers that turn names into lowercase, space-free ids, build "TextFiles/" paths from
 * them, shuffle lists in place, and delay callbacks through the shared coroutine host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public static class SpruceUtils
{
    public static string ToSafeID(string raw)
    {
        return raw.ToLower().Replace(" ", "");
    }

    public static string PutTogetherFileName(string cat, string subcat)
    {
        // Reuses the ToSafeID logic.
        string c = ToSafeID(cat);
        string s = string.IsNullOrEmpty(subcat) ? "" : ToSafeID(subcat);

        // For example, "Plant Life" with "Leaf Types" gives "TextFiles/plantlife_leaftypes", while
        // an empty or "None" subcategory gives "TextFiles/plantlife".
        return "TextFiles/" + ((string.IsNullOrEmpty(subcat) || subcat == "None") ? c : c + "_" + s);
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        System.Random rng = new System.Random();
        int n = list.Count;
        // Each pass swaps slot n with a random index from 0 to n.
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static void RunAfterSeconds(float seconds, Action callback)
    {
        SpruceCoroutineHost.Instance.RunAfterSeconds(seconds, callback);
    }
}
