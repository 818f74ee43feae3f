/*
 * A single progress-tracked task shown with a slider, a text counter, a hint image and a bonus
 * button. Progress and the bonus-claimed flag are saved in PlayerPrefs under keys built from the
 * GameObject name, so each task object needs a unique name. Each task shares its red-dot and
 * pending-bonus counts with its TaskManager, which must be assigned before LoadProgress or
 * ResetProgress runs. Subclasses hook game events in Setup, raise progress with UpdateProgress,
 * and extend GetBonus to give the actual reward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class Task : MonoBehaviour
{
    public Button bonusButton;
    public Slider progressBar;
    public TextMeshProUGUI progressText;
    [HideInInspector]
    public TaskManager taskManager;
    public Image finishHint;

    public int targetProgress;
    public int nowProgress;

    public bool bonusGot;
    public bool clicked;

    public UnityEvent bonus;

    private void Awake()
    {
        bonusButton.onClick.AddListener(GetBonus);
    }

    public void ResetProgress()
    {
        bonusButton.interactable = false;
        bonusGot = false;
        PlayerPrefs.SetInt(gameObject.name + "BonusGot", 0);
        clicked = false;
        // Each reset adds one unseen-task count back; ClickTask or reaching the target takes it
        // away again through the clicked flag.
        taskManager.redDot++;
        taskManager.CheckRed();
        UpdateProgress(0);
        finishHint.sprite = taskManager.unfinishedHint;
    }

    public void LoadProgress()
    {
        // The clicked flag is not restored here, so every loaded task counts once toward the red
        // dot until it is clicked or finished.
        int p = PlayerPrefs.GetInt(gameObject.name);
        bonusGot = PlayerPrefs.GetInt(gameObject.name + "BonusGot") == 1;
        taskManager.redDot++;
        UpdateProgress(p);
        taskManager.CheckRed();
    }

    public void ClickTask()
    {
        if (!clicked)
        {
            clicked = true;
            taskManager.redDot--;
            finishHint.enabled = false;
            taskManager.CheckRed();
        }
    }

    public virtual void Setup()
    {

    }

    public virtual void GetBonus()
    {
        bonusGot = true;
        PlayerPrefs.SetInt(gameObject.name + "BonusGot", bonusGot ? 1 : 0);
        bonus.Invoke();
        taskManager.OnGetBonus();
        bonusButton.interactable = false;
    }

    public void UpdateProgress(int progress)
    {
        // Once the target is reached, only a reset to 0 gets through; for example, with target 3
        // and progress 3, a call with 4 returns without changing anything.
        if (progress != 0 && nowProgress == targetProgress)
        {
            return;
        }
        nowProgress = progress;
        PlayerPrefs.SetInt(gameObject.name, progress);
        // For example, 2 of 5 sets the slider to 0.4.
        progressBar.value = (float)progress / (float)targetProgress;
        progressText.text = progress.ToString() + "/" + targetProgress.ToString();
        if (progress == targetProgress)
        {
            if (!finishHint.enabled)
            {
                finishHint.enabled = true;
            }
            finishHint.sprite = taskManager.finishedHint;
            if (!clicked)
            {
                clicked = true;
                taskManager.redDot--;
            }
            // The manager counts a pending bonus only when it has not been claimed yet, which also
            // enables the claim button.
            if (!bonusGot)
            {
                taskManager.OnFinish();
                bonusButton.interactable = true;
                taskManager.CheckRed();
            }
        }
    }
}
