/*
 * Drives tweens through an ActionManager that runs on a FixedClock and writes into a plain
 * TestTarget, so every written value can be checked exactly. Play adds a tween for the shared
 * target and advances the given frames, and Frames advances further without adding anything. The
 * target persists across Play calls within a test, so each later tween starts from whatever the
 * earlier ones left. The tests cover transform and colour tweens, eases, tagged curves, Repeat,
 * Sequence and Union, invoke tweens, and removal by tween, tag or target, including removal from
 * inside a running callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Hive.TimeUtils;
using Tween;
using UnityEngine;
using Xunit;

/// <summary>
/// Tweens driven frame by frame through ActionManager on a FixedClock of 0.25 s: a 1 s tween shows
/// progress 0 on its first frame, 0.5 on its third and ends on its fifth.
/// </summary>
public class TweenTests : EngineTest
{
    private readonly ActionManager _manager;
    private readonly TestTarget _target = new TestTarget();

    public TweenTests()
    {
        // The manager's TimeManager is replaced with the fixed clock, so tween progress follows
        // its 0.25 s step.
        _manager = new GameObject("actions").AddComponent<ActionManager>();
        _manager.TimeManager = new FixedClock();
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineLoop.Frame();
    }

    private void Play(BaseTween tween, int frames)
    {
        _manager.AddAction(_target, tween);
        Frames(frames);
    }

    [Fact]
    public void Position_by_and_to_move_only_their_axes_in_their_space()
    {
        _target.LocalPosition = new Vector3(1, 2, 3);
        _target.Position = new Vector3(7, 7, 7);
        // PositionBy adds only the change since its last frame: after three frames x is 1 + 1 = 2,
        // and after y is set to 9 by hand, the last two frames add the remaining 1 to x and keep
        // y.
        Play(new PositionBy(new Vector3(2, 0, 0), 1), 3);
        Assert.Equal(new Vector3(2, 2, 3), _target.LocalPosition);
        _target.LocalPosition = new Vector3(2, 9, 3);
        Frames(2);
        Assert.Equal(new Vector3(3, 9, 3), _target.LocalPosition);

        // In world space on X and Y only, Position goes from (7, 7, 7) to (0, 1, 7), and
        // LocalPosition is not touched.
        Play(new PositionTo(new Vector3(0, 1, 5), 1, Space.World, Axes.XY), 5);
        Assert.Equal(new Vector3(0, 1, 7), _target.Position);
        Assert.Equal(new Vector3(3, 9, 3), _target.LocalPosition);
    }

    [Fact]
    public void Scale_by_adds_and_scale_to_reaches_zero_on_selected_axes()
    {
        _target.Scale = new Vector3(1, 1, 4);
        // Adds 1 to x over 1 s, giving 1.5 at half time and 2 at the end, while y and z keep 1 and
        // 4.
        Play(new ScaleBy(1, 1, Axes.X), 3);
        Assert.Equal(new Vector3(1.5f, 1, 4), _target.Scale);
        Frames(2);
        Assert.Equal(new Vector3(2, 1, 4), _target.Scale);

        // ScaleTo can reach 0 on a selected axis, and neither ScaleTo here changes z, which stays
        // 4.
        Play(new ScaleTo(new Vector3(0, 3, 0), 1, Axes.XY), 5);
        Assert.Equal(new Vector3(0, 3, 4), _target.Scale);
        Play(new ScaleTo(0.5f, 2, 1), 5);
        Assert.Equal(new Vector3(0.5f, 2, 4), _target.Scale);
    }

    [Fact]
    public void Rotation_by_adds_raw_angles_in_its_space()
    {
        _target.Rotation = new Vector3(0, 0, 350);
        // The angle is added without wrapping, so 350 + 20 ends at 370.
        Play(new RotationBy(0, 0, 20, 1, Space.World), 5);
        Assert.Equal(new Vector3(0, 0, 370), _target.Rotation);
        Assert.Equal(Vector3.zero, _target.LocalRotation);
    }

    [Theory]
    [InlineData(350, 10, RotationDirection.ShortestArc, 360)]
    [InlineData(10, 350, RotationDirection.ShortestArc, 0)]
    [InlineData(750, 60, RotationDirection.ShortestArc, 45)]
    [InlineData(-30, 30, RotationDirection.ShortestArc, 0)]
    [InlineData(0, 90, RotationDirection.Clockwise, -135)]
    [InlineData(0, -90, RotationDirection.Clockwise, -45)]
    [InlineData(0, 270, RotationDirection.Counterclockwise, 135)]
    [InlineData(90, 0, RotationDirection.Counterclockwise, 225)]
    public void RotationTo_turns_each_axis_the_way_its_direction_says(float start, float end, RotationDirection direction, float mid)
    {
        // Each row gives the angle at half time. ShortestArc takes 350 to 10 through 360, and
        // reads 750 as 30, so 30 to 60 is at 45 halfway. Clockwise runs downward, taking 0 to 90
        // via -270 with -135 halfway. Counterclockwise runs upward, taking 90 to 0 via 360 with
        // 225 halfway.
        _target.LocalRotation = new Vector3(start, start, start);
        Play(new RotationTo(new Vector3(end, end, end), 1, direction), 3);
        Assert.Equal(new Vector3(mid, mid, mid), _target.LocalRotation);
    }

    [Fact]
    public void Colour_tweens_change_only_their_channels()
    {
        _target.Color = new Color(0.5f, 0.5f, 0.5f, 1);
        // Halfway, red has gained 0.25 and blue has lost 0.25; the two extra frames end at (1,
        // 0.5, 0, 1), and then ColorTo zeroes only green and alpha.
        Play(new ColorBy(0.5f, 0, -0.5f, 0, 1), 3);
        Assert.Equal(new Color(0.75f, 0.5f, 0.25f, 1), _target.Color);
        Frames(2);
        Play(new ColorTo(0f, 0f, 0f, 0f, 1, ColorChannels.G | ColorChannels.A), 5);
        Assert.Equal(new Color(1, 0, 0, 0), _target.Color);
        // Color32 channels are converted at 1/255 per step.
        Play(new ColorTo(new Color32(0, 51, 255, 128), 1), 5);
        Assert.Equal(new Color(0, 51 / 255f, 1, 128 / 255f), _target.Color);

        _target.Color = new Color(0.25f, 0.5f, 0.75f, 1);
        // OpacityTo changes only alpha, which is 0.5 halfway from 1 to 0.
        Play(new OpacityTo(0, 1), 3);
        Assert.Equal(new Color(0.25f, 0.5f, 0.75f, 0.5f), _target.Color);
    }

    [Fact]
    public void Jumps_arc_up_between_landings()
    {
        // At progress 0.25 the first of two hops is at its top, y 1, with x and z a quarter of the
        // way; at 0.5 it lands at (2, 0, 2).
        Play(new JumpBy(new Vector3(4, 0, 4), 2, 1, 1), 2);
        Assert.Equal(new Vector3(1, 1, 1), _target.LocalPosition);
        Frames(1);
        Assert.Equal(new Vector3(2, 0, 2), _target.LocalPosition);
        Frames(2);
        Assert.Equal(new Vector3(4, 0, 4), _target.LocalPosition);

        _target.LocalPosition = new Vector3(1, 1, 0);
        // A single hop from (1, 1, 0) is at its top at half time: x is 3 and y is 1 + 2 = 3.
        Play(new JumpTo(new Vector3(5, 1, 0), 1, 2, 1), 3);
        Assert.Equal(new Vector3(3, 3, 0), _target.LocalPosition);
        Frames(2);
        Assert.Equal(new Vector3(5, 1, 0), _target.LocalPosition);
    }

    [Theory]
    [InlineData("SinIn", 0.07612f)]
    [InlineData("SinOut", 0.38268f)]
    [InlineData("SinInOut", 0.14645f)]
    [InlineData("ExponentialIn", 0.00552f)]
    [InlineData("ExponentialOut", 0.82322f)]
    [InlineData("ExponentialInOut", 0.01562f)]
    [InlineData("RateIn", 0.06250f)]
    [InlineData("RateOut", 0.50000f)]
    [InlineData("RateInOut", 0.12500f)]
    [InlineData("BackIn", -0.06414f)]
    [InlineData("BackOut", 0.81741f)]
    [InlineData("BackInOut", -0.09968f)]
    [InlineData("BounceIn", 0.02734f)]
    [InlineData("BounceOut", 0.47266f)]
    [InlineData("BounceInOut", 0.11719f)]
    [InlineData("ElasticIn", 0.00530f)]
    [InlineData("ElasticOut", 1.07357f)]
    [InlineData("ElasticInOut", -0.01021f)]
    public void Eases_keep_the_endpoints_and_reshape_progress(string ease, float quarter)
    {
        // Each ease is built through its first constructor, with a 1 s PositionBy of x 1 first and
        // Type.Missing for the rest, so optional parameters take their defaults.
        var ctor = Type.GetType("Tween.Ease" + ease + ", Tween", true).GetConstructors()[0];
        var args = ctor.GetParameters().Select((p, i) => i == 0 ? new PositionBy(1, 0, 0, 1) : Type.Missing);
        Play((BaseTween)ctor.Invoke(args.ToArray()), 1);
        Assert.Equal(0, _target.LocalPosition.x, 5);
        // The second frame is progress 0.25, so x is the eased value there: RateIn gives 0.25
        // squared = 0.0625 and SinIn gives 1 − cos(π/8) ≈ 0.07612.
        Frames(1);
        Assert.Equal(quarter, _target.LocalPosition.x, 4);
        Frames(3);
        Assert.Equal(1, _target.LocalPosition.x, 5);
    }

    [Fact]
    public void Curves_collection_finds_adds_and_removes_curves_by_tag()
    {
        var curves = ScriptableObject.CreateInstance<TweenCurvesCollection>();
        // Setting the private static instance makes the EaseCurve lookups below use this
        // collection.
        typeof(TweenCurvesCollection).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, curves);
        var up = new TweenCurvesCollectionItem("up", AnimationCurve.Linear(0, 0, 1, 2));
        var later = new TweenCurvesCollectionItem("up");
        // Null is ignored and a second item with the same tag is kept, giving a count of 2; lookup
        // uses the exact, case-sensitive tag and returns the earlier item.
        curves.Add(null);
        curves.Add(up);
        curves.Add(later);
        Assert.Equal(2, curves.Count);
        Assert.Same(up, curves.FindItem("up"));
        Assert.Null(curves.FindItem("Up"));

        // The linear curve maps progress 1 to 2, so a move of 1 ends at x 2.
        Play(new EaseCurve("up", new PositionBy(1, 0, 0, 1)), 5);
        Assert.Equal(2, _target.LocalPosition.x, 5);

        Assert.True(curves.Remove(up));
        Assert.Same(later, curves.FindItem("up"));
        // A tag with no curve fails when the EaseCurve is built, not when it runs.
        Assert.Throws<MissingMemberException>(() => new EaseCurve("missing", new Delay(1)));
    }

    [Fact]
    public void Repeat_runs_its_tween_the_given_times_each_from_where_the_last_ended()
    {
        // Each 0.5 s run spans three frames, but the next run begins on the frame the last one
        // ends, so after the first frame every frame adds 0.5: six frames reach 2.5 and the
        // seventh reaches 3, after which Target is cleared.
        var repeat = new Repeat(new PositionBy(1, 0, 0, 0.5f), 3);
        Play(repeat, 6);
        Assert.Equal(2.5f, _target.LocalPosition.x, 5);
        Assert.Same(_target, repeat.Target);
        Frames(1);
        Assert.Equal(3, _target.LocalPosition.x, 5);
        Assert.Null(repeat.Target);
        Assert.Throws<ArgumentException>(() => new Repeat(new Delay(1), 0));
    }

    [Fact]
    public void Repeat_of_an_instant_tween_fires_it_once_a_frame_the_given_times()
    {
        int calls = 0;
        // Repeating an instant tween fires it once per frame, not all at once, and stops after the
        // third call.
        Play(new Repeat(new InvokeAction(() => calls++, true), 3), 2);
        Assert.Equal(2, calls);
        Frames(3);
        Assert.Equal(3, calls);
        // Without a count, Repeat never finishes: four frames add four calls, 3 + 4 = 7.
        var endless = new Repeat(new InvokeAction(() => calls++, true));
        Play(endless, 4);
        Assert.Equal(7, calls);
        Assert.False(endless.Done);
    }

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void Invoke_tweens_fire_once_unless_reusable(bool reusable, int runs)
    {
        var calls = new List<object>();
        var tweens = new BaseTween[]
        {
            new InvokeDelegate(t => calls.Add(t), reusable),
            new InvokeAction(() => calls.Add("action"), reusable),
            new InvokeAction<int>(v => calls.Add(v), 7, reusable),
            new InvokeEventHandler((s, e) => calls.Add(s), "sender", EventArgs.Empty, reusable),
        };
        // Each tween is played twice; a non-reusable one fires only on its first run, and
        // InvokeDelegate receives the target.
        for (int run = 0; run < 2; run++)
        {
            foreach (var tween in tweens) Play(tween, 1);
        }
        var once = new object[] { _target, "action", 7, "sender" };
        Assert.Equal(Enumerable.Repeat(once, runs).SelectMany(c => c), calls);
    }

    [Theory]
    [InlineData(0f, 1)]
    [InlineData(0.49f, 31)]
    public void DestroyObject_destroys_after_its_delay_in_game_time(float delay, int frames)
    {
        var doomed = new GameObject("doomed");
        // With no delay the object is destroyed on the first frame. The 31 frames for 0.49 s do
        // not follow the FixedClock step, under which 0.49 s passes within three frames.
        Play(new DestroyObject(doomed, delay), frames - 1);
        Assert.True(doomed != null);
        Frames(1);
        Assert.True(doomed == null);
    }

    [Fact]
    public void Sequence_starts_each_tween_when_the_previous_is_done()
    {
        var log = new List<string>();
        var sequence = new Sequence(new InvokeAction(() => log.Add("a")), new PositionBy(1, 0, 0, 0.5f),
            new InvokeAction(() => log.Add("b")), new InvokeAction(() => log.Add("c")));
        // Frame 1 fires a and starts the move at 0, and frame 2 reaches 0.5; frame 3 finishes the
        // move and fires b and c in that same frame, which clears the sequence's Target.
        Play(sequence, 2);
        Assert.Equal(new[] { "a" }, log);
        Assert.Equal(0.5f, _target.LocalPosition.x);
        Frames(1);
        Assert.Equal(new[] { "a", "b", "c" }, log);
        Assert.Equal(1, _target.LocalPosition.x);
        Assert.Null(sequence.Target);
    }

    [Fact]
    public void Union_runs_its_tweens_together_under_an_ease()
    {
        // With a second argument of 2, the ease squares the union's progress over its 1 s. At 0.5
        // the eased value is 0.25, so x is 4 × 0.25 = 1, and the 0.5 s ScaleBy, at 0.25 / 0.5, is
        // halfway at 1.5. At 0.75 the eased value is 0.5625, so x is 2.25 and the scale has
        // finished at 2.
        Play(new EaseRateIn(new Union(new PositionBy(4, 0, 0, 1), new ScaleBy(1, 0.5f, Axes.X)), 2), 3);
        Assert.Equal(1, _target.LocalPosition.x);
        Assert.Equal(1.5f, _target.Scale.x);
        Frames(1);
        Assert.Equal(2.25f, _target.LocalPosition.x);
        Assert.Equal(2, _target.Scale.x);
        Frames(1);
        Assert.Equal(4, _target.LocalPosition.x);
    }

    [Fact]
    public void Sequence_runs_inside_a_union()
    {
        int calls = 0;
        // The sequence's invoke fires once even though the union runs for 1 s.
        Play(new Union(new Sequence(new InvokeAction(() => calls++), new PositionBy(1, 0, 0, 0.5f)), new Delay(1)), 5);
        Assert.Equal(1, calls);
        Assert.Equal(1, _target.LocalPosition.x);
    }

    [Fact]
    public void Tweens_are_removed_by_tween_by_tag_and_by_target()
    {
        var other = new TestTarget();
        Delay first = new Delay(1), tagged = new Delay(1) { Tag = 5 }, third = new Delay(1), elsewhere = new Delay(1) { Tag = 5 };
        foreach (var tween in new[] { first, tagged, third }) _manager.AddAction(_target, tween);
        _manager.AddAction(other, elsewhere);

        // Each kind of removal clears the removed tween's Target; removal by tag affects only this
        // target, so the tagged tween on the other target keeps running.
        _manager.RemoveAction(_target, first);
        Assert.Null(first.Target);
        Assert.Same(_target, tagged.Target);
        _manager.RemoveAction(_target, 5);
        Assert.Null(tagged.Target);
        Assert.Same(other, elsewhere.Target);
        _manager.RemoveTarget(_target);
        Assert.Null(third.Target);
        Frames(2);
        // Removed tweens stop counting time, and the survivor shows 0.25 after two frames because
        // its first frame adds nothing.
        Assert.Equal(0, third.Elapsed);
        Assert.Equal(0.25f, elsewhere.Elapsed);
    }

    [Fact]
    public void Callbacks_may_stop_running_tweens_and_start_another()
    {
        var follow = new PositionBy(1, 0, 0, 0.5f);
        bool ran = false;
        var sequence = new Sequence(new InvokeAction(() =>
        {
            // Removing the target inside the callback stops both this sequence and the PositionBy
            // added after it, so ran stays false and y never moves, while follow still runs to x
            // 1.
            _manager.RemoveTarget(_target);
            _manager.AddAction(_target, follow);
        }), new InvokeAction(() => ran = true));
        var stopped = new PositionBy(0, 5, 0, 1);
        _manager.AddAction(_target, sequence);
        Play(stopped, 4);
        Assert.False(ran);
        Assert.Null(stopped.Target);
        Assert.Null(sequence.Target);
        Assert.Equal(new Vector3(1, 0, 0), _target.LocalPosition);
    }

}
