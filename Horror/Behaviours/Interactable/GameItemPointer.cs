/*
 * Pointer that fixes ResourceElementPointer to GameItem entries held in a GameItemResourcePackage.
 */
using System;
using UnityEngine;

namespace Horror.Behaviours.Interactable
{
    [Serializable]
    public class GameItemPointer : Data.ResourceElementPointer<GameItemResourcePackage, GameItem>
    {
        public GameItemPointer() : base() {  }
        public GameItemPointer(GameItem element) : base(element) {  }
    }
}
