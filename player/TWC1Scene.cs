// Does the Unity player's part: lays out the TWC1 scene (Game20C) as its scene file would. Placeholders make
// up the panels; this sets the scene data the screen indexes (chips, the two wheels, score card slots, suit
// and bonus sprites), keeps the info panel's prefabs under an inactive holder and hides what starts hidden.
using System.Collections.Generic;
using System.Linq;
using TWC1;
using UnityEngine;

namespace Player
{
	public static class TWC1Scene
	{
		public static GameObject Build()
		{
			var root = new GameObject();
			root.SetActive(false);
			Game20C game = root.AddComponent<Game20C>();

			BetChipController_20C chips = game.betChipsController;
			chips.showHighlight = true;
			chips.betChips = new[] { 10, 20, 50, 100, 500 }.Select((value, i) =>
			{
				var go = new GameObject("chip" + value) { blank = true };
				go.transform.SetParent(chips.transform, false);
				go.transform.localPosition = new Vector3(100 * i, 0, 0);
				BetChip_20C chip = go.AddComponent<BetChip_20C>();
				chip.chipValue = value;
				return chip;
			}).ToArray();

			// Values A, K, Q, J, 10, 9 outside and the four suits inside, each in its order on the wheel.
			WheelController_20C wheels = game.wheelController;
			Wheel(wheels.outerWheel, 6, true, 3, 1.5f);
			Wheel(wheels.innerWheel, 4, false, 4, 1.25f);
			wheels.centerWheel.AddComponent<InnerWheel_20C>();
			Sprite[] suits = new[] { "Hearts", "Spades", "Diamonds", "Clubs" }.Select(n => new Sprite { name = n }).ToArray();
			wheels.cardSuiteI = suits;
			wheels.bonusValSprite.bonusSprites = new[] { "1X", "2X", "3X", "4X", "5X" }.Select(n => new Sprite { name = n }).ToArray();

			ScoreCard_20C score = game.scoreCard;
			score.cardSuiteI = suits;
			score.bonusImages = wheels.bonusValSprite;
			score.gamehistoryObjs = Enumerable.Range(0, 5).Select(i =>
			{
				var slot = new GameObject("slot" + i) { blank = true };
				slot.transform.SetParent(score.transform, false);
				return slot.transform;
			}).ToArray();

			InfoPanel_20C info = game.infoPanel;
			foreach (Component c in new Component[] { info.gameHistoryCont.transform, info.playTotalT, info.wonTotalT, info.endPTotalT, info.historyloadingpanel.transform })
				c.transform.SetParent(info.historyPanel.transform, false);
			info.resultCont.transform.SetParent(info.resultPanel.transform, false);
			var prefabs = new GameObject("prefabs");
			prefabs.SetActive(false);
			prefabs.transform.SetParent(root.transform, false);
			foreach (GameObject prefab in new[] { info.historyPrefab, info.resultPrefab })
				prefab.transform.SetParent(prefabs.transform, false);
			info.historyPrefab.AddComponent<HistoryItem_20C>();

			foreach (GameObject hidden in new[] { info.gameObject, game.windialog.gameObject, wheels.coinPS.gameObject })
				hidden.SetActive(false);
			return root;
		}

		static void Wheel(Wheel_20C wheel, int items, bool clockwise, int randomTime, float swNum)
		{
			wheel.prize = new List<int>(new int[items]);
			wheel.gameItemNumber = Enumerable.Range(0, items).ToArray();
			wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.EaseInOut(0, 0, 1, 1) };
			wheel.clockwise = clockwise;
			wheel.randomTime = randomTime;
			wheel.swNum = swNum;
		}
	}
}
