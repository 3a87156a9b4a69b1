/*
 * Models doors as components whose open and lock state change through guarded property setters
 * that raise UnityEvents and call protected hooks. The abstract base refuses opening changes while
 * locked, and it reports each open or close attempt as a touch, with a flag saying whether the
 * state changed. Door eases a transform each frame toward an angle picked from the open state and
 * the direction. DoorGroup copies its own state into other doors. DoorAudio and DoorObstacle
 * listen to the door on their object to play clips and to toggle a navigation obstacle.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace Rise.Entities
{
    #region IDoor
    #region Enums
    public enum DoorRotationDirection
    {
        Forward,
        Backward,
        /// <summary>
        /// Inward and Outward are aliases that share the values of Forward and Backward, so the two
        /// pairs compare equal.
        /// </summary>
        Inward = Forward,
        Outward = Backward
    }
    #endregion
    #region Delegates
    /// <summary>
    /// The UnityEvent subclasses are concrete and serializable so that listeners can be wired in
    /// the inspector.
    /// </summary>
    [System.Serializable] public class DoorTouchEvent : UnityEvent<DoorTouchEventData> { }
    [System.Serializable] public class DoorEvent : UnityEvent<IDoor> { }
    #endregion
    #region Structs
    /// <summary>
    /// Changed is false when an open or close request left the door as it was, because the door was
    /// locked or already in the requested state.
    /// </summary>
    public struct DoorTouchEventData
    {
        public readonly IDoor Door;
        public readonly bool Changed;

        public DoorTouchEventData(IDoor door, bool changed)
        {
            Door = door;
            Changed = changed;
        }
    }
    #endregion
    #region Interfaces
    public interface IDoor
    {
        #region Events
        DoorTouchEvent OnTouch { get; }
        DoorEvent OnOpenChanged { get; }
        DoorEvent OnLockChanged { get; }
        #endregion
        #region Methods
        bool Locked { get; set; }
        bool Opened { get; set; }

        void OpenTurn();
        void LockTurn();
        #endregion
    }

    public static class DoorExtensions
    {
        /// <summary>
        /// These helpers only assign the properties, so they keep whatever guards and events the
        /// implementation's setters apply.
        /// </summary>
        public static void Open(this IDoor door) => door.Opened = true;
        public static void Close(this IDoor door) => door.Opened = false;

        public static void Lock(this IDoor door) => door.Locked = true;
        public static void Unlock(this IDoor door) => door.Locked = false;
    }
    #endregion
    #endregion

    #region Behaviours
    #region Core
    /// <summary>
    /// Hosts the shared state rules. The open and lock setters validate a request, store the value,
    /// then run the protected hook before invoking the matching UnityEvent, so subclasses react
    /// before outside listeners.
    /// </summary>
    [System.Serializable]
    [DisallowMultipleComponent]
    public abstract class DoorBehaviour : MonoBehaviour, IDoor
    {
        [SerializeField] DoorTouchEvent m_OnTouch = new DoorTouchEvent();
        [SerializeField] DoorEvent m_OnOpenChanged = new DoorEvent();
        [SerializeField] DoorEvent m_OnLockChanged = new DoorEvent();

        [SerializeField] bool m_Locked = false;
        [SerializeField] bool m_Opened = false;

        [SerializeField] DoorRotationDirection m_Direction = DoorRotationDirection.Forward;
        [SerializeField] bool m_LockDirection = false;

        /// <summary>
        /// Called when is touch by someone.
        /// </summary>
        public DoorTouchEvent OnTouch { get => m_OnTouch; }

        /// <summary>
        /// Called when the door open is changed.
        /// </summary>
        public DoorEvent OnOpenChanged { get => m_OnOpenChanged; }

        /// <summary>
        /// Called when the door lock is changed.
        /// </summary>
        public DoorEvent OnLockChanged { get => m_OnLockChanged; }

        /// <summary>
        /// Is the door locked?
        /// </summary>
        public bool Locked
        {
            get => m_Locked;
            set
            {
                // Assigning the current value raises nothing, and locking never raises a touch.
                if (m_Locked == value) return;

                m_Locked = value;
                DispatchLockChangedEvents();
            }
        }

        /// <summary>
        /// Is the door opened?
        /// </summary>
        public bool Opened
        {
            get => m_Opened;
            set
            {
                // A locked door keeps its open state. A rejected or redundant request still raises
                // a touch with Changed false, so listeners can react to a failed attempt.
                if (m_Locked || m_Opened == value)
                {
                    DispatchTouchEvents(new DoorTouchEventData(this, false));
                    return;
                }

                m_Opened = value;

                // The open-changed events run before the touch, so touch listeners read the new
                // state.
                DispatchOpenChangedEvents();
                DispatchTouchEvents(new DoorTouchEventData(this, true));
            }
        }

        /// <summary>
        /// Lock the door direction?
        /// </summary>
        public bool LockDirection
        {
            get => m_LockDirection;
            set
            {
                // No equality check here: the hook runs on every assignment, even when the value
                // is the same.
                m_LockDirection = value;
                OnLockDirectionChanged();
            }
        }

        /// <summary>
        /// What is the initial rotation direction of the door when open?
        /// </summary>
        public DoorRotationDirection Direction
        {
            get => m_Direction;
            set
            {
                // While the direction is locked, new directions are silently ignored and no hook
                // runs.
                if (LockDirection) return;

                m_Direction = value;
                OnDirectionChanged();
            }
        }

        /// <summary>
        /// Changes the state of the door opening.
        /// </summary>
        public void OpenTurn() => Opened = !Opened;

        /// <summary>
        /// Changes the blocking state of the door.
        /// </summary>
        public void LockTurn() => Locked = !Locked;

        /// <summary>
        /// Change the opening of the door with a determined direction.
        /// </summary>
        /// <param name="direction">Direction in which the door will turn.</param>
        public virtual void Turn(DoorRotationDirection direction)
        {
            // If the direction is locked, only the toggle takes effect and the door opens in its
            // stored direction.
            Direction = direction;
            OpenTurn();
        }

        protected virtual void OnOpenStateChanged(bool opened) { }
        protected virtual void OnLockStateChanged(bool locked) { }
        protected virtual void OnTouchCalled(DoorTouchEventData eventData) { }
        protected virtual void OnLockDirectionChanged() { }
        protected virtual void OnDirectionChanged() { }
        private void DispatchTouchEvents(DoorTouchEventData eventData)
        {
            OnTouchCalled(eventData);
            OnTouch.Invoke(eventData);
        }

        private void DispatchOpenChangedEvents()
        {
            OnOpenStateChanged(Opened);
            OnOpenChanged.Invoke(this);
        }

        private void DispatchLockChangedEvents()
        {
            OnLockStateChanged(Locked);
            OnLockChanged.Invoke(this);
        }
    }
    #endregion
    #region Type
    /// <summary>
    /// Stores a rest yaw at Start and, once the open state changes, eases the transform's local Y
    /// rotation toward TargetAngle each frame.
    /// </summary>
    [System.Serializable]
    [DisallowMultipleComponent]
    public class Door : DoorBehaviour
    {
        [SerializeField] Transform m_RotatableTransform;
        /// <summary>
        /// The inspector limits these to 0–180 degrees. The property setters take absolute values,
        /// so the sign comes only from Direction.
        /// </summary>
        [SerializeField, Range(0f, 180f)] float m_ForwardAngle;
        [SerializeField, Range(0f, 180f)] float m_BackwardAngle;
        [SerializeField, Range(0f, 180f)] float m_SingleAngle;

        public enum AnglePriority
        {
            Both,
            Single
        }

        /// <summary>
        /// Both picks ForwardAngle or BackwardAngle by direction, while Single uses SingleAngle for
        /// either direction.
        /// </summary>
        [SerializeField] public AnglePriority anglePriority;
        /// <summary>
        /// Passed to SmoothDampAngle as its smooth time, so larger values give slower motion rather
        /// than faster.
        /// </summary>
        [SerializeField] public float acceleration;

        private bool m_Animate;
        private float m_RotationVelocity;

        private float m_OriginalAngle;

        public Transform RotatableTransform
        {
            get => m_RotatableTransform;
            private set => m_RotatableTransform = value;
        }

        /// <summary>
        /// Opening angle in the forward direction in degrees.
        /// </summary>
        public float ForwardAngle
        {
            get => m_ForwardAngle;
            set => m_ForwardAngle = Mathf.Abs(value);
        }

        /// <summary>
        /// Opening angle in the backward direction in degrees.
        /// </summary>
        public float BackwardAngle
        {
            get => m_BackwardAngle;
            set => m_BackwardAngle = Mathf.Abs(value);
        }

        /// <summary>
        /// Opening angle regardless of direction in degrees.
        /// </summary>
        public float SingleAngle
        {
            get => m_SingleAngle;
            set => m_SingleAngle = Mathf.Abs(value);
        }

        public float ComputedForwardAngle => anglePriority == AnglePriority.Both ? ForwardAngle : SingleAngle;
        public float ComputedBackwardAngle => anglePriority == AnglePriority.Both ? BackwardAngle : SingleAngle;
        /// <summary>
        /// For example, with a rest yaw of 10 and a DirectedAngle of -60, an open door targets -50
        /// and a closed one targets 10.
        /// </summary>
        public float TargetAngle => Opened ? m_OriginalAngle + DirectedAngle : m_OriginalAngle;

        /// <summary>
        /// This is the signed offset from the rest yaw. With Both, a forward angle of 90 and a
        /// backward angle of 60, Forward gives 90 and Backward gives -60. With Single and a single
        /// angle of 45, the results are 45 and -45.
        /// </summary>
        public float DirectedAngle
        {
            get
            {
                float angle = 0;

                if (anglePriority == AnglePriority.Both)
                {
                    angle = Direction == DoorRotationDirection.Forward ? ForwardAngle : BackwardAngle;
                }
                else
                {
                    angle = SingleAngle;
                }

                return Direction == DoorRotationDirection.Forward ? angle : -angle;
            }
        }

        protected void Start()
        {
            if (RotatableTransform == null)
            {
                RotatableTransform = transform;
            }

            // The current yaw becomes the closed pose, and a door serialized as open snaps
            // straight to its open angle without animating.
            m_OriginalAngle = RotatableTransform.localRotation.eulerAngles.y;
            Rotate(RotatableTransform, TargetAngle);
        }

        protected void Update()
        {
            if (!m_Animate) return;
            Rotate();
        }

        protected override void OnOpenStateChanged(bool opened)
        {
            // This only starts the animation. Update then runs Rotate each frame until it stops.
            m_Animate = true;
            base.OnOpenStateChanged(opened);
        }

        private void Rotate()
        {
            float angle = RotatableTransform.localRotation.eulerAngles.y;
            // The velocity field persists across frames so the damping stays continuous.
            // SmoothDampAngle takes the shortest way around between the two angles.
            float position = Mathf.SmoothDampAngle(angle, TargetAngle, ref m_RotationVelocity, acceleration);

            Rotate(RotatableTransform, position);
            // Animation continues while a frame still moves the yaw and stops once the damped
            // value equals the angle read from the transform.
            m_Animate = position != angle;
        }

        private void Rotate(Transform transform, float angle)
        {
            // Only the Y component is replaced, so existing X and Z rotation is kept.
            Vector3 euler = transform.localRotation.eulerAngles;
            euler.y = angle;

            transform.localRotation = Quaternion.Euler(euler);
        }
    }
    #endregion
    #region Audio
    /// <summary>
    /// Picks a random clip from a playlist each time the sibling door reports a touch.
    /// </summary>
    [System.Serializable]
    [RequireComponent(typeof(DoorBehaviour))]
    [DisallowMultipleComponent]
    public class DoorAudio : MonoBehaviour
    {
        public DoorBehaviour Door { get; private set; }

        [SerializeField] public AudioSource audioSource;
        [SerializeField] public DoorAudioPlaylist playlist;

        void Awake()
        {
            Door = GetComponent<DoorBehaviour>();
            Door.OnTouch.AddListener(OnTouch);
        }

        private void OnTouch(DoorTouchEventData eventData)
        {
            // The lock is checked first, so every touch on a locked door plays a locked clip.
            // Otherwise the state after the touch picks the list, which means a redundant open
            // request on an open door still plays an open clip.
            if (eventData.Door.Locked)
            {
                PlayAudioClip(GetRandomClip(playlist.lockedAudioClips));
            }
            else
            {
                PlayAudioClip(eventData.Door.Opened ? GetRandomClip(playlist.openAudioClips) : GetRandomClip(playlist.closeAudioClips));
            }
        }

        private void PlayAudioClip(AudioClip clip)
        {
            if (clip == null)
            {
                // A missing clip or an empty list only logs a warning, and nothing plays.
                Debug.LogWarning(string.Format("{0}: Audio clip is missing", nameof(DoorAudio)));
                return;
            }

            audioSource.clip = clip;
            audioSource.Play();
        }

        private AudioClip GetRandomClip(System.Collections.Generic.List<AudioClip> collection)
        {
            if (collection.Count <= 0) return null;
            // The integer overload of Random.Range excludes its maximum, so the index stays within
            // the list.
            return collection[UnityEngine.Random.Range(0, collection.Count)];
        }
    }

    [CreateAssetMenu(fileName = "Door audio playlist", menuName = "Rise/Entitie/Doors/Create audio playlist")]
    public class DoorAudioPlaylist : ScriptableObject
    {
        [SerializeField] public System.Collections.Generic.List<AudioClip> openAudioClips;
        [SerializeField] public System.Collections.Generic.List<AudioClip> closeAudioClips;
        [SerializeField] public System.Collections.Generic.List<AudioClip> lockedAudioClips;
    }
    #endregion
    #region Group
    /// <summary>
    /// Acts as a door that pushes its own state into the target doors at Start and whenever its
    /// open state, direction or direction lock changes. A lock change on its own is not pushed.
    /// </summary>
    [System.Serializable]
    public class DoorGroup : DoorBehaviour
    {
        [SerializeField] public bool syncDirection = true;
        [SerializeField] public DoorBehaviour[] targets;

        protected void Start()
        {
            SyncComponents();
        }

        protected override void OnOpenStateChanged(bool opened)
        {
            SyncComponents();
            base.OnOpenStateChanged(opened);
        }

        protected override void OnDirectionChanged()
        {
            SyncComponents();
            base.OnDirectionChanged();
        }

        protected override void OnLockDirectionChanged()
        {
            SyncComponents();
            base.OnLockDirectionChanged();
        }

        private void SyncComponents()
        {
            foreach (var component in targets)
            {
                // The lock is copied first, so a target that becomes locked keeps its open state,
                // and the open assignment below raises a rejected touch on it.
                component.Locked = Locked;
                // Only a target in another state is set, as a no-op assignment raises its touch.
                if (component.Opened != Opened) component.Opened = Opened;
                if (syncDirection)
                {
                    // The direction lock is copied before the direction, so when the group's
                    // direction is locked, each target also ignores the direction assignment that
                    // follows.
                    component.LockDirection = LockDirection;
                    component.Direction = Direction;
                }
            }
        }
    }
    #endregion
    #region NavMeshObstacle
    /// <summary>
    /// Enables the NavMeshObstacle only while the sibling door is locked, so the door blocks
    /// navigation only while locked.
    /// </summary>
    [System.Serializable]
    [RequireComponent(typeof(NavMeshObstacle))]
    [RequireComponent(typeof(DoorBehaviour))]
    [DisallowMultipleComponent]
    public sealed class DoorObstacle : MonoBehaviour
    {
        public DoorBehaviour Door { get; private set; }
        public NavMeshObstacle NavMeshObstacle { get; private set; }

        void Awake()
        {
            NavMeshObstacle = GetComponent<NavMeshObstacle>();
            Door = GetComponent<DoorBehaviour>();
        }

        private void Start()
        {
            Door.OnLockChanged.AddListener(OnLockChanged);
            // Applies the current lock state once, because the listener only hears later changes.
            OnLockChanged(Door);
        }

        private void OnLockChanged(IDoor door)
        {
            NavMeshObstacle.enabled = door.Locked;
        }
    }
    #endregion
    #endregion
}
