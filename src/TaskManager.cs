/*
 * Coordinates all tasks and the shared notification state: redDot counts tasks not yet seen, and
 * waitGotBonus counts finished tasks whose bonus is still unclaimed. The red dot image is shown
 * while either count is above zero, and the task button uses a separate sprite while any bonus is
 * pending. InitTaskManager wires each listed task to this manager, loads its saved state and runs
 * its Setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskManager : MonoBehaviour
{
    public Sprite unfinishedHint;
    public Sprite finishedHint;

    public int waitGotBonus;

    public Image redDotImage;

    public Sprite buttonSprite;
    public Sprite finishSprite;

    public Image buttonImage;

    public Dictionary<string, Task> taskDict = new Dictionary<string, Task>();
    public List<Task> taskList = new List<Task>();

    public BonusPanel bonusPanel;

    public int redDot;

    public void CheckRed()
    {
        // For example, redDot 0 with one unclaimed bonus still shows the dot.
        if(redDot <= 0 && waitGotBonus == 0)
        {
            redDotImage.enabled = false;
        }
        else if(redDotImage.enabled == false)
        {
            redDotImage.enabled = true;
        }
    }

    public void OnFinish()
    {
        // The sprite only changes on the first pending bonus; later finishes only raise the count.
        if (waitGotBonus == 0)
        {
            buttonImage.sprite = finishSprite;
        }
        waitGotBonus++;
        CheckRed();
    }

    public void OnGetBonus()
    {
        waitGotBonus--;
        if(waitGotBonus <= 0)
        {
            buttonImage.sprite = buttonSprite;
        }
        CheckRed();
    }

    public void InitTaskManager()
    {
        redDot = 0;
        waitGotBonus = 0;
        foreach (Task t in taskList)
        {
            // The manager must be assigned first because LoadProgress reads and updates its
            // counters. The dictionary add throws if two tasks share a name.
            t.taskManager = this;
            t.LoadProgress();
            t.Setup();
            taskDict.Add(t.name, t);
        }
    }

    public void ResetProgress()
    {
        // The counters are cleared before the tasks reset, because each task reset adds its own
        // red-dot count back.
        redDot = 0;
        waitGotBonus = 0;
        foreach(var value in taskDict)
        {
            value.Value.ResetProgress();
        }
        buttonImage.sprite = buttonSprite;
    }
}
