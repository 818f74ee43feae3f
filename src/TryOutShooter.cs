/*
 * Limits how many times a shooter can be tried out, storing the count in PlayerPrefs under the
 * GameObject name. Init restores that count, greys out the button and shows the mask when trials
 * are used up, and subscribes to the start-panel event. Each time the start panel is entered while
 * this shooter is selected, one trial is used. When the last trial is used, the shooter is locked,
 * the selection toggles switch, and the handler unsubscribes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TryOutShooter : MonoBehaviour
{
    public int maxTimes;
    public int nowTimes;

    public ShooterUI shooterUI;

    public TextMeshProUGUI text;

    public Image button;
    public Color disabledColor;

    public void SetNowTimes(int i)
    {
        nowTimes = i;
        PlayerPrefs.SetInt(gameObject.name, i);
        UpdateText();
    }
    public void Init()
    {
        nowTimes = PlayerPrefs.GetInt(gameObject.name);
        UpdateText();
        shooterUI.maskObject.SetActive(false);
        // The lock is only applied when the saved count exactly equals maxTimes.
        if (nowTimes == maxTimes)
        {
            if(button != null)
            {
                button.color = disabledColor;
            }
            if (shooterUI.maskObject != null)
            {
                shooterUI.maskObject.SetActive(true);
            }
        }

        GM.Instance.actionOnEnterStartPanel += ChangeToDefaultShooter;
    }

    public void ResetTryOut()
    {
        SetNowTimes(0);
        shooterUI.maskObject.SetActive(false);
    }

    public void OnPlayGame()
    {

    }

    public void ChangeToDefaultShooter()
    {
        // The check only counts a trial when this shooter's index matches the selected ShooterID.
        if (nowTimes != maxTimes && GM.Instance.playerData.ShooterID == shooterUI.index)
        {
            SetNowTimes(nowTimes + 1);
            if (nowTimes == maxTimes)
            {
                button.color = disabledColor;
                shooterUI.maskObject.SetActive(true);
                // This turns on the toggle at index 0 and turns off the toggle at index 13.
                GM.Instance.shooterPanel.shooterUIArray[0].toogle.isOn = true;
                GM.Instance.shooterPanel.shooterUIArray[13].toogle.isOn = false;
                GM.Instance.actionOnEnterStartPanel -= ChangeToDefaultShooter;
            }
        }
    }

    public void UpdateText()
    {
        text.text = nowTimes.ToString() + "/" + maxTimes.ToString();
    }
}
