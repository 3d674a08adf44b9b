using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// instantiate a singleton that contains the list of all topics that have been clicked
/// </summary>
public class TopicDataManager : MonoBehaviour
{
    public static TopicDataManager Instance { get; private set; }

    /// <summary>
    /// in the script Awake is called before Start.  It is used to set up any references that are needed.
    /// if multiple instances of the data manager are present, it will destroy the new instance.
    /// </summary>
    void Awake()
    {
        // A second copy arriving with a reloaded scene destroys itself so the first instance's
        // saved lists survive.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject); // Entities must survive screen transitions
    }
    public List<string[]> savedTopics = new List<string[]>();
    public List<string[]> viewTopics = new List<string[]>();
    public List<bool> topicsArray = new List<bool>();


    /// <summary>
    /// stores the topic and subtopic clicked into an array that is then stored is a static list
    /// </summary>
    public void SaveTopic(string cat, string sub, string word)
    {
        // Duplicates are not checked and the limit is not enforced here; callers should ask
        // OkayToAdd first.
        savedTopics.Add(new string[] { cat, sub, word });
    }

    /// <summary>
    /// returns true while fewer than 17 topics are saved.
    /// </summary>
    public bool OkayToAdd()
    {
        // Allows at most 17 saved topics: at 16 it returns true, at 17 false.
        return savedTopics.Count < 17;
    }
}
