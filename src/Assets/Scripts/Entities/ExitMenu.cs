/*
 * Confirm-to-quit overlay, shown and hidden through a CanvasGroup's alpha and interactable flags.
 * TriggerEscape toggles it and is shared by the Escape key through InputManager and by the No
 * button, while Yes quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitMenu : MonoBehaviour
{
    [SerializeField]
    private InputManager inputManager;
    [SerializeField]
    private Button yesButton;
    [SerializeField]
    private Button noButton;
    [SerializeField]
    private CanvasGroup exitMenu;
    /// <summary>
    /// Tracks visibility; it starts false, matching the hidden state set in Start.
    /// </summary>
    private bool exitMenuOpen;
    // Start is called before the first frame update
    void Start()
    {
        exitMenu.interactable = false;
        exitMenu.alpha = 0;
        yesButton.onClick.AddListener(() => {
            YesClicked();
        });
        noButton.onClick.AddListener(() => {
            NoClicked();
        });
    }

    void Update() 
    {
    }

    private void YesClicked() {
        Application.Quit();
    }

    private void NoClicked() {
        TriggerEscape();
    }

    public void TriggerEscape()
    {
        if (exitMenuOpen)
        {
            exitMenuOpen = false;
            exitMenu.interactable = false;
            exitMenu.alpha = 0;
        }
        else
        {
            exitMenuOpen = true;
            exitMenu.interactable = true;
            exitMenu.alpha = 1;
        }
    }    
}
