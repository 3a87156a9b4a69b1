/*
 * Lights a row of health cells in proportion to the target's HP over MaxHP.
 */
using System;
using Horror.Data;
using Horror.Traits;
using UnityEngine;

namespace Horror.UI
{
	[Serializable]
	public class CellsHealthDrawer : HealthDrawer
	{
		[SerializeField] public CellHealthBase[] cells;



		protected override void RedrawCore()
		{
			if (Target == null)
			{
				return;
			}

			var progress = (float) Target.HP / Target.MaxHP;
			// Rounding up keeps a cell lit for any remaining health: with 5 cells and 21 of 100
			// HP, 1.05 becomes 2 lit cells.
			var targetCellFill = Mathf.CeilToInt(progress * cells.Length);

			for (int i = 0; i < cells.Length; i++)
			{
				cells[i].SetState(i < targetCellFill);
			}

			Debug.Log($"REDRAW. Progress: {progress}. Count: {targetCellFill}. HP: {Target.HP}. MAX HP: {Target.MaxHP}");
		}
	}
}
