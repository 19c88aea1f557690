/*
 * Snaps a horizontal ScrollRect so that one child sits under a center marker, with arrow buttons,
 * fling selection and an idle animation. When the scroll is slow, Update springs the content
 * toward targetButton; during a fast fling it tracks the child nearest the center and enlarges it.
 * OnValueChange switches between these modes by scroll speed and, when slowing, adopts the nearest
 * child as the new target. Target changes switch on the matching child's Toggle, clear menu
 * effects and re-arm a timed eat animation. Init must run before Update does anything, since it
 * fills distances.
 */
using System;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ScrollSnap : MonoBehaviour
{
    public Vector3 DebugScrollpos;
    public List<RectTransform> RectTransforms;
    public Transform Center;
    public ScrollRect ScrollRect;
    public Button LeftButton;
    public Button RightButton;
    private float[] distances;
    
    private bool isDragging;
    private int bttnDistance;
    private int currentButton;
    private int lastButtonNum;
    private bool isRunning;
    private bool isEnable;
    private int padding;
    private float velocity;
    private float changedTime;

    [SerializeField] 
    private int targetButton = 1;

    [SerializeField] 
    private Animator menuPlayer;

    private int calcButton;
    public int TargetButton
    {
        get => targetButton;
        set
        {
            // A real change restarts the one-second delay before the eat animation and records the
            // new index as currentButton.
            if (targetButton != value)
            {
                currentButton = value;
                changedTime = Time.time;
                waitTime = 1;
                showEatAnimation = true;
            }

            targetButton = value;
        }
    }

    public bool IsRunning => isRunning;

    public float moveSpeed;

    private bool showEatAnimation = true;

    private float waitTime = 0.2f;

    private float initialWaitTime = 2f;
    
    private Vector3 scale = new Vector3(0.0085f, 0.0085f, 0.0085f);
    
    public void Init(Transform center, ScrollRect scrollRect)
    {
        ScrollRect = scrollRect;
        
        Center = center;

        var childCount = ScrollRect.content.childCount;

        RectTransforms.Clear();
        
        for (int i = 0; i < childCount; i++)
        {
            RectTransforms.Add(ScrollRect.content.GetChild(i).GetComponent<RectTransform>());
        }
        
        distances = new float[RectTransforms.Count];

        isEnable = false;
        
        LeftButton.onClick.RemoveAllListeners();
        RightButton.onClick.RemoveAllListeners();
        
        LeftButton.onClick.AddListener(MoveLeft);
        RightButton.onClick.AddListener(MoveRight);
        
        // Stored as an absolute time, so the first eat animation waits at least two seconds after
        // Init.
        initialWaitTime += Time.time;

        ScrollRect.onValueChanged.AddListener(OnValueChange);
        ScrollRect.GetComponent<UI_InfiniteScroll>().Init();
    }

    private void MoveRight()
    {
        isRunning = false;
        // Mathf.Repeat wraps the index: with 5 children, 4 + 1 becomes 0, and in MoveLeft 0 - 1
        // becomes 4.
        TargetButton = (int)Mathf.Repeat(targetButton+1, RectTransforms.Count);

    }

    private void MoveLeft()
    {
        isRunning = false;
        TargetButton = (int)Mathf.Repeat(targetButton-1, RectTransforms.Count);
    }

    private void Update()
    {
        if (RectTransforms == null ||distances == null)
        {
            return;
        }

        if (Center == null)
        {
            return;
        }

        if (ScrollRect.velocity == Vector2.zero)
        {
            isRunning = false;
        }

        var centerX = RectTransformUtility.WorldToScreenPoint(null, Center.position).x;

        var targetX = RectTransformUtility.WorldToScreenPoint(null, RectTransforms[targetButton].transform.position).x;

        if (!isRunning)
        {
            // Spring step: speed is proportional to the screen-space offset, so with the target
            // 100 pixels right of center, moveSpeed is -1087.5 and the content moves left, slowing
            // as the gap closes.
            var moveToCenter = (targetX - centerX)*0.025f;

            moveSpeed = -moveToCenter*435f;
            
            ScrollRect.content.transform.Translate(Vector2.right*moveSpeed*Time.deltaTime);
        }
        else
        {
            var min = float.PositiveInfinity;
            var firstIndex = 0;

            for (int i = 0; i < RectTransforms.Count; i++)
            {
                // Distances are truncated to whole units, so children within the same unit tie and
                // the lowest index wins.
                distances[i] = (int)Mathf.Abs(Center.position.x - RectTransforms[i].transform.position.x);
                if (distances[i] < min)
                {
                    min = distances[i];
                    firstIndex = i;
                }
            }

            var minDistance = Mathf.Min(distances);

            if (minDistance == distances[firstIndex])
            {
                currentButton = firstIndex;

                ScaleUpAndScaleDown(firstIndex);
            }
        }

        // lastButtonNum starts at 0 and targetButton at 1, so the first Update switches on the
        // second child's Toggle.
        if (lastButtonNum != TargetButton)
        {
            RectTransforms[TargetButton].GetComponent<Toggle>().isOn = true;

            lastButtonNum = TargetButton;

            MonoSingleton<MenuPlayer>.Instance.ClearEffects();
        }
        
        // The animation fires once per target change, only after the wait, after the initial delay
        // and while in the menu; afterwards the wait becomes 8 seconds until the next change
        // re-arms it.
        if (showEatAnimation && Time.time > changedTime + waitTime && Time.time > initialWaitTime && Singleton<Events>.Instance.GameplayStatus == GameplayStatus.Menu)
        {
            changedTime = Time.time;
            waitTime = 8;
            MonoSingleton<MenuPlayer>.Instance.TriggerEatAnimation();
            showEatAnimation = false;
        }
    }

    public void OnValueChange(Vector2 normalizedPosition)
    {
        // Above 400 horizontal velocity the list counts as flung; below it, the nearest child
        // found during the fling becomes the target.
        if (Mathf.Abs(ScrollRect.velocity.x) > 400f)
        {
            isRunning = true;
        }

        else
        {
            isRunning = false;
            
            TargetButton = currentButton;
        }

        isEnable = true;
    }

    void ScaleUpAndScaleDown(int index)
    {
        for (int i = 0; i < RectTransforms.Count; i++)
        {
            if (i == index)
            {
                if (RectTransforms[i].localScale.x <= 1.2f)
                {
                    // Each frame adds a step of Lerp(0.0085, current, deltaTime * 0.5); at 60 fps
                    // and scale 1 that is about 0.017, applied until x passes 1.2. The other
                    // children shrink the same way down to 0.85.
                    RectTransforms[i].localScale += Vector3.Lerp(scale, RectTransforms[i].localScale, Time.deltaTime*0.5f);
                    
                }
            }
            else
            {
                if (RectTransforms[i].localScale.x >= 0.85f)
                {
                    RectTransforms[i].localScale -= Vector3.Lerp(scale, RectTransforms[i].localScale, Time.deltaTime*0.5f);
                } 
            }
        }
    }
}
