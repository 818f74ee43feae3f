/*
 * Drives the shop panel for tanks and balls. Load fills each slot from GM.Instance.shooterDataList
 * and ballDataList: icon, a bar for fire speed or attack, level stars, the next upgrade price and
 * the unlock price. CheckButtonState then enables each buy, upgrade and unlock button only when
 * the player's coins reach its price, and the purchase methods here and in ShooterUI call it again
 * after spending. Slots are matched to data by array position, so each UI array needs at least as
 * many entries as its data array.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ShooterPanel : MonoBehaviour
{
    public TextMeshProUGUI coinsText;
    public GameObject shooterUIPrefab;
    public GameObject skillNodePrefab;

    [Header(" Shooter")]
    public Transform shooterContentTransf;
    public ShooterUI[] shooterUIArray;

    [Header(" Ball")]
    public Transform ballContentTransf;
    public ShooterUI[] ballUIArray;

    /// <summary>
    /// Price of one bomb; the five-bomb button is checked against five times this value.
    /// </summary>
    public int bombPrices;
    public TextMeshProUGUI storeBombText;
    public Button buyBombButton;
    public Button buyBomb5Button;
    public Sprite star;

    /// <summary>
    /// Affordability comes from CheckButtonState, which leaves buyBombButton interactable only
    /// while coins reach bombPrices; this method adds the bomb, deducts the price and then rechecks
    /// every button.
    /// </summary>
    public void BuyBomb()
    {
        AddBoomb(1);
        GM.Instance.playerData.Coins -= bombPrices;
        GM.Instance.UpdateCoinsText();
        CheckButtonState();
        GM.Instance.LogEvent_BuyBomb();
    }

    /// <summary>
    /// Deducts any given amount and refreshes the coin display and all button states.
    /// </summary>
    public void UseCoins(int coins)
    {
        GM.Instance.playerData.Coins -= coins;
        GM.Instance.UpdateCoinsText();
        CheckButtonState();
    }

    /// <summary>
    /// Also refreshes the store's bomb count label so it matches the saved total.
    /// </summary>
    public void AddBoomb(int count)
    {
        GM.Instance.playerData.BombNum += count;
        storeBombText.text = GM.Instance.playerData.BombNum.ToString();
    }

    public void Load()
    {
        //----------------------------------------Create shooter ui ----------------------------------------------------
        int shooterNum = GM.Instance.shooterDataList.Length;
        ToggleGroup shooterUIToggleGroup = shooterContentTransf.GetComponent<ToggleGroup>();

        // Walks the tank data list, writing into the UI slot at the same index.
        for (int i = 0; i != shooterNum; i++)
        {
            // set tank ui icon
            shooterUIArray[i].index = i;
            shooterUIArray[i].image.sprite = GM.Instance.shooterDataList[i].sprite;

            //  set tank ui speed
            if (shooterUIArray[i].slider != null)
            {
                // The bar's width scales the top-level fire speed, entry 4, against a reference
                // speed of 9 over 350 units: a top speed of 4.5 gives a width of 175. The height
                // stays at 34.4.
                shooterUIArray[i].slider.transform.GetComponent<RectTransform>().sizeDelta = new Vector2((GM.Instance.shooterDataList[i].fireSpeedInfoArray[4].speed / 9) * 350, 34.4f); // (x/350=max/?)
                // Fill is the current level's speed over the top-level speed; speed 3 against a
                // top speed of 4.5 fills to about 0.67.
                shooterUIArray[i].slider.value = GM.Instance.shooterDataList[i].fireSpeedInfoArray[GM.Instance.playerData.GetShooterLV(i)].speed / GM.Instance.shooterDataList[i].fireSpeedInfoArray[4].speed;
            }

            //  set lv star
            if (shooterUIArray[i].lvImage.Length != 0)
            {
                // Stars are lit from index 0 through the current level inclusive, so level 0
                // lights one star and level 2 lights three.
                for (int j = 0; j <= GM.Instance.playerData.GetShooterLV(i); j++)
                {
                    shooterUIArray[i].lvImage[j].sprite = star;
                }
            }

            //  set tank upgrade coins
            // At the last level there is no next price. Nulling prices and button makes
            // CheckButtonState skip this slot and never read past the array end.
            if (GM.Instance.playerData.GetShooterLV(i) + 1 == GM.Instance.shooterDataList[i].fireSpeedInfoArray.Length)
            {
                if (shooterUIArray[i].prices != null)
                {
                    shooterUIArray[i].prices.text = "MAX";
                    shooterUIArray[i].prices = null;
                }
                if (shooterUIArray[i].button != null)
                {
                    shooterUIArray[i].button.interactable = false;
                    shooterUIArray[i].button = null;
                }
            }
            else if (shooterUIArray[i].prices != null)
            {
                // Shows the price stored for the next level, entry level+1; a tank at level 1
                // shows entry 2's price.
                shooterUIArray[i].prices.text = GM.Instance.shooterDataList[i].fireSpeedInfoArray[GM.Instance.playerData.GetShooterLV(i) + 1].prices.ToString();
            }

            // set tank unlock coins
            if (shooterUIArray[i].unlockPricesText != null)
            {
                // The unlock price comes from the tank's own prices field, not from the per-level
                // table.
                shooterUIArray[i].unlockPricesText.text = GM.Instance.shooterDataList[i].prices.ToString();
            }
        }

        // check ball 
        //-------------------------------------------------ball------------------------------------------
        int ballNum = GM.Instance.ballDataList.Length;

        for (int i = 0; i != ballNum; i++)
        {
            // set  ball ui icon
            ballUIArray[i].index = i;
            ballUIArray[i].image.sprite = GM.Instance.ballDataList[i].sprite;

            //  set ball ui atk
            // Same width rule as tanks, but with an attack reference of 10: atk 5 gives 175.
            ballUIArray[i].slider.transform.GetComponent<RectTransform>().sizeDelta = new Vector2((GM.Instance.ballDataList[i].atkInfoList[4].atk / 10f) * 350, 34.4f); // (x/350=max/?)
            // Both operands are cast to float so integer attacks divide fractionally: attack 2
            // against a top attack of 5 gives 0.4 rather than 0.
            ballUIArray[i].slider.value = (float)GM.Instance.ballDataList[i].atkInfoList[GM.Instance.playerData.GetBallLv(i)].atk / (float)GM.Instance.ballDataList[i].atkInfoList[4].atk;

            // set atk lv star
            for (int j = 0; j <= GM.Instance.playerData.GetBallLv(i); j++)
            {
                ballUIArray[i].lvImage[j].sprite = star;
            }

            //  set ball upgrade coins
            if (GM.Instance.playerData.GetBallLv(i) + 1 == GM.Instance.ballDataList[i].atkInfoList.Length)
            {
                ballUIArray[i].prices.text = "MAX";
                ballUIArray[i].button.interactable = false;
                ballUIArray[i].button = null;
                ballUIArray[i].prices = null;
            }
            else
            {
                ballUIArray[i].prices.text = GM.Instance.ballDataList[i].atkInfoList[GM.Instance.playerData.GetBallLv(i) + 1].prices.ToString();
            }

            // set  ball unlock coins
            ballUIArray[i].unlockPricesText.text = GM.Instance.ballDataList[i].prices.ToString();
        }
        // Run once after every slot is filled, so the buttons reflect both the slots cleared at
        // max level and the current coin total.
        CheckButtonState();
    }

    /// <summary>
    /// Refreshes affordability, the coin text and the bomb count each time the panel is shown,
    /// since coins may have changed while it was hidden.
    /// </summary>
    void OnEnable()
    {
        CheckButtonState();
        GM.Instance.UpdateCoinsText();
        storeBombText.text = GM.Instance.playerData.BombNum.ToString();
    }

    /// <summary>
    /// Recomputes every button's interactable state from the current coin total, for bombs, tanks
    /// and balls.
    /// </summary>
    public void CheckButtonState()
    {
        // check bomb price
        buyBombButton.interactable = GM.Instance.playerData.Coins >= bombPrices;
        buyBomb5Button.interactable = GM.Instance.playerData.Coins >= (bombPrices * 5);

        // check shooter 
        for (int i = 0; i != shooterUIArray.Length; i++)
        {
            // is lock
            if (shooterUIArray[i].maskObject != null && shooterUIArray[i].unLockButton != null)
            {
                // A slot that still has both a mask and an unlock button counts as locked, so only
                // its unlock price is checked. Once UnlockShooter clears maskObject, the upgrade
                // button is checked instead.
                shooterUIArray[i].unLockButton.interactable = GM.Instance.playerData.Coins >= GM.Instance.shooterDataList[i].prices;
            }
            else if (shooterUIArray[i].button != null)
            {
                // Compares coins with the next level's upgrade price; at level 1 this reads
                // fireSpeedInfoArray[2].prices.
                shooterUIArray[i].button.interactable = GM.Instance.playerData.Coins >= GM.Instance.shooterDataList[i].fireSpeedInfoArray[GM.Instance.playerData.GetShooterLV(i) + 1].prices;
            }
        }

        // check ball 
        for (int i = 0; i != ballUIArray.Length; i++)
        {
            // For balls, a remaining mask alone marks the slot as locked; the unlock button is
            // then assumed to be present.
            if (ballUIArray[i].maskObject != null)
            {
                ballUIArray[i].unLockButton.interactable = GM.Instance.playerData.Coins >= GM.Instance.ballDataList[i].prices;
            }
            else if (ballUIArray[i].button != null)
            {
                ballUIArray[i].button.interactable = GM.Instance.playerData.Coins >= GM.Instance.ballDataList[i].atkInfoList[GM.Instance.playerData.GetBallLv(i) + 1].prices;
            }
        }
    }


    public void UnlockShooter(int index)
    {
        // Destroying the mask and nulling the reference moves the slot from the locked branch to
        // the upgrade branch in CheckButtonState. Coins are deducted by the caller, and the unlock
        // flag is then stored on the player data.
        Destroy(shooterUIArray[index].maskObject);
        shooterUIArray[index].maskObject = null;
        shooterUIArray[index].unLockObject.SetActive(true);
        GM.Instance.playerData.SetShooterUnlock(index, true);
    }

    public void UnlockBall(int index)
    {

        Destroy(ballUIArray[index].maskObject);
        ballUIArray[index].maskObject = null;
        ballUIArray[index].unLockObject.SetActive(true);
        GM.Instance.playerData.SetBallUnlock(index, true);
    }

}
