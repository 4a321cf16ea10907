using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Extra-life shop that spends the same "Gems" balance as Store.
/// </summary>
public class Store2 : MonoBehaviour {
    public int priceLife;
    int lifeCounter;
    int balance;

    public Text lifeCounterText;
    public Button buyExtraLifeButton;
    public Text buyExtraLifeText;
    public Text balanceText;

	// Use this for initialization
	void Start () {

        UpdateShopInfo();

	}
	
	// Update is called once per frame
	void Update () {
        
    }

    public void UpdateShopInfo()
    {
        balance = SPlayerPrefs.GetInt("Gems");

        balanceText.text = balance.ToString();
        buyExtraLifeText.text = priceLife.ToString();

        lifeCounter = SPlayerPrefs.GetInt("ExtraLifes");
        lifeCounterText.text = lifeCounter.ToString();

        if(balance >= priceLife)
        {
            buyExtraLifeButton.interactable = true;
        }
        else
        {
            buyExtraLifeButton.interactable = false;
        }

        
    }

    public void PurchaseExtraLife()
    {
        // The saved balance is read first, so gems spent or earned elsewhere since the last
        // refresh count.
        UpdateShopInfo();
        if(balance >= priceLife)
            {
                SPlayerPrefs.SetInt("Gems", balance - priceLife);
                SPlayerPrefs.SetInt("ExtraLifes", lifeCounter + 1);
                UpdateShopInfo();
            }
    }
}
