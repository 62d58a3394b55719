/*
 * Lets the player buy experience from a button: each click spends 4 gold and, only if that
 * succeeds, grants 4 experience.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class XPButton : MonoBehaviour
{
    [SerializeField] private LevelManager levelManager;
    [SerializeField] private Button button;

    private void Start()
    {
        button.onClick.AddListener(() =>
        {
            BuyXP();
        });
    }

    private void BuyXP()
    {
        if(levelManager.RemovePlayerGold(4))
        {
            levelManager.GivePlayerExperience(4);
        }
    }

    void Update()
    {
        
    }
}
