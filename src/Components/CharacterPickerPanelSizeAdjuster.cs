/*
 * Every frame sets the target's height to rows times adjustmentPerRow and keeps its width; rows is
 * buttons divided by columns, rounded up, then clamped to minRows..maxRows.
 */
using System;
using UnityEngine;

namespace RespawnEquipment.Components
{
    public class CharacterPickerPanelSizeAdjuster : MonoBehaviour
    {
        public CharacterPickerPanel pickerPanel;
        public RectTransform rectToAdjust;
        public int minRows;
        public int maxRows;
        public float adjustmentPerRow;

        private void Update()
        {
            var columns = pickerPanel.gridlayoutGroup.constraintCount;
            // For example, 6 buttons in 5 columns give (6 + 4) / 5 = 2 rows.
            var rows = Math.Min(Math.Max((pickerPanel.buttons.Count + columns - 1) / columns, minRows), maxRows);
            rectToAdjust.sizeDelta = new Vector2(rectToAdjust.sizeDelta.x, rows * adjustmentPerRow);
        }
    }
}
