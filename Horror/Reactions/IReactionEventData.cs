/*
 * Data for a reaction: the sending collider, the receiving behaviour and a distance.
 */
using UnityEngine;

namespace Horror.Reactions
{
    public interface IReactionEventData
    {
        Collider Sender { get; }

        ReactionBehaviour Receiver { get; }

        float Distance { get; }
    }
}
