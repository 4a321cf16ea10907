/*
 * Runs a gem shop for one upgradable box item whose count, level and gem balance are kept in saved
 * preferences. ShopInfoUpdate rereads all three values and redraws every button, price and label
 * from them. BuyBox and Upgrade only write the new saved values and then call it, so no cached
 * field carries over between calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour {
    
	public GameObject balanceText;
    public GameObject upgradeButton;
    public GameObject buyButton;

    /// <summary>
    /// Copy of the saved gem balance, refreshed by each ShopInfoUpdate.
    /// </summary>
    private int balance;
    /// <summary>
    /// Both price arrays are read at index boxLevel, which reaches 4 after four upgrades, so each
    /// needs five entries.
    /// </summary>
    public int[] boxPrice;
    public int[] upgradePrice;

    private int boxLevel;
    private int boxCount;

    private Button upgradeCompButton;
    private Button buyCompButton;

    public Text priceTag;
    public Text boxPriceTag;
    public Text boxCounterText;

    //descriptions
    public GameObject[] descriptions;
    public GameObject[] unlocked;

    // Use this for initialization
    void Start () {

        ShopInfoUpdate();
	}
	
	void FixedUpdate () {
        
    }

    public void ShopInfoUpdate()
    {

        upgradeCompButton = upgradeButton.GetComponent<Button>();
        buyCompButton = buyButton.GetComponent<Button>();

        //Получаем значение из памяти	
        boxCount = SPlayerPrefs.GetInt("BoxusCounter");
        boxLevel = SPlayerPrefs.GetInt("BoxusLevel");
        balance = SPlayerPrefs.GetInt("Gems");


        // Buying needs an unlocked box (level 1 or more) and is hidden once 99 boxes are owned.
        if (boxLevel > 0 && boxCount < 99)
        { buyButton.SetActive(true); }
        else { buyButton.SetActive(false); }

        // Levels 0 to 3 can still be upgraded; at level 4 the upgrade button and its price are
        // hidden.
        if (boxLevel > 3)
        {
            upgradeButton.SetActive(false);
            priceTag.gameObject.SetActive(false);
        }
        else { upgradeButton.SetActive(true);
            priceTag.gameObject.SetActive(true);
        }

        boxPriceTag.text = boxPrice[boxLevel].ToString();
        balanceText.GetComponent<Text>().text = balance.ToString();

        //Магия, раставляющая значение состояний кнопок: активна или нет.
        if (balance < boxPrice[boxLevel] || boxLevel == 0)
        { buyCompButton.interactable = false; }
        else { buyCompButton.interactable = true; }

        // Example: at level 2 with balance 50, boxPrice[2] 30 and upgradePrice[2] 80, buying is
        // active and upgrading is greyed; at level 0 buying stays disabled whatever the balance.
        if (balance < upgradePrice[boxLevel])
        { upgradeCompButton.interactable = false; }
        else { upgradeCompButton.interactable = true; }

        // Only the description for the current level shows; at level 4 none of the four shows.
        for (int i = 0; i < 4; i++) {
            if (i != boxLevel)
            {
                descriptions[i].SetActive(false);
            }
            else { descriptions[i].SetActive(true); }
        }
        // Turns on each unlocked marker below the current level, e.g. level 2 shows unlocked[0]
        // and unlocked[1]; markers are turned off only at level 0.
        for (int k = 0; k < boxLevel; k++)
        {
            unlocked[k].SetActive(true);
        }
        if (boxLevel == 0)
        {
            for (int k = 0; k < 4; k++)
            {
                unlocked[k].SetActive(false);
            }
        }
        //Отображаем значение цены
        priceTag.text = upgradePrice[boxLevel].ToString();
        boxCounterText.text = boxCount.ToString();
    }

    /// <summary>
    /// Это то, что происходит при нажатии кнопки покупки контейнера
    /// </summary>
    public void BuyBox()
    {
        // No balance or count check happens here; the button states set by ShopInfoUpdate gate
        // this call. The balance is reread from storage, not taken from the cached field, before
        // the price is subtracted.
        SPlayerPrefs.SetInt("BoxusCounter", boxCount + 1);
        SPlayerPrefs.SetInt("Gems", SPlayerPrefs.GetInt("Gems") - boxPrice[boxLevel]); //Вычитает из баланса цену покупки контейнера.
        
        ShopInfoUpdate();
    }

    /// <summary>
    /// Это то, что происходит при нажатии на кнопку покупки улучшения.
    /// </summary>
    public void Upgrade ()
    {
        // The price is taken at the level before the rise, so going from level 1 to 2 costs
        // upgradePrice[1].
        SPlayerPrefs.SetInt("BoxusLevel", boxLevel + 1);
        SPlayerPrefs.SetInt("Gems", SPlayerPrefs.GetInt("Gems") - upgradePrice[boxLevel]);


        ShopInfoUpdate();
    }

	// Update is called once per frame
	void Update () {
      
    }
}
