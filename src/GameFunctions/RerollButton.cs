/*
 * Wires a UI button so each click asks the level manager to reroll the shop, which charges 2 gold
 * and does nothing without it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RerollButton : MonoBehaviour
{
    [SerializeField] private Button rerollButton;
    [SerializeField] private LevelManager levelManager;

    private void Start()
    {
        rerollButton.onClick.AddListener(() =>
        {
            Reroll();
        });
    }

    private void Reroll()
    {
        levelManager.PlayerReroll();
    }
}
