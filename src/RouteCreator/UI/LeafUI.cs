/*
 * A UI element that swaps its image sprite on pointer enter and exit, and passes clicks to a
 * serialized UnityEvent unless the injected runtime menu has a develop panel open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace RouteCreator.UI
{
	public class LeafUI : MonoBehaviour
	{
		protected internal Canvas Canvas { get; set; }

		/*********/
		/** GUI **/
		/*********/
		// Sprites
		public Sprite sprite;
		public Sprite normal;
		public Sprite hover;

		// GUI
		public Image image;

		// Utils
		[SerializeField]
		protected UnityEvent onClick;

		[Inject]
		private TMRuntimeMenu runtimeMenu;

		/// <summary>
		/// Shows the inspector-assigned sprite at start.
		/// </summary>
		void Awake()
		{
			this.SetSprite();
		}

		// Sprite controls
		public void PointerEnter()
		{
			// Saves whatever sprite is showing, so PointerExit restores it rather than a fixed
			// sprite.
			normal = sprite;
			SetSprite (hover);
		}

		public void PointerExit()
		{
			SetSprite (normal);
		}

		public void SetSprite(Sprite newSprite)
		{
			sprite = newSprite;
			SetSprite();
		}

		private void SetSprite()
		{
			image.sprite = sprite;
		}

		//Position
		public void SetPositionAndRotation(Vector3 pos, Quaternion q)
		{
			// Canvas must be set first; the element is re-parented before it is placed.
			this.transform.SetParent(this.Canvas.transform);
			this.transform.SetPositionAndRotation(pos, q);
		}

		public void HandleUIButtonClick()
		{
			if (this.runtimeMenu.IsAnyDevelopPanelOpen()) { return; }
			if (this.onClick != null) { this.onClick.Invoke(); }
		}
	}
}
