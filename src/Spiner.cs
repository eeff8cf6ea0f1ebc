/*
 * Keeps a per-track record of the last requested animation name and forwards play requests to
 * whichever Spine component, SkeletonAnimation or SkeletonGraphic, sits on the same GameObject;
 * either, both or neither may be present. Awake calls Reset to build the record and look up both
 * components, so SetAnimation does nothing before that.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Spine 控制器
/// </summary>
public class Spiner : MonoBehaviour
{
    /// <summary>
    /// 骨骼管理
    /// 模型
    /// </summary>
    protected SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// 骨骼管理器
    /// UI
    /// </summary>
    protected SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// 当前的动画
    /// </summary>
    Dictionary<int, string> dictCurrentAnimations;

    protected virtual void Awake()
    {
        Reset();
    }

    protected void Reset()
    {
        dictCurrentAnimations = new Dictionary<int, string>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonGraphic = GetComponent<SkeletonGraphic>();
    }

    public virtual void SetAnimation(string animationName, bool loop = true, int track = 0, bool allowRepeat = false)
    {
        // The record is null until Reset runs, so calls made before Awake are dropped.
        if (dictCurrentAnimations == null)
        {
            return;
        }

        //不允许重复播放
        if (!allowRepeat)
        {
            //最好检查一下对应通道Track动作，是否相同，相同就退出
            if (dictCurrentAnimations.ContainsKey(track))
            {
                // Requesting "walk" on track 0 twice plays it once unless allowRepeat is true.
                if (dictCurrentAnimations[track] == animationName)
                {
                    return;
                }
            }
        }

        // If a present component has no AnimationState yet, the request is neither recorded nor
        // played.
        if (skeletonAnimation != null)
        {
            if (skeletonAnimation.AnimationState == null)
            {
                return;
            }
        }

        if (skeletonGraphic != null)
        {
            if (skeletonGraphic.AnimationState == null)
            {
                return;
            }
        }


        //当前动画
        dictCurrentAnimations[track] = animationName;

        // The name is recorded before playing, so it stays stored even if the play call throws.
        if (skeletonAnimation != null)
        {
            try
            {
                skeletonAnimation.AnimationState.SetAnimation(track, animationName, loop);
            }
            catch (System.Exception ex)
            {
                // An exception whose text mentions "mouth" plays a fallback on the mouth track;
                // any other exception is swallowed.
                if (ex.ToString().Contains("mouth"))
                {
                    SetAnimation("mouth_open_neutral", true, SpineUnit.TRACK_MOUTH);
                }
            }

        }

        if (skeletonGraphic != null)
        {
            // This call has no try, so its exceptions reach the caller.
            skeletonGraphic.AnimationState.SetAnimation(track, animationName, loop);
        }
    }
    /// <summary>
    /// 获取当前通道正在播放的动作名字
    /// </summary>
    /// <param name="track">通道</param>
    /// <returns>通道下的动作名</returns>
    public string GetAnimation(int track)
    {
        // A track never set returns an empty string.
        if (!dictCurrentAnimations.ContainsKey(track))
        {
            return string.Empty;
        }
        return dictCurrentAnimations[track];
    }
}
