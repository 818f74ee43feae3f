/*
 * Shows a time-limited store offer with a countdown to a deadline set hours after the first
 * recorded launch. Start hides the offer at once if tank 14 is already unlocked; otherwise it
 * reads or saves the first-launch timestamp in PlayerPrefs and works out the deadline. Update
 * rewrites the visible countdown labels each frame and calls CloseSpecialOffer once the deadline
 * passes. A completed purchase of the matching product fires onPurchaseCompleteEvent.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SpecialOffer : MonoBehaviour
{
    const string k_strFirstOpenGame = "FIRST_OPEN_GAME";


    public TextMeshProUGUI textMesh_StoreLabel;
    public int hours;

    // The time to count down to
    private long m_targetTicks;
    private long m_firstTicks;
    private DateTime m_targetDateTime;

    public TextMeshProUGUI[] textTimeCount;
    public GameObject btn;

    public Button btn_showSpacialPanel;
    public Transform shooterUI;
    public UnityEvent onPurchaseCompleteEvent;

    /// <summary>
    /// Runs once; the deadline computed here is what Update compares against every frame.
    /// </summary>
    void Start()
    {
        // 如果已经解锁 关掉
        if( GM.Instance.playerData.GetShooterUnlock(14))
        {
            CloseSpecialOffer();
            return;
        }
        long ticks = DateTime.Now.Ticks;
        // When the key is missing, GetString returns the current ticks as its default. A value
        // equal to ticks therefore marks the first launch, and it is saved; later launches parse
        // the stored value instead.
        m_firstTicks = Int64.Parse( PlayerPrefs.GetString(k_strFirstOpenGame, ticks.ToString()));
        if(m_firstTicks == ticks)
        {
            PlayerPrefs.SetString(k_strFirstOpenGame, m_firstTicks.ToString());
        }
        // The target time is the first open time plus the offer duration.
        m_targetDateTime = new DateTime(m_firstTicks).AddHours(hours);
        m_targetTicks = m_targetDateTime.Ticks;
    }

    public void OnPurchaseComplete(Product product)
    {
        // Only this product id fires the event; other completed purchases are ignored here.
        if (product.definition.id == "package_skin14_1")
        {
            onPurchaseCompleteEvent.Invoke();
        }
    }
    public void CloseSpecialOffer()
    {
        btn.SetActive(false);
        this.gameObject.SetActive(false);
        foreach (TextMeshProUGUI tmpText in textTimeCount)
        {
            tmpText.gameObject.SetActive(false);
        }
        textMesh_StoreLabel.text = "Offer Expired";

        if (!GM.Instance.playerData.GetShooterUnlock(14))
        {
            // While tank 14 stays locked, its UI slot is moved to the end of its parent, last in
            // the sibling order.
            shooterUI.SetAsLastSibling();
        }

        btn_showSpacialPanel.interactable = false;
    }

    void Update()
    {
        // Get the time difference, and if we've passed beyond it, close the offer.
        DateTime now = DateTime.Now;
        if (now.Ticks >= m_targetTicks)
        {
            CloseSpecialOffer();
         }
        else
        {
            TimeSpan ts1 = new TimeSpan(m_targetDateTime.Ticks);

            TimeSpan ts2 = new TimeSpan(now.Ticks);

            // 剩余时间
            TimeSpan ts = ts1.Subtract(ts2);

            // Hours come from TotalHours, so counts above a day keep going: 30 hours 5 minutes 7
            // seconds shows "30:5:7", with minutes and seconds not zero-padded.
            string timeCountString = string.Format("{0}:{1}:{2}",(int)ts.TotalHours, ts.Minutes, ts.Seconds);
            
            foreach(TextMeshProUGUI tmpText in textTimeCount)
            {
                // Only labels active in the hierarchy are rewritten; hidden ones keep their old
                // text.
                if(tmpText.gameObject.activeInHierarchy)
                {
                    tmpText.text = timeCountString;
                }
            }
        }
    }
}
