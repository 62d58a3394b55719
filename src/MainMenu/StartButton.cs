/*
 * Loads the scene named SampleScene when the main menu's start button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartButton : MonoBehaviour
{
    [SerializeField] private Button button;

    private void Start()
    {
        button.onClick.AddListener(() =>
        {
            StartClicked();
        });
    }

    private void StartClicked()
    {
        SceneManager.LoadScene("SampleScene");
    }
}
