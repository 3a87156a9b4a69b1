/*
 * Checks trigger zones and doors by moving objects or casting clicks, advancing simulated time
 * with EngineLoop.Run or Tick, then asserting on listener counters, door state, panel yaw,
 * obstacle and audio. The door tests share a camera-mounted InteractionBrain, which is built in
 * the test body and which ClickFrom relies on, and doors built by MakeDoor. The group test keeps
 * its object inactive until every field is assigned.
 */
using System.Collections.Generic;
using Rise.Entities;
using Rise.Entities.Interactions;
using Rise.Interactions;
using Rise.Triggers;
using UnityEngine;
using Xunit;

public class TriggerTests : EngineTest
{
    [Fact]
    public void TriggerRaisesEventsForMaskedLayersAndActionsRunAfterDelayOrOnce()
    {
        var trigger = Add<Trigger>("zone");
        trigger.TriggerCollider.size = new Vector3(2, 2, 2);
        // 1 << 8 = 256 sets only the bit for layer 8, so the player on layer 8 triggers and the
        // object on layer 9 does not.
        trigger.triggerMask = 1 << 8;
        var delayed = trigger.gameObject.AddComponent<TriggerAction>();
        delayed.delay = 0.5f;
        // TriggerOnceAction fires on the first entry only, so the later re-entry leaves onceRuns
        // at 1.
        var once = trigger.gameObject.AddComponent<TriggerOnceAction>();
        int enters = 0, exits = 0, delayedRuns = 0, onceRuns = 0;
        trigger.OnEnter.AddListener(_ => enters++);
        trigger.OnExit.AddListener(_ => exits++);
        delayed.OnTrigger.AddListener(_ => delayedRuns++);
        once.OnTrigger.AddListener(_ => onceRuns++);

        var player = Add<CharacterController>("player", new Vector3(5, 0, 0));
        player.gameObject.layer = 8;
        var other = Add<CharacterController>("other", new Vector3(-5, 0, 0));
        other.gameObject.layer = 9;

        // The layer-9 object entering must raise nothing, which shows that the mask filters it
        // out.
        other.transform.position = Vector3.zero;
        EngineLoop.Run(0.1f);
        Assert.Equal(0, enters);

        player.transform.position = Vector3.zero;
        // After 0.1 s the enter event and the once action have fired, but the action delayed by
        // 0.5 s has not.
        EngineLoop.Run(0.1f);
        Assert.Equal(1, enters);
        Assert.Equal(1, onceRuns);
        Assert.Equal(0, delayedRuns);
        // 0.1 + 0.5 = 0.6 s since entry passes the delay, so the delayed action has run once.
        EngineLoop.Run(0.5f);
        Assert.Equal(1, delayedRuns);

        // Exit fires once on leaving. The re-entry then runs a full second, long enough for the
        // second delayed run after 0.5 s.
        player.transform.position = new Vector3(5, 0, 0);
        EngineLoop.Run(0.1f);
        Assert.Equal(1, exits);
        player.transform.position = Vector3.zero;
        EngineLoop.Run(1f);
        Assert.Equal(2, enters);
        Assert.Equal(2, delayedRuns);
        Assert.Equal(1, onceRuns);
    }
}

public class DoorInteractionTests : EngineTest
{
    InteractionBrain brain;
    Camera eye;

    /// <summary>
    /// The collider is only 0.1 thick in x, so the door's face is crossed along the x axis. It
    /// swings up to 90 degrees either way and turns a child panel, so angles are read from the
    /// panel. A plain Interactable also gets InteractionDoorReaction, while InteractableDoor is
    /// used without one.
    /// </summary>
    Door MakeDoor(string name, Vector3 position, bool interactableDoor = false)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 2f, 1f);
        var door = go.AddComponent<Door>();
        InteractableBehaviour interactable = interactableDoor ? go.AddComponent<InteractableDoor>() : go.AddComponent<Interactable>();
        go.AddComponent<InteractionDetector>().interactable = interactable;
        if (!interactableDoor) go.AddComponent<InteractionDoorReaction>();
        door.ForwardAngle = 90;
        door.BackwardAngle = 90;
        door.acceleration = 0.05f;
        var panel = new GameObject("panel").transform;
        panel.SetParent(go.transform, false);
        Set(door, "m_RotatableTransform", panel);
        return door;
    }

    bool ClickFrom(Vector3 position, float yaw)
    {
        eye.transform.position = position;
        eye.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return brain.RaycastAndInteract(eye, new Vector2(Screen.width / 2f, Screen.height / 2f));
    }

    /// <summary>
    /// DeltaAngle maps the 0 to 360 local yaw into -180 to 180, so a yaw of 270 compares as -90.
    /// </summary>
    static float Angle(Door door) => Mathf.DeltaAngle(0, door.RotatableTransform.localEulerAngles.y);

    [Fact]
    public void ClickOpensThenClosesSwingsAwayFromTheInteractorAndLockedStaysShut()
    {
        eye = Add<Camera>("camera");
        eye.gameObject.tag = "MainCamera";
        var raycaster = eye.gameObject.AddComponent<InteractionRaycaster>();
        raycaster.Distance = 10;
        // -1 has every bit set, so as a mask it takes all layers. A distance of 10 reaches a door
        // 3 units away.
        raycaster.Layer = -1;
        eye.gameObject.AddComponent<InteractionHandler>();
        eye.gameObject.AddComponent<InteractionDoorHandler>();
        var provider = eye.gameObject.AddComponent<InteractionHandlerProvider>();
        brain = eye.gameObject.AddComponent<InteractionBrain>();
        brain.handlersProvider = provider;
        var door = MakeDoor("door", new Vector3(0, 1, 0));
        EngineLoop.Tick();

        // From x = -3 looking down +x the door swings to -90, away from the clicker, and the same
        // click again closes it to 0.
        Assert.True(ClickFrom(new Vector3(-3, 1, 0), 90));
        EngineLoop.Run(2f);
        Assert.True(door.Opened);
        Assert.Equal(-90f, Angle(door), 1);

        Assert.True(ClickFrom(new Vector3(-3, 1, 0), 90));
        EngineLoop.Run(2f);
        Assert.False(door.Opened);
        Assert.Equal(0f, Angle(door), 1);

        // From the other side, x = 3 looking down -x, it swings the other way to +90 and reports
        // Inward.
        Assert.True(ClickFrom(new Vector3(3, 1, 0), -90));
        EngineLoop.Run(2f);
        Assert.Equal(DoorRotationDirection.Inward, door.Direction);
        Assert.Equal(90f, Angle(door), 1);

        // Doors sit 10 apart in z, so a click at a door's z meets only that door. A locked one
        // takes the click but stays shut.
        var locked = MakeDoor("locked", new Vector3(0, 1, 10));
        locked.Locked = true;
        EngineLoop.Tick();
        Assert.True(ClickFrom(new Vector3(-3, 1, 10), 90));
        EngineLoop.Run(1f);
        Assert.False(locked.Opened);
        Assert.Equal(0f, Angle(locked), 1);

        var own = MakeDoor("interactable door", new Vector3(0, 1, 20), interactableDoor: true);
        EngineLoop.Tick();
        Assert.True(ClickFrom(new Vector3(-3, 1, 20), 90));
        EngineLoop.Run(2f);
        Assert.Equal(-90f, Angle(own), 1);
        Assert.True(ClickFrom(new Vector3(-3, 1, 20), 90));
        EngineLoop.Run(2f);
        Assert.False(own.Opened);
    }

    [Fact]
    public void GroupMovesItsDoorsObstacleFollowsTheLockAndAudioPlaysEachSound()
    {
        var left = MakeDoor("left", new Vector3(0, 1, 0));
        var right = MakeDoor("right", new Vector3(2, 1, 0));
        var go = new GameObject("group");
        // The object stays inactive until targets, obstacle, audio source and playlist are set, so
        // its components enable with them already assigned.
        go.SetActive(false);
        var group = go.AddComponent<DoorGroup>();
        group.targets = new DoorBehaviour[] { left, right };
        var obstacle = go.AddComponent<DoorObstacle>();
        var audio = go.AddComponent<DoorAudio>();
        audio.audioSource = go.AddComponent<AudioSource>();
        audio.playlist = ScriptableObject.CreateInstance<DoorAudioPlaylist>();
        audio.playlist.openAudioClips = new List<AudioClip> { AudioClip.Create("open", 44100, 1, 44100, false) };
        audio.playlist.closeAudioClips = new List<AudioClip> { AudioClip.Create("close", 44100, 1, 44100, false) };
        audio.playlist.lockedAudioClips = new List<AudioClip> { AudioClip.Create("locked", 44100, 1, 44100, false) };
        // The left door's own DoorAudio shares the playlist and shows whether a member plays when
        // the group sets a state it already has.
        var leftAudio = left.gameObject.AddComponent<DoorAudio>();
        leftAudio.audioSource = left.gameObject.AddComponent<AudioSource>();
        leftAudio.playlist = audio.playlist;
        go.SetActive(true);
        EngineLoop.Tick();
        Assert.False(obstacle.NavMeshObstacle.enabled);
        group.Direction = DoorRotationDirection.Inward;
        Assert.False(leftAudio.audioSource.isPlaying); // a target already in the group's state stays silent

        group.Turn(DoorRotationDirection.Outward);
        Assert.True(left.Opened && right.Opened);
        Assert.Equal(DoorRotationDirection.Outward, right.Direction);
        Assert.Equal("open", audio.audioSource.clip.name);
        Assert.True(audio.audioSource.isPlaying);

        // Locking enables the obstacle. OpenTurn on the open, locked group leaves both doors open
        // and plays the locked clip.
        group.Locked = true;
        Assert.True(obstacle.NavMeshObstacle.enabled);
        group.OpenTurn();
        Assert.True(group.Opened && right.Opened);
        Assert.Equal("locked", audio.audioSource.clip.name);

        // Once unlocked, the same OpenTurn closes both doors, plays the close clip and turns the
        // obstacle off.
        group.Locked = false;
        group.OpenTurn();
        Assert.False(left.Opened || right.Opened);
        Assert.Equal("close", audio.audioSource.clip.name);
        Assert.False(obstacle.NavMeshObstacle.enabled);
    }
}
