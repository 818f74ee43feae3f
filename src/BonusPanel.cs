/*
 * Shows a granted bonus and applies it when collected. OnEnable sets the sprite and amount text
 * from bonusType and value, and picks which collect button is visible. GetBonus then adds bombs or
 * coins, or unlocks a shooter. For SHOOTER, value is an index into GM's shooter data list, not an
 * amount, so the text shows 1 and only the single collect is offered.
 */
using UnityEngine;
using TMPro;
using Polymer;
using UnityEngine.UI;
public class BonusPanel : MonoBehaviour
{
    public BonusType bonusType;
    public int value;
    public TextMeshProUGUI valueText;
    public TextMeshProUGUI textMesh_Label;
    public Sprite bombsSpr;
    public Sprite coinsSpr;

    public Image image;

    public Button btn_collectx1;
    public Button btn_collectx2;


    private void OnEnable()
    {
        valueText.text = value.ToString();
        switch (bonusType)
        {
            case BonusType.BOMBS:
                {
                    image.sprite = bombsSpr;
                    // When no ad is ready and ads are on, only the single collect is offered.
                    if (PolyBaseApi.isRewardReady() || GM.Instance.NoAds())
                    {
                        btn_collectx2.gameObject.SetActive(true);
                        btn_collectx1.gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_collectx2.gameObject.SetActive(false);
                        btn_collectx1.gameObject.SetActive(true);
                    }
                    break;
                }
            case BonusType.COINS:
                {
                    image.sprite = coinsSpr;
                    if (PolyBaseApi.isRewardReady() || GM.Instance.NoAds())
                    {
                        btn_collectx2.gameObject.SetActive(true);
                        btn_collectx1.gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_collectx2.gameObject.SetActive(false);
                        btn_collectx1.gameObject.SetActive(true);
                    }
                    break;
                }
            case BonusType.SHOOTER:
                {
                    // value must be a valid index into shooterDataList, or the indexer throws.
                    image.sprite = GM.Instance.shooterDataList[value].sprite;
                    btn_collectx2.gameObject.SetActive(false);
                    btn_collectx1.gameObject.SetActive(true);
                    valueText.text = "1";
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// mul scales bombs and coins, so value 50 with mul 2 gives 100; it has no effect on a shooter
    /// unlock.
    /// </summary>
    public void GetBonus(int mul)
    {
        switch (bonusType)
        {
            case BonusType.BOMBS:
                GM.Instance.shooterPanel.AddBoomb(value * mul);
                break;
            case BonusType.COINS:
                // Coins are stored first, and then GM refreshes the displayed count.
                GM.Instance.playerData.Coins += value * mul;
                GM.Instance.UpdateCoinsText();
                break;
            case BonusType.SHOOTER:
                GM.Instance.shooterPanel.UnlockShooter(value);
                break;
            default:
                break;
        }
    }
}
