/*
 * Something that reacts to the collider that set it off.
 */
using UnityEngine;

namespace Horror.Reactions
{
    public interface IReaction
    {
        void React(Collider from);
    }
}
