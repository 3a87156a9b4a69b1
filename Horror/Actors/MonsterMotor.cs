/*
 * Moves a monster over the NavMesh and drives its animator and timelines. MoveTo and Stop toggle
 * the agent's stopped flag, then recompute the desired animation weight and agent speed from
 * MovementType and the MonsterSettings speeds. Update smooths MovementWeight toward that weight
 * for the animator and stops the agent on arrival. Teleport plays an enter timeline whose stopped
 * event warps the monster and plays an exit timeline. Attack remembers the target's IHealth and
 * plays an attack timeline bound to the main camera's CinemachineBrain.
 */
using Cinemachine;
using Horror.Monsters;
using Horror.Settings;
using Horror.Traits;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Horror.Actors
{
	[Serializable]
	[RequireComponent(typeof(NavMeshAgent))]
	public class MonsterMotor : Actor
	{
		private NavMeshAgent m_Agent;

		[SerializeField]
		private MonsterSettings _settings;

		[SerializeField]
		public float movementWeightStep;

		[NonSerialized] private MonsterMovementType m_MovementType;
		[SerializeField] public Animator monsterAnimator;

		[Header("Timelines")]
		[SerializeField] public PlayableDirector attackTimeline;
		[SerializeField] public PlayableDirector teleportEnterDirector;
		[SerializeField] public PlayableDirector teleportExitDirector;

		private float m_DesiredMovementWeight;
		private float m_MovementWeightVelocity;
		private bool m_ActorActive = true;
		private IHealth m_AttackHealthTarget;
		private Vector3 m_TeleportPosition;

		[SerializeField]
		private AudioSource _chaseAudioSource;

		public NavMeshAgent Agent => this.ResolveComponent(ref m_Agent);

		public MonsterSettings Settings
		{
			get => _settings;
			set
			{
				_settings = value;
				OnSettingsChanged();
			}
		}

		/// <summary>
		/// Straight-line distance, vertical offset included, compared with the agent's stopping
		/// distance.
		/// </summary>
		public bool IsDestinationReached => (Agent.destination - transform.position).magnitude <= Agent.stoppingDistance;

		public bool IsMoving => ActorActive && Agent.enabled && Agent.isOnNavMesh && !Agent.isStopped;

		public MonsterMovementType MovementType
		{
			get => m_MovementType;
			set
			{
				m_MovementType = value;
				OnMovementTypeChanged(value);
			}
		}

		public bool ActorActive
		{
			get => m_ActorActive;
			set
			{
				m_ActorActive = value;
				OnActorActiveChanged();
			}
		}

		public float MovementWeight { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			// The agent stays stopped until the first MoveTo; as in Stop, only on the NavMesh.
			if (Agent.enabled && Agent.isOnNavMesh)
				Agent.isStopped = true;

			teleportEnterDirector.stopped += OnTeleportEnterPlayed;
		}

		private void Update()
		{
			if (!ActorActive)
				return;

			if (IsMoving && IsDestinationReached)
				Stop();

			UpdateMovementWeight();
			UpdateMonsterAnimator();
		}

		public void Teleport(Vector3 position)
		{
			m_TeleportPosition = position;
			teleportEnterDirector.Play();
		}

		public void TeleportImmediate(Vector3 position)
		{
			m_TeleportPosition = position;
			TeleportImmediate();
		}

		public void TeleportImmediate()
		{
			Debug.Log($"Teleport positions: Current - {transform.position} / Destination - {m_TeleportPosition}");
			transform.position = m_TeleportPosition;
			// Warp moves the agent itself to the point, alongside the transform.
			Agent.Warp(m_TeleportPosition);
		}

		public void Attack(Actor actor)
		{
			var health = actor.GetComponent<IHealth>();

			// An actor without an IHealth component is not attacked, and no timeline plays.
			if (health == null)
				return;

			m_AttackHealthTarget = health;
			SetBrainTrack(attackTimeline);
			attackTimeline.Play();
		}

		public void SetDetectionState(bool status)
		{
			if (status)
				Stop();
			else if (!IsDestinationReached)
				MoveTo(Agent.destination);

			monsterAnimator.SetBool("Detection", status);
		}

		public void MoveTo(Vector3 position)
		{
			if (!ActorActive)
				return;

			Agent.destination = position;
			Agent.isStopped = false;
			// Must follow the stopped-flag change, since IsMoving reads that flag when picking the
			// weight.
			UpdateDesiredMovementSettings();
		}

		public void Stop()
		{
			// A disabled, off-mesh or already stopped agent is left as it is.
			if (!Agent.enabled || !Agent.isOnNavMesh || Agent.isStopped)
				return;

			Agent.isStopped = true;
			UpdateDesiredMovementSettings();
		}

		private void SetBrainTrack(PlayableDirector director)
		{
			var brain = Camera.main.gameObject.GetComponent<CinemachineBrain>();
			TimelineAsset asset = director.playableAsset as TimelineAsset;
			// The director's first output track is bound to the main camera's CinemachineBrain.
			director.SetGenericBinding(asset.GetOutputTracks().FirstOrDefault(), brain);
		}

		private void OnSettingsChanged()
		{
		}

		private void UpdateMonsterAnimator()
		{
			monsterAnimator.SetFloat("MovementSpeed", MovementWeight);
		}

		private void UpdateDesiredMovementSettings()
		{
			// The weight is 0 when not moving, 0.5 for Walk and 1 for Run or SpeedRun; any other
			// movement type sets the agent speed to 0.
			m_DesiredMovementWeight = IsMoving ? MovementType == MonsterMovementType.Walk ? 0.5f : 1f : 0;
			float speed = 0;

			switch (MovementType)
			{
				case MonsterMovementType.Walk:
					speed = Settings.patrolSpeed;
					break;
				case MonsterMovementType.Run:
					speed = Settings.chaseSpeed;
					break;
				case MonsterMovementType.SpeedRun:
					speed = Settings.scoutSpeed;
					break;
			}

			Agent.speed = speed;
		}

		private void OnMovementTypeChanged(MonsterMovementType movementType)
		{
			UpdateDesiredMovementSettings();
		}

		private void UpdateMovementWeight()
		{
			// movementWeightStep is the SmoothDamp time, so larger values make the animator's
			// speed parameter follow more slowly.
			MovementWeight = Mathf.SmoothDamp(MovementWeight, m_DesiredMovementWeight, ref m_MovementWeightVelocity, movementWeightStep);
		}

		private void OnActorActiveChanged()
		{
			// Stop runs before the agent is disabled, since it returns early for a disabled agent.
			if (!ActorActive)
				Stop();

			Agent.enabled = ActorActive;
		}

		private void InflictDamageToTarget()
		{
			if (m_AttackHealthTarget == null)
				return;

			// Each call inflicts exactly one point of damage.
			m_AttackHealthTarget.InflictDamage(new DamageInfo(1));
		}

		private void OnTeleportEnterPlayed(PlayableDirector director)
		{
			TeleportImmediate();
			// After the enter timeline stops, the monster is moved and the exit timeline plays at
			// the new place.
			teleportExitDirector.Play();
		}
	}
}
