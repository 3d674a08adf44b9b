/*
 * Closes the too-many-saved-topics warning window when its button is clicked.
 */
using UnityEngine;

public class MessageHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject tooManySavedTopicsWindow;
    public void TooManySavedItemsClick()
	{
        tooManySavedTopicsWindow.SetActive(false);
	}
}
