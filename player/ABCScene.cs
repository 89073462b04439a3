// Does the Unity player's part: lays out the ABC_C1 (Andar Bahar) scene as its scene file would. The
// placeholders make up the screen, its audio and its info panel; this sets the history texts and the
// info panel's first page, wires its buttons to its own methods, puts the panel's lists into their tabs,
// keeps its prefabs under an inactive holder and hides the panel.
using ABC_C;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class ABCScene
	{
		public static GameObject Build()
		{
			var root = new GameObject();
			root.SetActive(false);
			var game = root.AddComponent<GameAB>();
			var history = new GameObject("History");
			history.transform.SetParent(root.transform, false);
			game.historyTxts = new Text[10];
			for (int i = 0; i < game.historyTxts.Length; i++)
			{
				var item = new GameObject("Result" + i);
				item.transform.SetParent(history.transform, false);
				game.historyTxts[i] = item.AddComponent<Text>();
			}

			InfoPanelAB panel = game.infoPanel;
			panel.currentpageNumber = 1;
			panel.resultImages = new Sprite[0];
			panel.rulesBtn.onClick.AddListener(panel.OnRulesPressed);
			panel.historyBtn.onClick.AddListener(panel.OnHistoryPressed);
			panel.resultBtn.onClick.AddListener(panel.OnResultPressed);
			panel.detailsBtn.onClick.AddListener(panel.DetailsPressed);
			panel.reportBtn.onClick.AddListener(panel.OnReportPressed);
			panel.paySlipBtn.onClick.AddListener(panel.OnPayCheckPressed);
			panel.resultViewBtn.onClick.AddListener(() => panel.viewResultPressed(false));
			panel.reportViewBtn.onClick.AddListener(panel.OnViewReportPresed);
			foreach (GameObject cont in new[] { panel.singlePaySlipCont, panel.doublePaySlipCont, panel.triplePaySlipCont })
				cont.transform.SetParent(panel.payCheckTab.transform, false);
			panel.gameHistoryCont.transform.SetParent(panel.historyTab.transform, false);
			panel.resultCont.transform.SetParent(panel.resultTab.transform, false);
			panel.betDetailsConstant.transform.SetParent(panel.betDetailsTab.transform, false);
			var prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			prefabs.transform.SetParent(root.transform, false);
			foreach (GameObject prefab in new[] { panel.paySlipSlotPrefab, panel.gameHistoryPrefab, panel.resultPrefab, panel.BetDetailsItem })
				prefab.transform.SetParent(prefabs.transform, false);
			panel.gameObject.SetActive(false);
			return root;
		}
	}
}
