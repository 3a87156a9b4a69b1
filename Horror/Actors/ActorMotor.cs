/*
 * Drives the player's first-person actor. Each Update reads PlayerInput into a movement direction
 * and mouse look, and switches between Movement, Climbing and Freeze from the climb controller. It
 * then moves through the Movement or ClimbController component, requests the stand or crouch pose
 * and feeds the Animator. A pose change records the starting controller and camera heights, which
 * FixedUpdate interpolates toward the new PoseSettings before applying the camera pivot height.
 * Awake publishes the component as the static Instance and keeps mouse sensitivity in step with
 * the look-sensitivity setting.
 */
using Horror.Behaviours;
using Horror.InputManagement;
using Horror.Motions;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Actors
{
	[Serializable]
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(ActorComponents))]
	public class ActorMotor : Actor
	{
		private Animator m_Animator;
		private ActorComponents m_ActorComponents;

		[Header("References")]
		[SerializeField]
		public PlayerInput InputHandler;
		[SerializeField]
		public PoseSettings standPoseSettings;
		[SerializeField]
		public PoseSettings crouchPoseSettings;

		[Header("Wall detection settings")]
		[SerializeField]
		public LayerMask wallDetectionLayer;

		[Header("Physics settings")]
		[SerializeField]
		public float poseRaycastThreshold = 0.15f;

		[Header("Bag settings")]
		[SerializeField]
		public float dropDistance;

		[SerializeField]
		private MouseLook m_MouseLook;

		[Header("View settings")]
		[SerializeField]
		public float viewHRotationLimit = 50;

		[Header("Actor settings")]
		[SerializeField]
		[Range(0.001f, 100)]
		public float poseAccelerationTime = 5;
		[SerializeField]
		[Range(0.001f, 1)]
		public float wallDetectionThreshold = 0.1f;

		private ActorState m_State;
		private Vector3 m_MovementDirection;
		private float m_PreviousPoseHeight;
		private float m_CameraYPosition;
		private float m_PreviousCameraYPosition;
		private PoseSettings m_CurrentPoseSettings;
		/// <summary>
		/// Progress of the current pose transition from 0 to 1; starting at 1 means no transition
		/// runs until ChangePose resets it to 0.
		/// </summary>
		private float m_ActorPoseTime = 1;
		/// <summary>
		/// State restored by UnFreeze; written only when freezing from a non-frozen state.
		/// </summary>
		private ActorState m_PreviousActorState;

		private Vector2 _screenCenterPosition;

		public bool IsMine { get; private set; } = true;

		public GenericUnityEvent<ActorPose> OnPoseChanged { get; } = new GenericUnityEvent<ActorPose>();

		public static ActorMotor Instance { get; private set; }

		public Animator Animator => this.ResolveComponent(ref m_Animator);
		public ActorComponents ActorComponents => this.ResolveComponent(ref m_ActorComponents);
		public MouseLook MouseLook => m_MouseLook;

		public ActorState ActorState
		{
			get => m_State;
			private set => m_State = value;
		}

		public bool IsGrounded => CharacterController.isGrounded;
		public bool IsCrouching => Pose == ActorPose.Crouching;
		public bool IsStanding => Pose == ActorPose.Standing;

		public ActorPose Pose { get; private set; }

		public bool IsFreezed => ActorState == ActorState.Freeze;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Removes the listener added in Awake, so the settings object no longer calls into a
			// destroyed motor.
			GameVars.UserAccount.GameSettings.LookSensitivity.OnValueChange.RemoveListener(OnLookSensetivityChanged);
		}

		protected override void Awake()
		{
			base.Awake();
			Instance = this;
			GameVars.UserAccount.GameSettings.LookSensitivity.OnValueChange.AddListener(OnLookSensetivityChanged);
			// Applies the current value at once rather than waiting for a change event.
			OnLookSensetivityChanged(GameVars.UserAccount.GameSettings.LookSensitivity.Value);
		}

		private void OnLookSensetivityChanged(float value)
		{
			m_MouseLook.XSensitivity = m_MouseLook.YSensitivity = value;
		}

		private void Start()
		{
			m_CurrentPoseSettings = GetPoseSettings(Pose);
			// The initial pose gets its full height without interpolation; the center is then set
			// to half the height, so the capsule bottom sits at the transform's origin.
			m_PreviousPoseHeight = CharacterController.height = m_CurrentPoseSettings.actorHeight;
			SetAutoCharacterControllerCenterY();
			m_PreviousCameraYPosition = m_CameraYPosition = m_CurrentPoseSettings.cameraYPosition;
			SetCameraYPosition(m_CurrentPoseSettings.cameraYPosition);
			m_MouseLook.Setup(transform, ActorComponents.CameraPivot);
		}

		private void Update()
		{
			// Read every frame, as key releases last one frame; a paused game (time scale 0) leaves
			// the cursor to its menus.
			if (Time.timeScale > 0f)
				m_MouseLook.UpdateCursorLock();
			HandleInput();
			UpdateActorState();

			if (IsActorState(ActorState.Movement))
			{
				ActorComponents.Movement.Speed = m_CurrentPoseSettings.movementSpeed;
				ActorComponents.Movement.Move(m_MovementDirection);
				// Called every frame; SetPose does nothing while the pose already matches, and a
				// blocked stand-up keeps the crouch.
				SetPose(InputHandler.CrouchState ? ActorPose.Crouching : ActorPose.Standing);
			}

			if (IsActorState(ActorState.Climbling))
			{
				ActorComponents.ClimbController.Move(InputHandler.Axis.y);
				// Climbing always asks for the standing pose; if headroom is blocked, ChangePose
				// forces the crouch input on instead.
				SetPose(ActorPose.Standing);
			}

			if (IsActorState(ActorState.Freeze))
				ActorComponents.Movement.Stop();

			UpdateAnimatorMovementParameters();
			UpdateAnimatorFlagParameters();
		}

		private void FixedUpdate()
		{
			UpdateCharacterHeight();
			m_MouseLook.FixedUpdateView();

			UpdateCameraPosition();
			ClearMovementDirection();
		}

		public Camera Camera => Camera.main;

		public void DropActiveItemFromBag()
		{
			Ray ray = new Ray(Camera.transform.position, Camera.transform.forward);
			var raycastHits = FilterNonTriggerableRaycasts(
				Physics.RaycastAll(ray, dropDistance));

			// Takes the nearest non-trigger hit that is not the actor's own object (RaycastAll gives
			// no order). If there is none, the default hit has a null collider, and isHit catches that.
			var nearestHit = raycastHits.Where(h => h.collider.gameObject != gameObject).OrderBy(h => h.distance).FirstOrDefault();
			bool isHit = nearestHit.collider != null;

			// Without a hit, the item goes to the far end of the ray, dropDistance ahead of the
			// camera, with a random rotation.
			Vector3 endPoint = ray.origin + ray.direction * dropDistance;
			Debug.DrawLine(ray.origin, isHit ? nearestHit.point : endPoint, Color.green, 1f);

			var dropped = ActorComponents.Bag.DropActiveItem();

			if (dropped != null)
			{
				Vector3 position = isHit ? nearestHit.point : endPoint;
				// On a hit, the item's forward axis points along the surface normal.
				Quaternion rotation = isHit
					? Quaternion.LookRotation(nearestHit.normal)
					: GenerateRandomRotation();

				dropped.transform.SetPositionAndRotation(position, rotation);

				if (isHit)
					PreventDropThroughtFloor(dropped);
			}
		}

		private void PreventDropThroughtFloor(GameObject target)
		{
			Collider collider = target.GetComponent<Collider>();
			if (collider == null)
				return;

			// Raises the object by half its collider's bounds height so it rests on the hit
			// surface; e.g. a collider 0.4 tall moves up 0.2.
			target.transform.position += new Vector3(0, collider.bounds.extents.y, 0);
		}

		public static ActorMotor GetMineActor()
		{
			// Returns null when no actor found by FindActor is a motor with IsMine set.
			return FindActor(actor => actor is ActorMotor && (actor as ActorMotor).IsMine) as ActorMotor;
		}

		public PoseSettings GetCurrentPoseSettings()
		{
			return GetPoseSettings(Pose);
		}

		public ActorPose SetPose(ActorPose pose)
		{
			// ChangePose runs only for a real change, and Pose and the event update only when it
			// allows the change.
			if (Pose != pose && ChangePose(pose))
			{
				ActorPose previousPose = Pose;
				Pose = pose;
				OnActorPoseChanged(previousPose, Pose);
			}

			return Pose;
		}

		public void PlayWakeupAnimation()
		{
			ActorComponents.MotionSystem.PlayMotion(ActorMotionId.Wakeup);
		}

		public float GetMovementSpeed()
		{
			// An airborne actor reports zero speed.
			return IsGrounded ? GetPoseSettings(Pose).movementSpeed : 0;
		}

		public void Freeze()
		{
			// Repeated Freeze calls keep the state saved by the first one, so UnFreeze returns to
			// the state from before freezing.
			if (IsFreezed)
				return;

			m_PreviousActorState = ActorState;
			ActorState = ActorState.Freeze;
		}

		public void UnFreeze()
		{
			if (!IsFreezed)
				return;

			ActorState = m_PreviousActorState;
		}

		protected PoseSettings GetPoseSettings(ActorPose pose)
		{
			switch (pose)
			{
				case ActorPose.Standing: return standPoseSettings;
				case ActorPose.Crouching: return crouchPoseSettings;
				// Any other pose value falls back to the standing settings.
				default: return standPoseSettings;
			}
		}

		protected virtual void HandleInput()
		{
			// A missing handler, inactive input or freeze zeroes the movement and skips look and
			// interaction for the frame.
			if (InputHandler == null || !InputHandler.IsInputActive || IsFreezed)
			{
				ClearMovementDirection();
				return;
			}

			if (InputHandler.IsAxisTriggered)
				SetMovementDirection(InputHandler.Axis);
			else ClearMovementDirection();

			if (InputHandler.IsMouseAxisTriggered)
				m_MouseLook.LookRotation(InputHandler.MouseAxis);

			if (InputHandler.InteractRequest)
				InteractFromMousePosition();
		}

		public void InteractFromMousePosition()
		{
			ActorComponents.InteractionBrain.RaycastAndInteract(Camera, Input.mousePosition);
		}

		public void InteractFromCenter()
		{
			// Recomputed on each call so a resized screen still gives its center; e.g. 1920×1080
			// gives (960, 540).
			_screenCenterPosition.Set(Screen.width / 2f, Screen.height / 2f);
			ActorComponents.InteractionBrain.RaycastAndInteract(Camera, _screenCenterPosition);
		}

		protected bool ChangePose(ActorPose targetPose)
		{
			bool standupAllowed = CanStandupFromCrouching();

			// Standing up under an obstacle is refused and the crouch input is forced on, so the
			// next frame's SetPose asks for crouch instead of retrying the stand.
			if (!standupAllowed)
			{
				InputHandler.SetCrouch(true);
				return false;
			}

			// Interpolation starts from the current height and camera pivot height, not the old
			// pose's targets, so a change in mid-transition continues from where it is.
			m_PreviousPoseHeight = CharacterController.height;
			m_CurrentPoseSettings = GetPoseSettings(targetPose);
			m_PreviousCameraYPosition = ActorComponents.CameraPivot.localPosition.y;
			m_ActorPoseTime = 0;
			return true;
		}

		protected bool CanStandupFromCrouching()
		{
			// Only the change from crouching needs headroom; every other change is allowed.
			if (Pose != ActorPose.Crouching)
				return true;

			PoseSettings standupPoseSettings = GetPoseSettings(ActorPose.Standing);

			Vector3 startPosition = GetActorCenterPosition();
			// The ray runs from the capsule center to the standing top plus poseRaycastThreshold;
			// e.g. stand height 1.8 and crouch height 1.0 give extents 0.5 and a ray of 1.8 - 0.5
			// + 0.15 = 1.45, reaching 1.95 above the feet.
			float height = standupPoseSettings.actorHeight - CharacterController.bounds.extents.y + poseRaycastThreshold;
			bool result = Physics.Raycast(startPosition, Vector3.up, out RaycastHit hit, height, wallDetectionLayer, QueryTriggerInteraction.Ignore);

			Debug.DrawLine(startPosition, startPosition + Vector3.up * height, result ? Color.red : Color.green, 1f);
			if (result)
				Debug.Log($"Can't standup. Collider: {hit.collider.name}");

			return !result;
		}

		private void SetCameraYPosition(float y)
		{
			Vector3 position = ActorComponents.CameraPivot.localPosition;
			position.y = y;
			ActorComponents.CameraPivot.localPosition = position;
		}

		private void SetCharacterControllerCenterY(float y)
		{
			Vector3 center = CharacterController.center;
			center.y = y;
			CharacterController.center = center;
		}

		private void SetAutoCharacterControllerCenterY()
		{
			SetCharacterControllerCenterY(CharacterController.height / 2);
		}

		private void SetMovementDirection(Vector2 direction)
		{
			// Turns the input axes into a world direction from the actor's facing; diagonal input
			// (1, 1) gives a length of about 1.41, which ClampMagnitude below cuts to 1.
			Vector3 vector = transform.forward * direction.y + transform.right * direction.x;
			var planarDirection = new Vector2(vector.x, vector.z);

			// A wall within reach in the planar direction cancels the whole move instead of
			// sliding along the wall.
			if (DetectWall(planarDirection) == null)
				m_MovementDirection = Vector3.ClampMagnitude(vector, 1);
			else
			{
				ClearMovementDirection();
			}
		}

		private void UpdateActorState()
		{
			// Climbing starts only from Movement, so a frozen actor does not switch to it. It ends
			// once the climb controller loses its target, which restores physics and clears the
			// MouseLook horizontal clamp and vertical limit override.
			if (ActorComponents.ClimbController.HasTarget)
			{
				if (IsActorState(ActorState.Movement))
				{
					ActorState = ActorState.Climbling;
					ActorComponents.Movement.IsKinematic = true;
				}
			}
			else if (IsActorState(ActorState.Climbling))
			{
				ActorState = ActorState.Movement;
				ActorComponents.Movement.IsKinematic = false;
				m_MouseLook.horizontalLimit.useClamping = false;
				m_MouseLook.OverrideVerticalLimit = null;
			}
		}

		private bool IsActorState(ActorState state)
		{
			return ActorState == state;
		}

		private void UpdateCharacterHeight()
		{
			// Idle once the transition has reached 1.
			if (m_ActorPoseTime >= 1)
				return;

			// E.g. a fixed step of 0.02 and poseAccelerationTime 5 add 0.1 per step, so a pose
			// change takes 10 fixed steps.
			m_ActorPoseTime += Time.fixedDeltaTime * poseAccelerationTime;
			m_ActorPoseTime = Mathf.Clamp01(m_ActorPoseTime);

			CharacterController.height = Mathf.SmoothStep(m_PreviousPoseHeight, m_CurrentPoseSettings.actorHeight, m_ActorPoseTime);
			SetAutoCharacterControllerCenterY();

			// The eased camera height is scaled by the pose's cameraTransition curve at the same
			// progress, so the curve shapes the camera's path between poses.
			m_CameraYPosition = Mathf.SmoothStep(m_PreviousCameraYPosition, m_CurrentPoseSettings.cameraYPosition, m_ActorPoseTime)
				* m_CurrentPoseSettings.cameraTransition.Evaluate(m_ActorPoseTime);
		}

		private void UpdateCameraPosition()
		{
			SetCameraYPosition(m_CameraYPosition);
		}

		private void ResetMovementTransitionTime()
		{
			
		}

		private Collider DetectWall(Vector2 direction)
		{
			Vector3 origin = GetActorCenterPosition();
			// Checks only slightly past the capsule's edge: radius plus wallDetectionThreshold.
			float distance = CharacterController.radius + wallDetectionThreshold;
			Vector3 dir = new Vector3(direction.x, 0, direction.y).normalized;

			bool status = Physics.Raycast(origin, dir, out var hit, distance, wallDetectionLayer);
			// A trigger hit counts as no wall; with no hit, the default RaycastHit has a null
			// collider, which also means no wall.
			return status && hit.collider.isTrigger ? null : hit.collider;
		}

		private Vector3 GetActorCenterPosition()
		{
			// Half the controller's bounds height above the transform, which is the capsule center
			// while the center y is kept at half the height.
			return transform.position + Vector3.up * CharacterController.bounds.extents.y;
		}

		protected virtual void OnActorPoseChanged(ActorPose previous, ActorPose current)
		{
			ResetMovementTransitionTime();
			OnPoseChanged.Invoke(current);
		}

		private void ClearMovementDirection()
		{
			m_MovementDirection.x = m_MovementDirection.y = m_MovementDirection.z = 0;
		}

		private IEnumerable<RaycastHit> FilterNonTriggerableRaycasts(IEnumerable<RaycastHit> raycastHits)
		{
			// Drops hits on trigger colliders so the drop point lands on solid geometry.
			return raycastHits.Where(hit => hit.collider != null && !hit.collider.isTrigger);
		}

		private Quaternion GenerateRandomRotation()
		{
			return Quaternion.Euler(new Vector3(
				360f * UnityEngine.Random.value,
				360f * UnityEngine.Random.value,
				360f * UnityEngine.Random.value));
		}

		private void UpdateAnimatorMovementParameters()
		{
			Animator.SetFloat("Movement", ActorComponents.Movement.GetDeltaVelocity2D());
		}

		private void UpdateAnimatorFlagParameters()
		{
			Animator.SetBool("IsCrouching", IsCrouching);
			Animator.SetBool("IsGrounded", IsGrounded);
		}
	}
}
