/*
 * Runs a tile-swapping puzzle: Start turns the digit string into target tile indices, then pairs
 * each tile with the slot Transform of the same index, snaps it there and subscribes to its
 * touches. The first touch selects a tile; touching the same tile again deselects it; touching
 * another tile swaps the two tiles' slots. After every swap the tiles are read in slot order and
 * compared digit by digit with the code, and a full match fires the assembled event. Selection and
 * each tile's current slot are the only state that changes after Start.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace Horror.Games
{
    [System.Serializable]
    public class TileManager : MonoBehaviour
    {
        /// <summary>
        /// Each character is the registration index of the tile that must end up in the slot of the
        /// same order, so with three tiles "201" means slot 0 holds tile 2, slot 1 holds tile 0 and
        /// slot 2 holds tile 1. A non-digit character becomes -1, which no tile index equals.
        /// </summary>
        [SerializeField] private string m_Code;

        /// <summary>
        /// Paired with Tiles by array index at registration, so it needs at least as many entries
        /// as Tiles.
        /// </summary>
        [SerializeField] private Transform[] m_Positions;
        [SerializeField] private Tile[] m_Tiles;

        /// <summary>
        /// Holds each tile's current slot; swaps change this, never the Positions or Tiles arrays.
        /// </summary>
        private TileMetadata[] m_TilesMetadata;
        private int[] m_CodeNumbers;

        [SerializeField] private UnityEvent m_OnAssembledEvent = new UnityEvent();

        public Transform[] Positions => m_Positions;
        public Tile[] Tiles => m_Tiles;
        public Tile SelectedTile { get; private set; }
        public UnityEvent OnAssembledEvent => m_OnAssembledEvent;

        private void Start()
        {
            m_CodeNumbers = CreateCodeNumbers(m_Code);
            RegisterTiles();
        }

        public void SelectTile(Tile tile)
        {
            // Tiles that do not belong to this manager are ignored, so the selection always refers
            // to one of its own tiles.
            if (Tiles.Contains(tile) == false) 
                return;

            // Returns the previously selected tile to Unselected first, so at most one tile is
            // marked Selected.
            UnselectTile();
            
            SelectedTile = tile;
            SelectedTile.State = Tile.TileState.Selected;
        }

        public void UnselectTile()
        {
            if (SelectedTile == null) 
                return;

            SelectedTile.State = Tile.TileState.Unselected;
            SelectedTile = null;
        }

        private void OnTileTouch(Tile tile)
        {
            if (tile == SelectedTile)
            {
                UnselectTile();
            }
            else if (SelectedTile == null)
            {
                SelectTile(tile);
            }
            else
            {
                SwipeSelectedTile(tile);
            }
        }

        private void SwipeSelectedTile(Tile to)
        {
            // The selection is cleared only when both tiles were found and swapped; otherwise it
            // stays.
            if (SwipeTiles(SelectedTile, to))
            {
                UnselectTile();
            }
        }

        private bool SwipeTiles(Tile tile, Tile to)
        {
            var metadata = Find(tile);
            if (metadata == null)
                return false;

            var toMetadata = Find(to);
            if (toMetadata == null)
                return false;
            
            // Swaps the slot references and then moves both objects, so tile A at P0 and tile B at
            // P2 end up at P2 and P0.
            var position = metadata.Position;
            metadata.Position = toMetadata.Position;
            toMetadata.Position = position;

            metadata.UpdatePosition();
            toMetadata.UpdatePosition();
            
            OnTilesChanged();
            return true;
        }

        private TileMetadata Find(Tile tile)
        {
            // Linear search that returns null for a tile that was never registered.
            return m_TilesMetadata.FirstOrDefault(m => m.Tile == tile);
        }

        private void RegisterTiles()
        {
            m_TilesMetadata = new TileMetadata[Tiles.Length];
            for (var i = 0; i < Tiles.Length; i++)
            {
                // The index i is the tile's fixed identity that the code digits refer to; it does
                // not change when the tile moves.
                m_TilesMetadata[i] = new TileMetadata(i, Tiles[i], Positions[i]);
                m_TilesMetadata[i].UpdatePosition();
                Tiles[i].OnTouch.AddListener(OnTileTouch);
            }
        }

        private int[] CreateCodeNumbers(string code)
        {
            // char.GetNumericValue returns a double, so '7' becomes 7.0 and then 7.
            return code.ToCharArray().Select(c => (int)char.GetNumericValue(c)).ToArray();
        }

        private bool CheckCode()
        {
            var index = 0;
            // Sorting by current slot lists tile indices in slot order: tiles 0, 1 and 2 in slots
            // P2, P1 and P0 read as 2, 1, 0 and match the code "210". The loop reads one digit per
            // tile, so the code needs at least as many digits as there are tiles.
            var tiles = m_TilesMetadata.OrderBy(tile => tile.GetPositionIndex(Positions));
            foreach (var tile in tiles)
            {
                if (tile.Index != m_CodeNumbers[index])
                {
                    return false;
                }
                index++;
            }
            return true;
        }

        private void PrintDebugCurrentCode()
        {
            var builder = new StringBuilder();
            for (var i = 0; i < m_TilesMetadata.Length; i++)
            {
                // Each entry reads tile name / current slot index (slot name / registration
                // index).
                builder.Append(
                    $"{m_TilesMetadata[i].Tile.name}/{m_TilesMetadata[i].GetPositionIndex(Positions)}" +
                    $"({m_TilesMetadata[i].Position.name}/{i}) - ");
            }
            Debug.Log(builder.ToString());
        }

        private void OnAssembled()
        {
            OnAssembledEvent.Invoke();
        }

        private void OnTilesChanged()
        {
            PrintDebugCurrentCode();

            if (CheckCode())
            {
                OnAssembled();
            }
        }

        private class TileMetadata
        {
            public readonly Tile Tile;
            public readonly int Index;

            public TileMetadata(int index, Tile tile, Transform position)
            {
                Index = index;
                Tile = tile;
                Position = position;
            }

            public Transform Position { get; set; }

            public void UpdatePosition()
            {
                // Copies both the slot's world position and its rotation onto the tile.
                Tile.transform.SetPositionAndRotation(Position.position, Position.rotation);
            }

            public int GetPositionIndex(Transform[] positions)
            {
                // Returns -1 when the slot is not in the given array.
                return System.Array.IndexOf(positions, Position);
            }
        }
    }
}
