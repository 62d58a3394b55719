using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the next wave when the button is clicked.
/// </summary>
public class WaveStartButton : MonoBehaviour
{
	public WaveManager waveManager;

    void Start()
    {
        // Assuming the button is attached to the same GameObject as this script
        GetComponent<Button>().onClick.AddListener(StartWave);
    }

    void StartWave()
    {
        // Check if waveManager is not null before calling the function
        if (waveManager != null)
        {
            waveManager.StartWavesManually();
        }
        else
        {
            Debug.LogError("waveManager is null");
        }
    }
}
