/*
 * Per-clip flip flags; SpineSkeletonFlipClip clones them into each playable it creates.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipBehaviour : PlayableBehaviour
{
    public bool flipX;
    public bool flipY;
}
