/*
 * Timeline clip whose template, edited in the inspector, is cloned into each created playable.
 * ClipCaps.None turns off blending, looping, speed and extrapolation for these clips.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class SpineSkeletonFlipClip : PlayableAsset, ITimelineClipAsset
{
    public SpineSkeletonFlipBehaviour template = new SpineSkeletonFlipBehaviour ();
    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable (PlayableGraph graph, GameObject owner)
    {
        return ScriptPlayable<SpineSkeletonFlipBehaviour>.Create (graph, template);
    }
}
