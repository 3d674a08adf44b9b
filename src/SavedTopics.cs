using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// The button names end in 'c' then a digit for 1 to 9, or in two digits for 10 to 17; that number
/// is the saved-topic slot.
/// </summary>
public class SavedTopics : MonoBehaviour
{
    //this is added to each clickable button in the history window.
    [SerializeField]
    private Button topicClickable;
    [SerializeField]
    private Text[] savedTopicsTextFields = new Text[17];
    enum ButtonFunction
	{
        Untag,
        FillFromSavedTopics

    }
    // Start is called before the first frame update
    void Start()
    {
        //Load any previous saved topics
        MakeTopicsListFalse();
        // Untag has to run before Fill so each button is cleared and then redrawn from the data.
        ButtonFunctionMethod(ButtonFunction.Untag);
        ButtonFunctionMethod(ButtonFunction.FillFromSavedTopics);
    }
    /// <summary>
    /// Keeps topicsArray one-to-one with savedTopics, with nothing selected.
    /// </summary>
    private void MakeTopicsListFalse()
	{
        TopicDataManager.Instance.topicsArray.Clear();
        for (int i = 0; i < TopicDataManager.Instance.savedTopics.Count; i++)
        {
            //all items in "saved" are index [0]
            TopicDataManager.Instance.topicsArray.Add(false);
        }
    }
    private void ButtonFunctionMethod(ButtonFunction buttonFunction)
	{
        for (int i = 0; i < 17; i++)
        {
            Button textFieldOwner = savedTopicsTextFields[i].GetComponentInParent<Button>();

            switch (buttonFunction)
            {
                case ButtonFunction.Untag:
                    textFieldOwner.tag = "Untagged";
                    break;

                case ButtonFunction.FillFromSavedTopics:
                    string nameOfButton = textFieldOwner.name;
                    int intRight = nameOfButton[nameOfButton.Length - 2] == 'c'
                    ? int.Parse(nameOfButton[nameOfButton.Length - 1].ToString())
                    : int.Parse(nameOfButton.Substring(nameOfButton.Length - 2));

                    if (TopicDataManager.Instance.savedTopics.Count >= intRight)
                    {
                        // The text field comes from i, but the test uses the number in the name,
                        // so the field order must match the button numbers.
                        savedTopicsTextFields[i].text = TopicDataManager.Instance.savedTopics[i][2];
                    }
                    else//fill with default 'blanked out' names
                    {
                        savedTopicsTextFields[i].text = "Saved Topic " + intRight.ToString();
                    }
                    savedTopicsTextFields[i].color = new Color32(64, 64, 64, 255);
                    textFieldOwner.image.fillCenter = false;
                    break;

                default:
                    break;
            }
        }
    }
    public void TopicClick()
	{
        int buttonClicked = gameObject.name[gameObject.name.Length - 2] == 'c'
            ? int.Parse(gameObject.name[gameObject.name.Length - 1].ToString())
            : int.Parse(gameObject.name.Substring(gameObject.name.Length - 2));

        Text myText = topicClickable.gameObject.GetComponentInChildren<Text>();
        //this if statement checks to make sure there is something in the history to click on and not to add an empty history topic to the list for deletion. 
        if (TopicDataManager.Instance.savedTopics.Count >= buttonClicked && TopicDataManager.Instance.savedTopics[buttonClicked-1][2] != null)
        {
            Debug.Log($"Button Clicked = {gameObject.name}  buttonClicked = {buttonClicked}\nsavedTopics.count = {TopicDataManager.Instance.savedTopics.Count}  Saved Topic array element value = {TopicDataManager.Instance.savedTopics[buttonClicked - 1][2]}");
            if (topicClickable.CompareTag("Chosen"))
            {
                topicClickable.image.fillCenter = false;
                myText.color = new Color32(64, 64, 64, 255);
                TopicDataManager.Instance.topicsArray[buttonClicked - 1] = false;
                topicClickable.tag = "Untagged";
                RemoveFromSelectedList(buttonClicked - 1);
            }
            else
            {
                myText.color = new Color32(220, 220, 220, 255);
                topicClickable.image.fillCenter = true;
                TopicDataManager.Instance.topicsArray[buttonClicked - 1] = true;
                topicClickable.tag = "Chosen";
                AddToSelectedList(buttonClicked - 1);
            }
        }
    }
    public void AddToSelectedList(int elementInSavedList)
	{
        TopicDataManager.Instance.viewTopics.Add(TopicDataManager.Instance.savedTopics[elementInSavedList]);
    }
    public void RemoveFromSelectedList(int elementInSavedList)
	{
        //grab the word column that helps identify the topic chosen
        string doomedWord = TopicDataManager.Instance.savedTopics[elementInSavedList][2];
        // Matches by word; only one entry goes, as another selected topic may share the word.
        for (int i = 0; i < TopicDataManager.Instance.viewTopics.Count; i++)
        {
            if (TopicDataManager.Instance.viewTopics[i][2] == doomedWord)
            {
                TopicDataManager.Instance.viewTopics.RemoveAt(i);
                break;
            }
        }
    }
    public void TrashTopic()
    {
        Debug.Log("# Selected for deletion = " + TopicDataManager.Instance.topicsArray.Count(entry => entry == true).ToString());
        // Removing from both lists keeps them lined up by index.
        for (int i = 0; i < TopicDataManager.Instance.topicsArray.Count(); i++)
        {
            if (TopicDataManager.Instance.topicsArray[i].Equals(true))
            {
                Debug.Log($"{TopicDataManager.Instance.savedTopics[i][2]} Scheduled for deletion");
                TopicDataManager.Instance.topicsArray.RemoveAt(i);
                TopicDataManager.Instance.savedTopics.RemoveAt(i);
                //restart the scan from the beginning so no element is skipped after a removal
                i = -1;
            }
        }
        TopicDataManager.Instance.viewTopics.Clear();
        // Calling Start again rebuilds the selection flags and redraws buttons after deletions.
        Start();
    }
}
