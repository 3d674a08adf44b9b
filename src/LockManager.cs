/*
 * Toggles the lock state of one topic's category and subcategory buttons. The tag on each Text,
 * "Locked" or "Unlocked", is what PullNewTopics reads when deciding what to reroll, while the
 * button's filled centre and light text colour show the state. A locked subcategory keeps its
 * category locked.
 */
using UnityEngine;
using UnityEngine.UI;
public class LockManager : MonoBehaviour
{
    [SerializeField]
    private Button categoryButton;
    [SerializeField]
    private Text categoryText;
    [SerializeField]
    private Button subCategoryButton;
    [SerializeField]
    private Text subCategoryText;
    private string nameWhoClicked;
    public void ButtonCategoryLock()
	{

        // Does nothing while the category still shows one of its two placeholder texts, so an
        // unrolled slot cannot be locked.
        if (!(categoryText.text == "Main Category" || categoryText.text == "Click the Lock to keep the\ncategory from randomizing"))
		{
            nameWhoClicked = gameObject.name;

            // The character seven places from the end of this GameObject's name picks which lock
            // was pressed: '1' for the category, '2' for the subcategory, and any other character
            // is ignored.
            switch (nameWhoClicked[nameWhoClicked.Length - 7])
            {
                case '1':
                    // The filled centre doubles as the current lock state.
                    if (!categoryButton.image.fillCenter)
                    {
                        categoryText.tag = "Locked";
                        categoryButton.image.fillCenter = true;
                        categoryText.color = new Color32(227, 227, 227, 255);
                    }
                    else
                    {
                        // A click while the subcategory is locked leaves everything as it is.
                        if (subCategoryText.CompareTag("Unlocked"))//unlocking category when its subcategory is unlocked
                        {
                            categoryText.tag = "Unlocked";
                            categoryButton.image.fillCenter = false;
                            categoryText.color = new Color32(65, 65, 65, 255);
                        }
                    }
                    break;
                case '2':
                    // Locking the subcategory also locks the category, so both stay fixed on the
                    // next roll.
                    if (!subCategoryButton.image.fillCenter)
                    {
                        categoryText.tag = "Locked";
                        subCategoryText.tag = "Locked";

                        categoryButton.image.fillCenter = true;
                        subCategoryButton.image.fillCenter = true;
                        categoryText.color = new Color32(227, 227, 227, 255);
                        subCategoryText.color = new Color32(227, 227, 227, 255);
                    }
                    else
                    {
                        //this part of the method is for unlocking but leaving the category locked
                        subCategoryText.tag = "Unlocked";
                        subCategoryButton.image.fillCenter = false;
                        subCategoryText.color = new Color32(65, 65, 65, 255);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
