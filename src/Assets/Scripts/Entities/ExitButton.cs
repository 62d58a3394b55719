using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quits the application on click. Application.Quit does nothing in the editor.
/// </summary>
public class ExitButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    // Start is called before the first frame update
    void Start()
    {
        button.onClick.AddListener(() => {
            ExitClicked();
        });
    }

    private void ExitClicked() {
        Application.Quit();
    }
}
