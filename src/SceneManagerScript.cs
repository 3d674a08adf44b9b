using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// stated that we want all scripts to be encompassed by class SceneManagerScript
/// 
/// references:
//https://www.youtube.com/watch?v=YIFtdH6UXjI
/// </summary>
public class SceneManagerScript : MonoBehaviour
{
    /// <summary>
    /// These indices must match the scene order in the build settings; reordering scenes there
    /// without updating these loads the wrong screen.
    /// </summary>
    private int aboutScene = 1;
    private int bibliographyScene = 2;
    private int mainScene = 3;
    private int savedTopicScene = 4;
    /// <summary>
    /// The beginning screen is build index 0, so it is the scene Unity opens first.
    /// </summary>
    private int beginningScene = 0;

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: nothing
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: nothing
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: calls the variable that has the buildsetting number assigned to it
    /// and loads in the scene
    /// </summary>
    public void GoToBeginningScene()
    { 
         // LoadScene replaces every loaded scene; only objects marked DontDestroyOnLoad, such as
         // the topic manager, keep their state.
         SceneManager.LoadScene(beginningScene);
    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: calls the variable that has the buildsetting number assigned to it
    /// and loads in the scene
    /// </summary>
    public void GoToMainScene()
    {
        SceneManager.LoadScene(mainScene);
    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: calls the variable that has the buildsetting number assigned to it
    /// and loads in the scene
    /// </summary>
    public void GoToAboutScene()
    {
        SceneManager.LoadScene(aboutScene);
    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: calls the variable that has the buildsetting number assigned to it
    /// and loads in the scene
    /// </summary>
    public void GoToBibliographyScene()
    {
        SceneManager.LoadScene(bibliographyScene);
    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: calls the variable that has the buildsetting number assigned to it
    /// and loads in the scene
    /// </summary>
    public void GoToSavedTopicScene()
    {
        SceneManager.LoadScene(savedTopicScene);
    }

    /// <summary>
    /// parameter = null
    /// pre: this is on the beginning screen that has Spruce
    /// post: quits the application
    /// </summary>
    public void QuitUtility()
    {
        // Application.Quit does nothing in the editor, so quitting only shows in a built player.
        Application.Quit();
    }
}
