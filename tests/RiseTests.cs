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
        trigger.triggerMask = 1 << 8;
        var delayed = trigger.gameObject.AddComponent<TriggerAction>();
        delayed.delay = 0.5f;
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

        other.transform.position = Vector3.zero;
        EngineLoop.Run(0.1f);
        Assert.Equal(0, enters);

        player.transform.position = Vector3.zero;
        EngineLoop.Run(0.1f);
        Assert.Equal(1, enters);
        Assert.Equal(1, onceRuns);
        Assert.Equal(0, delayedRuns);
        EngineLoop.Run(0.5f);
        Assert.Equal(1, delayedRuns);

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

    Door MakeDoor(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(0.1f, 2f, 1f);
        var interactable = go.AddComponent<Interactable>();
        go.AddComponent<InteractionDetector>().interactable = interactable;
        var door = go.AddComponent<Door>();
        go.AddComponent<InteractionDoorReaction>();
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

    static float Angle(Door door) => Mathf.DeltaAngle(0, door.RotatableTransform.localEulerAngles.y);

    [Fact]
    public void ClickOpensThenClosesSwingsAwayFromTheInteractorAndLockedStaysShut()
    {
        eye = Add<Camera>("camera");
        eye.gameObject.tag = "MainCamera";
        var raycaster = eye.gameObject.AddComponent<InteractionRaycaster>();
        raycaster.Distance = 10;
        raycaster.Layer = -1;
        eye.gameObject.AddComponent<InteractionHandler>();
        var provider = eye.gameObject.AddComponent<InteractionHandlerProvider>();
        brain = eye.gameObject.AddComponent<InteractionBrain>();
        brain.handlersProvider = provider;
        var door = MakeDoor("door", new Vector3(0, 1, 0));
        EngineLoop.Tick();

        Assert.True(ClickFrom(new Vector3(-3, 1, 0), 90));
        EngineLoop.Run(2f);
        Assert.True(door.Opened);
        Assert.Equal(-90f, Angle(door), 1);

        Assert.True(ClickFrom(new Vector3(-3, 1, 0), 90));
        EngineLoop.Run(2f);
        Assert.False(door.Opened);
        Assert.Equal(0f, Angle(door), 1);

        Assert.True(ClickFrom(new Vector3(3, 1, 0), -90));
        EngineLoop.Run(2f);
        Assert.Equal(DoorRotationDirection.Inward, door.Direction);
        Assert.Equal(90f, Angle(door), 1);

        var locked = MakeDoor("locked", new Vector3(0, 1, 10));
        locked.Locked = true;
        EngineLoop.Tick();
        Assert.True(ClickFrom(new Vector3(-3, 1, 10), 90));
        EngineLoop.Run(1f);
        Assert.False(locked.Opened);
        Assert.Equal(0f, Angle(locked), 1);
    }
}
