/*
 * Plays LeanTween animations on this GameObject from a list that Awake builds out of the inline
 * custom tweens followed by each preset asset's tweens. Pointer down, up and exit events start
 * every entry whose invokeType matches, while Run starts only the first entry with the given
 * invokeId. Scale, move and rotate tween the transform between two vectors, and the alpha case
 * fades a CanvasGroup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using Vector3 = UnityEngine.Vector3;

using System;
using System.Collections.Generic;

public enum TweenType
{
    Scale,
    Move,
    Rotate,
    Aplha
}

public enum InvokeType
{
    PointerUp,
    PointerDown,
    PointerExit,
    Start,
    End
}

public class GGTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    //List of pre-build tween assests.
    public List<GGTweenAsset> tweenAssets;

    //List of custom tween data.
    public List<GGTweenData> customTweens;

    private List<GGTweenData> tweenData;

    /// <summary>
    /// Custom tweens are added before asset tweens, so a custom entry wins when Run matches an id
    /// that appears in both.
    /// </summary>
    private void Awake()
    {
        List<GGTweenData> list = new List<GGTweenData>();
        list.AddRange(customTweens);

        foreach (GGTweenAsset asset in tweenAssets)
        {
            list.AddRange(asset.tweens);
        }

        tweenData = list;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Tween(InvokeType.PointerDown);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tween(InvokeType.PointerExit);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Tween(InvokeType.PointerUp);
    }

    public void Run(string id, Action onComplete = null)
    {
        if(tweenData == null)
        {
            return;
        }
        // Returns quietly if Awake has not built the list yet.
        foreach (GGTweenData data in tweenData)
        {
            if (data.invokeId.Equals(id))
            {
                LTDescr d = StartTweening(data);
                // When no tween started, the callback runs at once, so callers waiting on it still
                // proceed.
                if(onComplete != null)
                {
                    if(d == null)
                    {
                        onComplete();
                    }
                    else
                    {
                        d.setOnComplete(onComplete);
                    }
                    
                }
                break;
            }
        }
    }

    private void Tween(InvokeType invokeType)
    {
        foreach (GGTweenData data in tweenData)
        {
            if (data.invokeType.Equals(invokeType))
            {
                StartTweening(data);
            }
        }
    }

    private LTDescr StartTweening(GGTweenData tween)
    {
        try
        {
            // Returns null without tweening when the running count is within five of LeanTween's
            // simultaneous limit, or when the setup throws.
            if (LeanTween.tweensRunning < LeanTween.maxSimulataneousTweens - 5)
            {
                LTDescr d = null;
                switch (tween.tweenType)
                {
                    case TweenType.Scale:
                        // Each tween starts from tween.from after the delay, rather than from the
                        // object's current state.
                        d = LeanTween.scale(gameObject, tween.to, tween.time).setDelay(tween.delay).setEase(tween.easingType).setFrom(tween.from);
                        break;
                    case TweenType.Move:
                        d = LeanTween.move(gameObject, tween.to, tween.time).setDelay(tween.delay).setEase(tween.easingType).setFrom(tween.from);
                        break;
                    case TweenType.Rotate:
                        d = LeanTween.rotate(gameObject, tween.to, tween.time).setDelay(tween.delay).setEase(tween.easingType).setFrom(tween.from);
                        break;
                    case TweenType.Aplha:
                        CanvasGroup cg = gameObject.GetComponent<CanvasGroup>();
                        // A CanvasGroup is added on the first alpha tween and reused after that.
                        if(cg == null)
                        {
                            cg = gameObject.AddComponent<CanvasGroup>();
                        }
                        d = LeanTween.alphaCanvas(cg, tween.alphaTo, tween.time).setDelay(tween.delay).setEase(tween.easingType).setFrom(tween.alphaFrom);
                        break;
                }
                return d;
            }
            return null;
        }
        catch
        {
            return null;
        }
    }
}
