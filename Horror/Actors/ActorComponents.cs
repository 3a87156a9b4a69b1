/*
 * Groups references to an actor's subsystems in one inspector-filled component, so other scripts
 * reach them through a single object. ActorAudioManager, for example, reads Movement through it
 * for footstep volume and noise.
 */
using Horror.Behaviours;
using Horror.Motions;
using Horror.Traits;
using Rise.Interactions;
using Rise.Interactions.Displaying;
using UnityEngine;

namespace Horror.Actors
{
    [System.Serializable]
    public class ActorComponents : MonoBehaviour
    {
        [SerializeField] public InteractionDisplayTracker InteractionDisplayTracker;
        [SerializeField] public HealthComponent Health;
        [SerializeField] public ActorMotionSystem MotionSystem;
        [SerializeField] public Cinemachine.CinemachineVirtualCameraBase VirtualCamera;
        [SerializeField] public Transform CameraPivot;
        [SerializeField] public BaseClimbController ClimbController;
        [SerializeField] public Backpack Bag;
        [SerializeField] public InteractionBrain InteractionBrain;
        
        [SerializeField] public MovementBehaviour Movement;
    }
}
