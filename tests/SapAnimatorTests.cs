/*
 * Checks SapAnimator's editing, saving, loading and playback through what a second animator sees
 * and where the child moves. Each new object named Door loads the earlier saved data in its Awake,
 * which is how the tests check that an edit was stored. The constructor points
 * Application.streamingAssetsPath at a fresh temporary folder, and Dispose deletes it, so no test
 * reads another's files. The helpers give each Door one child, Leaf, whose poses differ only in
 * local x.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SapAnimatorTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "SapAnimatorTests-" + Guid.NewGuid());

    public SapAnimatorTests()
    {
        Engine.Reset();
        // Set after Reset, which restores the default path.
        Application.streamingAssetsPath = _folder;
    }

    public void Dispose()
    {
        if (Directory.Exists(_folder))
        {
            Directory.Delete(_folder, true);
        }
    }

    [Fact]
    public void EditsAreSavedAndLoadedByTheNextDoor()
    {
        var animator = Door(out var leaf);
        var anim = Animation(animator, leaf, "Open", 0f, 2f);

        var loaded = Door(out _).animations.Single();
        Assert.Equal("Open", loaded.animationName);
        Assert.Equal("Leaf", loaded.objectPoses.Single().targetPath);
        Assert.Equal(new[] { 0f, 2f }, PosesX(loaded));

        // Poses were [0, 2]; removing pose 0 leaves [2], and overwriting pose 0 with the leaf at x
        // 5 gives [5], which a fresh Door already sees.
        animator.RemovePoseForAnimation(anim, 0);
        leaf.localPosition = new Vector3(5f, 0f, 0f);
        animator.OverwritePoseForAnimation(anim, 0);
        Assert.Equal(new[] { 5f }, PosesX(Door(out _).animations.Single()));

        animator.RemoveAnimation(0);
        Assert.Empty(Door(out _).animations);
    }

    [Fact]
    public void AwakeKeepsTheSetAnimationsWithoutAFileAndWebGLLoadsThroughItsFrames()
    {
        var kept = new GameObject("Door");
        // The object is inactive, so Awake waits for SetActive(true); with no file yet, the
        // animation added in between is kept.
        kept.SetActive(false);
        var keptAnimator = kept.AddComponent<SapAnimator>();
        keptAnimator.animations.Add(new SapAnimator.AnimationData());
        kept.SetActive(true);
        Assert.Single(keptAnimator.animations);
        Directory.CreateDirectory(_folder);
        // The file name carries the object's name; its null list makes the next Door load no
        // animations.
        File.WriteAllText(Path.Combine(_folder, "SapAnimator_Door.json"), "{\"animations\":null}");
        Assert.Empty(Door(out _).animations);

        var source = Door(out var leaf);
        Animation(source, leaf, "Open", 1f);
        // On WebGL a new Door starts empty and gets the saved pose [1] only after a frame; Window,
        // with no file, keeps its animation.
        Application.platform = RuntimePlatform.WebGLPlayer;
        var missing = new GameObject("Window").AddComponent<SapAnimator>();
        missing.animations.Add(new SapAnimator.AnimationData());
        var web = Door(out _);
        Assert.Empty(web.animations);
        Engine.Frame(0.1f);
        Assert.Equal(new[] { 1f }, PosesX(web.animations.Single()));
        Assert.Single(missing.animations);
    }

    [Fact]
    public void PlaybackMovesThroughThePosesLoopsUntilStoppedAndAppliesOnePose()
    {
        var animator = Door(out var leaf);
        var anim = Animation(animator, leaf, "Open", 0f, 1f);
        bool completed = false;
        animator.onAnimationComplete = () => completed = true;

        // Poses 0 and 1: after 0.4 s the leaf is between them, and after 0.8 s it sits on 1 with
        // the callback run.
        animator.PlayAnimation("Open");
        JobTests.Frames(4);
        Assert.InRange(leaf.localPosition.x, 0.1f, 0.9f);
        Assert.False(completed);
        JobTests.Frames(4);
        Assert.Equal(1f, leaf.localPosition.x);
        Assert.True(completed);

        anim.loopPlayback = true;
        animator.SaveAllData();
        animator.PlayAnimation("Open");
        // With looping on, it still plays after 3 s; once stopped, the leaf keeps its place.
        JobTests.Frames(30);
        Assert.True(animator.GetOptimizedAnimation("Open").isPlaying);
        animator.StopAnimation("Open");
        float stoppedAt = leaf.localPosition.x;
        JobTests.Frames(3);
        Assert.Equal(stoppedAt, leaf.localPosition.x);

        leaf.localPosition = new Vector3(9f, 0f, 0f);
        // Pose 0 applied to the leaf at x 9 has it at 0 after three frames.
        animator.ApplyPoseForAnimation(anim, 0);
        JobTests.Frames(3);
        Assert.Equal(0f, leaf.localPosition.x);
    }

    [Fact]
    public void PriorityPosesAndCopyRules()
    {
        var animator = Door(out var leaf);
        var playing = Animation(animator, leaf, "Playing", 0f, 1f);
        Animation(animator, leaf, "Lower", 2f, 3f);
        var equal = Animation(animator, leaf, "Equal", 4f);
        playing.priority = 1;
        playing.loopPlayback = true;
        equal.priority = 1;
        animator.SaveAllData();

        // Playing has priority 1 and Lower's is never set: Lower leaves Playing on, Equal (also 1)
        // stops it, and Lower with a second argument of 2 stops it too.
        animator.PlayAnimation("Playing");
        animator.PlayAnimation("Lower");
        Assert.True(animator.GetOptimizedAnimation("Playing").isPlaying);
        animator.PlayAnimation("Equal");
        Assert.False(animator.GetOptimizedAnimation("Playing").isPlaying);
        animator.PlayAnimation("Playing");
        animator.PlayAnimation("Lower", 2);
        Assert.False(animator.GetOptimizedAnimation("Playing").isPlaying);

        Assert.True(animator.HasMultiplePoses(playing));
        Assert.False(animator.HasMultiplePoses(equal));

        var copy = new GameObject("Copy").AddComponent<SapAnimator>();
        // Changing the source afterwards must not reach the copy, whose poses stay [0, 1] and
        // priority 1.
        copy.CopyAnimationDataFrom(animator);
        playing.objectPoses[0].poses[0].position = new Vector3(7f, 0f, 0f);
        Assert.Equal(new[] { 0f, 1f }, PosesX(copy.animations[0]));
        Assert.Equal(1, copy.animations[0].priority);
    }

    private static SapAnimator Door(out Transform leaf)
    {
        var door = new GameObject("Door");
        leaf = new GameObject("Leaf").transform;
        leaf.parent = door.transform;
        // Each call makes a new object named Door, and the leaf is its child before SapAnimator's
        // Awake runs on AddComponent.
        return door.AddComponent<SapAnimator>();
    }

    private static SapAnimator.AnimationData Animation(SapAnimator animator, Transform leaf, string name, params float[] posesX)
    {
        animator.AddNewAnimation();
        var anim = animator.animations.Last();
        anim.animationName = name;
        animator.AddObjectToAnimation(anim, leaf.gameObject);
        foreach (float x in posesX)
        {
            leaf.localPosition = new Vector3(x, 0f, 0f);
            animator.SavePoseForAnimation(anim);
        }
        leaf.localPosition = default;
        return anim;
    }

    private static float[] PosesX(SapAnimator.AnimationData anim)
    {
        return anim.objectPoses.Single().poses.Select(p => p.position.x).ToArray();
    }
}
