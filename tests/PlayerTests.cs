/*
 * Builds the house-scene player from bare components and drives it only through faked Input keys,
 * mouse and pointer events, with EngineLoop stepping time. The rig has a character controller,
 * movement, climbing and a backpack, a camera pivot carrying the interaction raycaster, handlers
 * and brain, and a trigger sphere that tracks prompts. Each test checks one feature end to end:
 * walking, looking and crouching by keyboard or mobile controls, keyboard shortcuts, doors and
 * their prompts, ladders, items, notes, item-locked games with a numeric lock, and a tile puzzle.
 * Every error or exception logged during a test is collected in Faults, and most tests end by
 * asserting that none occurred.
 */
using Horror;
using Horror.Actors;
using Horror.Behaviours;
using Horror.Behaviours.Interactable;
using Horror.Games;
using Horror.InputManagement;
using Horror.InputManagement.Controls;
using Horror.Interactions;
using Horror.Screens;
using Horror.UI;
using Rise.Entities;
using Rise.Entities.Interactions;
using Rise.Entities.Interactions.Displays;
using Rise.Interactions;
using Rise.Interactions.Displaying;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The player as the house scene holds it, driven through Input and the mobile controls' pointer events.
public class PlayerTests : EngineTest
{
    /// <summary>
    /// The player lives on layer 8 and interaction prompts on layer 9. The raycaster's mask leaves
    /// both out, and the display tracker's mask takes only layer 9.
    /// </summary>
    const int PlayerLayer = 8, DisplayLayer = 9;
    ActorMotor motor;
    /// <summary>
    /// The standalone virtual input, disabled in the mobile part of the first test.
    /// </summary>
    StandaloneVirtualInput keyboard;
    /// <summary>
    /// The HUD screen, which entering a game hides and leaving it shows again.
    /// </summary>
    GameUIScreenManager hud;
    /// <summary>
    /// Static so the single handler hooked in the static constructor can write to it; BuildPlayer
    /// clears it at the start of each test.
    /// </summary>
    static readonly System.Collections.Generic.List<string> Faults = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Runs once per type, so the handler is added only once however many tests run; warnings and
    /// plain logs are not recorded.
    /// </summary>
    static PlayerTests() => Application.logMessageReceived += (text, _, type) =>
    {
        if (type == LogType.Exception || type == LogType.Error)
            Faults.Add(text);
    };

    static PoseSettings Pose(float height, float camera, float speed)
    {
        var pose = ScriptableObject.CreateInstance<PoseSettings>();
        pose.actorHeight = height;
        pose.cameraYPosition = camera;
        pose.movementSpeed = speed;
        pose.cameraTransition = AnimationCurve.Linear(0, 1, 1, 1);
        return pose;
    }

    /// <summary>
    /// The EventSystem, floor, virtual input and screens exist before the player wakes, and the
    /// player stays inactive until every component and reference is set.
    /// </summary>
    ActorMotor BuildPlayer(Vector3 position)
    {
        Faults.Clear();
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<StandaloneInputModule>();
        // The floor's top lies at y 0.
        Add<BoxCollider>("floor", new Vector3(0, -0.5f, 0)).size = new Vector3(60, 1, 60);
        keyboard = Add<StandaloneVirtualInput>("input");
        hud = Add<GameUIScreenManager>("game ui");
        var screens = new GameObject("screens");
        // Kept inactive while m_Screens is set, so the ScreenManager wakes already holding the
        // HUD.
        screens.SetActive(false);
        Set(screens.AddComponent<ScreenManager>(), "m_Screens", new ScreenActivity[] { hud });
        screens.SetActive(true);

        var go = new GameObject("player");
        go.SetActive(false);
        go.layer = PlayerLayer;
        go.transform.position = position;
        go.AddComponent<CharacterController>().radius = 0.3f;
        var parts = go.AddComponent<ActorComponents>();
        parts.Movement = go.AddComponent<CharacterMovementBehaviour>();
        var climb = go.AddComponent<CharacterClimbController>();
        climb.climbSpeed = 2;
        climb.snapSpeed = 10;
        parts.ClimbController = climb;
        parts.Bag = go.AddComponent<Backpack>();
        var input = go.AddComponent<PlayerInput>();

        var pivot = new GameObject("camera");
        pivot.transform.SetParent(go.transform, false);
        pivot.transform.localPosition = new Vector3(0, 1.5f, 0); // the pose, not the scene, sets the camera height
        pivot.tag = "MainCamera";
        pivot.AddComponent<Camera>();
        parts.CameraPivot = pivot.transform;
        var raycaster = pivot.AddComponent<InteractionRaycaster>();
        raycaster.Distance = 3;
        // ~((1 << 8) | (1 << 9)) keeps every layer bit except 256 and 512. The click ray therefore
        // passes the player's own capsule and the prompt triggers; Distance 3 reaches objects that
        // Ahead places 1.5 m in front.
        raycaster.Layer = ~((1 << PlayerLayer) | (1 << DisplayLayer));
        pivot.AddComponent<InteractionHandler>();
        pivot.AddComponent<InteractionClimbHandler>().controller = climb;
        var items = pivot.AddComponent<InteractionItemHandler>();
        pivot.AddComponent<InteractionItemActivatorHandler>().backpack = parts.Bag;
        pivot.AddComponent<InteractionItemExchangerHandler>().backpack = parts.Bag;
        pivot.AddComponent<InteractionObjectHandler>().backpack = parts.Bag;
        var collector = pivot.AddComponent<InteractionCollectorHandler>();
        pivot.AddComponent<InteractionNoteHandler>();
        var games = pivot.AddComponent<InteractionGameHandler>();
        var provider = pivot.AddComponent<InteractionHandlerProvider>();
        parts.InteractionBrain = pivot.AddComponent<InteractionBrain>();
        parts.InteractionBrain.handlersProvider = provider;

        var tracker = new GameObject("tracker");
        tracker.transform.SetParent(go.transform, false);
        // Prompts on layer 9 show only while their trigger overlaps this 2.5 m sphere; the door
        // test walks in to 2 m and backs out to 6 m.
        tracker.AddComponent<SphereCollider>().radius = 2.5f;
        parts.InteractionDisplayTracker = tracker.AddComponent<InteractionDisplayTracker>();
        parts.InteractionDisplayTracker.detectionLayer = 1 << DisplayLayer;

        motor = go.AddComponent<ActorMotor>();
        motor.InputHandler = input;
        // Standing is 1.8 m tall with the camera at 1.6 m and 2 m/s; crouching is 1 m with the
        // camera at 0.8 m and 1 m/s.
        motor.standPoseSettings = Pose(1.8f, 1.6f, 2);
        motor.crouchPoseSettings = Pose(1f, 0.8f, 1);
        motor.wallDetectionLayer = 1;
        motor.dropDistance = 2;
        // Pitch is clamped to −60..60, and yaw turns freely.
        motor.MouseLook.verticalLimit.limit = new Limit { min = -60, max = 60 };
        motor.MouseLook.horizontalLimit.useClamping = false;
        items.actor = collector.actor = motor;
        // The game handler takes its actor through the field m_Actor, set by name.
        Set(games, "m_Actor", motor);
        go.SetActive(true);
        // A look sensitivity of 0.5 scales every mouse and touch-pad delta in these tests; for
        // example, 8 px of pad drag gives 4° of yaw.
        GameVars.UserAccount.GameSettings.LookSensitivity.Value = 0.5f;
        // One tick so everything has started before the test's first step.
        EngineLoop.Tick();
        return motor;
    }

    /// <summary>
    /// The closing tick lets the release be read before the next step.
    /// </summary>
    static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        EngineLoop.Run(seconds);
        Input.SetKey(key, false);
        EngineLoop.Tick();
    }

    /// <summary>
    /// Presses at screen centre, where the raycaster aims, for exactly one tick, releases, then
    /// runs 0.05 s so the interaction can complete.
    /// </summary>
    static void Click()
    {
        Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f));
        Input.SetMouseButton(0, true);
        EngineLoop.Tick();
        Input.SetMouseButton(0, false);
        EngineLoop.Run(0.05f);
    }

    /// <summary>
    /// A prompt object on layer 9 with a trigger sphere, placed relative to its parent so the
    /// tracker can pick it up.
    /// </summary>
    static T Display<T>(Transform parent, Vector3 position) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.layer = DisplayLayer;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.AddComponent<SphereCollider>().isTrigger = true;
        return go.AddComponent<T>();
    }

    static GameItemPointer Item(string guid) => new GameItemPointer(GameItemResourcePackage.Package.GetElementByGuid(guid));

    // An interactable the player looks at from the origin, as its scene object holds it.
    static T Ahead<T>(System.Action<T> build = null) where T : InteractableBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // (0, 1.6, 1.5) is at standing camera height 1.5 m straight ahead, well inside the 3 m
        // ray.
        go.transform.position = new Vector3(0, 1.6f, 1.5f);
        go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        var interactable = go.AddComponent<T>();
        go.AddComponent<InteractionDetector>().interactable = interactable;
        // Runs while the object is still inactive, so the fields it sets are in place when the
        // interactable wakes.
        build?.Invoke(interactable);
        go.SetActive(true);
        return interactable;
    }

    /// <summary>
    /// The spawner stands at the same spot ahead; the items test finds the GameItemObject right
    /// after this call returns.
    /// </summary>
    static void Spawn(string guid)
    {
        var go = new GameObject("spawner");
        go.SetActive(false);
        go.transform.position = new Vector3(0, 1.6f, 1.5f);
        Set(go.AddComponent<GameItemSpawner>(), "m_ItemPointer", Item(guid));
        go.SetActive(true);
    }

    /// <summary>
    /// (50, 0, 50) lies far outside the 3 m reach, so the next click hits whatever is placed in
    /// front next.
    /// </summary>
    static void Away(Component c) => c.transform.position = new Vector3(50, 0, 50);

    /// <summary>
    /// DeltaAngle from 0 maps an Euler angle into −180..180, so 330° reads as −30°. Pitch uses the
    /// pivot's local x, where tilting up is negative.
    /// </summary>
    static float Yaw(Transform t) => Mathf.DeltaAngle(0, t.eulerAngles.y);
    static float Pitch(Transform t) => Mathf.DeltaAngle(0, t.localEulerAngles.x);

    [Fact]
    public void KeysMoveMouseLooksCtrlCrouchesAndMobileControlsFeedTheSameAxes()
    {
        BuildPlayer(Vector3.zero);
        Add<BoxCollider>("wall", new Vector3(0, 1, 4)).size = new Vector3(10, 3, 0.2f);
        var pivot = motor.ActorComponents.CameraPivot;
        // 1.6 is the stand pose's camera height, which replaces the pivot's 1.5.
        Assert.Equal(1.6f, pivot.localPosition.y, 3);

        // Escape let go in a frame without a physics step still frees the cursor.
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Input.SetKey(KeyCode.Escape, true);
        EngineLoop.Tick(1f / 600);
        Input.SetKey(KeyCode.Escape, false);
        EngineLoop.Tick(1f / 600);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // At 2 m/s, one second of W carries the player about 2 m along +z with no drift in x.
        Hold(KeyCode.W, 1f);
        float z = motor.transform.position.z;
        Assert.InRange(z, 1f, 3f);
        Assert.Equal(0f, motor.transform.position.x, 2);
        // Three more seconds would pass the wall, but its near face is at z 4 − 0.1 = 3.9, and the
        // capsule radius of 0.3 stops the player near 3.6.
        Hold(KeyCode.W, 3f);
        Assert.InRange(motor.transform.position.z, z, 3.61f);

        // Yaw becomes 12 × 5 × 0.5 = 30° and pitch −4 × 5 × 0.5 = −10°, where 0.5 is the look
        // sensitivity; a positive y delta tilts the pivot up.
        Input.SetMouseDelta(new Vector2(12, 4));
        EngineLoop.Run(0.1f);
        Assert.Equal(12 * 5 * 0.5f, Yaw(motor.transform), 1);
        Assert.Equal(-4 * 5 * 0.5f, Pitch(pivot), 1);
        // Another 30 upward adds −75° for −85°, but the vertical limit holds the pivot at −60°.
        Input.SetMouseDelta(new Vector2(0, 30));
        EngineLoop.Run(0.1f);
        Assert.Equal(-60f, Pitch(pivot), 1);

        // Holding LeftControl crouches: OnPoseChanged reports Crouching, the controller shrinks to
        // 1 m and the camera drops to 0.8 m. Releasing restores 1.8 m and 1.6 m.
        ActorPose? changed = null;
        motor.OnPoseChanged.AddListener(p => changed = p);
        Input.SetKey(KeyCode.LeftControl, true);
        EngineLoop.Run(0.5f);
        Assert.Equal(ActorPose.Crouching, changed);
        Assert.Equal(1f, motor.CharacterController.height, 3);
        Assert.Equal(0.8f, pivot.localPosition.y, 3);
        Input.SetKey(KeyCode.LeftControl, false);
        EngineLoop.Run(0.5f);
        Assert.Equal(ActorPose.Standing, changed);
        Assert.Equal(1.8f, motor.CharacterController.height, 3);
        Assert.Equal(1.6f, pivot.localPosition.y, 3);

        // The ceiling at x 10 spans y 1.5..2.5, lower than the 1.8 m standing height, so a player
        // crouched beneath it stays crouched after LeftControl is released.
        Add<BoxCollider>("ceiling", new Vector3(10, 2, 0)).size = new Vector3(4, 1, 4);
        Input.SetKey(KeyCode.LeftControl, true);
        EngineLoop.Run(0.5f);
        // The player crouches at the origin first and is only then moved under the ceiling.
        motor.transform.position = new Vector3(10, 0, 0);
        Input.SetKey(KeyCode.LeftControl, false);
        EngineLoop.Run(0.5f);
        Assert.True(motor.IsCrouching);
        Assert.Equal(1f, motor.CharacterController.height, 3);

        // A phone runs no standalone input; its joystick, touch pad and touch button write the same axes.
        keyboard.enabled = false;
        // Back at the origin, clear of the ceiling, facing +z.
        motor.transform.position = Vector3.zero;
        motor.transform.rotation = Quaternion.identity;
        var ui = new GameObject("controls");
        var joystick = ui.AddComponent<MobileJoystick>();
        (joystick.horizontalAxisName, joystick.verticalAxisName) = ("HMovement", "VMovement");
        var pad = ui.AddComponent<MobileTouchPad>();
        (pad.horizontalAxisName, pad.verticalAxisName) = ("XRotation", "YRotation");
        var crouch = new GameObject("crouch").AddComponent<MobileTouchButton>();
        crouch.buttonName = "Crouch";
        // With useSwitcher on, the single pointer-down below takes the crouched player to
        // standing.
        crouch.useSwitcher = true;
        var hidden = new GameObject("hidden controls"); // switched off before its first frame
        hidden.AddComponent<MobileTouchButton>().buttonName = "Crouch";
        hidden.AddComponent<MobileTouchPad>();
        hidden.SetActive(false);
        // Destroyed before it ever runs a frame; the final Faults check shows that this logs
        // nothing.
        Object.Destroy(hidden);
        EngineLoop.Tick();
        // Leaving the ceiling behind does not by itself stand the player up.
        Assert.True(motor.IsCrouching);
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(100, 100) };
        ExecuteEvents.Execute(crouch.gameObject, data, ExecuteEvents.pointerDownHandler);
        EngineLoop.Run(0.5f);
        Assert.True(motor.IsStanding);

        // A 200 px upward drag on the joystick walks the player forward by 1 to 3 m in a second.
        ExecuteEvents.Execute(joystick.gameObject, data, ExecuteEvents.pointerDownHandler);
        data.position = new Vector2(100, 300);
        ExecuteEvents.Execute(joystick.gameObject, data, ExecuteEvents.dragHandler);
        EngineLoop.Run(1f);
        ExecuteEvents.Execute(joystick.gameObject, data, ExecuteEvents.pointerUpHandler);
        Assert.InRange(motor.transform.position.z, 1f, 3f);

        // An 8 px horizontal drag on the pad turns the player by 8 × 0.5 = 4°.
        float yaw = Yaw(motor.transform);
        ExecuteEvents.Execute(pad.gameObject, data, ExecuteEvents.beginDragHandler);
        data.position += new Vector2(8, 0);
        ExecuteEvents.Execute(pad.gameObject, data, ExecuteEvents.dragHandler);
        EngineLoop.Run(0.2f);
        ExecuteEvents.Execute(pad.gameObject, data, ExecuteEvents.endDragHandler);
        Assert.Equal(yaw + 8 * 0.5f, Yaw(motor.transform), 1);

        ExecuteEvents.Execute(joystick.gameObject, data, ExecuteEvents.pointerDownHandler);
        data.position += new Vector2(0, 200);
        ExecuteEvents.Execute(joystick.gameObject, data, ExecuteEvents.dragHandler);
        ui.SetActive(false); // the controls switched off mid-drag
        z = motor.transform.position.z;
        // Once the controls are off mid-drag they no longer drive movement: in 0.5 s the player
        // moves at most 0.05 m.
        EngineLoop.Run(0.5f);
        Assert.InRange(motor.transform.position.z, z, z + 0.05f);
        Assert.Empty(Faults);
    }

    [Fact]
    public void KeyboardKeysInteractDropTheHeldItemAndPause()
    {
        BuildPlayer(Vector3.zero);
        // The pause menu shows its visibility through the visible bool of an Animator on its
        // object.
        var pause = Add<ScreenActivity>("pause menu");
        var go = new GameObject("keys");
        go.SetActive(false);
        var keys = go.AddComponent<StandaloneInputsHandler>();
        (keys.interactKey, keys.dropActiveItemKey, keys.pauseMenuKey) = (KeyCode.E, KeyCode.G, KeyCode.Escape);
        Set(keys, "_inGameMenuActivity", pause);
        // The handler stays inactive until its keys and _inGameMenuActivity are set.
        go.SetActive(true);
        EngineLoop.Tick();

        Spawn("item-key");
        // Holding E briefly picks up the key spawned 1.5 m ahead as the active item; G then drops
        // it 2 m ahead at camera height.
        Hold(KeyCode.E, 0.02f);
        Assert.Equal("item-key", motor.ActorComponents.Bag.ActiveItem.GameItem.Guid);
        Hold(KeyCode.G, 0.02f);
        Assert.Null(motor.ActorComponents.Bag.ActiveItem);
        Assert.Equal(new Vector3(0, 1.6f, 2), Object.FindObjectOfType<GameItemObject>().transform.position);
        Assert.False(pause.GetComponent<Animator>().GetBool("visible"));
        Hold(KeyCode.Escape, 0.02f);
        Assert.True(pause.GetComponent<Animator>().GetBool("visible"));
        Assert.Empty(Faults);
    }

    [Fact]
    public void ClickingADoorOpensAndClosesItLockedStaysShutAndItsPromptFollowsTheDistance()
    {
        // From z −3 the door at z 2 is 5 m away, beyond the tracker's 2.5 m, so no prompt shows
        // yet.
        BuildPlayer(new Vector3(0, 0, -3));
        var go = new GameObject("door");
        go.SetActive(false);
        go.transform.position = new Vector3(0, 1, 2);
        go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
        go.AddComponent<Interactable>();
        go.AddComponent<InteractionDetector>().interactable = go.GetComponent<Interactable>();
        var door = go.AddComponent<Door>();
        // The door swings 90° either way.
        door.ForwardAngle = door.BackwardAngle = 90;
        door.acceleration = 0.05f;
        go.AddComponent<InteractionDoorReaction>();
        var audio = go.AddComponent<DoorAudio>();
        audio.audioSource = go.AddComponent<AudioSource>();
        audio.playlist = ScriptableObject.CreateInstance<DoorAudioPlaylist>();
        // One-second mono clips; the locked clip is the one a locked door must play.
        var locked = AudioClip.Create("locked", 44100, 1, 44100, false);
        audio.playlist.lockedAudioClips.Add(locked);
        audio.playlist.openAudioClips.Add(AudioClip.Create("open", 44100, 1, 44100, false));
        // Two prompts on layer 9: the door prompt at the door's centre and the lens-flare glint 1
        // m to its side.
        var prompt = Display<DoorInteractionDisplay>(go.transform, Vector3.zero);
        prompt.door = door;
        var glint = Display<LensFlareInteractionDisplay>(go.transform, new Vector3(1, 0, 0));
        go.SetActive(true);
        EngineLoop.Tick();
        Assert.False(prompt.IsShown || glint.IsShown);

        // 1.5 s of W at 2 m/s brings the player to z 0, 2 m from the door and inside the tracker
        // sphere, so both prompts show.
        Hold(KeyCode.W, 1.5f);
        Assert.True(prompt.IsShown && glint.IsShown);
        var tracker = motor.ActorComponents.InteractionDisplayTracker;
        // After being disabled and re-enabled, the tracker still lists both displays.
        tracker.enabled = false;
        tracker.enabled = true;
        Assert.Equal(2, System.Linq.Enumerable.Count(tracker.DetectedDisplays));
        // A click opens the door, and a second later its rotatable part stands at 90° of either
        // sign; a second click closes it back to 0°.
        Click();
        EngineLoop.Run(1f);
        Assert.True(door.Opened);
        Assert.Equal(90f, Mathf.Abs(Mathf.DeltaAngle(0, door.RotatableTransform.localEulerAngles.y)), 1);
        Click();
        EngineLoop.Run(1f);
        Assert.False(door.Opened);
        Assert.Equal(0f, Mathf.DeltaAngle(0, door.RotatableTransform.localEulerAngles.y), 1);

        // A dragged click opens nothing, nor does a quick click back at its start while a layer-2
        // object is selected.
        Input.SetMouseButton(0, true);
        // The button goes down at the centre and is released at (0, 0), so press and release
        // happen at different points.
        EngineLoop.Tick();
        Input.SetMousePosition(Vector3.zero);
        Input.SetMouseButton(0, false);
        EngineLoop.Run(0.05f);
        // With the input module off and a layer-2 object selected, a click at the centre still
        // opens nothing.
        var module = EventSystem.current.GetComponent<StandaloneInputModule>();
        module.enabled = false;
        EventSystem.current.SetSelectedGameObject(new GameObject("blocked") { layer = 2 });
        Click();
        EngineLoop.Run(1f);
        Assert.False(door.Opened);
        // Selection and module are restored for the rest of the test.
        EventSystem.current.SetSelectedGameObject(null);
        module.enabled = true;

        // Locking sets the prompt's lock-state bool at once. A click then leaves the door shut and
        // plays the locked clip.
        door.Locked = true;
        Assert.True(prompt.Animator.GetBool(DoorInteractionDisplay.DoorLockStateAnimatorParameterKey));
        Click();
        EngineLoop.Run(0.5f);
        Assert.False(door.Opened);
        Assert.Same(locked, audio.audioSource.clip);
        Assert.True(audio.audioSource.isPlaying);

        // Backing off for 2 s at 2 m/s reaches z −4, 6 m from the door and out of range of both
        // prompts.
        Hold(KeyCode.S, 2f);
        Assert.False(prompt.IsShown || glint.IsShown);
        Assert.Empty(Faults);
    }

    [Fact]
    public void ClickingALadderAttachesWClimbsItAndTheTopDetaches()
    {
        // The ladder at z 2 is 1.5 m ahead, and its 3 m collider spans y 0..3, so the centre ray
        // hits it.
        BuildPlayer(new Vector3(0, 0, 0.5f));
        // The landing's top is at y 3, level with the ladder's top, and it spans x −2..2 and z
        // 2..6.
        Add<BoxCollider>("landing", new Vector3(0, 2.5f, 4)).size = new Vector3(4, 1, 4);
        var go = new GameObject("ladder");
        go.SetActive(false);
        go.transform.position = new Vector3(0, 1.5f, 2f);
        go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 3, 0.1f);
        var ladder = go.AddComponent<Ladder>();
        (ladder.startPoint, ladder.endPoint) = (new GameObject("start").transform, new GameObject("end").transform);
        // The climb starts at z 1.5 and ends at (0, 3.3, 1.6).
        ladder.startPoint.position = new Vector3(0, 0, 1.5f);
        ladder.endPoint.position = new Vector3(0, 3.3f, 1.6f);
        go.AddComponent<InteractionDetector>().interactable = go.AddComponent<InteractableClimb>();
        go.SetActive(true);
        var climb = motor.ActorComponents.ClimbController;

        // The click sets the climb target at once; within 0.5 s the player is climbing, snapped to
        // the start point's z of 1.5.
        Click();
        Assert.Same(ladder, climb.Target);
        EngineLoop.Run(0.5f);
        Assert.Equal(ActorState.Climbling, motor.ActorState);
        Assert.Equal(1.5f, motor.transform.position.z, 1);

        // At climbSpeed 2, half a second of W lifts the player into 0.5..1.5 m. Two more seconds
        // reach the top, where the controller lets go and the player stands on the landing at y 3,
        // past z 2, no longer kinematic.
        Input.SetKey(KeyCode.W, true);
        EngineLoop.Run(0.5f);
        Assert.InRange(motor.transform.position.y, 0.5f, 1.5f);
        EngineLoop.Run(2f);
        Input.SetKey(KeyCode.W, false);
        EngineLoop.Tick();
        Assert.False(climb.HasTarget);
        Assert.Equal(ActorState.Movement, motor.ActorState);
        Assert.False(motor.ActorComponents.Movement.IsKinematic);
        Assert.Equal(3f, motor.transform.position.y, 1);
        Assert.True(motor.transform.position.z > 2f);

        Hold(KeyCode.D, 1.5f); // off the landing's side: a fall of 3 m takes under 0.8 s
        EngineLoop.Run(0.5f);
        // 1.5 s at 2 m/s covers about 3 m of x. Past 2.3, the landing's edge at 2 plus the 0.3 m
        // radius, the player has dropped off and lies back on the floor at y 0.
        Assert.True(motor.transform.position.x > 2.3f);
        Assert.Equal(0f, motor.transform.position.y, 1);
        Assert.Empty(Faults);
    }

    [Fact]
    public void ItemsArePickedDroppedUsedExchangedAndCollected()
    {
        BuildPlayer(Vector3.zero);
        var bag = motor.ActorComponents.Bag;
        string added = null;
        // Records the guid of each added item, or null when the added item is null.
        bag.OnItemAdded.AddListener(item => added = item?.GameItem.Guid);

        Spawn("item-key");
        var key = Object.FindObjectOfType<GameItemObject>();
        Assert.Equal("item-key", key.ItemPointer.Element.Guid);
        // Clicking the spawned key destroys its scene object, which then compares equal to null,
        // and puts the key in the bag as the active item.
        Click();
        Assert.True(key == null);
        Assert.Equal("item-key", added);
        Assert.Equal("item-key", bag.ActiveItem.GameItem.Guid);

        var ui = new GameObject("drop");
        ui.SetActive(false);
        // The drop button's click drops the active item 2 m ahead, where the next click picks it
        // up again.
        var drop = ui.AddComponent<ActorBackpackControlDrawer>();
        drop.button = ui.AddComponent<Button>();
        drop.icon = ui.AddComponent<Image>();
        ui.AddComponent<ActorLinker>();
        ui.SetActive(true);
        EngineLoop.Tick();
        drop.button.onClick.Invoke();
        Assert.Null(bag.ActiveItem);
        key = Object.FindObjectOfType<GameItemObject>();
        Assert.Equal(new Vector3(0, 1.6f, 2), key.transform.position);
        Click();
        Assert.Equal("item-key", bag.ActiveItem.GameItem.Guid);
        // An InteractableObject that needs the key fires OnInteract once while the key is in hand.
        var check = Ahead<InteractableObject>(o => o.item = Item("item-key"));
        int checks = 0;
        check.OnInteract.AddListener(_ => checks++);
        Click();
        Assert.Equal(1, checks);
        Away(check);

        var collector = Ahead<InteractableCollector>();
        // Three slots, one key and two batteries, with the drawer showing filled/total. Putting
        // the key in reads 1/3 and empties the hand.
        Set(collector, "m_Collectables", new[] { new InteractableCollector.CollectableInfo { item = Item("item-key") }, new InteractableCollector.CollectableInfo { item = Item("item-battery") }, new InteractableCollector.CollectableInfo { item = Item("item-battery") } });
        var counter = new GameObject("counter");
        counter.SetActive(false);
        var drawer = counter.AddComponent<InteractionCollectorDrawer>();
        Set(drawer, "m_Collector", collector);
        var text = counter.AddComponent<TMPro.TextMeshProUGUI>();
        Set(drawer, "m_CounterText", text);
        counter.SetActive(true);
        int all = 0;
        collector.OnAllCollectedEvent.AddListener(() => all++);
        Click();
        Assert.Equal("1/3", text.text);
        Assert.Null(bag.ActiveItem);
        Away(collector);

        // The battery picked up here is traded at the exchanger for a key.
        Spawn("item-battery");
        Click();
        var exchanger = Ahead<InteractableItemExchanger>();
        (exchanger.inItem, exchanger.outItem) = (Item("item-battery"), Item("item-key"));
        Click();
        Assert.Equal("item-key", bag.ActiveItem.GameItem.Guid);
        Away(exchanger);
        collector.transform.position = new Vector3(0, 1.6f, 1.5f);
        Click(); // its key slot is filled: the key stays in hand
        Assert.Equal("1/3", text.text);
        Assert.Equal("item-key", bag.ActiveItem.GameItem.Guid);
        Away(collector);

        // The activator takes the key and removes it from the bag; a second click with an empty
        // hand does not activate it again.
        var activator = Ahead<InteractableItemActivator>();
        activator.inItem = Item("item-key");
        activator.removeItemFromBackpackOnActivated = true;
        int activated = 0;
        activator.OnInteract.AddListener(_ => activated++);
        Click();
        Assert.Equal(1, activated);
        Assert.Null(bag.ActiveItem);
        Click();
        Assert.Equal(1, activated);
        Away(activator);
        // The object that needs the key is brought back while the hand is empty, and its count
        // stays at 1.
        check.transform.position = new Vector3(0, 1.6f, 1.5f);
        Click();
        Assert.Equal(1, checks);
        Away(check);

        // Two more batteries, each picked up and then put into the collector, raise the counter to
        // 2/3 and then 3/3. OnAllCollectedEvent stays at 0 until the third and fires exactly once.
        for (int i = 2; i <= 3; i++)
        {
            Spawn("item-battery");
            Click();
            Assert.Equal(0, all);
            collector.transform.position = new Vector3(0, 1.6f, 1.5f);
            Click();
            Assert.Equal($"{i}/3", text.text);
            Away(collector);
        }
        Assert.Equal(1, all);
        Assert.True(collector.IsAllCollected);
        Assert.Empty(Faults);
    }

    [Fact]
    public void ClickingANoteShowsItsLocalizedTextAndPausesUntilClosed()
    {
        // English is chosen before the player is built; the title and text asserted below are what
        // note-1 shows in English.
        UnityExtensions.Localization.LocalizationManager.SetLocalization(SystemLanguage.English);
        BuildPlayer(Vector3.zero);
        var ui = new GameObject("note ui");
        ui.SetActive(false);
        var drawer = ui.AddComponent<Horror.NoteSystem.UINoteDrawer>();
        drawer.container = new GameObject("page").AddComponent<RectTransform>();
        drawer.container.SetParent(ui.transform, false);
        drawer.titleField = ui.AddComponent<TMPro.TextMeshProUGUI>();
        drawer.textField = drawer.container.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
        drawer.backgroundImage = ui.AddComponent<Image>();
        drawer.audioSource = ui.AddComponent<AudioSource>();
        ui.SetActive(true);
        var note = Ahead<InteractableNote>();
        // The note's pointer receives the guid note-1 through m_Guid.
        Set(note.Note.notePointer, "m_Guid", "note-1");
        EngineLoop.Tick();
        Assert.False(drawer.container.gameObject.activeSelf);

        // Opening the note shows the page, sets timeScale to 0, turns off player input and shows
        // the cursor, so half a second of W leaves the player at z 0.
        Click();
        Assert.True(drawer.container.gameObject.activeSelf);
        Assert.Equal("A torn page", drawer.titleField.text);
        Assert.Equal("The key is hidden where the light never reaches.", drawer.textField.text);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(motor.InputHandler.IsInputActive);
        Assert.True(Cursor.visible);
        Hold(KeyCode.W, 0.5f);
        Assert.Equal(0f, motor.transform.position.z, 3);

        // Close hides the page, sets timeScale back to 1, re-enables input and locks the cursor,
        // after which W moves the player again.
        drawer.Close();
        Assert.False(drawer.container.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(motor.InputHandler.IsInputActive);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Hold(KeyCode.W, 0.5f);
        Assert.True(motor.transform.position.z > 0.3f);
        Assert.Empty(Faults);
    }

    [Fact]
    public void AGameFreezesThePlayerNeedsItsItemUnlocksOnTheCodeAndExitRestores()
    {
        BuildPlayer(Vector3.zero);
        var bag = motor.ActorComponents.Bag;
        Cinemachine.CinemachineVirtualCamera view = null;
        // The game is set up inside Ahead's callback, so its close-up camera, key requirement,
        // battery reaction and cursor feature exist before it wakes.
        var game = Ahead<InteractableGame>(g =>
        {
            view = new GameObject("close-up").AddComponent<Cinemachine.CinemachineVirtualCamera>();
            view.enabled = false;
            Set(g, "m_CameraOverride", view);
            Set(g.gameObject.AddComponent<InteractionItemRequirements>(), "m_ItemPointer", Item("item-key"));
            Set(g.gameObject.AddComponent<InteractionGameItemExchangerReaction>(), "m_OutItemPointer", Item("item-battery"));
            g.gameObject.AddComponent<InteractionGameCursorFeature>();
        });
        var lockObject = new GameObject("lock");
        lockObject.SetActive(false);
        var numeric = lockObject.AddComponent<NumericLock>();
        // The password is 42, entered on two digit buttons that NumericLockUI builds under content
        // from the inactive template.
        numeric.Password = 42;
        var director = lockObject.AddComponent<UnityEngine.Playables.PlayableDirector>();
        director.playOnAwake = false;
        var timeline = ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>();
        timeline.fixedDuration = 1;
        director.playableAsset = timeline;
        // m_UnlockDirector holds a one-second timeline; played counts how often it starts.
        Set(numeric, "m_UnlockDirector", director);
        var digit = new GameObject("digit");
        digit.SetActive(false);
        var template = digit.AddComponent<NumericLockUIButton>();
        Set(template, "m_Text", digit.AddComponent<TMPro.TextMeshProUGUI>());
        var lockUI = lockObject.AddComponent<NumericLockUI>();
        Set(lockUI, "m_Lock", numeric);
        lockUI.buttonPrefab = template;
        lockUI.content = new GameObject("digits").AddComponent<RectTransform>();
        lockObject.SetActive(true);
        int unlocked = 0, played = 0;
        numeric.OnUnlock.AddListener(() => unlocked++);
        director.played += _ => played++;

        // Without the key, the click does nothing: no freeze and the camera stays off.
        Click();
        Assert.False(motor.IsFreezed);
        Assert.False(view.enabled);

        // Once the key is in the bag, a click enters the game. The player freezes, the close-up
        // turns on at int.MaxValue priority, the HUD and prompt tracker switch off and the hand is
        // empty, so W moves nothing.
        bag.Add(GameItemResourcePackage.Package.GetElementByGuid("item-key"));
        Click();
        Assert.True(motor.IsFreezed);
        Assert.True(view.enabled);
        Assert.Equal(int.MaxValue, view.Priority);
        Assert.False(hud.gameObject.activeSelf);
        Assert.False(motor.ActorComponents.InteractionDisplayTracker.enabled);
        Assert.Null(bag.ActiveItem);
        Hold(KeyCode.W, 0.5f);
        Assert.Equal(0f, motor.transform.position.z, 3);

        // Both digits start at 0, and four steps up make the first digit 4, still locked. The
        // second goes down once, wrapping to 9, then up three steps to 2, so the lock reads 42,
        // unlocks once and plays its director once.
        var digits = lockUI.content.GetComponentsInChildren<NumericLockUIButton>();
        Assert.Equal(2, digits.Length);
        for (int i = 0; i < 4; i++) digits[0].MoveNumber(true);
        Assert.True(numeric.IsLocked);
        digits[1].MoveNumber(false);
        for (int i = 0; i < 3; i++) digits[1].MoveNumber(true);
        Assert.False(numeric.IsLocked);
        Assert.Equal(1, unlocked);
        Assert.Equal(1, played);

        // Exiting through the game unfreezes the player, turns off the close-up and restores the
        // HUD and tracker. It also puts the battery from the exchanger reaction in hand and raises
        // OnExitEvent once.
        int exits = 0;
        game.OnExitEvent.AddListener(() => exits++);
        game.CallInteractionExit();
        Assert.False(motor.IsFreezed);
        Assert.False(view.enabled);
        Assert.True(hud.gameObject.activeSelf);
        Assert.True(motor.ActorComponents.InteractionDisplayTracker.enabled);
        Assert.Equal("item-battery", bag.ActiveItem.GameItem.Guid);
        Assert.Equal(1, exits);

        // An exit started from the handler runs the game's exit reactions and events once.
        bag.Add(GameItemResourcePackage.Package.GetElementByGuid("item-key"));
        Click();
        Assert.True(motor.IsFreezed);
        // The exit starts from the handler side and still gives one more OnExitEvent and the
        // battery again, and walking works afterward.
        motor.ActorComponents.InteractionBrain.GetComponent<InteractionGameHandler>().ExitFromInteraction();
        Assert.False(motor.IsFreezed);
        Assert.Equal("item-battery", bag.ActiveItem.GameItem.Guid);
        Assert.Equal(2, exits);
        Hold(KeyCode.W, 0.5f);
        Assert.True(motor.transform.position.z > 0.3f);
        Assert.Empty(Faults);
    }

    [Fact]
    public void TilesSwappedIntoTheCodeOrderReportAssembled()
    {
        var manager = new GameObject("tiles");
        manager.SetActive(false);
        var tiles = new Tile[3];
        var slots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            tiles[i] = new GameObject("tile" + i).AddComponent<Tile>();
            slots[i] = new GameObject("slot" + i).transform;
            slots[i].position = new Vector3(i, 0, 0);
        }
        var puzzle = manager.AddComponent<TileManager>();
        // The code is 120 over three tiles and three slots at x 0, 1 and 2.
        Set(puzzle, "m_Code", "120");
        Set(puzzle, "m_Tiles", tiles);
        Set(puzzle, "m_Positions", slots);
        manager.SetActive(true);
        int assembled = 0;
        puzzle.OnAssembledEvent.AddListener(() => assembled++);
        // One tick before the first touch.
        EngineLoop.Tick();

        // Touching one tile selects it, and touching another swaps the two, so tile 1 takes slot
        // 0. After tiles 0 and 2 swap too, slots 0, 1 and 2 hold tiles 1, 2 and 0, which gives the
        // order 120, and OnAssembledEvent fires once.
        tiles[0].DispatchTouchEvent();
        Assert.True(tiles[0].Animator.GetBool("selected"));
        tiles[1].DispatchTouchEvent();
        Assert.Equal(slots[0].position, tiles[1].transform.position);
        Assert.Null(puzzle.SelectedTile);
        Assert.Equal(0, assembled);
        tiles[0].DispatchTouchEvent();
        tiles[2].DispatchTouchEvent();
        Assert.Equal(1, assembled);
        Assert.Equal(slots[2].position, tiles[0].transform.position);
    }
}
