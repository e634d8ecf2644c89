/*
 * Applies a sorting layer and order to UI or world objects and reapplies them only when the order
 * value changes. In UI mode it gives this object an override-sorting Canvas. Otherwise it writes
 * to every Renderer underneath. Update polls the public order field each frame. SetLayerAndOrder
 * sets all three public fields and forces the values to be applied again.
 */
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// 遍历脚本下所有的子节点，依次设置该节点下所有 Canvas 的 sortingLayerName及orderInLayer属性
    /// </summary>
    public class CanvasDepth : MonoBehaviour
    {
        public int order = 0;
        public string sortingLayerName = "Default";
        public bool isUI = true;
        private int _order = int.MinValue;
		
		public void Update()
		{
			UpdateDepth();
		}

        private void UpdateDepth()
        {
            // Only a change in order starts a reapply. A new sortingLayerName or isUI value on its
            // own waits until order changes or SetLayerAndOrder runs.
            if (_order == order)
            {
                return;
            }

            _order = order;
            SetDepth();

        }
		
		
		/// <summary>
        /// 设置首次显示的Layer和order。
        /// </summary>
        /// <param name="layerName"></param>
        /// <param name="orderInLayer"></param>
		public void SetLayerAndOrder(string layerName, int orderInLayer, bool isUI)
		{
		    sortingLayerName = layerName;
		    order = orderInLayer;
            this.isUI = isUI;
            // Resetting the cached value makes the next UpdateDepth apply even when orderInLayer
            // equals the current order. On an inactive object, the values are applied in the first
            // Update after it becomes active.
            _order = int.MinValue;
            if(gameObject.activeInHierarchy)
                UpdateDepth();
		}

        private void SetDepth()
        {
            if (isUI)
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas == null)
                {
                    canvas = gameObject.AddComponent<Canvas>();
                    // A new Canvas also gets a GraphicRaycaster, because the graphics of a nested
                    // override-sorting Canvas need their own raycaster to receive pointer events.
                    gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
                }
                canvas.overrideSorting = true;
                canvas.sortingOrder = _order;
                canvas.sortingLayerName = sortingLayerName;

            }
            else
            {
                // The search includes inactive children, so renderers that are shown later already
                // carry the layer and order.
                Renderer[] canvass = GetComponentsInChildren<Renderer>(true);

                foreach (Renderer c in canvass)
                {
                    c.sortingOrder = _order;
                    c.sortingLayerName = sortingLayerName;
                }
            }
        }
    }
}
