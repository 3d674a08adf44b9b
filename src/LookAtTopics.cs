/*
 * Pages through the topics selected in the saved list, one per page, reading
 * TopicDataManager.Instance.viewTopics, where each entry holds category, subcategory and word at
 * indexes 0, 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class LookAtTopics : MonoBehaviour
{
    [SerializeField]
    private GameObject topicViewer;
    [SerializeField]
    private Text catField, subcatField, wordField;
    [SerializeField]
    private TextMeshProUGUI pageOnField, pageMaxField;
    /// <summary>
    /// One-based page number; FillViewerFields reads entry pageOn − 1.
    /// </summary>
    private int pageOn = 1;

    public void showViewer()
    {
        // Opens only when something is selected, so FillViewerFields never indexes an empty list.
        if (TopicDataManager.Instance.viewTopics.Count > 0)
        {
            topicViewer.SetActive(true);
            pageOn = 1;
            FillViewerFields();
        }
    }

    public void hideViewer()
	{
        topicViewer.SetActive(false);
    }

    public void FillViewerFields()
	{
        pageOnField.text = pageOn.ToString();
        pageMaxField.text = TopicDataManager.Instance.viewTopics.Count.ToString();

        catField.text = TopicDataManager.Instance.viewTopics[pageOn - 1][0];
        subcatField.text = TopicDataManager.Instance.viewTopics[pageOn - 1][1];
        wordField.text = TopicDataManager.Instance.viewTopics[pageOn - 1][2];
	}
    public void NextPage()
	{
        int index = pageOn + 1;
		// Example: with 3 entries on page 3, index 4 exceeds the count and the page stays.
		if (TopicDataManager.Instance.viewTopics.Count >= index)
		{
			pageOn++;
			FillViewerFields();
		}
	}
	public void PrevPage()
	{
        int index = pageOn - 1;
		// The index > 0 check stops paging at page 1.
		if (TopicDataManager.Instance.viewTopics.Count >= index && index > 0)
		{
			pageOn--;
			FillViewerFields();
		}
	}
}
