/*
 * Runs a monster's behaviour as a state machine: idle, patrol, chase, scouting, detection freeze,
 * attack, sleep, hide-and-wait and wait-for-player. Each state has enter, exit and update
 * handlers, and Update drives them every frame. Two coroutine workers feed the machine. One scans
 * other-team actors at a fixed interval and starts a chase on any it can see. The other, during a
 * chase, marks the target lost once it stays out of view. Noise events move the shared
 * ChaseTarget's position and start a detection freeze while world reaction is enabled. ChaseTarget
 * is the state that noise handling, enemy finding, chasing and scouting all read and write.
 */
using Horror.Actors;
using Rise.Audio.NoiseSystems;

using System;
using System.Collections;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.Events;

namespace Horror.AI
{
    using Behaviours;
    using Behaviours.StateMachines;

    using Traits;

    [RequireComponent(typeof(MonsterMotor))]
    [RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
    [RequireComponent(typeof(NoiseListener))]
    public class MonsterAI : MonoBehaviour
    {
        private MonsterMotor m_Motor;
        private NoiseListener m_NoiseListener;

        [SerializeField]
        public float enemyFindingFrequency = 0.25f;
        [SerializeField]
        public float chaseValidationFrequency = 0.5f;

        [SerializeField]
        public DetectorViewport detector;

        [SerializeField]
        public WatcherSettings watcherSettigns;

        [SerializeField]
        public Range idleWaitTime;

        [SerializeField]
        public float patrolFindWaypointRadius;

        [SerializeField]
        public float attackRange = 1f;

        [SerializeField]
        public float detectionFreezeTime;

        [SerializeField]
        private UnityEvent m_OnStateChangedEvent;

        /// <summary>
        /// Zero or any negative value means "use the motor's sleepTime"; see TargetSleepTime.
        /// </summary>
        private float m_OverrideSleepTime = -1f;

        public MonsterMotor Motor => ComponentResolveExtensions.ResolveComponent(this, ref m_Motor);
        public NoiseListener NoiseListener => ComponentResolveExtensions.ResolveComponent(this, ref m_NoiseListener);

        public float SleepTime => Motor.Settings.sleepTime;
        public float ChaseDuration => Motor.Settings.chaseDuration;
        /// <summary>
        /// Sleep() passes -1, so the motor setting is used; Sleep(2f) gives a 2 second sleep.
        /// </summary>
        public float TargetSleepTime => m_OverrideSleepTime <= 0f ? SleepTime : m_OverrideSleepTime;

        protected StateMachine<MonsterAIState> StateMachine { get; private set; }

        /// <summary>
        /// Reports Idle until Awake has built the state machine.
        /// </summary>
        public MonsterAIState State => StateMachine?.State ?? MonsterAIState.Idle;
        public UnityEvent OnStateChangedEvent => m_OnStateChangedEvent;
        /// <summary>
        /// True in every state except Chase and Scouting; it keeps a noise from restarting a chase
        /// or scouting run already under way.
        /// </summary>
        public bool CanStartChaiseOrScouting => StateMachine.State != MonsterAIState.Chase && StateMachine.State != MonsterAIState.Scouting;

        private readonly ChaseTarget m_ChaseTarget = new ChaseTarget();

        private Vector3 m_DestinationPoint;

        private Counter m_IdleWaitingCounter = new Counter();
        private Counter m_HideAndWaitCounter = new Counter();
        private Counter m_DetectionFreezeCounter = new Counter();
        private Counter m_SleepCounter = new Counter();

        private bool m_AllowEnemyFinding;

        private CoroutineWorker m_EnemyFindingWorker;

        /// <summary>
        /// Set by Chase_Update when the chased actor freezes. WaitForPlayer resumes the chase once
        /// the actor unfreezes, and the field is cleared when that state exits.
        /// </summary>
        private ActorMotor m_WaitPlayer;
        private Actor m_AttackTarget;
        private IHealth m_AttackTargetHealth;

        /// <summary>
        /// Gates OnNoiseEnter. The hide, wait, freeze and sleep states clear it; idle, patrol and
        /// scouting set it. Chase leaves it as it was.
        /// </summary>
        private bool IsWorldReactionEnabled = true;

        private float m_ChaseLostCounter;
        private CoroutineWorker m_ChaseValidationWorker;

        /// <summary>
        /// Written only by the ChaseValidator coroutine, reset in Chase_Enter, and read in
        /// Chase_Update.
        /// </summary>
        private bool m_ChaseTargetLost;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Debug text with rich-text bold tags; it reads StateMachine and Motor.Agent, so it
            // needs Awake to have run.
            builder.AppendLine($"<b>AI:</b> {gameObject.name}");
            builder.AppendLine($"<b>Current state:</b> {StateMachine.State}");
            builder.AppendLine($"<b>Previous state:</b> {StateMachine.PreviousState}");
            builder.AppendLine($"<b>Destination position:</b> {Motor.Agent.destination}");

            return builder.ToString();
        }

        /// <summary>
        /// The workers are created before the state machine because state handlers such as
        /// Idle_Enter start and stop them.
        /// </summary>
        private void Awake()
        {
            m_ChaseValidationWorker = new CoroutineWorker(ChaseValidator);
            m_EnemyFindingWorker = new CoroutineWorker(EnemyFinding);
            CreateStateMachine();

            NoiseListener.OnNoiseEnter.AddListener(OnNoiseEnter);
        }


        private void Update()
        {
            StateMachine.Update();
        }

        /// <summary>
        /// Restores the enemy finder after the component is re-enabled, if the last requested
        /// status (m_AllowEnemyFinding) was on.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (m_AllowEnemyFinding)
            {
                SetEnemyFinderStatus(true);
            }
        }

        private void CreateStateMachine()
        {
            StateMachine = new StateMachineBuilder<MonsterAIState>()
                .AddState(MonsterAIState.Idle, Idle_Enter, Idle_Exit, Idle_Update)
                .AddState(MonsterAIState.Chase, Chase_Enter, Chase_Exit, Chase_Update)
                .AddState(MonsterAIState.Scouting, Scouting_Enter, Scouting_Exit, Scouting_Update)
                .AddState(MonsterAIState.Patrol, Patrol_Enter, Patrol_Exit, Patrol_Update)
                .AddState(MonsterAIState.DetectionFreeze, DetectionFreeze_Enter, DetectionFreeze_Exit, DetectionFreeze_Update)
                .AddState(MonsterAIState.Attack, Attack_Enter, Attack_Exit, Attack_Update)
                .AddState(MonsterAIState.Sleep, MotionSleep_Enter, MotionSleep_Exit, MotionSleep_Update)
                .AddState(MonsterAIState.HideAndWait, HideAndWait_Enter, HideAndWait_Exit, HideAndWait_Update)
                .AddState(MonsterAIState.WaitForPlayer, WaitPlayer_Enter, WaitPlayer_Exit, WaitPlayer_Update)
                .Build(MonsterAIState.Idle);

            // Every state change is forwarded to the serialized UnityEvent.
            StateMachine.OnStateChanged.AddListener(OnStateChangedEvent.Invoke);
        }

        public void TeleportImmediate(Vector3 pos)
        {
            Motor.TeleportImmediate(pos);
            // Forcing Idle after the move drops whatever chase, scouting or timer state was
            // running.
            StateMachine.SetState(MonsterAIState.Idle);
        }

        public void HideAndWait()
        {
            Debug.Log("Hide and wait");
            StateMachine.SetState(MonsterAIState.HideAndWait);
        }

        public void Sleep() => Sleep(-1);

        public void Sleep(float sleepTime)
        {
            m_OverrideSleepTime = sleepTime;
            StateMachine.SetState(MonsterAIState.Sleep);
        }

        #region States

        /// <summary>
        /// Stops reacting and searching, parks the motor far off the map at (0, 0, -500), and
        /// remembers the old spot so exit can bring the monster back. The wait length is the
        /// motor's sleepTime, not the override.
        /// </summary>
        private void HideAndWait_Enter()
        {
            IsWorldReactionEnabled = false;
            SetEnemyFinderStatus(false);

            m_HideAndWaitCounter.Target = SleepTime;
            m_HideAndWaitCounter.Reset();

            Motor.Stop();

            Motor.ActorActive = false;

            m_LastTeleportedFromPosition = Motor.transform.position;
            Motor.TeleportImmediate(new Vector3(0, 0, -500));
        }

        void HideAndWait_Exit()
        {
            // The saved spot is snapped to the nearest NavMesh point within
            // patrolFindWaypointRadius before teleporting back.
            Motor.Teleport(FindClosestPointOnNavMesh(m_LastTeleportedFromPosition));
            Motor.ActorActive = true;
        }

        private Vector3 m_LastTeleportedFromPosition;

        void HideAndWait_Update()
        {
            if (m_HideAndWaitCounter.IsEnded)
            {
                // Добавляем сон, чтобы монстр имел возможность вернуться паралельно с исчезновением
                Sleep(2f);
            }
            else
            {
                // Counters advance by Time.smoothDeltaTime, so each target is measured in seconds
                // of game time.
                m_HideAndWaitCounter.Increment(Time.smoothDeltaTime);
            }
        }

        private void WaitPlayer_Enter()
        {
            IsWorldReactionEnabled = false;
            SetEnemyFinderStatus(false);
            Motor.Stop();
        }

        private void WaitPlayer_Exit()
        {
            m_WaitPlayer = null;
        }

        private void WaitPlayer_Update()
        {
            // Если не задана цель для ожидания,
            // то перейти в состояние патруля
            if (m_WaitPlayer == null)
            {
                StateMachine.SetState(MonsterAIState.Patrol);
                return;
            }

            // Если цель не находится в замороженном состоянии,
            // то перейти в состояние погони за целью
            if (!m_WaitPlayer.IsFreezed)
            {
                m_ChaseTarget.SetActor(m_WaitPlayer);
                StateMachine.SetState(MonsterAIState.Chase);
                return;
            }
        }

        private void Idle_Enter()
        {
            IsWorldReactionEnabled = true;
            // Each visit to Idle draws a fresh wait from idleWaitTime; when it runs out, the
            // monster patrols.
            m_IdleWaitingCounter.Target = idleWaitTime.Random;
            m_IdleWaitingCounter.Reset();

            Motor.Stop();
            SetEnemyFinderStatus(true);
        }

        private void Idle_Exit()
        {
        }

        private void Idle_Update()
        {
            if (m_IdleWaitingCounter.IsEnded)
            {
                StateMachine.SetState(MonsterAIState.Patrol);
            }
            else
            {
                m_IdleWaitingCounter.Increment(Time.smoothDeltaTime);
            }
        }

        private void DetectionFreeze_Enter()
        {
            IsWorldReactionEnabled = false;
            m_DetectionFreezeCounter.Target = detectionFreezeTime;
            m_DetectionFreezeCounter.Reset();
            Motor.SetDetectionState(true);
        }

        private void DetectionFreeze_Exit()
        {
            Motor.SetDetectionState(false);
        }

        private void DetectionFreeze_Update()
        {
            if (m_DetectionFreezeCounter.IsEnded)
            {
                // A freeze started by noise alone has no actor, so it leads to Scouting toward the
                // noise position; if an actor is set, the monster chases instead.
                StateMachine.SetState(m_ChaseTarget.HasActorTarget
                    ? MonsterAIState.Chase
                    : MonsterAIState.Scouting
                );
            }
            else
            {
                m_DetectionFreezeCounter.Increment(Time.smoothDeltaTime);
            }
        }

        private void Scouting_Enter()
        {
            IsWorldReactionEnabled = true;
            SetEnemyFinderStatus(true);
            Motor.MoveTo(m_ChaseTarget.position);
            Motor.MovementType = MonsterMovementType.SpeedRun;
        }

        private void Scouting_Exit()
        {
            Motor.Stop();
        }

        private void Scouting_Update()
        {
            // Scouting goes back to Idle on arrival, or when the agent can only build a partial
            // path to the point.
            if ((!Motor.IsMoving && Motor.IsDestinationReached) || Motor.Agent.pathStatus == UnityEngine.AI.NavMeshPathStatus.PathPartial)
            {
                StateMachine.SetState(MonsterAIState.Idle);
            }
            else
            {
                // MoveTo is re-issued every frame so the monster follows position updates from new
                // noises.
                Motor.MoveTo(m_ChaseTarget.position);
            }
        }

        private void Chase_Enter()
        {
            Motor.MoveTo(m_ChaseTarget.GetPriorityTargetPosition());
            Motor.MovementType = MonsterMovementType.Run;

            // The flag is cleared before the validator restarts, so a result from an earlier chase
            // can't end this one.
            m_ChaseTargetLost = false;
            m_ChaseValidationWorker.Run();
        }

        private void Chase_Exit()
        {
            Motor.Stop();
            m_ChaseTarget.ClearActor();

            m_ChaseValidationWorker.Stop();
        }

        /// <summary>
        /// Checks run in priority order. Arrived or no actor leads to Idle. A frozen actor leads to
        /// WaitForPlayer. A lost target leads to Scouting at its last position. A target within
        /// range leads to Attack. Otherwise the monster follows.
        /// </summary>
        private void Chase_Update()
        {
            if ((!Motor.IsMoving && Motor.IsDestinationReached) || !m_ChaseTarget.HasActorTarget)
            {
                StateMachine.SetState(MonsterAIState.Idle);
            }
            else
            {
                if (m_ChaseTarget.actor.IsFreezed)
                {
                    m_WaitPlayer = m_ChaseTarget.actor;
                    StateMachine.SetState(MonsterAIState.WaitForPlayer);
                }
                else
                {
                    if (m_ChaseTargetLost)
                    {
                        if (m_ChaseTarget.HasActorTarget)
                        {
                            // The actor's position is copied before the actor is cleared, so
                            // Scouting heads to where the target was last seen.
                            m_ChaseTarget.ExposeActorPosition();
                            m_ChaseTarget.ClearActor();
                            StateMachine.SetState(MonsterAIState.Scouting);
                        }
                        else
                        {
                            StateMachine.SetState(MonsterAIState.Idle);
                        }
                    }
                    else
                    {
                        // Distance is measured in 3D between the two transforms; with attackRange
                        // 1, the monster attacks when the target is within one unit.
                        if (Vector3.Distance(Motor.transform.position, m_ChaseTarget.actor.transform.position) <= attackRange)
                        {
                            SetAttackTarget(m_ChaseTarget.actor);
                            StateMachine.SetState(MonsterAIState.Attack);
                        }
                        else
                        {
                            Motor.MoveTo(m_ChaseTarget.actor.transform.position);
                        }
                    }
                }
            }
        }

        private void Patrol_Enter()
        {
            IsWorldReactionEnabled = true;
            Motor.MovementType = MonsterMovementType.Walk;
            Motor.MoveTo(FindRandomPointOnNavMesh());

            SetEnemyFinderStatus(true);
        }

        private void Patrol_Exit()
        {
            Motor.Stop();
            SetEnemyFinderStatus(false);
        }

        private void Patrol_Update()
        {
            if (Motor.IsDestinationReached)
            {
                StateMachine.SetState(MonsterAIState.Idle);
            }
        }

        /// <summary>
        /// Attack is one-shot. SetAttackTarget must have filled the target and its health first,
        /// and after Motor.Attack the state is set straight back to Idle.
        /// </summary>
        private void Attack_Enter()
        {
            if (m_AttackTarget == null)
            {
                Debug.Log("Attack target is missing");
                StateMachine.SetState(MonsterAIState.Idle);
                return;
            }

            if (m_AttackTargetHealth == null)
            {
                Debug.Log("Attack target health is not found");
                StateMachine.SetState(MonsterAIState.Idle);
                return;
            }

            Motor.Attack(m_AttackTarget);
            StateMachine.SetState(MonsterAIState.Idle);
        }

        private void Attack_Exit()
        {
        }

        private void Attack_Update()
        {
        }

        #endregion 

        #region Callbacks

        /// <summary>
        /// The position is stored even when TryStartChaseOrScouting refuses, so a scouting run
        /// already going picks up the new point on its next update.
        /// </summary>
        private void OnNoiseEnter(NoiseEventData eventData)
        {
            if (!IsWorldReactionEnabled)
            {
                return;
            }

            m_ChaseTarget.position = eventData.Position;
            TryStartChaseOrScouting();
        }

        #endregion

        #region Gizmos

        private void OnDrawGizmosSelected()
        {
            if (StateMachine != null)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(Motor.Agent.destination, .3f);
                Gizmos.DrawLine(transform.position, Motor.Agent.destination);
            }

            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, patrolFindWaypointRadius);
        }

        #endregion

        #region Sleep State

        private void MotionSleep_Enter()
        {
            IsWorldReactionEnabled = false;
            SetEnemyFinderStatus(false);
            // Entry into Sleep comes only through Sleep(float), which has just set the override
            // this reads.
            m_SleepCounter.Target = TargetSleepTime;
            m_SleepCounter.Reset();
        }

        private void MotionSleep_Exit()
        {
        }

        private void MotionSleep_Update()
        {
            if (m_SleepCounter.IsEnded)
            {
                StateMachine.SetState(MonsterAIState.Idle);
            }
            else
            {
                m_SleepCounter.Increment(Time.smoothDeltaTime);
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// Holds either a live actor to follow or a fixed point. When an actor is set,
        /// GetPriorityTargetPosition prefers the actor's current position.
        /// </summary>
        public class ChaseTarget
        {
            public ActorMotor actor;
            public Vector3 position;

            public bool HasActorTarget
            {
                get
                {
                    return actor != null;
                }
            }

            public Vector3 GetPriorityTargetPosition()
            {
                return actor == null ? position : actor.transform.position;
            }

            public void SetPosition(Vector3 position)
            {
                this.position = position;
            }

            public void SetActor(ActorMotor actor)
            {
                this.actor = actor;
            }

            public void ClearActor()
            {
                actor = null;
            }

            public void ExposeActorPosition()
            {
                if (!HasActorTarget)
                {
                    return;
                }

                position = actor.transform.position;
            }
        }

        /// <summary>
        /// Loops until the worker is stopped, calling FindEnemy every enemyFindingFrequency seconds
        /// (the default 0.25 gives four scans a second).
        /// </summary>
        private IEnumerator EnemyFinding()
        {
            while (true)
            {
                yield return new WaitForSeconds(enemyFindingFrequency);
                FindEnemy();
            }
        }

        /// <summary>
        /// A miss counts only if a second check ChaseDuration seconds later also misses. For
        /// example, with a 0.5 s frequency and a 3 s duration, the target is declared lost no
        /// sooner than 3.5 s after it leaves view. If it is seen again on the recheck, the loop
        /// continues.
        /// </summary>
        private IEnumerator ChaseValidator()
        {
            bool wasLost = false;
            while (!wasLost)
            {
                yield return new WaitForSeconds(chaseValidationFrequency);
                if (!ChaseTargetIsVisible())
                {
                    yield return new WaitForSeconds(ChaseDuration);
                    if (!ChaseTargetIsVisible())
                    {
                        wasLost = true;
                    }
                }
            }
            m_ChaseTargetLost = true;
        }

        /// <summary>
        /// Records the requested status so OnEnable can restore it, then starts or stops the
        /// worker.
        /// </summary>
        private void SetEnemyFinderStatus(bool status)
        {
            m_AllowEnemyFinding = status;

            if (status)
            {
                m_EnemyFindingWorker.Run();
                return;
            }

            m_EnemyFindingWorker.Stop();
        }

        private bool ChaseTargetIsVisible()
        {
            // A target known only by position, with no actor, never counts as visible.
            if (m_ChaseTarget.actor == null)
            {
                return false;
            }
            return detector.IsVisible(m_ChaseTarget.actor.CharacterController);
        }

        /// <summary>
        /// Considers only actors on other teams that are unfrozen ActorMotors the detector can see.
        /// If several qualify, the last one in iteration order wins. A match sets the chase actor
        /// and requests Chase.
        /// </summary>
        private void FindEnemy()
        {
            ActorMotor target = default;
            var allEnemies = Actor.AllActors.Where(a => a.TeamID != Motor.TeamID);

            foreach (var enemy in allEnemies)
            {
                var enemyMotor = enemy as ActorMotor;
                if (enemyMotor == null || enemyMotor.IsFreezed)
                {
                    continue;
                }

                if (!detector.IsVisible(enemy.CharacterController))
                {
                    continue;
                }
                target = enemyMotor;
            }

            if (target == null)
            {
                return;
            }

            m_ChaseTarget.actor = target;
            StateMachine.SetState(MonsterAIState.Chase);
        }

        /// <summary>
        /// Refuses while the monster is chasing or scouting. From any other state, a noise leads to
        /// DetectionFreeze, which then picks Chase or Scouting.
        /// </summary>
        private void TryStartChaseOrScouting()
        {
            if (!CanStartChaiseOrScouting)
            {
                return;
            }

            if (State == MonsterAIState.Scouting && m_ChaseTarget.HasActorTarget)
            {
                StateMachine.SetState(MonsterAIState.Chase);
                return;
            }

            StateMachine.SetState(MonsterAIState.DetectionFreeze);
        }

        private void SetAttackTarget(Actor actor)
        {
            m_AttackTarget = m_ChaseTarget.actor;
            if (m_AttackTarget == null)
            {
                return;
            }

            // Caches the target's IHealth component; Attack_Enter won't attack without it.
            m_AttackTargetHealth = m_AttackTarget.GetComponent<IHealth>();
        }

        private Vector3 FindRandomPointOnNavMesh()
        {
            return FindRandomPointOnNavMesh(transform.position);
        }

        private Vector3 FindRandomPointOnNavMesh(Vector3 atPosition)
        {
            // Picks a random offset inside a sphere of radius patrolFindWaypointRadius, then snaps
            // it to the NavMesh within the same radius, using area mask 1.
            var dir = UnityEngine.Random.insideUnitSphere * patrolFindWaypointRadius;
            var rndPos = atPosition + dir;
            UnityEngine.AI.NavMesh.SamplePosition(rndPos, out UnityEngine.AI.NavMeshHit hit, patrolFindWaypointRadius, 1);

            return hit.position;
        }

        private Vector3 FindClosestPointOnNavMesh(Vector3 atPosition)
        {
            // Returns the nearest NavMesh point within patrolFindWaypointRadius, using area mask
            // 1.
            UnityEngine.AI.NavMesh.SamplePosition(atPosition, out UnityEngine.AI.NavMeshHit hit, patrolFindWaypointRadius, 1);

            return hit.position;
        }

        #endregion
    }
}
