/*
 * End-to-end tests drive the player as a user would: Player.Open resets the engine, and
 * Player.Click presses buttons by name. Results are read back from label texts, tags and button
 * fill through GameObject.Find, and from console output captured per test. The expected topic data
 * come from the same category JSON and text files in Resources that the scripts read. Each test
 * relies on Open in the constructor to wipe objects from the previous one, since the engine's
 * lists are static.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test opens the player afresh at scene 0 and clicks buttons by name, as a user does.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets an empty log. Debug.Log and the
    /// player's prints both land here.
    /// </summary>
    private readonly StringWriter log = new StringWriter();
    private static readonly string resources = Path.Combine(System.AppContext.BaseDirectory, "Resources");
    /// <summary>
    /// Parsed once for all tests: each category maps to its list of subcategories.
    /// </summary>
    private static readonly Dictionary<string, List<string>> categories =
        JObject.Parse(File.ReadAllText(Path.Combine(resources, "JSON/topic_creator_master_categories.json")))["categories"].ToObject<Dictionary<string, List<string>>>();

    public JobTests()
    {
        System.Console.SetOut(log);
        // Open destroys every object, including kept ones, and rebuilds scene 0, so each test
        // starts on Beginning.
        Player.Open();
    }

    private static void Click(params string[] buttons)
    {
        // A failed click names the missing button. Each successful click has already run frames
        // until its work finished.
        foreach (string button in buttons) Assert.True(Player.Click(button), "no button " + button);
    }

    /// <summary>
    /// Find sees only active objects. A hidden or missing name throws NullReferenceException and
    /// fails the test.
    /// </summary>
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    private static string Tag(string name) => GameObject.Find(name).GetComponent<Text>().tag;
    private static bool Filled(string name) => GameObject.Find(name).GetComponent<Button>().image.fillCenter;
    private static string[] Slot(int n) => new[] { Text("CategoryText" + n), Text("SubcategoryText" + n), Text("WordText" + n) };

    /// <summary>The slot's category and subcategory come from the JSON, its word from that pair's file, in Title Case.</summary>
    private static void AssertValidSlot(int n)
    {
        string[] slot = Slot(n);
        Assert.Contains(slot[0], categories.Keys);
        // "None" is accepted besides the listed subcategories.
        Assert.Contains(slot[1], categories[slot[0]].Append("None"));
        string file = slot[1] == "None" ? slot[0] : slot[0] + "_" + slot[1];
        // For "Plant Cells" and "Roots" this reads plantcells_roots.txt; with "None" it reads
        // plantcells.txt.
        var words = File.ReadAllLines(Path.Combine(resources, "TextFiles", file.ToLower().Replace(" ", "") + ".txt"));
        // Words are compared in title case, so "cell wall" in the file matches "Cell Wall" on
        // screen.
        Assert.Contains(slot[2], words.Select(w => System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(w)));
    }

    [Fact]
    public void NavigationReachesEveryScene_AndSavedTopicsSurvive()
    {
        // Dice and SaveButton1 keep the scene at Main. The later trips through Saved Topics and
        // Beginning check that the save outlives scene loads.
        var path = new (string button, string scene)[] { ("AboutButton", "About"), ("BackButton", "Beginning"), ("BibliographyButton", "Bibliography"),
            ("BackButton", "Beginning"), ("MainButton", "Main"), ("Dice", "Main"), ("SaveButton1", "Main"), ("SavedTopicsButton", "Saved Topics"),
            ("MainButton", "Main"), ("BeginningButton", "Beginning"), ("SavedTopicsButton", "Saved Topics"), ("BeginningButton", "Beginning") };
        foreach (var (button, scene) in path)
        {
            Click(button);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        // The roll before the save matters: a save before any roll stores nothing, as the save
        // test shows.
        Assert.Single(TopicDataManager.Instance.savedTopics);
        bool quit = false;
        // quitting is static, so this handler stays subscribed after the test ends.
        Application.quitting += () => quit = true;
        Click("QuitButton");
        Assert.True(quit);
    }

    [Fact]
    public void EchoLink_AndTagline()
    {
        Click("EchoButton", "AboutButton", "PortfolioButton", "BackButton", "MainButton");
        Assert.Contains("SpruceButtonTest is alive and clicked!", log.ToString());
        Assert.Contains("Application.OpenURL: https://portfolio.example", log.ToString());
        // A PullNewTopics made with new still runs its field initializers, which gives the private
        // tagline array to compare against.
        var taglines = (string[])typeof(PullNewTopics).GetField("taglines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new PullNewTopics());
        Assert.Contains(Text("Tagline"), taglines);
    }

    [Fact]
    public void Roll_GivesThreeDifferentValidTopics()
    {
        Click("MainButton", "Dice");
        for (int n = 1; n <= 3; n++) AssertValidSlot(n);
        Assert.Equal(3, Enumerable.Range(1, 3).Select(n => Text("CategoryText" + n)).Distinct().Count());

        // A repeat roll draws every unlocked slot anew: a category shown before can come again in slot 1.
        bool repeated = false;
        // Up to 20 rolls. The loop stops once slot 1 shows a category that some slot showed before
        // that roll.
        for (int i = 0; i < 20 && !repeated; i++)
        {
            var shown = Enumerable.Range(1, 3).Select(n => Text("CategoryText" + n)).ToList();
            Click("Dice");
            Assert.Equal(3, Enumerable.Range(1, 3).Select(n => Text("CategoryText" + n)).Distinct().Count());
            repeated = shown.Contains(Text("CategoryText1"));
        }
        Assert.True(repeated);

        // The older per-topic route puts a text file's name in topic two's and topic three's category.
        string[] first = Slot(1);
        var dice = GameObject.Find("Dice").GetComponent<PullNewTopics>();
        // These two methods have no button, so they are called directly on the component.
        dice.TopicTwoCategoryRandomize();
        dice.TopicThreeCategoryRandomize();
        var fileNames = Directory.GetFiles(Path.Combine(resources, "TextFiles")).Select(f => System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(Path.GetFileNameWithoutExtension(f)));
        Assert.Contains(Text("CategoryText2"), fileNames);
        Assert.Contains(Text("CategoryText3"), fileNames);
        // The per-topic calls leave slot 1 exactly as it was.
        Assert.Equal(first, Slot(1));
    }

    [Fact]
    public void Locks_FollowTheirRules_AndSurviveARoll()
    {
        // Before any roll, neither lock changes a tag.
        Click("MainButton", "Lock1Topic1", "Lock2Topic2");
        Assert.Equal("Unlocked", Tag("CategoryText1"));
        Assert.Equal("Unlocked", Tag("SubcategoryText2"));

        // After a roll, a subcategory lock locks both category and subcategory and fills both
        // buttons.
        Click("Dice", "Lock2Topic1");
        Assert.Equal(("Locked", "Locked"), (Tag("CategoryText1"), Tag("SubcategoryText1")));
        Assert.True(Filled("CategoryButton1") && Filled("SubcategoryButton1"));
        string[] locked = Slot(1);
        // A category lock pressed while its subcategory is locked leaves the category locked.
        Click("Lock1Topic1");
        Assert.Equal("Locked", Tag("CategoryText1"));
        Click("Dice", "Dice");
        // [..2] compares category and subcategory only; the word may change.
        Assert.Equal(locked[..2], Slot(1)[..2]);
        AssertValidSlot(1);

        // A second subcategory lock unlocks the subcategory alone.
        Click("Lock2Topic1");
        Assert.Equal(("Locked", "Unlocked"), (Tag("CategoryText1"), Tag("SubcategoryText1")));
        Click("Dice");
        Assert.Equal(locked[0], Text("CategoryText1"));
        AssertValidSlot(1);
        Click("Lock1Topic1");
        Assert.Equal("Unlocked", Tag("CategoryText1"));
        Assert.False(Filled("CategoryButton1"));
    }

    [Fact]
    public void Rerolls_OnlyAfterARoll_AndOnlyWhereUnlocked()
    {
        // Before the first roll, every reroll leaves the placeholders and writes nothing at all to
        // the log.
        Click("MainButton", "WordDice1", "CategoryDice2", "SubcategoryDice3");
        Assert.Equal(new[] { "Main Category", "Subcategory", "Topic 1" }, Slot(1));
        Assert.Equal(new[] { "Main Category", "Subcategory", "Topic 2" }, Slot(2));
        Assert.Equal(new[] { "Main Category", "Subcategory", "Topic 3" }, Slot(3));
        Assert.Equal("", log.ToString());

        Click("Dice");
        string[] before = Slot(1);
        Click("WordDice1");
        // A word reroll keeps the slot's category and subcategory.
        Assert.Equal(before[..2], Slot(1)[..2]);
        AssertValidSlot(1);

        Click("CategoryDice2");
        Assert.Contains("[CategoryRandomize] Topic 2 randomized via dice.", log.ToString());
        AssertValidSlot(2);

        // With slot 3's category locked, a category reroll changes nothing, while a subcategory
        // reroll still runs and keeps the category.
        Click("Lock1Topic3");
        before = Slot(3);
        Click("CategoryDice3");
        Assert.Equal(before, Slot(3));
        Click("SubcategoryDice3");
        Assert.Equal(before[0], Text("CategoryText3"));
        Assert.Contains("[SubcategoryRandomize] Topic 3 subcategory rerolled via dice.", log.ToString());
        AssertValidSlot(3);
    }

    [Fact]
    public void Save_StoresTheSlot_FliesAndSounds_AndStopsAt17()
    {
        // A save before any roll adds nothing.
        Click("MainButton", "SaveButton1");
        Assert.Empty(TopicDataManager.Instance.savedTopics);

        Click("Dice");
        var clock = Stopwatch.StartNew();
        Click("SaveButton2");
        // Click waits for the save's delayed work, so it takes at least 0.3 seconds.
        Assert.True(clock.Elapsed.TotalSeconds >= 0.3);
        Assert.Equal(Slot(2), TopicDataManager.Instance.savedTopics.Single());
        Assert.Contains("Animator on WordButton2: SetTrigger PlaySaveFly2", log.ToString());
        Assert.Contains("AudioSource on SaveButton2: PlayOneShot DiceThrow", log.ToString());

        // One save plus 16 makes 17, the cap.
        for (int i = 0; i < 16; i++) Click("SaveButton3");
        Assert.Equal(17, TopicDataManager.Instance.savedTopics.Count);
        // The window is inactive until a save is refused.
        Assert.Null(GameObject.Find("TooManySavedTopicsWindow"));
        Click("SaveButton1");
        Assert.Equal(17, TopicDataManager.Instance.savedTopics.Count);
        Assert.NotNull(GameObject.Find("TooManySavedTopicsWindow"));
        Click("OkButton");
        Assert.Null(GameObject.Find("TooManySavedTopicsWindow"));
    }

    [Fact]
    public void SavedTopics_SelectViewPageAndTrash()
    {
        // With nothing saved, View does not open the viewer, and labels show "Saved Topic n".
        Click("SavedTopicsButton", "ViewButton");
        Assert.Null(GameObject.Find("TopicViewer"));
        Assert.Equal("Saved Topic 1", Text("TopicText1"));

        Click("MainButton", "Dice", "SaveButton1", "SaveButton2", "SavedTopicsButton");
        var saved = TopicDataManager.Instance.savedTopics.ToList();
        // Labels show each saved topic's word (index 2); the third still has its placeholder.
        Assert.Equal(new[] { saved[0][2], saved[1][2], "Saved Topic 3" }, new[] { Text("TopicText1"), Text("TopicText2"), Text("TopicText3") });

        // Topic3 has no saved topic behind it, so clicking it fills nothing.
        Click("Topic3", "Topic1", "Topic2");
        Assert.False(Filled("Topic3"));
        Assert.True(Filled("Topic1") && Filled("Topic2"));
        // Previous on the first page stays at page 1 of 2, showing the first selected topic.
        Click("ViewButton", "PreviousButton");
        Assert.Equal(("1", "2", saved[0][2]), (GameObject.Find("PageOn").GetComponent<TMPro.TextMeshProUGUI>().text,
            GameObject.Find("PageMax").GetComponent<TMPro.TextMeshProUGUI>().text, Text("ViewWord")));
        // Two Next clicks from page 1 end on page 2, the second saved topic.
        Click("NextButton", "NextButton");
        Assert.Equal(saved[1], new[] { Text("ViewCategory"), Text("ViewSubcategory"), Text("ViewWord") });
        Click("CloseButton");
        Assert.Null(GameObject.Find("TopicViewer"));

        // A second click on Topic1 deselects it, leaving only the second topic to view.
        Click("Topic1");
        Assert.False(Filled("Topic1"));
        Assert.Equal(new[] { saved[1] }, TopicDataManager.Instance.viewTopics);
        // Trash removes the selected topic. The remaining one moves to the first label, and the
        // second label returns to its placeholder.
        Click("TrashButton");
        Assert.Equal(new[] { saved[0] }, TopicDataManager.Instance.savedTopics);
        Assert.Equal((saved[0][2], "Saved Topic 2"), (Text("TopicText1"), Text("TopicText2")));
        Assert.False(Filled("Topic2"));
    }

    [Fact]
    public void FileManager_PublicCalls_OnTheShippedData()
    {
        Click("MainButton");
        FileManager files = FileManager.Instance;
        // Key order is ignored.
        Assert.Equal(categories.Keys.OrderBy(k => k), files.LoadCategoriesFromJson().Keys.OrderBy(k => k));
        var options = new List<string> { "a", "b", "c", "d", "e", "f", "g" };
        Assert.Contains(files.MagicSelect(options), options);
        Assert.Contains(files.MagicSelectByRange(options, 30, 3), options);

        List<string> names = files.PutTextFilesInArray();
        // One name per file in TextFiles.
        Assert.Equal(Directory.GetFiles(Path.Combine(resources, "TextFiles")).Length, names.Count);
        List<string> chosen = files.FindCategories(2);
        Assert.Equal(2, chosen.Distinct().Count());
        Assert.All(chosen, c => Assert.Contains(c, names));
        // Repeated calls each pick afresh, however many names have been chosen before.
        Assert.True(System.Threading.Tasks.Task.Run(() => { for (int i = 0; i < names.Count; i++) files.FindCategories(1); }).Wait(10000));
        files.ShowCatNames();
        Assert.All(names, n => Assert.Contains(n, log.ToString()));
    }

    [Fact]
    public void RollRules_EmptyListAndNoneSubcategory()
    {
        Click("MainButton");
        // An empty list gives an empty string rather than throwing.
        Assert.Equal("", FileManager.Instance.MagicSelect(new List<string>()));
        Assert.Equal("TextFiles/plantcells", SpruceUtils.PutTogetherFileName("Plant Cells", "None"));
        Assert.Equal("TextFiles/plantcells_roots", SpruceUtils.PutTogetherFileName("Plant Cells", "Roots"));
    }
}
