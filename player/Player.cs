// The player: does Unity's part for the scripts in src/ and no more. It registers the five scenes
// of the build settings, builds each in code as the scene holds it (the real components on named
// objects, their [SerializeField] fields wired, each button bound to its method), runs the frames
// and takes clicks as typed lines: a line is the name of a button in the open scene.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Holds no instance state. The static constructor fills the build settings on first use of Player,
/// so they are in place before Main or a test calls Open.
/// </summary>
public static class Player
{
    static Player()
    {
        // The order SceneManagerScript numbers them.
        SceneManager.AddToBuildSettings("Beginning", BuildBeginning);
        // Registration order sets the build index: Beginning 0, About 1, Bibliography 2, Main 3,
        // Saved Topics 4. LoadScene(0) in Open therefore always builds Beginning.
        SceneManager.AddToBuildSettings("About", BuildAbout);
        // Bibliography needs only a back button, so it is built inline rather than in its own
        // method.
        SceneManager.AddToBuildSettings("Bibliography", () => On<SceneManagerScript>("BackButton", c => c.GoToBeginningScene));
        SceneManager.AddToBuildSettings("Main", BuildMain);
        SceneManager.AddToBuildSettings("Saved Topics", BuildSavedTopics);
    }

    public static void Main()
    {
        // Application.Quit raises quitting, which sets this flag. The loop then ends before the
        // next line is read, and the final Print is skipped.
        bool quit = false;
        Application.quitting += () => quit = true;
        Open();
        Print();
        string line;
        // ReadLine gives null at the end of input, which also ends the player.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A blank line reprints nothing and is not reported as a missing button.
            if (line.Trim() == "") continue;
            // As in Unity, an exception in a click is logged and the player goes on.
            try
            {
                // Click gets the trimmed line. It returns false when no active object has that
                // name or the first match has no Button.
                if (!Click(line.Trim())) Console.WriteLine($"No button \"{line.Trim()}\" in this scene.");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            if (!quit) Print();
        }
    }

    /// <summary>Starts afresh: every object goes, kept ones too, and scene 0 opens.</summary>
    public static void Open()
    {
        // Destroying here, not only through LoadScene, also removes objects marked with
        // DontDestroyOnLoad, which LoadScene would keep. Each Open therefore starts without
        // objects left from an earlier run.
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>()) Object.Destroy(go);
        // Loading inside EngineLoop.Run means the new scene's Start methods, posted work and
        // coroutines have all run before Open returns.
        EngineLoop.Run(() => SceneManager.LoadScene(0));
    }

    /// <summary>Clicks the named button of the open scene and runs frames until its results are in.</summary>
    public static bool Click(string name)
    {
        // Find takes the first active object of that name in creation order. The null-conditional
        // turns "no such object" into a null button.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) return false;
        // Invoking inside Run keeps the click going until every scene load, awaited task and
        // coroutine it started is finished. An exception from a listener propagates to the caller,
        // which in Main is the catch that logs it.
        EngineLoop.Run(button.onClick.Invoke);
        return true;
    }

    /// <summary>
    /// Lists what a user would see. Only objects active in the hierarchy are found, so hidden
    /// windows and the inactive viewer are left out until shown.
    /// </summary>
    public static void Print()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine($"== Scene {scene.buildIndex} {scene.name} ==");
        foreach (Text t in Object.FindObjectsOfType<Text>()) Console.WriteLine($"  {t.name}: \"{t.text}\" [{t.tag}]");
        foreach (TextMeshProUGUI t in Object.FindObjectsOfType<TextMeshProUGUI>()) Console.WriteLine($"  {t.name}: \"{t.text}\"");
        // "(filled)" reports the button image's fillCenter, the flag the lock and selection
        // scripts change. MakeButton always adds an Image, so image is never null for buttons
        // built here.
        var buttons = Object.FindObjectsOfType<Button>().Select(b => b.image.fillCenter ? b.name + " (filled)" : b.name);
        Console.WriteLine("  buttons: " + string.Join(", ", buttons));
    }

    private static void BuildBeginning()
    {
        // TopicDataManager sits on its own object with no button and is created anew each time
        // Beginning is built.
        Make("TopicDataManager").AddComponent<TopicDataManager>();
        On<SceneManagerScript>("MainButton", c => c.GoToMainScene);
        On<SceneManagerScript>("AboutButton", c => c.GoToAboutScene);
        On<SceneManagerScript>("BibliographyButton", c => c.GoToBibliographyScene);
        On<SceneManagerScript>("SavedTopicsButton", c => c.GoToSavedTopicScene);
        On<SceneManagerScript>("QuitButton", c => c.QuitUtility);
        On<SpruceButtonTest>("EchoButton", c => c.Echo);
    }

    private static void BuildAbout()
    {
        On<SceneManagerScript>("BackButton", c => c.GoToBeginningScene);
        On<ButtonLinks>("PortfolioButton", c => c.ClickOpenWelnoFen);
    }

    private static void BuildMain()
    {
        FileManager fileManager = Make("FileManager").AddComponent<FileManager>();
        Make("Main Camera").AddComponent<AudioListener>();
        // The tagline starts empty and is filled by the PullNewTopics components wired to it
        // below.
        Text tagline = Label("Tagline", "");
        Text[] cat = new Text[3], sub = new Text[3], word = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Each label is a child of its button, so GetComponentInParent from the label reaches
            // the button. Category and subcategory labels start tagged "Unlocked", the tag the
            // lock buttons toggle; word labels keep "Untagged".
            cat[i] = Label("CategoryText" + (i + 1), "Main Category", MakeButton("CategoryButton" + (i + 1)).transform, "Unlocked");
            sub[i] = Label("SubcategoryText" + (i + 1), "Subcategory", MakeButton("SubcategoryButton" + (i + 1)).transform, "Unlocked");
            word[i] = Label("WordText" + (i + 1), "Topic " + (i + 1), MakeButton("WordButton" + (i + 1)).transform);
        }
        Wire(fileManager, "categoryButtonTextField", cat);
        // Name/value pairs shared by every dice and save component. Each spread into a collection
        // expression makes a new array, which is passed as Wire's whole params array.
        object[] fields = { "categoryButtonTextField", cat, "subcategoryButtonTextField", sub, "wordButtonTextField", word };
        Wire(On<PullNewTopics>("Dice", c => c.StartMe), [.. fields, "taglineText", tagline]);

        GameObject window = Make("TooManySavedTopicsWindow");
        Label("TooManyText", "Too many saved topics", window.transform);
        // The OK button is a child of the window, so it is hidden and found only while the window
        // is active.
        Wire(On<MessageHandler>("OkButton", c => c.TooManySavedItemsClick, window.transform), "tooManySavedTopicsWindow", window);
        // The window is built active and deactivated last. GameObject.Find then misses it until a
        // script shows it.
        window.SetActive(false);

        // One clip is shared by all three save buttons; its name is what PlayOneShot logs.
        var diceThrow = new AudioClip { name = "DiceThrow" };
        for (int i = 0; i < 3; i++)
        {
            string slot = (i + 1).ToString();
            Wire(On<PullNewTopics>("WordDice" + slot, c => c.SingleTopicRandomize), [.. fields, "taglineText", tagline]);
            Wire(On<PullNewTopics>("CategoryDice" + slot, c => c.CategoryRandomize), [.. fields, "taglineText", tagline]);
            Wire(On<PullNewTopics>("SubcategoryDice" + slot, c => c.SubcategoryRandomize), [.. fields, "taglineText", tagline]);
            object[] lockFields = { "categoryButton", cat[i].GetComponentInParent<Button>(), "categoryText", cat[i],
                "subCategoryButton", sub[i].GetComponentInParent<Button>(), "subCategoryText", sub[i] };
            // The seventh character from the end tells the kind of lock: 1 category, 2 subcategory.
            Wire(On<LockManager>("Lock1Topic" + slot, c => c.ButtonCategoryLock), lockFields);
            // Both lock buttons call the same method. For "Lock2Topic3", counting seven characters
            // back from the end lands on '2', a subcategory lock.
            Wire(On<LockManager>("Lock2Topic" + slot, c => c.ButtonCategoryLock), lockFields);
            // The animator goes on the word button object, so its log line names "WordButton" plus
            // the slot number.
            GameObject topic = word[i].transform.parent.gameObject;
            topic.AddComponent<Animator>();
            SavedTopicsManager save = On<SavedTopicsManager>("SaveButton" + slot, c => c.SaveTheTopic);
            save.gameObject.AddComponent<AudioSource>();
            Wire(save, [.. fields, "tooManySavedTopicsImage", window, "topicToAnimate", topic, "diceThrowClip", diceThrow]);
        }
        On<SceneManagerScript>("SavedTopicsButton", c => c.GoToSavedTopicScene);
        On<SceneManagerScript>("BeginningButton", c => c.GoToBeginningScene);
    }

    private static void BuildSavedTopics()
    {
        Text[] topicTexts = new Text[17];
        // Seventeen topic buttons, each with an empty child label.
        for (int i = 0; i < 17; i++) topicTexts[i] = Label("TopicText" + (i + 1), "", MakeButton("Topic" + (i + 1)).transform);
        foreach (Text text in topicTexts)
        {
            Button button = text.GetComponentInParent<Button>();
            // Each topic button gets its own SavedTopics, with its own Button as topicClickable.
            // All of them share the one array of 17 labels.
            Wire(On<SavedTopics>(button.gameObject, c => c.TopicClick), "topicClickable", button, "savedTopicsTextFields", topicTexts);
        }
        SavedTopics trash = On<SavedTopics>("TrashButton", c => c.TrashTopic);
        // The trash button is also a SavedTopics, wired with the same label array and its own
        // Button.
        Wire(trash, "topicClickable", trash.GetComponent<Button>(), "savedTopicsTextFields", topicTexts);

        // LookAtTopics sits on a plain object, so no button click reaches it directly. Only the
        // four buttons below call its methods.
        LookAtTopics look = Make("LookAtTopics").AddComponent<LookAtTopics>();
        GameObject viewer = Make("TopicViewer");
        Wire(look, "topicViewer", viewer, "catField", Label("ViewCategory", "", viewer.transform),
            "subcatField", Label("ViewSubcategory", "", viewer.transform), "wordField", Label("ViewWord", "", viewer.transform),
            "pageOnField", Make("PageOn", viewer.transform).AddComponent<TextMeshProUGUI>(),
            "pageMaxField", Make("PageMax", viewer.transform).AddComponent<TextMeshProUGUI>());
        // ViewButton sits outside the viewer, so it stays clickable while the viewer is hidden.
        // Next, Previous and Close are children of the viewer and hide with it.
        MakeButton("ViewButton", look.showViewer);
        MakeButton("NextButton", look.NextPage, viewer.transform);
        MakeButton("PreviousButton", look.PrevPage, viewer.transform);
        MakeButton("CloseButton", look.hideViewer, viewer.transform);
        viewer.SetActive(false);
        On<SceneManagerScript>("BeginningButton", c => c.GoToBeginningScene);
        On<SceneManagerScript>("MainButton", c => c.GoToMainScene);
    }

    private static GameObject Make(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root, where LoadScene's destroy pass finds it.
        go.transform.SetParent(parent);
        return go;
    }

    private static Text Label(string name, string text, Transform parent = null, string tag = "Untagged")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        label.tag = tag;
        return label;
    }

    private static Button MakeButton(string name, UnityAction click = null, Transform parent = null)
    {
        GameObject go = Make(name, parent);
        // The Image is added before the Button, so Button.image, which reads the Image on the same
        // object, finds it.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (click != null) button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A button with the component T on it, its click bound to T's method.</summary>
    private static T On<T>(string name, Func<T, UnityAction> click, Transform parent = null) where T : Component =>
        On(MakeButton(name, null, parent).gameObject, click);

    /// <summary>
    /// The button object must already carry a Button; otherwise GetComponent gives null and
    /// AddListener throws.
    /// </summary>
    private static T On<T>(GameObject button, Func<T, UnityAction> click) where T : Component
    {
        T component = button.AddComponent<T>();
        button.GetComponent<Button>().onClick.AddListener(click(component));
        return component;
    }

    /// <summary>Sets [SerializeField] fields by name, as the scene would.</summary>
    private static T Wire<T>(T component, params object[] fields) where T : Component
    {
        // Fields alternate name and value. An odd count throws IndexOutOfRangeException on the
        // last name.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // GetField looks only for non-public instance fields as seen from T. A name it cannot
            // find gives null and a NullReferenceException, and a value of the wrong type makes
            // SetValue throw.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }
}
