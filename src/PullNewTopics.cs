/*
 * Rolls three topics, each a category, a subcategory and a word, and writes them to three sets of
 * button texts. StartMe draws every slot whose category and subcategory are both tagged Unlocked
 * from the JSON category map through FileManager.MagicSelect, and keeps the values of locked
 * slots. It then builds a resource name with SpruceUtils.PutTogetherFileName and starts
 * StartWordPull, which loads that text file and hands it to GetWordsAsync to pick a word on a
 * worker thread. The per-button methods reroll a single slot the same way, reading the slot number
 * from the last character of this GameObject's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
public class PullNewTopics : MonoBehaviour
{
    //this file is attached to buttons you have where categories are rolled with the dice button
    private List<string> listOfTextFileNames = new List<string>();
    /// <summary>
    /// Indexes 0 to 2 match the three topic slots; assigning by index relies on the entries
    /// NullOutLists adds.
    /// </summary>
    private List<string> categoriesChosen = new List<string>();
    private List<string> subCategoriesChosen = new List<string>();
    private List<string> wordsChosen = new List<string>();
    /// <summary>
    /// Set just before each StartWordPull call and read by it; each roll overwrites it for the next
    /// slot.
    /// </summary>
    private string fileName;
    private string category, subcategory;
    private int numberOfIterations;
    private TextAsset wordFile;
    [SerializeField]
    private Text[] categoryButtonTextField = new Text[3];
    [SerializeField]
    private Text[] subcategoryButtonTextField = new Text[3];
    [SerializeField]
    private Text[] wordButtonTextField = new Text[3];
    /// <summary>
    /// Culture-invariant casing keeps the shown titles the same whatever the device's locale.
    /// </summary>
    TextInfo textInfo = CultureInfo.InvariantCulture.TextInfo;
    [SerializeField]
    private GameObject busyHourglassImage;
    private string[] taglines = new string[]
	{
    "A Thought Where There Is No Original Idea",
    "Originality is overrated. Roll the dice.",
    "Creativity isn’t born. It’s rolled.",
    "There are no original ideas. Just original collisions.",
    "Think less. Imagine more.",
    "The muse is mechanical. Let’s spin it."
	};
    [SerializeField]
    private Text taglineText;

    void Start()
    {
        // Must run before any roll: the lists start empty, and the indexer assignments in the roll
        // methods need three entries.
        NullOutLists();
        int index = Random.Range(0, taglines.Length);
        taglineText.text = taglines[index];
    }
    public async void StartMe()
	{
        // A fresh dictionary comes back on each call, so inserting "None" into its lists below
        // does not build up across rolls.
        Dictionary<string, List<string>> categoryDict = FileManager.Instance.LoadCategoriesFromJson();
        // Unlocked slots are drawn anew; a locked slot keeps its shown category, which the others avoid.
        for (int i = 0; i < 3; i++)
        {
            categoriesChosen[i] = categoryButtonTextField[i].CompareTag("Unlocked") && subcategoryButtonTextField[i].CompareTag("Unlocked") ? null : categoryButtonTextField[i].text;
        }

        for (int i = 0; i < 3; i++)
        {
            if (categoryButtonTextField[i].CompareTag("Unlocked") && subcategoryButtonTextField[i].CompareTag("Unlocked"))
			{
                category = FileManager.Instance.MagicSelect(new List<string>(categoryDict.Keys), magicNumber: 30);
                // Compared against the texts of locked slots and the slots already drawn in this
                // call; unlocked slots not yet reached are null and never match.
                if (!categoriesChosen.Contains(category))
				{
                    categoriesChosen[i] = category;
				}
				else
				{
                    // Redraws the same slot on a duplicate; the map must hold enough categories
                    // for three different values, or this retry never ends.
                    i--;
                    continue;
				}
            }
			else
			{
                category = categoryButtonTextField[i].text;
                categoriesChosen[i] = categoryButtonTextField[i].text;
			}
            List<string> subcategories = categoryDict[category];
            // "None" becomes one more candidate with the same chance as each real subcategory; 4
            // subcategories give 5 options, each with a one-in-five chance.
            subcategories.Insert(0, "None");
            if (subcategoryButtonTextField[i].CompareTag("Unlocked"))
            {
                subcategory = subcategories.Count > 0
                ? FileManager.Instance.MagicSelect(subcategories, magicNumber: 30)
                : "None";
                subCategoriesChosen[i] = subcategory;
            }
            else
			{
                subcategory = subcategoryButtonTextField[i].text;
                subCategoriesChosen[i] = subcategoryButtonTextField[i].text;
			}

            // Built from the raw category and subcategory, not from the title-cased text shown on
            // the buttons.
            fileName = SpruceUtils.PutTogetherFileName(category, subcategory);
            // StartCoroutine runs the body at once up to its first yield, and StartWordPull yields
            // nothing, so fileName is read here before the next pass overwrites it.
            StartCoroutine(StartWordPull(i));
        }
        // Categories and subcategories are written now; each word appears later, when its
        // background task finishes.
        PrintToFields();
    }
    private IEnumerator StartWordPull(int iterator)
	{
        // A missing file only logs an error and leaves that slot's word as it was.
        wordFile = Resources.Load<TextAsset>(fileName);
		if (wordFile == null)
		{
            Debug.LogError($"Failed to Load {fileName}");
            yield break;
		}

        string fileContents = wordFile.text;
        GetWordsAsync(fileContents, iterator);
    }

	private async void GetWordsAsync(string fileContents, int iterator)
	{
        // Task.Run moves the splitting and shuffling off the main thread; the await resumes on
        // Unity's main thread, where UI changes are allowed.
        string result = await Task.Run(() =>
        {
            // Splitting on both CR and LF and dropping empty entries handles Windows and Unix line
            // endings alike.
            var words = fileContents
                .Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(w => w.Trim())
                .ToList();

            SpruceUtils.Shuffle(words);
            // After the shuffle the middle element is a random line; with 7 lines, 7 / 2 is 3 in
            // integer division, so index 3 is taken.
            return words[Mathf.RoundToInt(words.Count / 2)];
        });

        // The slot index travels as a parameter rather than through a field, so slots that finish
        // in any order land in the right place.
        wordsChosen[iterator] = result;
        Debug.Log($"{categoriesChosen[iterator]} >> {subCategoriesChosen[iterator]} >> {wordsChosen[iterator]}");

        //Optional: update UI now that we're back on Unity's main thread
        UpdateWordUI(iterator, wordsChosen[iterator]);
    }

    public void RandomizeCategory(Dictionary<string, List<string>> categoryDict, int iterator, bool isDiceRoll = false)
	{
        // Leaves the slot alone if either its category or its subcategory is locked.
        if (!categoryButtonTextField[iterator].CompareTag("Unlocked") || !subcategoryButtonTextField[iterator].CompareTag("Unlocked"))
        {
            return;
        }

        string chosenCategory = "";
        int attempts = 0;
        // Up to 101 draws look for a category not held by any slot, this one included, so a reroll
        // changes it; after that the last draw is kept even if it repeats.
        do
        {
			chosenCategory = FileManager.Instance.MagicSelect(new List<string>(categoryDict.Keys));
            attempts++;
        } while (attempts <= 100 && categoriesChosen.Contains(chosenCategory));
        categoriesChosen[iterator] = chosenCategory;
        // Lowering first matters because ToTitleCase leaves all-uppercase words unchanged; "DEEP
        // SEA" becomes "Deep Sea" only after ToLower.
        categoryButtonTextField[iterator].text = textInfo.ToTitleCase(chosenCategory.ToLower());

        List<string> subcategories = categoryDict[chosenCategory];
        subcategories.Insert(0, "None");

        string subcategory = subcategories.Count > 0
            ? FileManager.Instance.MagicSelect(subcategories)
            : "None";
        subCategoriesChosen[iterator] = subcategory;
        subcategoryButtonTextField[iterator].text = textInfo.ToTitleCase(subcategory.ToLower());

        fileName = SpruceUtils.PutTogetherFileName(chosenCategory, subcategory);
        StartCoroutine(StartWordPull(iterator));
        if (isDiceRoll)
        {
            Debug.Log($"[CategoryRandomize] Topic {iterator + 1} randomized via dice.");
        }
    }

	public void RandomizeSubcategory(Dictionary<string, List<string>> categoryDict, int iterator, bool isDiceRoll = false)
    {
        if (!subcategoryButtonTextField[iterator].CompareTag("Unlocked"))
        {
            return;
        }

        // Uses the category text now on the button, so it must match a dictionary key exactly,
        // case included, or the method warns and stops.
        categoriesChosen[iterator] = categoryButtonTextField[iterator].text;
        string category = categoriesChosen[iterator];

        // Ensure the category exists in dictionary
        if (string.IsNullOrEmpty(category) || !categoryDict.ContainsKey(category))
        {
            Debug.LogWarning($"[SubcategoryRandomize] Invalid or missing category for topic {iterator + 1}. Cannot randomize subcategory.");
            return;
        }

        // Copies the list, so inserting "None" leaves the dictionary's own list unchanged.
        List<string> subcategories = new List<string>(categoryDict[category]);
        subcategories.Insert(0, "None"); // Ensure consistent selection base

        string subcategory = subcategories.Count > 0
            ? FileManager.Instance.MagicSelect(subcategories)
            : "None";

        subCategoriesChosen[iterator] = subcategory;
        subcategoryButtonTextField[iterator].text = textInfo.ToTitleCase(subcategory.ToLower());

        fileName = SpruceUtils.PutTogetherFileName(category, subcategory);
        StartCoroutine(StartWordPull(iterator));
        if (isDiceRoll)
        {
            Debug.Log($"[SubcategoryRandomize] Topic {iterator + 1} subcategory rerolled via dice.");
        }
    }

    private void NullOutLists()
	{
        for (int i = 0; i < 3; i++)
        {
            categoriesChosen.Add(null);
            subCategoriesChosen.Add(null);
            wordsChosen.Add(null);
        }
    }

    //replacing all the dice roll methods tied to the one dice that rolls all the topics
    public void SingleTopicRandomize()
    {
		// "Topic 1" still on the first word button means nothing has been rolled yet, so the
		// per-slot rerolls do nothing.
		if(wordButtonTextField[0].text != "Topic 1")
		{
            // The last character of this GameObject's name is the slot number from 1 to 3; a name
            // ending in '2' picks index 1.
            int buttonClicked = int.Parse(gameObject.name[gameObject.name.Length - 1].ToString());
            if (wordButtonTextField[0].text != "Topic 1")
            {
                // Keeps the shown category and subcategory and draws only a new word from their
                // file.
                fileName = SpruceUtils.PutTogetherFileName(categoryButtonTextField[buttonClicked - 1].text, subcategoryButtonTextField[buttonClicked - 1].text);
                categoriesChosen[buttonClicked - 1] = categoryButtonTextField[buttonClicked - 1].text;
                subCategoriesChosen[buttonClicked - 1] = subcategoryButtonTextField[buttonClicked - 1].text;
                StartCoroutine(StartWordPull(buttonClicked - 1));
            }
        }
	}
    public void CategoryRandomize()
    {
        if (wordButtonTextField[0].text != "Topic 1")
        {
            var categoryDict = FileManager.Instance.LoadCategoriesFromJson();
            int buttonClicked = int.Parse(gameObject.name[gameObject.name.Length - 1].ToString());
            // RandomizeCategory repeats this lock check itself.
            if (categoryButtonTextField[0].text != "Main Category" && categoryButtonTextField[buttonClicked - 1].CompareTag("Unlocked") && subcategoryButtonTextField[buttonClicked - 1].CompareTag("Unlocked"))
			{
                RandomizeCategory(categoryDict, buttonClicked - 1, isDiceRoll: true);
            }
        }
    }
    public void SubcategoryRandomize()
    {
        if (wordButtonTextField[0].text != "Topic 1")
        {
            var categoryDict = FileManager.Instance.LoadCategoriesFromJson();
            int buttonClicked = int.Parse(gameObject.name[gameObject.name.Length - 1].ToString());
            if (subcategoryButtonTextField[buttonClicked - 1].CompareTag("Unlocked"))
            {
                RandomizeSubcategory(categoryDict, buttonClicked - 1, isDiceRoll: true);
            }
        }
    }
    /// <summary>
    /// Uses the older text-file route; FileManager's pick goes into that topic's category slot.
    /// </summary>
    public void TopicTwoCategoryRandomize()
    {
        listOfTextFileNames.Clear();
        listOfTextFileNames = FileManager.Instance.PutTextFilesInArray();
        // FindCategories(1) returns a one-name list; that name goes in index 1, the second topic,
        // and PrintToFields then rewrites all three slots.
        categoriesChosen[1] = FileManager.Instance.FindCategories(1)[0];
        PrintToFields();
    }
    public void TopicThreeCategoryRandomize()
    {
        listOfTextFileNames.Clear();
        listOfTextFileNames = FileManager.Instance.PutTextFilesInArray();
        // The same for index 2, the third topic.
        categoriesChosen[2] = FileManager.Instance.FindCategories(1)[0];
        PrintToFields();
    }
    private void PrintToFields()
	{
        for (int i = 0; i < 3; i++)
		{
            categoryButtonTextField[i].text = textInfo.ToTitleCase(categoriesChosen[i].ToLower());
            subcategoryButtonTextField[i].text = textInfo.ToTitleCase(subCategoriesChosen[i].ToLower());
        }
    }
    private void UpdateWordUI(int i, string word)
    {
        // Trim removes any spaces left around the line.
        wordButtonTextField[i].text = textInfo.ToTitleCase(word.ToLower()).Trim();
    }
}
