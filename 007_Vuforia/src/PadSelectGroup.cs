/*
 * Moves a selection through a grid of PadSelectItemAbstract items with a gamepad and forwards four
 * key inputs to the selected item. Start selects the first item, then subscribes to the peripheral
 * manager's key and direction streams. While a direction is held, a repeating coroutine steps to
 * the neighbour in that direction. OnDestroy disposes the subscriptions and any running repeat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class PadSelectGroup : MonoBehaviour
{
    public PadSelectItemAbstract firstSelectItem;

    public PadSelectItemAbstract currentSelectItem;

    /// <summary>
    /// Seconds between repeated moves while a direction is held; it serves as both the coroutine's
    /// wait and the minimum real-time gap between moves.
    /// </summary>
    private const float DIRECTION_INTERVALE = 0.35f;

    /// <summary>
    /// Real time of the last gated repeat move. It starts at -1 so that the first check passes.
    /// </summary>
    private float lastDirectionTime = -1;

    private CompositeDisposable composite = new CompositeDisposable();

    private IDisposable selectDisposable = null;

    public bool interactalbe = true;

    public void Init()
    {
        if (firstSelectItem)
        {
            firstSelectItem.Select();
        }
        currentSelectItem = firstSelectItem;
    }

    void Start()
    {
        Init();
        composite.Add(PlayerManager.Instance.peripheralManager.key1.Subscribe(Action1));
        composite.Add(PlayerManager.Instance.peripheralManager.key2.Subscribe(Action2));
        composite.Add(PlayerManager.Instance.peripheralManager.key3.Subscribe(Action3));
        composite.Add(PlayerManager.Instance.peripheralManager.key4.Subscribe(Action4));
        composite.Add(PlayerManager.Instance.peripheralManager.directionType.Subscribe(PadDirection));
    }

    void OnDestroy()
    {
        composite.Dispose();
        if (selectDisposable != null)
            selectDisposable.Dispose();
    }

    private void PadDirection(int state)
    {
        // Each new direction value cancels the running repeat. A value of 0 (released) only stops
        // it; any other value starts a fresh repeat that moves at once.
        if (selectDisposable != null)
            selectDisposable.Dispose();
        if (!interactalbe)
            return;

        if (state != 0)
        {
            selectDisposable = Observable.FromCoroutine(() => ISelect(state)).Subscribe();
        }
    }

    private void Action1(int state)
    {
        if (!interactalbe)
            return;
        currentSelectItem.Action1(state);
    }

    private void Action2(int state)
    {
        if (!interactalbe)
            return;
        currentSelectItem.Action2(state);
    }

    private void Action3(int state)
    {
        if (!interactalbe)
            return;
        currentSelectItem.Action3(state);
    }

    private void Action4(int state)
    {
        if (!interactalbe)
            return;
        currentSelectItem.Action4(state);
    }


    private bool CheckDirectionIntertable()
    {
        // Uses unscaled real time, so the gate does not depend on Time.timeScale.
        if (Time.realtimeSinceStartup - lastDirectionTime < DIRECTION_INTERVALE)
        {
            return false;
        }
        else
        {
            lastDirectionTime = Time.realtimeSinceStartup;
            return true;
        }
    }

    private IEnumerator ISelect(int directionType)
    {
        var isFirst = true;
        while (true)
        {
            if (isFirst)
            {
                isFirst = false;
                // The first pass moves immediately and does not touch the gate, so a short tap
                // still moves one step.
                Select(directionType);
            }
            else
            {
                if (CheckDirectionIntertable())
                {
                    Select(directionType);
                }
            }
            yield return new UnityEngine.WaitForSeconds(DIRECTION_INTERVALE);
        }
    }

    private void Select(int directionType)
    {
        PadSelectItemAbstract nextItem = null;
        // 1 is left, 2 is right, 3 is up and 4 is down; any other code leaves nextItem null and
        // nothing changes.
        switch (directionType)
        {
            case 1:
                nextItem = currentSelectItem.leftItem;
                break;
            case 2:
                nextItem = currentSelectItem.rightItem;
                break;
            case 3:
                nextItem = currentSelectItem.upItem;
                break;
            case 4:
                nextItem = currentSelectItem.downItem;
                break;
        }

        // A missing neighbour keeps the current selection, so movement stops at the edges of the
        // grid.
        if (nextItem)
        {
            currentSelectItem.Deselect();
            nextItem.Select();
            currentSelectItem = nextItem;
        }
    }
}
