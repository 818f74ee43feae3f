/*
 * Per-slot shop behaviour for one tank or ball, tied by index to the same position in
 * GM.Instance's data lists. The toggle callbacks select that tank or ball. The upgrade and unlock
 * handlers spend through GM.Instance and the panel, then refresh the coin text and all button
 * states through shooterPanel.CheckButtonState.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShooterUI : MonoBehaviour
{
    public GameObject unLockObject;

    public Image image;

    public TextMeshProUGUI prices;
    public Button button;
    public Toggle toogle;
    public Image[] lvImage;

    public GameObject maskObject;
    public Button unLockButton;
    public TextMeshProUGUI unlockPricesText;

    public Slider slider;
    public float maxValue;

    /// <summary>
    /// Set by ShooterPanel.Load to the slot's position in the data and UI arrays.
    /// </summary>
    public int index;

    /// <summary>
    /// Acts only when the toggle turns on, so a toggle switched off by its group triggers nothing.
    /// </summary>
    public void ChangeBall(bool b)
    {
        if (b)
        {
            GM.Instance.ChangeBullet(index);
            GM.Instance.LogEvent_ChooseBall(index);
        }
    }

    public void ChangeShooter(bool b)
    {
        if (b)
        {
            GM.Instance.ChangeShooter(index);
            GM.Instance.LogEvent_ChooseShooter(index);
        }
    }

    public void ShooterUP()
    {
        GM.Instance.ShooterUp(index);
        GM.Instance.UpdateCoinsText();
        GM.Instance.shooterPanel.CheckButtonState();
        // The level is read after ShooterUp, so the logged value is the level reached by this
        // upgrade.
        GM.Instance.LogEvent_ShooterUp(index,GM.Instance.playerData.GetShooterLV(index));
    }

    public void UnlockShooter()
    {
        GM.Instance.playerData.Coins -= GM.Instance.shooterDataList[index].prices;
        GM.Instance.UpdateCoinsText();
        GM.Instance.shooterPanel.UnlockShooter(index);
        GM.Instance.shooterPanel.CheckButtonState();
        GM.Instance.LogEvent_UnlockShooter(index);
    }

    public void BallUP()
    {
        GM.Instance.BallUp(index);
        GM.Instance.UpdateCoinsText();
        GM.Instance.shooterPanel.CheckButtonState();
        GM.Instance.LogEvent_BallUp(index, GM.Instance.playerData.GetBallLv(index));
    }

    public void UnlockBall()
    {
        // The panel unlock runs before the deduction here, the reverse of UnlockShooter;
        // CheckButtonState still runs last, so it sees both the new coin total and the cleared
        // mask.
        GM.Instance.shooterPanel.UnlockBall(index);
        GM.Instance.playerData.Coins -= GM.Instance.ballDataList[index].prices;
        GM.Instance.UpdateCoinsText();
        GM.Instance.shooterPanel.CheckButtonState();
        GM.Instance.LogEvent_UnlockBall(index);
    }
}
