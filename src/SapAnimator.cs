/*
 * Plays pose-based animations on the child transforms of its object and saves and loads their
 * definitions as JSON. Editable AnimationData lists child paths and their poses.
 * BuildOptimizedAnimations turns them into OptimizedAnimationData keyed by name, with each path
 * resolved to a Transform, and playback reads only that map, so every edit is followed by a
 * rebuild. PlaybackPoses steps through pose indices with AnimatePoseChange, and priorities decide
 * which playing animations are stopped and which one holds each transform in transformLocks.
 * SapAnimatorDataManager stores one file per key under the streaming assets folder.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.IO;
using System;
using UnityEngine.Networking;


/// <summary>
/// Lets Awake, and with it the first load, run in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class SapAnimator : MonoBehaviour


{
    /// <summary>
    /// Editable, serialized source data; changes made here reach playback only after
    /// BuildOptimizedAnimations runs.
    /// </summary>
    public List<AnimationData> animations = new List<AnimationData>();
    /// <summary>
    /// Used by SaveKey. Because the field is serialized, a stored value is kept, and Awake fills it
    /// from the object's name only while it is empty.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string originalPrefabName;

    /// <summary>
    /// Invoked at the end of PlaybackPoses after its pose loop finishes. Playback with fewer than
    /// two poses, or one ended by StopCoroutine, ends without invoking it.
    /// </summary>
    public Action onAnimationComplete;

    /// <summary>
    /// Runtime copy of animations keyed by name, rebuilt from scratch by BuildOptimizedAnimations.
    /// When two entries share a name, the later one replaces the earlier.
    /// </summary>
    private Dictionary<string, OptimizedAnimationData> optimizedAnimations = new Dictionary<string, OptimizedAnimationData>();
    /// <summary>
    /// Maps each transform to the playing animation that currently claims it. UpdateTransformLocks
    /// sets entries, and RemoveAnimationFromLocks and the stop methods clear them.
    /// </summary>
    private Dictionary<Transform, OptimizedAnimationData> transformLocks = new Dictionary<Transform, OptimizedAnimationData>();
    /// <summary>
    /// Stores path-to-Transform results from transform.Find. Only successful lookups are stored,
    /// and entries are never removed.
    /// </summary>
    private Dictionary<string, Transform> transformCache = new Dictionary<string, Transform>();
    /// <summary>
    /// One animation as edited and saved: child paths with their poses, timings in seconds, a loop
    /// flag and a priority.
    /// </summary>
    [Serializable]
    public class AnimationData
    {
        public string animationName = "Animation";
        public List<SapPose.ObjectPoseData> objectPoses = new List<SapPose.ObjectPoseData>();
        /// <summary>
        /// Seconds for each step between consecutive poses in PlaybackPoses.
        /// </summary>
        public float animationDuration = 0.5f;
        /// <summary>
        /// Seconds for the first move from the current pose into pose 0. ApplyPoseForAnimation also
        /// uses it.
        /// </summary>
        public float startTransitionDuration = 0.1f;
        public bool loopPlayback = false;
        public bool isOverwriteMode = false;
        [NonSerialized] // Не сохраняется в JSON
        public float weight = 1f;
        public bool isPlaying = false;
        /// <summary>
        /// Compared in StopConflictingAnimations and UpdateTransformLocks, where an equal or higher
        /// value takes over.
        /// </summary>
        public int priority = 0;
        [NonSerialized] // Не сохраняется в JSON
        public Coroutine coroutine;
    }

    /// <summary>
    /// Root object of the JSON file, because JsonUtility serializes objects rather than bare lists.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public List<AnimationData> animations = new List<AnimationData>();
        public string version = "1.0";
    }

    /// <summary>
    /// Playback form of an animation: the same settings as AnimationData, with paths resolved to
    /// Transforms and poses copied into arrays.
    /// </summary>
    [Serializable]
    public class OptimizedAnimationData
    {
        public string animationName;
        public float animationDuration;
        public float startTransitionDuration;
        public bool loopPlayback;
        public bool isOverwriteMode;
        public float weight = 1f;
        public bool isPlaying;
        public int priority;
        /// <summary>
        /// One entry per child path that resolved; paths not found under the object are dropped.
        /// </summary>
        public TransformData[] transformData;
        /// <summary>
        /// Handle of the running PlaybackPoses coroutine, kept so StopAnimation can stop it.
        /// </summary>
        public Coroutine coroutine;
    }
    [Serializable]
    public class TransformData
    {
        public Transform transform;
        public PoseData[] poses;
    }
    /// <summary>
    /// Values applied as localPosition, localRotation and localScale.
    /// </summary>
    [Serializable]
    public class PoseData
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
    }

    /// <summary>
    /// Save and load use the same key. For example, an object named Door with no stored name gives
    /// SapAnimator_Door.
    /// </summary>
    private string SaveKey => "SapAnimator_" + (string.IsNullOrEmpty(originalPrefabName)
        ? this.gameObject.name
        : originalPrefabName);
    /// <summary>
    /// Fills the name used by SaveKey before InitializeAnimations loads by that key.
    /// </summary>
    private void Awake()
    {
        if (string.IsNullOrEmpty(originalPrefabName))
        {
            originalPrefabName = gameObject.name;
        }
        if (!isInitialized)
        {
            InitializeAnimations();
        }
    }

    /// <summary>
    /// Makes InitializeAnimations run its body only once.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Builds playback data from the serialized list first, so animations can play before or
    /// without a saved file. If loading returns data, that data then replaces the list.
    /// </summary>
    private void InitializeAnimations()
    {
        if (isInitialized) return;

        BuildOptimizedAnimations();

        // Загрузка данных для разных платформ
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // On WebGL, streaming assets can only be read through a web request, so the load runs
            // as a coroutine and finishes on a later frame.
            StartCoroutine(LoadFromStreamingAssetsWebGL());
        }
        else
        {
            // The callback runs before LoadData returns; a null result keeps the serialized
            // animations.
            SapAnimatorDataManager.LoadData(SaveKey, loadedAnimations =>
            {
                if (loadedAnimations != null)
                {
                    this.animations = loadedAnimations;
                    BuildOptimizedAnimations();
                    // Rebuilt entries copy isPlaying and isOverwriteMode from the loaded data, so
                    // these are cleared and any old locks are dropped.
                    ResetPlaybackFlags();
                }
            });
        }

        // Set even while a WebGL load is still pending.
        isInitialized = true;
    }

    /// <summary>
    /// Replaces this component's animations with another's, so later edits on one side do not
    /// affect the other; a null argument changes nothing. Nothing is written to disk here.
    /// </summary>
    public void CopyAnimationDataFrom(SapAnimator other)
    {
        if (other == null) return;

        // Глубокое копирование через JSON
        var otherData = new SaveData { animations = other.animations };
        // weight and coroutine are NonSerialized, so their values are not carried across.
        var json = JsonUtility.ToJson(otherData);
        var copiedData = JsonUtility.FromJson<SaveData>(json);

        this.animations = copiedData.animations;
        BuildOptimizedAnimations();
    }

    /// <summary>
    /// Discards and recreates every playback entry from the editable list, resolving each target
    /// path through GetCachedTransform. Pose counts per child are kept as they are, so children in
    /// one animation can hold different numbers of poses.
    /// </summary>
    private void BuildOptimizedAnimations()
    {
        optimizedAnimations.Clear();

        foreach (var anim in animations)
        {
            var optimizedAnim = new OptimizedAnimationData
            {
                animationName = anim.animationName,
                animationDuration = anim.animationDuration,
                startTransitionDuration = anim.startTransitionDuration,
                loopPlayback = anim.loopPlayback,
                isOverwriteMode = anim.isOverwriteMode,
                isPlaying = anim.isPlaying,
                priority = anim.priority,
                weight = anim.weight
            };

            var transformDataList = new List<TransformData>();

            foreach (var objectPose in anim.objectPoses)
            {
                var transform = GetCachedTransform(objectPose.targetPath);
                // Paths that no longer resolve are skipped, so the animation still plays on the
                // children that exist.
                if (transform == null) continue;

                var transformData = new TransformData
                {
                    transform = transform,
                    poses = new PoseData[objectPose.poses.Count]
                };

                // Copies position, rotation and scale into the playback type, which has no name
                // field.
                for (int i = 0; i < objectPose.poses.Count; i++)
                {
                    var pose = objectPose.poses[i];
                    transformData.poses[i] = new PoseData
                    {
                        position = pose.position,
                        rotation = pose.rotation,
                        scale = pose.scale
                    };
                }

                transformDataList.Add(transformData);
            }

            optimizedAnim.transformData = transformDataList.ToArray();
            // Assigning through the indexer lets a later animation with the same name overwrite
            // the earlier one instead of throwing.
            optimizedAnimations[anim.animationName] = optimizedAnim;
        }
    }
    /// <summary>
    /// Handles the reply the same way as the callback in InitializeAnimations, but only after the
    /// web request completes.
    /// </summary>
    private IEnumerator LoadFromStreamingAssetsWebGL()
    {
        yield return SapAnimatorDataManager.LoadDataAsync(SaveKey, loadedAnimations =>
        {
            if (loadedAnimations != null)
            {
                this.animations = loadedAnimations;
                BuildOptimizedAnimations();
                ResetPlaybackFlags();
            }
        });
    }
    /// <summary>
    /// Clears the playback state that a rebuild copies from loaded data, along with every transform
    /// lock, without stopping any coroutine.
    /// </summary>
    private void ResetPlaybackFlags()
    {
        foreach (var anim in optimizedAnimations.Values)
        {
            anim.isPlaying = false;
            anim.isOverwriteMode = false;
            anim.coroutine = null;
        }
        transformLocks.Clear();
    }

    /// <summary>
    /// Returns null for a null or empty path without calling Find. A failed lookup is not cached,
    /// so it is tried again on the next rebuild.
    /// </summary>
    private Transform GetCachedTransform(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;

        if (!transformCache.TryGetValue(path, out Transform cachedTransform))
        {
            // Find takes slash-separated names relative to this object, the format that
            // GetRelativePath produces.
            cachedTransform = transform.Find(path);
            if (cachedTransform != null)
            {
                transformCache[path] = cachedTransform;
            }
        }

        return cachedTransform;
    }

    /// <summary>
    /// Each new entry has the default name Animation, so while two such entries exist only the
    /// later one is in the playback map.
    /// </summary>
    public void AddNewAnimation()
    {
        animations.Add(new AnimationData());
        BuildOptimizedAnimations();
        SaveAllData();
    }

    /// <summary>
    /// Indices out of range are ignored. Playback is stopped by name before removal, because after
    /// the rebuild the entry is no longer in the map.
    /// </summary>
    public void RemoveAnimation(int index)
    {
        if (index >= 0 && index < animations.Count)
        {
            var anim = animations[index];
            StopAnimation(anim.animationName);
            animations.RemoveAt(index);
            BuildOptimizedAnimations();
            SaveAllData();
        }
    }

    /// <summary>
    /// Registers a child by its path relative to this object; a path already present is not added
    /// again.
    /// </summary>
    public void AddObjectToAnimation(AnimationData anim, GameObject obj)
    {
        string path = GetRelativePath(obj.transform, transform);
        if (!anim.objectPoses.Exists(op => op.targetPath == path))
        {
            anim.objectPoses.Add(new SapPose.ObjectPoseData { targetPath = path });
            SaveAllData();
            BuildOptimizedAnimations();
        }
    }

    /// <summary>
    /// Walks up from child, prefixing each parent's name, and stops at parent, whose name is left
    /// out. For example, Hand under Arm under this object gives Arm/Hand. If parent is not an
    /// ancestor, the walk reaches the scene root and includes its name.
    /// </summary>
    private string GetRelativePath(Transform child, Transform parent)
    {
        string path = child.name;
        Transform current = child.parent;
        while (current != null && current != parent)
        {
            path = current.name + "/" + path;
            current = current.parent;
        }
        return path;
    }

    /// <summary>
    /// Records the current local transform of every registered child as a new pose, then saves.
    /// </summary>
    public void SavePoseForAnimation(AnimationData anim)
    {
        SapPose.SavePoseForAnimation(ref anim, transform);
        SaveAllData();
        BuildOptimizedAnimations();
    }

    /// <summary>
    /// Removes the given index from every child's pose list that is long enough to have it, then
    /// saves.
    /// </summary>
    public void RemovePoseForAnimation(AnimationData anim, int poseIndex)
    {
        SapPose.RemovePoseForAnimation(ref anim, poseIndex);
        SaveAllData();
        BuildOptimizedAnimations();
    }

    /// <summary>
    /// Moves the children to one pose over startTransitionDuration. This coroutine is not stored on
    /// the animation and isPlaying is not set, so StopAnimation does not halt it.
    /// </summary>
    public void ApplyPoseForAnimation(AnimationData anim, int poseIndex)
    {
        StopConflictingAnimations(anim.animationName);
        StartCoroutine(AnimatePoseChange(anim.animationName, poseIndex, anim.startTransitionDuration));
    }
    /// <summary>
    /// Passes the stored priority, so the priority stays unchanged.
    /// </summary>
    public void PlayAllPosesForAnimation(AnimationData anim)
    {
        PlayAnimation(anim.animationName, anim.priority);
    }

    /// <summary>
    /// Stops every running playback coroutine and releases all locks, leaving the transforms where
    /// they are.
    /// </summary>
    public void StopAllAnimations()
    {
        foreach (var anim in optimizedAnimations.Values)
        {
            if (anim.coroutine != null)
            {
                StopCoroutine(anim.coroutine);
            }
            anim.isPlaying = false;
            anim.coroutine = null;
        }
        transformLocks.Clear();
    }

    public void StopAllAnimationsForAnimation(AnimationData anim)
    {
        StopAnimation(anim.animationName);
    }

    /// <summary>
    /// Flips the flag on the editable entry and, if a playback entry has that name, mirrors it
    /// there without a rebuild.
    /// </summary>
    public void ToggleOverwriteModeForAnimation(AnimationData anim)
    {
        anim.isOverwriteMode = !anim.isOverwriteMode;
        if (optimizedAnimations.TryGetValue(anim.animationName, out var optimizedAnim))
        {
            optimizedAnim.isOverwriteMode = anim.isOverwriteMode;
        }
    }

    /// <summary>
    /// Replaces an existing pose with the current local transforms, then leaves overwrite mode and
    /// saves.
    /// </summary>
    public void OverwritePoseForAnimation(AnimationData anim, int poseIndex)
    {
        SapPose.OverwritePoseForAnimation(ref anim, poseIndex, transform);
        anim.isOverwriteMode = false;
        SaveAllData();
        BuildOptimizedAnimations();
    }

    /// <summary>
    /// Ignored when the name is unknown or already playing. The default -1 keeps the stored
    /// priority; any other value replaces it, so PlayAnimation("Open", 3) sets priority 3 before
    /// conflicts are checked.
    /// </summary>
    public void PlayAnimation(string animationName, int priority = -1)
    {
        if (!optimizedAnimations.TryGetValue(animationName, out var anim) || anim.isPlaying) return;

        anim.priority = priority == -1 ? anim.priority : priority;
        StopConflictingAnimations(animationName);

        anim.isPlaying = true;
        anim.coroutine = StartCoroutine(PlaybackPoses(anim));
        UpdateTransformLocks(anim);
    }


    /// <summary>
    /// Unknown names are ignored. Stopping the coroutine leaves the transforms at their current
    /// in-between values.
    /// </summary>
    public void StopAnimation(string animationName)
    {
        if (optimizedAnimations.TryGetValue(animationName, out var anim))
        {
            if (anim.coroutine != null)
            {
                StopCoroutine(anim.coroutine);
            }
            anim.isPlaying = false;
            anim.coroutine = null;
            RemoveAnimationFromLocks(anim);
        }
    }

    /// <summary>
    /// Stops each other playing animation that shares at least one transform with the named one and
    /// has equal or lower priority. Example: A has priority 2 and B has priority 1, and both move
    /// Door. Starting B leaves A running, while starting A stops B.
    /// </summary>
    private void StopConflictingAnimations(string newAnimationName)
    {
        if (!optimizedAnimations.TryGetValue(newAnimationName, out var newAnim)) return;

        // StopAnimation changes only entry fields and transformLocks, not this dictionary, so
        // enumerating it here stays valid.
        foreach (var playingAnim in optimizedAnimations.Values)
        {
            if (playingAnim.isPlaying && playingAnim != newAnim &&
                HasTransformConflict(playingAnim, newAnim) &&
                playingAnim.priority <= newAnim.priority)
            {
                StopAnimation(playingAnim.animationName);
            }
        }
    }

    /// <summary>
    /// Collects a's transforms into a set, then returns true at the first transform of b found in
    /// it. An animation with no resolved transforms conflicts with nothing.
    /// </summary>
    private bool HasTransformConflict(OptimizedAnimationData a, OptimizedAnimationData b)
    {
        var aTransforms = new HashSet<Transform>();
        foreach (var t in a.transformData)
        {
            aTransforms.Add(t.transform);
        }

        foreach (var t in b.transformData)
        {
            if (aTransforms.Contains(t.transform))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Claims each transform of anim unless the animation already holding it has strictly higher
    /// priority; an equal priority lets the newer animation take the lock. Destroyed or missing
    /// transforms are skipped.
    /// </summary>
    private void UpdateTransformLocks(OptimizedAnimationData anim)
    {
        foreach (var transformData in anim.transformData)
        {
            var transform = transformData.transform;
            if (transform == null) continue;

            if (!transformLocks.TryGetValue(transform, out var existingLock) ||
                existingLock.priority <= anim.priority)
            {
                transformLocks[transform] = anim;
            }
        }
    }

    /// <summary>
    /// Keys are gathered first, because removing from a Dictionary while enumerating it throws
    /// InvalidOperationException.
    /// </summary>
    private void RemoveAnimationFromLocks(OptimizedAnimationData anim)
    {
        var keysToRemove = new List<Transform>();
        foreach (var kvp in transformLocks)
        {
            if (kvp.Value == anim)
                keysToRemove.Add(kvp.Key);
        }

        foreach (var key in keysToRemove)
        {
            transformLocks.Remove(key);
        }
    }

    /// <summary>
    /// True only when another holder has strictly higher priority than anim; an unlocked transform
    /// or an equal priority gives false.
    /// </summary>
    private bool IsTransformLocked(Transform transform, OptimizedAnimationData anim)
    {
        return transformLocks.TryGetValue(transform, out var lockedAnim) &&
               lockedAnim.priority > anim.priority;
    }

    /// <summary>
    /// Moves into pose 0 over startTransitionDuration, then to each further index over
    /// animationDuration. With loopPlayback it returns to pose 0 and repeats. Example with three
    /// poses and looping: 0, 1, 2, 0, 1, 2, 0 and so on; without looping it ends on pose 2.
    /// </summary>
    private IEnumerator PlaybackPoses(OptimizedAnimationData anim)
    {
        int maxPoseCount = CalculateMaxPoseCount(anim);
        if (maxPoseCount == 0)
        {
            anim.isPlaying = false;
            yield break;
        }

        yield return AnimatePoseChange(anim.animationName, 0, anim.startTransitionDuration);

        // A single pose is approached once, even when looping is on.
        if (maxPoseCount == 1)
        {
            anim.isPlaying = false;
            yield break;
        }

        do
        {
            for (int i = 1; i < maxPoseCount; i++)
            {
                yield return AnimatePoseChange(anim.animationName, i, anim.animationDuration);
            }

            // Returning to pose 0 inside the loop makes the next round start from pose 0 instead
            // of jumping there.
            if (anim.loopPlayback)
            {
                yield return AnimatePoseChange(anim.animationName, 0, anim.animationDuration);
            }

        } while (anim.loopPlayback && anim.isPlaying);

        // Reached when the loop ends; releases this animation's locks and then notifies listeners.
        anim.isPlaying = false;
        RemoveAnimationFromLocks(anim);
        onAnimationComplete?.Invoke();
    }


    /// <summary>
    /// Looks the animation up by name, so it acts on the current playback entry. Start values are
    /// read when the step begins, so each move starts from wherever the child is at that moment.
    /// </summary>
    private IEnumerator AnimatePoseChange(string animationName, int poseIndex, float duration)
    {
        if (!optimizedAnimations.TryGetValue(animationName, out var anim))
            yield break;

        var animationData = new List<TransformAnimationData>();

        foreach (var transformData in anim.transformData)
        {
            // A child whose pose list does not reach poseIndex is left where it is for this step.
            if (transformData.transform == null || poseIndex >= transformData.poses.Length)
                continue;

            var pose = transformData.poses[poseIndex];
            var transform = transformData.transform;

            animationData.Add(new TransformAnimationData
            {
                transform = transform,
                startPosition = transform.localPosition,
                startRotation = transform.localRotation,
                startScale = transform.localScale,
                targetPosition = pose.position,
                targetRotation = pose.rotation,
                targetScale = pose.scale
            });
        }

        if (animationData.Count == 0)
            yield break;

        float elapsedTime = 0f;
        // A zero or negative duration skips the loop below, and the final assignment snaps
        // straight to the target.
        float inverseDuration = duration > 0 ? 1f / duration : 0f;
        int dataCount = animationData.Count;

        while (elapsedTime < duration)
        {
            // Example: a duration of 0.5 with 0.1-second frames gives t of roughly 0, 0.2, 0.4,
            // 0.6 and 0.8, then the loop ends.
            float t = elapsedTime * inverseDuration;

            for (int i = 0; i < dataCount; i++)
            {
                var data = animationData[i];
                data.transform.localPosition = Vector3.Lerp(data.startPosition, data.targetPosition, t);
                data.transform.localRotation = Quaternion.Lerp(data.startRotation, data.targetRotation, t);
                data.transform.localScale = Vector3.Lerp(data.startScale, data.targetScale, t);
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Sets the targets exactly, because t stays below 1 inside the loop.
        for (int i = 0; i < dataCount; i++)
        {
            var data = animationData[i];
            data.transform.localPosition = data.targetPosition;
            data.transform.localRotation = data.targetRotation;
            data.transform.localScale = data.targetScale;
        }
    }

    /// <summary>
    /// Returns the length of the longest pose list among resolved children. AnimatePoseChange skips
    /// the shorter lists at higher indices.
    /// </summary>
    private int CalculateMaxPoseCount(OptimizedAnimationData anim)
    {
        int maxCount = 0;
        foreach (var transformData in anim.transformData)
        {
            if (transformData.poses.Length > maxCount)
                maxCount = transformData.poses.Length;
        }
        return maxCount;
    }

    /// <summary>
    /// False when no playback entry has this name or the entry has at most one pose.
    /// </summary>
    public bool HasMultiplePoses(AnimationData anim)
    {
        return optimizedAnimations.TryGetValue(anim.animationName, out var optimizedAnim) &&
               CalculateMaxPoseCount(optimizedAnim) > 1;
    }

    /// <summary>
    /// Writes the editable list under SaveKey, then rebuilds the playback data, which recreates
    /// every entry in the map.
    /// </summary>
    public void SaveAllData()
    {
        SapAnimatorDataManager.SaveData(SaveKey, animations);
        BuildOptimizedAnimations();
    }

    /// <summary>
    /// Returns null for an unknown name.
    /// </summary>
    public OptimizedAnimationData GetOptimizedAnimation(string animationName)
    {
        optimizedAnimations.TryGetValue(animationName, out var anim);
        return anim;
    }

    public bool TryGetOptimizedAnimation(string animationName, out OptimizedAnimationData anim)
    {
        return optimizedAnimations.TryGetValue(animationName, out anim);
    }

    /// <summary>
    /// Holds the start and target values for one child during one AnimatePoseChange step.
    /// </summary>
    private struct TransformAnimationData
    {
        public Transform transform;
        public Vector3 startPosition;
        public Quaternion startRotation;
        public Vector3 startScale;
        public Vector3 targetPosition;
        public Quaternion targetRotation;
        public Vector3 targetScale;
    }

}

/// <summary>
/// Stores one JSON file per save key in the streaming assets folder. Both loaders report a missing
/// or unusable result by passing null to the callback.
/// </summary>
public static class SapAnimatorDataManager
{
    public static void SaveData(string saveKey, List<SapAnimator.AnimationData> animations)
    {
        // For example, the key SapAnimator_Door becomes SapAnimator_Door.json in that folder.
        // Errors from creating the directory or writing the file are not caught here, so they
        // reach the caller.
        string filePath = Path.Combine(Application.streamingAssetsPath, saveKey + ".json");

        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(filePath, JsonUtility.ToJson(new SapAnimator.SaveData { animations = animations }));
        Debug.Log("Данные сохранены: " + filePath);
    }

    /// <summary>
    /// Reads the file synchronously, and the callback runs before the method returns. On WebGL it
    /// reports null at once, because there the file has to be fetched with LoadDataAsync.
    /// </summary>
    public static void LoadData(string saveKey, Action<List<SapAnimator.AnimationData>> onLoadComplete)
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, saveKey + ".json");

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            Debug.LogWarning("Loading from StreamingAssets on WebGL requires a coroutine. This method is synchronous. Please use LoadDataAsync.");
            onLoadComplete?.Invoke(null);
            return;
        }

        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            var loadedData = JsonUtility.FromJson<SapAnimator.SaveData>(json);
            // JSON that does not produce a root with a list is reported as null, the same as a
            // missing file.
            if (loadedData != null && loadedData.animations != null)
            {
                Debug.Log("Данные загружены: " + filePath);
                onLoadComplete?.Invoke(loadedData.animations);
            }
            else
            {
                Debug.LogWarning("Файл пуст или содержит некорректный JSON: " + filePath);
                onLoadComplete?.Invoke(null);
            }
        }
        else
        {
            Debug.LogWarning("Файл не найден: " + filePath);
            onLoadComplete?.Invoke(null);
        }
    }

    /// <summary>
    /// Fetches the file with UnityWebRequest, which can read the URL form that the streaming assets
    /// path has on WebGL. A failed request is logged and reported as null, and the using block
    /// disposes the request.
    /// </summary>
    public static IEnumerator LoadDataAsync(string saveKey, Action<List<SapAnimator.AnimationData>> onLoadComplete)
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, saveKey + ".json");

        using (UnityWebRequest request = UnityWebRequest.Get(filePath))
        {
            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                string json = request.downloadHandler.text;
                var loadedData = JsonUtility.FromJson<SapAnimator.SaveData>(json);

                if (loadedData != null && loadedData.animations != null)
                {
                    Debug.Log("Данные загружены (WebGL): " + filePath);
                    onLoadComplete?.Invoke(loadedData.animations);
                }
                else
                {
                    Debug.LogWarning("Файл пуст или содержит некорректный JSON (WebGL): " + filePath);
                    onLoadComplete?.Invoke(null);
                }
            }
            else
            {
                Debug.LogError("Ошибка загрузки JSON (WebGL): " + request.error);
                onLoadComplete?.Invoke(null);
            }
        }
    }
}
