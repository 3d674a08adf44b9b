/*
 * Keeps one persistent instance that picks random names by counting random hits per candidate
 * until one reaches a threshold, 30 by default, so the winner is the first option to collect that
 * many hits. FindCategories works on the resource text-file names, and needs PutTextFilesInArray
 * called first to load those names and their count. It also rejects any name already shown on the
 * three category buttons. LoadCategoriesFromJson reads the category-to-subcategory map that
 * MagicSelect draws from, and MagicSelectByRange first picks a group of options the same way, then
 * an option inside it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using Newtonsoft.Json;

public class FileManager : MonoBehaviour
{
    /// <summary>
    /// PutTextFilesInArray returns this same list object, so a caller that clears the returned list
    /// also clears this one.
    /// </summary>
    private List<string> listOfTextFileNames = new List<string>();
    private List<string> categoriesChosen = new List<string>();
    /// <summary>
    /// One hit counter per text file; FindCategories resets every counter to zero after each pick.
    /// </summary>
    private List<int> categoriesChosenTemporaryHome = new List<int>();
    public static FileManager Instance { get; private set; }
    [SerializeField]
    private Text[] categoryButtonTextField = new Text[3];
    private TextAsset[] _textFilesList;
    /// <summary>
    /// Set from the number of loaded text files; zero until PutTextFilesInArray runs.
    /// </summary>
    private int numberOfCategories;

    void Awake()
    {
        // A second FileManager, such as one in a reloaded scene, destroys its own GameObject and
        // leaves the first as Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        // Keeps the manager alive across scene loads so Instance stays valid.
        DontDestroyOnLoad(this.gameObject);
    }

    public List<string> PutTextFilesInArray()
    {
        // Loads every TextAsset under a Resources folder named TextFiles; their asset names become
        // the candidate category names.
        _textFilesList = Resources.LoadAll<TextAsset>("TextFiles");
        numberOfCategories = _textFilesList.GetLength(0);
        foreach (TextAsset _textFile in _textFilesList)
        {
            // Names are appended, so a caller wanting one entry per file must empty the list
            // first, as PullNewTopics does through the shared reference.
            listOfTextFileNames.Add(_textFile.name);
        }
        return listOfTextFileNames;
    }

    private void FillNumberOfCategories(int numberOfCategories)
	{
        for (int i = 0; i < numberOfCategories; i++)
        {
            categoriesChosenTemporaryHome.Add(0);
        }
    }

	public List<string> FindCategories(int numberOfCategoriesToChoose)
    {
        FillNumberOfCategories(numberOfCategories);
        // Each call picks afresh; only the picks of this call are avoided.
        categoriesChosen.Clear();

        // Each pass adds one distinct name; a rejected draw decrements i so the pass repeats, and
        // the loop never ends if fewer acceptable names exist than were requested.
        for (int i = 0; i < numberOfCategoriesToChoose; i++)
        {
            // The counters race to 30; with 10 files this takes at least 30 and at most 291 draws,
            // since 10 × 29 + 1 forces one counter to 30.
            while (!categoriesChosenTemporaryHome.Contains(30))
            {
                int index = Random.Range(0, numberOfCategories);
                categoriesChosenTemporaryHome[index] += 1;
            }
            //index of the category chosen to a variable
            int finalIndex = categoriesChosenTemporaryHome.IndexOf(30);
            //assign member of the chosen index to the "categoriesChosen" list
            if (!categoriesChosen.Contains(listOfTextFileNames[finalIndex]) &&
				listOfTextFileNames[finalIndex] != categoryButtonTextField[0].text &&
				listOfTextFileNames[finalIndex] != categoryButtonTextField[1].text &&
				listOfTextFileNames[finalIndex] != categoryButtonTextField[2].text)
            {
                // A name is accepted only if this call has not picked it yet and it differs from
                // the current text of every category button.
                categoriesChosen.Add(listOfTextFileNames[finalIndex]);
            }
            else
			{
                //chuck back to go through the loop without incrementing the loop
                i--;
			}
            //clean out list of integers and get it ready to refill again
            categoriesChosenTemporaryHome.Clear();
            for (int j = 0; j < numberOfCategories; j++)
            {
                categoriesChosenTemporaryHome.Add(0);
            }

        }
        // The same list object comes back on every call and is cleared at the start of the next
        // one, so callers that keep it will see it change.
        return categoriesChosen;
    }
    public void ShowCatNames()
    {
        // Needs PutTextFilesInArray to have run first, because _textFilesList stays null until
        // then.
        foreach (TextAsset _textFile in _textFilesList)
        {
            Debug.Log(_textFile.name);
        }
    }
    public Dictionary<string, List<string>> LoadCategoriesFromJson()
	{
        // Resources.Load takes the path relative to a Resources folder and without the file
        // extension.
        TextAsset jsonFile = Resources.Load<TextAsset>("JSON/topic_creator_master_categories");
        if (jsonFile == null)
        {
            Debug.LogError("Couldn't find JSON!");
            // Callers get null when the asset is absent and must handle that.
            return null;
        }
		// Each call parses the text again and builds a new dictionary, so callers may change the
		// lists they get without affecting later calls.
		CategoryWrapper data = JsonConvert.DeserializeObject<CategoryWrapper>(jsonFile.text);
		return data != null ? data.categories : null;
	}
	public class CategoryWrapper
	{
		/// <summary>
		/// The JSON needs a top-level "categories" object mapping each category name to an array of
		/// subcategory strings.
		/// </summary>
		public Dictionary<string, List<string>> categories;
	}
    public string MagicSelect(List<string> options, int magicNumber = 30)
    {
        if (options == null || options.Count == 0)
        {
            Debug.LogWarning("MagicSelect was given an empty or null list.");
            return "";
        }

        // One hit counter per option, indexed like options.
        int[] breadCrumbs = new int[options.Count];
        int iterator = 0;
        int safetyLimit = 10000; // Prevent infinite loops in case something breaks

        // With n options one counter must reach the threshold within n × (magicNumber − 1) + 1
        // draws; 3 options at 30 need at most 88, but 400 options need up to 11601, beyond this
        // limit.
        while (iterator++ < safetyLimit)
        {
            int index = Random.Range(0, options.Count);
            breadCrumbs[index]++;

            // Because the test is >=, a threshold of 1 or less returns whichever option the first
            // draw hits.
            if (breadCrumbs[index] >= magicNumber)
            {
                return options[index];
            }
        }

        Debug.LogError("MagicSelect failed to reach threshold within safety limit.");
        // Falls back to the first option so callers still get a real entry.
        return options[0];
    }
    //not in use right now until we need it to spread a load out
    public string MagicSelectByRange(List<string> options, int magicNumber, int numberOfGroups)
    {
        if (options == null || options.Count == 0) return "";
        // A group count below one is treated as a single group covering the whole list.
        if (numberOfGroups < 1) numberOfGroups = 1;

        // Example: 10 options in 3 groups gives a group length of 3 and a remainder of 1; groups
        // start at 0, 3 and 6, and the last spans 4 options so none is left out.
        int divisibleLenghts = options.Count / numberOfGroups;
        int remainder = options.Count % numberOfGroups;

        int[] breadCrumbs = new int[numberOfGroups];

        // Try to build candidate pool
        int loopSafety = 0;
        while (loopSafety++ < 10000)
        {
            int groupIndex = Random.Range(0, numberOfGroups);
            breadCrumbs[groupIndex]++;

            // Counters grow by one, so the first to reach magicNumber equals it exactly and
            // Contains finds it.
            if (breadCrumbs.Contains(magicNumber))
            {
                int beginingPoint = System.Array.IndexOf(breadCrumbs, magicNumber);
                int listOffset = beginingPoint * divisibleLenghts;
                int localRange = (beginingPoint == numberOfGroups - 1) ? divisibleLenghts + remainder : divisibleLenghts;

                int[] localCrumbs = new int[localRange];
                // A second race runs inside the chosen group; its winner's index is shifted by the
                // group's start to index into options.
                while (!localCrumbs.Contains(magicNumber))
                {
                    int pos = Random.Range(0, localRange);
                    localCrumbs[pos]++;
                }

                int localWinnerIndex = System.Array.IndexOf(localCrumbs, magicNumber);
                return options[localWinnerIndex + listOffset];
            }
        }

        Debug.LogError("MagicSelectByRange hit safety limit.");
        return options[0];
    }
}
