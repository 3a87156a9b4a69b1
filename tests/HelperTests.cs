/*
 * Checks the small Rise and Horror building blocks one at a time: a Require attribute that fills
 * component properties, a timer driven by the engine loop, value and counter wrappers, ranges,
 * vector and angle math, an enum state machine made through a fluent builder, and a motion system
 * that plays a timeline on a PlayableDirector. Each test builds its objects directly and moves
 * time only through EngineLoop.Run. Results are read between steps, so the order of calls inside a
 * test is part of what is checked.
 */
using System.Collections.Generic;
using Horror.Behaviours.StateMachines;
using Horror.Motions;
using Rise;
using Rise.Timers;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

// The Rise and Horror helpers offered to callers.
public class HelperTests : EngineTest
{
    /// <summary>
    /// Has one public and one private Require property so both kinds are seen to be filled, and
    /// copies the private one in Configure to record what it held at that moment.
    /// </summary>
    public class Carrier : UBehaviour
    {
        [Require] public BoxCollider Box { get; private set; }
        [Require] BoxCollider PrivateBox { get; set; }
        public BoxCollider SeenInConfigure;
        protected override void Configure() => SeenInConfigure = PrivateBox;
    }

    [Fact]
    public void RequireFillsTheSiblingBeforeConfigure()
    {
        // Add makes the object with its BoxCollider first, so the sibling already exists when
        // Carrier is added.
        var carrier = Add<BoxCollider>("carrier").gameObject.AddComponent<Carrier>();
        Assert.NotNull(carrier.Box);
        // Same rather than NotNull: the private property read inside Configure must already hold
        // the public one's collider, so the fill happens before Configure runs.
        Assert.Same(carrier.Box, carrier.SeenInConfigure);
    }

    [Fact]
    public void TimerFinishesAfterItsIntervalAndRepeatsWhenAsked()
    {
        var go = new GameObject("timer");
        var once = go.AddComponent<Timer>();
        // The checks below imply Interval counts milliseconds: 500 has not fired at 0.45 s but has
        // at 0.55 s.
        once.Interval = 500;
        var repeating = go.AddComponent<Timer>();
        repeating.Interval = 300;
        repeating.repeat = true;
        int onceRuns = 0, repeats = 0;
        once.OnFinish.AddListener(() => onceRuns++);
        repeating.OnFinish.AddListener(() => repeats++);
        once.StartTimer();
        repeating.StartTimer();

        EngineLoop.Run(0.45f);
        Assert.Equal(0, onceRuns);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, onceRuns);
        // By 1.05 s the 300 repeater has fired at 0.3, 0.6 and 0.9 s, giving 3, while the one-shot
        // stays at 1.
        EngineLoop.Run(0.5f);
        Assert.Equal(1, onceRuns);
        Assert.Equal(3, repeats);
        // After StopTimer a further half second adds no repeats.
        repeating.StopTimer();
        EngineLoop.Run(0.5f);
        Assert.Equal(3, repeats);
        Assert.False(once.IsRunning); // a finished one-shot does not start again on enable
        go.SetActive(false);
        go.SetActive(true);
        EngineLoop.Run(0.6f);
        Assert.Equal(1, onceRuns);
    }

    [Fact]
    public void ValueCounterRangeAndMathGiveTheirDocumentedResults()
    {
        // Assigning value raises OnValueChangedEvent with the new value, and the implicit int
        // conversion reads it back.
        var value = new Value<int>(1);
        var seen = new List<int>();
        value.OnValueChangedEvent.AddListener(seen.Add);
        value.value = 3;
        Assert.Equal(new[] { 3 }, seen);
        Assert.Equal(3, (int)value);

        // Both counters are built from -4 yet report a Time of 4, so a negative span is taken by
        // its size. 3 of 4 gives Progress 0.75, and a further 3 passes the end, where Progress
        // stays at 1 rather than 1.5.
        var counter = new Rise.Counter(-4);
        var horrorCounter = new Horror.Counter(-4);
        Assert.Equal(4f, counter.Time);
        counter.Increment(3);
        horrorCounter.Increment(3);
        Assert.False(counter.IsEnded);
        Assert.Equal(0.75f, counter.Progress);
        Assert.Equal(0.75f, horrorCounter.Progress);
        counter.Increment(3);
        horrorCounter.Increment(3);
        Assert.True(counter.IsEnded && horrorCounter.IsEnded);
        Assert.Equal(1f, counter.Progress);
        // Reset brings the counted Value back to 0.
        counter.Reset();
        Assert.Equal(0f, counter.Value);

        // Evaluate goes from min to max: 0.5 gives 2 + 0.5 × 2 = 3, and 2 is held at max, 4,
        // instead of 6.
        var range = new Rise.Range { min = 2, max = 4 };
        Assert.Equal(3f, range.Evaluate(0.5f));
        Assert.Equal(4f, range.Evaluate(2f));
        Assert.InRange(range.Random, 2f, 4f);
        Assert.Equal(3f, new Horror.Range { min = 2, max = 4 }.Evaluate(0.5f));

        // Closest point on the segment from the origin to (4,0,0): (1,3,0) drops straight to
        // (1,0,0); (6,3,0) would land at x 6, past the end, so the clamped forms return the end,
        // (4,0,0).
        Assert.Equal(new Vector3(1, 0, 0), RMath.GetClosestPointBetweenUnclamped(new Vector3(1, 3, 0), Vector3.zero, new Vector3(4, 0, 0)));
        Assert.Equal(new Vector3(4, 0, 0), RMath.GetClosestPointBetween(new Vector3(6, 3, 0), new Rise.Line3D(Vector3.zero, new Vector3(4, 0, 0))));
        // ClampPointBetween clamps each axis into the box spanned by the two points: x 3 into
        // [0,2] is 2, y -1 into [0,1] is 0, and z 5 into [0,0] is 0.
        Assert.Equal(new Vector3(2, 0, 0), Horror.EMath.ClampPointBetween(new Vector3(3, -1, 5), Vector3.zero, new Vector3(2, 1, 0)));
        Assert.Equal(new Vector3(4, 0, 0), Horror.EMath.GetClosestPointBetween(new Vector3(6, 3, 0), Vector3.zero, new Vector3(4, 0, 0)));
        Assert.Equal(new Vector3(0, 0, 2), RMath.GetClosestPointBetweenUnclamped(new Vector3(1, 3, 2), Vector3.zero, new Vector3(0, 0, 4)));
        Assert.Equal(new Vector3(0, 0, 2), Horror.EMath.GetClosestPointBetweenUnclamped(new Vector3(1, 3, 2), Vector3.zero, new Vector3(0, 0, 4)));
        // ClampAngle answers in 0 to 360. -10 lies inside ±30 and comes back as 350. 200 lies
        // nearer -30 than 30 around the circle (130° against 170°) and becomes 330. 50 is held at
        // 30.
        Assert.Equal(350f, RMath.ClampAngle(-10, -30, 30));
        Assert.Equal(330f, Horror.EMath.ClampAngle(200, -30, 30));
        Assert.Equal(30f, RMath.ClampAngle(50, -30, 30));
        // Project removes the part along the given normal, leaving (1,5,1) as (1,0,1).
        Assert.Equal(new Vector3(1, 0, 1), RMath.Project(new Vector3(1, 5, 1), Vector3.up));
        var eye = new GameObject("eye").transform;
        // With the eye at the origin facing +Z, AngleInPlane flattens the target into the plane of
        // up: (-3,7,0) becomes (-3,0,0), 90° from forward, and (2,-7,2) becomes (2,0,2), 45°.
        Assert.Equal(90f, RMath.AngleInPlane(eye, new Vector3(-3, 7, 0), Vector3.up), 3);
        Assert.Equal(45f, Horror.EMath.AngleInPlane(eye, new Vector3(2, -7, 2), Vector3.up), 3);
    }

    enum Door { Closed, Open, Locked }

    [Fact]
    public void StateMachineMovesThroughItsTransitionsWithCallbacks()
    {
        var log = new List<string>();
        // Both AddState calls for Locked are kept, and entering Locked runs their enter callbacks
        // in the order added. The first state added is the initial one, and its enter callback
        // already runs during Build.
        var machine = new StateMachineBuilder<Door>()
            .AddState(Door.Closed, () => log.Add("enter closed"), () => log.Add("exit closed"), () => log.Add("update closed"))
            .AddState(Door.Open, () => log.Add("enter open"), () => log.Add("exit open"), null)
            .AddState(Door.Locked, () => log.Add("enter locked"), null, null)
            .AddState(Door.Locked, () => log.Add("enter locked too"), null, null)
            .AddTransition(Door.Closed, Door.Open, () => log.Add("closed->open"))
            .AddTransition(Door.Open, Door.Locked, () => log.Add("open->locked"))
            .Build();
        int changes = 0;
        machine.OnStateChanged.AddListener(() => changes++);
        machine.Update();
        // The repeated SetState(Open) does nothing and raises no OnStateChanged, which is why
        // changes ends at 2, not 3.
        machine.SetState(Door.Open);
        machine.SetState(Door.Open);
        // Update while Open calls nothing because Open's update callback is null.
        machine.Update();
        // Open to Closed has no registered transition, yet the change still happens, running only
        // exit and enter.
        machine.SetState(Door.Closed);

        Assert.Equal(new[] { "enter closed", "update closed", "exit closed", "closed->open", "enter open", "exit open", "enter closed" }, log);
        Assert.Equal(2, changes);
        Assert.Equal(Door.Open, machine.PreviousState);
        // Closed to Locked has no transition either, so log entries 7 to 9 are the exit, then both
        // enter callbacks.
        machine.SetState(Door.Locked);
        Assert.Equal(new[] { "exit closed", "enter locked", "enter locked too" }, log.GetRange(7, 3));
        // Build with an argument starts in that state instead of the first one added.
        Assert.Equal(Door.Locked, new StateMachineBuilder<Door>().Build(Door.Locked).State);
    }

    [Fact]
    public void MotionSystemPlaysTheWakeupMotionAndRaisesStartedAndPlayed()
    {
        var go = new GameObject("player");
        var director = go.AddComponent<PlayableDirector>();
        director.playOnAwake = false;
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        // A fixed 1.5 s timeline: played is raised between the 1.4 s and 1.6 s checks, after which
        // the system is idle with no active motion.
        timeline.fixedDuration = 1.5;
        director.playableAsset = timeline;
        var motions = go.AddComponent<ActorMotionSystem>();
        // Registers one Wakeup entry bound to this director in the m_Motions field.
        Set(motions, "m_Motions", new[] { new ActorMotionInfo { id = ActorMotionId.Wakeup, director = director } });
        var events = new List<string>();
        motions.OnMotionStarted.AddListener(e => events.Add("started " + e.MotionInfo.id));
        motions.OnMotionPlayed.AddListener(e => events.Add("played " + e.MotionInfo.id));

        motions.PlayMotion(ActorMotionId.Wakeup);
        Assert.True(motions.IsPlaying);
        Assert.Same(director, motions.ActiveDirector);
        EngineLoop.Run(1.4f);
        Assert.Equal(new[] { "started Wakeup" }, events);
        EngineLoop.Run(0.2f);
        Assert.Equal(new[] { "started Wakeup", "played Wakeup" }, events);
        Assert.False(motions.IsPlaying);
        Assert.Null(motions.ActiveMotion);
    }
}
