using UnityEngine;

using Vector3 = UnityEngine.Vector3;

using System.Collections.Generic;

/// <summary>
/// A reusable preset list that GGTween merges after its own custom tweens.
/// </summary>
public class GGTweenAsset : ScriptableObject
{
    //List of preset tweens.
    public List<GGTweenData> tweens;
}

/// <summary>
/// invokeType picks the pointer event, and invokeId is matched by Run.
/// </summary>
[System.Serializable]
public class GGTweenData
{
    public InvokeType invokeType;

    //invokeId if required, used by run
    public string invokeId;

    public TweenType tweenType;

    //LeanTween easeType
    public LeanTweenType easingType;

    //Used for Scale/Move/RotationDirection
    public Vector3 to;

    //Used for Scale/Move/RotationDirection
    public Vector3 from;

    //Used for Canvas Aplha FadeIn
    public float alphaFrom;

    //Used for Canvas Alpha FadeOut
    public float alphaTo;

    /// <summary>
    /// Duration in seconds. Delay holds the start back by that many seconds.
    /// </summary>
    public float time;

    public float delay;
}
