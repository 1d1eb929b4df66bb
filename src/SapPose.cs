/*
 * Defines the saved pose format and the edits made to it. Each registered child path owns its own
 * list of poses, and a pose index stands for the same step across all those lists. Capturing and
 * overwriting read each child's current local transform, found from a parent transform; removal
 * drops one index from every list long enough to have it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SapPose
{

    [Serializable]
    public class PoseData
    {
        public string name;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }

    [Serializable]
    public class ObjectPoseData
    {
        public string targetPath;
        public List<PoseData> poses = new List<PoseData>();
    }

    /// <summary>
    /// Appends one pose to each child that can be found, naming it from the list's size, so a list
    /// holding two poses gets Pose 3. Children that are not found get no pose, so their lists fall
    /// one step behind the others.
    /// </summary>
    public static void SavePoseForAnimation(ref SapAnimator.AnimationData anim, Transform parentTransform)
    {
        foreach (var objectPose in anim.objectPoses)
        {
            var transform = parentTransform.Find(objectPose.targetPath);
            if (transform != null)
            {
                var pose = new PoseData
                {
                    name = "Pose " + (objectPose.poses.Count + 1),
                    position = transform.localPosition,
                    rotation = transform.localRotation,
                    scale = transform.localScale
                };
                objectPose.poses.Add(pose);
            }
        }
    }

    /// <summary>
    /// Lists that are too short are left alone. A negative index passes the check and makes
    /// RemoveAt throw ArgumentOutOfRangeException.
    /// </summary>
    public static void RemovePoseForAnimation(ref SapAnimator.AnimationData anim, int poseIndex)
    {
        foreach (var objectPose in anim.objectPoses)
        {
            if (objectPose.poses.Count > poseIndex)
            {
                objectPose.poses.RemoveAt(poseIndex);
            }
        }
    }

    /// <summary>
    /// Replaces only poses that already exist. A child that is not found, or whose list does not
    /// reach the index, is skipped rather than extended.
    /// </summary>
    public static void OverwritePoseForAnimation(ref SapAnimator.AnimationData anim, int poseIndex, Transform parentTransform)
    {
        foreach (var objectPose in anim.objectPoses)
        {
            var transform = parentTransform.Find(objectPose.targetPath);
            if (transform != null && poseIndex < objectPose.poses.Count)
            {
                objectPose.poses[poseIndex] = new PoseData
                {
                    name = "Pose " + (poseIndex + 1),
                    position = transform.localPosition,
                    rotation = transform.localRotation,
                    scale = transform.localScale
                };
            }
        }
    }

    /// <summary>
    /// Same count as SapAnimator.CalculateMaxPoseCount, but taken over the saved lists, including
    /// paths that do not resolve.
    /// </summary>
    public static int CalculateMaxPoseCount(SapAnimator.AnimationData anim)
    {
        int maxCount = 0;
        foreach (var objectPose in anim.objectPoses)
        {
            if (objectPose.poses.Count > maxCount)
                maxCount = objectPose.poses.Count;
        }
        return maxCount;
    }
}
