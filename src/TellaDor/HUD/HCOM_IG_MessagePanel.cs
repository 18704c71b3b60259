/*
 * Shows a stacked list of infraction messages that fade out on their own. The infraction service
 * calls OnInfraction for every infraction; when display is enabled, it localizes the text, picks
 * the icon colour from the category and passes the message to ShowMessage. ShowMessage adds a row
 * from the prefab at the top of the vertical layout, keeps the rows in infractionList oldest
 * first, and starts a coroutine that waits, fades the row and then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services.Infraction;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_IG_MessagePanel : AbstractHComponentWithMessagingSupport
	{
		private HDES_IG_MessagePanel messagePanelDescriptor;

		[Inject]
		protected IInfractionService infractionService;

		/// <summary>
		/// Live message rows, oldest first; the cap check and the coroutine both remove entries
		/// from it.
		/// </summary>
		private List<Object> infractionList;

		public HCOM_IG_MessagePanel()
		{
			infractionList = new List<Object>();
			// The icon colour carries over between messages: a category other than Security or
			// Efficiency reuses the last colour set.
			iconColor = Color.white;
		}

		public override void ShowComponent(object screenData)
		{
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			messagePanelDescriptor = (HDES_IG_MessagePanel)descriptor;
			SetInitialValues();
			infractionService.SubscribeAnyInfraction(OnInfraction);
		}

		public override void ShowMessage(IHUDMessage message)
		{
			if (message is InfractionMessageData)
			{
				// With more than three rows the oldest is deactivated before the new one is added,
				// so the list holds at most four rows after each add.
				if (infractionList.Count > 3)
				{
					GameObject oldestRow = (GameObject)infractionList[0];
					infractionList.RemoveAt(0);
					oldestRow.SetActive(false);
				}
				GameObject messageRow = HUDTools.AddChild(messagePanelDescriptor.verticalLayout.gameObject, messagePanelDescriptor.messagePanelPrefab);
				HDES_IG_MessagePanelPrefab rowDescriptor = messageRow.GetComponent<HDES_IG_MessagePanelPrefab>();
				rowDescriptor.message.text = message.message;
				rowDescriptor.icon.color = iconColor;
				messageRow.GetComponent<CanvasGroup>().alpha = 1f;
				infractionList.Add(messageRow);
				// New rows go to the top of the layout, so the newest message shows first.
				messageRow.transform.SetAsFirstSibling();
				StartCoroutine("ShowInfractionPanel", messageRow);
			}
		}

		/// <summary>
		/// Holds the row fully visible for 3 seconds, then lowers alpha by deltaTime each frame, a
		/// full fade taking about one second, and then removes and destroys the row.
		/// </summary>
		private IEnumerator ShowInfractionPanel(object infraction)
		{
			bool initialTime = true;
			while (infraction != null && ((GameObject)infraction).GetComponent<CanvasGroup>().alpha > 0f)
			{
				if (initialTime)
				{
					yield return new WaitForSeconds(3f);
					initialTime = false;
				}
				((GameObject)infraction).GetComponent<CanvasGroup>().alpha -= 1f * Time.deltaTime;
				yield return null;
			}
			if (infraction != null)
			{
				infractionList.Remove((GameObject)infraction);
				Object.DestroyImmediate((GameObject)infraction);
			}
		}

		private void OnDestroy()
		{
			infractionService.UnSubscribeAnyInfraction(OnInfraction);
		}

		/// <summary>
		/// Empties the list and clears any rows already in the layout, so the panel starts blank.
		/// </summary>
		private void SetInitialValues()
		{
			infractionList.Clear();
			HUDTools.DestroyChildren(messagePanelDescriptor.verticalLayout.gameObject.transform);
		}

		private void OnInfraction(InfractionEventData obj)
		{
			if (infractionService.GetDisplayInfractions())
			{
				InfractionMessageData message = new InfractionMessageData(Localization.Get(obj.LocutionKey));
				if (obj.Category.Equals(Category.Security))
				{
					iconColor = HUDDefaultConstants.SecurityColor;
				}
				else if (obj.Category.Equals(Category.Efficiency))
				{
					iconColor = HUDDefaultConstants.EfficiencyColor;
				}
				ShowMessage(message);
			}
		}
	}
}
