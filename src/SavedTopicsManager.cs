/*
 * Saves one rolled topic, chosen by the last character of this button's name, into
 * TopicDataManager. It then plays that slot's fly animation and, 0.3 seconds later, a dice sound
 * at a random pitch. When TopicDataManager.OkayToAdd refuses, the too-many-saved-topics image is
 * shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
public class SavedTopicsManager : MonoBehaviour
{
    //this file is attached to a button. This button saves the topics
    [SerializeField]
    private GameObject tooManySavedTopicsImage;
    [SerializeField]
    private GameObject topicToAnimate;
    [SerializeField]
    private AudioClip diceThrowClip;
    private Animator anim;
    private AudioSource audio;
    [SerializeField]
    private Text[] categoryButtonTextField = new Text[3];
    [SerializeField]
    private Text[] subcategoryButtonTextField = new Text[3];
    [SerializeField]
    private Text[] wordButtonTextField = new Text[3];

    private void Awake()
    {
        // Unity expects one active AudioListener per scene, so this object's listener is removed
        // when another is found.
        if(FindObjectsOfType<AudioListener>().Length > 1)
        {
            Debug.Log("Too many AudioListeners! Cleaning up...");
            Destroy(GetComponent<AudioListener>());
        }
    }
    void Start()
    {
        // Both are cached here; SaveTheTopic uses them and needs Start to have run.
        anim = topicToAnimate.GetComponent<Animator>();
        audio = gameObject.GetComponent<AudioSource>();
    }
    public void SaveTheTopic()
    {
        int buttonClicked = int.Parse(gameObject.name[gameObject.name.Length - 1].ToString());
		Debug.Log(anim);
		
        // "Topic 1" on the first word button means nothing has been rolled, so there is nothing to
        // save and no warning is shown.
        if (TopicDataManager.Instance.OkayToAdd() && wordButtonTextField[0].text != "Topic 1")
		{
            TopicDataManager.Instance.SaveTopic(categoryButtonTextField[buttonClicked - 1].text, subcategoryButtonTextField[buttonClicked - 1].text, wordButtonTextField[buttonClicked - 1].text);
            // Slots 1 to 3 each have their own trigger; any other number saves without animating.
            switch(buttonClicked)
			{
                case 1:
                    anim.SetTrigger("PlaySaveFly");
                    break;
                case 2:
                    anim.SetTrigger("PlaySaveFly2");
                    break;
                case 3:
                    anim.SetTrigger("PlaySaveFly3");
                    break;
            }
            
            SpruceUtils.RunAfterSeconds(0.3f, () => { 
            // Random.Range with floats can return either end, so the pitch lies between 0.1 and
            // 0.9 inclusive.
            audio.pitch = Random.Range(0.1f, 0.9f);
            audio.PlayOneShot(diceThrowClip); 
            });
        }
		else
        {
            if (wordButtonTextField[0].text != "Topic 1")
			{
                tooManySavedTopicsImage.SetActive(true);
            }

        }
    }
}
