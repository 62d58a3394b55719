/*
 * Each instance is one slot of the tower shop. The shop fills it with a preset, and a click tries
 * to buy that preset's tower through the level manager. After a purchase the slot stays empty and
 * disabled until the next preset arrives.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{
    [SerializeField] private Image spriteImage;
    [SerializeField] private TMP_Text costText;
    [SerializeField] private TMP_Text nameText;
    [SerializeField]private GameObject levelManager;
    LevelManager script;

    int cost;

    [SerializeField] private Button button;

    GameObject tower;


    void Start()
    {
        script = levelManager.GetComponent<LevelManager>();

        button.onClick.AddListener(() =>
        {
            BuyTower();
        });
    }

    public void ApplyPreset(ButtonPreset bp)
    {
        costText.text = bp.Cost.ToString();
        nameText.text = bp.Name;
        cost = bp.Cost;
        tower = bp.Tower;

        button.enabled = true;
        spriteImage.enabled = true;
        spriteImage.sprite = bp.SpriteImage;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void BuyTower()
    {
        // The tower is created far off-screen before payment is checked, so that there is an
        // object to hand to the inventory. A failed purchase destroys it again.
        GameObject t = Instantiate(tower, new Vector3(1000, 1000, -1), Quaternion.identity);
        if (script.BuyTower(cost, t))
        {
            costText.text = "";
            nameText.text = "";
            cost = 0;
            tower = null;

            spriteImage.enabled = false;
            button.enabled = false;
        }
        else Destroy(t);

    }
}
