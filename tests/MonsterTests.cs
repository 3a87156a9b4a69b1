/*
 * Builds a monster and a player from bare components, arranged as the house scene holds them, and
 * steps time with EngineLoop to check the monster's states. The tests cover seeing the player,
 * chasing, sleeping, waiting for a frozen player, attacking, patrolling, hearing a footstep,
 * opening a door and obeying commands. Each builder in HouseTest creates its object inactive,
 * wires every reference and activates it last, so components wake with their fields already set.
 * The constructor installs one difficulty's monster settings in GameVars, and the tests compare
 * speeds and sleep times against that same object.
 */
using Cinemachine;
using Horror;
using Horror.Actors;
using Horror.AI;
using Horror.Behaviours;
using Horror.InputManagement;
using Horror.Settings;
using Horror.Traits;
using Rise.Audio.NoiseSystems;
using Rise.Entities;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

// The house scene's player and monster, built as the scene holds them.
public abstract class HouseTest : EngineTest
{
    /// <summary>
    /// Monster settings of difficulty index 1, the object installed in GameVars, so asserts on
    /// chaseSpeed, patrolSpeed, scoutSpeed and sleepTime read the values the monster uses.
    /// </summary>
    protected MonsterSettings settings;

    protected HouseTest()
    {
        // Resources.Load returns null for a missing asset, and then this line throws; the database
        // must also hold at least two difficulties.
        settings = Resources.Load<GameDifficultySettingsDatabase>("Packages/GameDifficultySettingsDatabase").Difficulties[1].monsterSettings;
        // Installed in the constructor, so the settings are in place before any test builds a
        // monster.
        GameVars.DifficultySettings = new GameDifficultySettings { monsterSettings = settings };
    }

    /// <summary>
    /// Returns the object still inactive: the caller adds components and activates it, so Awake and
    /// OnEnable run only after every field is set. SetParent with false keeps local values, and the
    /// world position is written after it.
    /// </summary>
    protected static GameObject Inactive(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Player with one pose for both standing and crouching, and footsteps at full volume and noise
    /// weight, which the patrol test needs for the monster to hear a step.
    /// </summary>
    protected ActorMotor MakePlayer(Vector3 position)
    {
        var go = Inactive("player", position);
        var health = go.AddComponent<HealthComponent>();
        // 3 in m_MaxHP matches the 3 HP the attack test reads before the first hit.
        Set(health, "m_MaxHP", 3);
        var parts = go.AddComponent<ActorComponents>();
        parts.Health = health;
        parts.Movement = go.AddComponent<CharacterMovementBehaviour>();
        parts.ClimbController = go.AddComponent<CharacterClimbController>();
        parts.CameraPivot = new GameObject("pivot").transform;
        parts.CameraPivot.SetParent(go.transform, false);
        var pose = ScriptableObject.CreateInstance<PoseSettings>();
        pose.actorHeight = 1.8f;
        pose.movementSpeed = 2f;
        pose.footstepVolume = pose.footstepNoiseWeight = 1f;
        var motor = go.AddComponent<ActorMotor>();
        motor.standPoseSettings = motor.crouchPoseSettings = pose;
        motor.InputHandler = go.AddComponent<PlayerInput>();
        var audio = go.AddComponent<ActorAudioManager>();
        audio.noiseSource = go.AddComponent<NoiseSource>();
        audio.footstepAudioSource = go.AddComponent<AudioSource>();
        // 4410 samples at 44100 Hz on one channel make a 0.1 s clip for the footstep source to
        // play.
        audio.footstepAudioClips = new[] { AudioClip.Create("step", 4410, 1, 44100, false) };
        // Activated last, so every component wakes with ActorComponents, poses, input and audio
        // already wired.
        go.SetActive(true);
        return motor;
    }

    /// <summary>
    /// Child PlayableDirector with an empty timeline of a fixed length; playOnAwake is off, so it
    /// plays only when the monster starts it, which the attack test checks through
    /// attackTimeline.state.
    /// </summary>
    static PlayableDirector Director(GameObject owner, string name, double seconds)
    {
        var director = Inactive(name, default, owner.transform).AddComponent<PlayableDirector>();
        director.playOnAwake = false;
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        // Lengths used below: 2 s for the attack and 0.5 s for each teleport.
        timeline.fixedDuration = seconds;
        director.playableAsset = timeline;
        director.gameObject.SetActive(true);
        return director;
    }

    /// <summary>
    /// Adds a main camera with a CinemachineBrain and a 100 × 100 floor, then the monster with its
    /// motor, AI, detector, music, difficulty activator and door trigger, tuned so the tests'
    /// timings hold.
    /// </summary>
    protected MonsterAI MakeMonster(Vector3 position)
    {
        var camera = Add<Camera>("camera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<CinemachineBrain>();
        // A centre at y −0.5 and a height of 1 put the floor's top at y 0, the height the patrol
        // test asserts for the agent's destination and the monster.
        var floor = Add<BoxCollider>("floor", new Vector3(0, -0.5f, 0));
        floor.size = new Vector3(100, 1, 100);

        var go = Inactive("monster", position);
        var motor = go.AddComponent<MonsterMotor>();
        motor.m_TeamID = TeamID.Monster;
        motor.monsterAnimator = go.AddComponent<Animator>();
        motor.attackTimeline = Director(go, "attack", 2);
        motor.teleportEnterDirector = Director(go, "teleport in", 0.5);
        motor.teleportExitDirector = Director(go, "teleport out", 0.5);
        // The agent halts 1 m short of its goal, inside the 1.5 m attack range set below.
        motor.Agent.stoppingDistance = 1f;
        var ai = go.AddComponent<MonsterAI>();
        // The detector sits 1.6 m above the monster's feet on an inactive child, and it is
        // switched on only after the monster itself is active.
        ai.detector = Inactive("eyes", position + Vector3.up * 1.6f, go.transform).AddComponent<DetectorViewport>();
        // Min and max are both 2, so idling always lasts 2 s; the patrol test expects Patrol after
        // 2.1 s.
        ai.idleWaitTime = new Range { min = 2, max = 2 };
        ai.patrolFindWaypointRadius = 2f;
        ai.attackRange = 1.5f;
        // One second of DetectionFreeze; the patrol test waits 1.1 s before it expects Scouting.
        ai.detectionFreezeTime = 1f;
        go.AddComponent<ChasingMusic>().audioSource = go.AddComponent<AudioSource>();
        go.AddComponent<MonsterDifficultyActivator>();
        // 1 << 10 is the mask bit of layer 10, the layer the door test gives its trigger area.
        go.AddComponent<DoorTriggerAction>().targetLayer = 1 << 10;
        go.SetActive(true);
        ai.detector.gameObject.SetActive(true);
        return ai;
    }
}

/// <summary>
/// Each test starts a fresh monster at the origin with identity rotation, so it faces +z.
/// </summary>
public class MonsterTests : HouseTest
{
    [Fact]
    public void MonsterSeesThroughItsViewChasesWaitsForAFrozenPlayerAndHits()
    {
        var ai = MakeMonster(Vector3.zero);
        var player = MakePlayer(new Vector3(0, 0, 8));
        // The wall at z 4 is 20 m wide and spans y 0..4, standing between the monster and a player
        // at z 8.
        var wall = Add<BoxCollider>("wall", new Vector3(0, 2, 4));
        wall.size = new Vector3(20, 4, 0.2f);
        var music = ai.GetComponent<ChasingMusic>().audioSource;

        // While hidden behind the wall, the player leaves the monster Idle.
        EngineLoop.Run(0.6f);
        Assert.Equal(MonsterAIState.Idle, ai.State);
        // At z −3 nothing stands between the two, yet the player behind the monster stays unseen
        // and the music stays at volume 0.
        player.transform.position = new Vector3(0, 0, -3);
        EngineLoop.Run(0.6f);
        Assert.Equal(MonsterAIState.Idle, ai.State);
        Assert.Equal(0f, music.volume);

        // At z 3.5 the player is in front of the monster and on its side of the wall. Within 0.3 s
        // the monster chases at chaseSpeed, aims the agent at the player and raises the music.
        player.transform.position = new Vector3(0, 0, 3.5f);
        EngineLoop.Run(0.3f);
        Assert.Equal(MonsterAIState.Chase, ai.State);
        Assert.True(Vector3.Distance(player.transform.position, ai.Motor.Agent.destination) < 0.01f);
        Assert.Equal(settings.chaseSpeed, ai.Motor.Agent.speed);
        Assert.False(ai.Motor.Agent.isStopped);
        Assert.True(music.volume > 0f);

        ai.Sleep(2.5f); // a sleeping monster does not look for the player in view
        // 2.4 s falls short of the 2.5 s sleep and 0.4 s more passes it; the player, still in
        // view, restarts the chase.
        EngineLoop.Run(2.4f);
        Assert.Equal(MonsterAIState.Sleep, ai.State);
        EngineLoop.Run(0.4f);
        Assert.Equal(MonsterAIState.Chase, ai.State);

        // A frozen player makes the monster stop its agent and wait within 3 s, with the music
        // silenced.
        player.Freeze();
        EngineLoop.Run(3f);
        Assert.Equal(MonsterAIState.WaitForPlayer, ai.State);
        Assert.True(ai.Motor.Agent.isStopped);
        Assert.Equal(0f, music.volume);

        // Unfreezing returns the monster to Chase on the very next tick.
        player.UnFreeze();
        EngineLoop.Tick();
        Assert.Equal(MonsterAIState.Chase, ai.State);
        // A second of chasing starts the 2 s attack timeline. The damage itself comes from
        // InflictDamageToTarget, sent by name, taking the player from 3 HP to 2.
        EngineLoop.Run(1f);
        Assert.Equal(PlayState.Playing, ai.Motor.attackTimeline.state);
        Assert.Equal(3, player.ActorComponents.Health.HP);
        ai.SendMessage("InflictDamageToTarget");
        Assert.Equal(2, player.ActorComponents.Health.HP);
    }

    [Fact]
    public void MonsterPatrolsAndScoutsAFootstepHeardOutOfSight()
    {
        var ai = MakeMonster(Vector3.zero);
        var player = MakePlayer(new Vector3(0, 0, 8));
        Add<BoxCollider>("wall", new Vector3(0, 2, 4)).size = new Vector3(20, 4, 0.2f);
        // A 6 m waypoint radius instead of 2 lets the monster visibly leave the origin within 0.2
        // s of patrolling.
        ai.patrolFindWaypointRadius = 6f;
        // 2.1 s covers the fixed 2 s idle wait.
        EngineLoop.Run(2.1f);
        Assert.Equal(MonsterAIState.Patrol, ai.State);
        Assert.Equal(settings.patrolSpeed, ai.Motor.Agent.speed);
        EngineLoop.Run(0.2f);
        Assert.NotEqual(Vector3.zero, ai.transform.position);
        Assert.Equal((0f, 0f), (ai.Motor.Agent.destination.y, ai.transform.position.y)); // on the floor

        // A footstep played while the player stands still leaves the monster patrolling.
        player.SendMessage("PlayFootstepAudioWithPoseSettings");
        Assert.Equal(MonsterAIState.Patrol, ai.State);
        // HMovement at 1 walks the player along +x for 0.5 s, past x 0.5. The footstep after that
        // is heard with no tick between: the monster freezes its agent and sets the Detection
        // animator flag.
        InputManager.ResolveAxis("HMovement").Update(1);
        EngineLoop.Run(0.5f);
        player.SendMessage("PlayFootstepAudioWithPoseSettings");
        // The axis is reset so later ticks do not keep moving the player.
        InputManager.ResolveAxis("HMovement").Update(0);
        var heardAt = player.transform.position;
        Assert.True(heardAt.x > 0.5f);
        Assert.Equal(MonsterAIState.DetectionFreeze, ai.State);
        Assert.True(ai.Motor.Agent.isStopped);
        Assert.True(ai.Motor.monsterAnimator.GetBool("Detection"));

        // 1.1 s passes the 1 s detection freeze, and the monster then scouts at scoutSpeed to the
        // exact spot where the footstep was heard.
        EngineLoop.Run(1.1f);
        Assert.Equal(MonsterAIState.Scouting, ai.State);
        Assert.Equal(heardAt, ai.Motor.Agent.destination);
        Assert.Equal(settings.scoutSpeed, ai.Motor.Agent.speed);
        Assert.False(ai.Motor.Agent.isStopped);
    }

    [Fact]
    public void MonsterOpensDoorsOnItsWayAndObeysCommands()
    {
        var ai = MakeMonster(Vector3.zero);
        var door = Add<Door>("door", new Vector3(0, 0, 2.5f));
        var area = Add<DorrTriggerableArea>("door area", new Vector3(0, 1, 2.5f));
        // The trigger area sits on layer 10, the layer in the monster's DoorTriggerAction mask,
        // and its 2 × 2 × 1 box covers the monster's path along z.
        area.gameObject.layer = 10;
        var trigger = area.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 2, 1);
        area.target = door;
        // The walker spot at (10, 0, 10) is handed to the commands object through
        // m_GameplayWalkerTeleportPosition.
        var commands = Add<MonsterCommandsBehaviour>("commands");
        var spot = new Vector3(10, 0, 10);
        var walkerSpot = new GameObject("walker spot").transform;
        walkerSpot.position = spot;
        Set(commands, "m_GameplayWalkerTeleportPosition", walkerSpot);

        // Walking into the area opens the door within a second.
        ai.Motor.MoveTo(new Vector3(0, 0, 2.5f));
        EngineLoop.Run(1f);
        Assert.True(door.Opened);

        ai.Sleep(1f);
        EngineLoop.Run(0.5f);
        Assert.Equal(MonsterAIState.Sleep, ai.State);
        // The teleport takes effect before any tick: it wakes the sleeping monster into Idle at
        // the walker spot. One tick later the monster has left the area and the door is shut.
        commands.TeleportToWalkerPosition();
        Assert.Equal(MonsterAIState.Idle, ai.State);
        Assert.Equal(spot, ai.transform.position);
        EngineLoop.Tick();
        Assert.False(door.Opened);

        // HideAndWait parks the monster at (0, 0, −500) with its agent off. After sleepTime plus
        // 0.1 s it sleeps with the agent back on, 0.6 s later it stands at the walker spot, and
        // 1.5 s after that it is Idle.
        ai.HideAndWait();
        Assert.Equal(MonsterAIState.HideAndWait, ai.State);
        Assert.Equal(new Vector3(0, 0, -500), ai.transform.position);
        Assert.False(ai.Motor.Agent.enabled);
        EngineLoop.Run(settings.sleepTime + 0.1f);
        Assert.Equal(MonsterAIState.Sleep, ai.State);
        Assert.True(ai.Motor.Agent.enabled);
        EngineLoop.Run(0.6f);
        Assert.Equal(spot, ai.transform.position);
        Assert.Equal(MonsterAIState.Sleep, ai.State);
        EngineLoop.Run(1.5f);
        Assert.Equal(MonsterAIState.Idle, ai.State);
    }
}
