// Does the Unity player's part: lays out the LCT (DALVORA 12-number) game scene, rooms STW12 and STW12_2,
// as its scene file would. Placeholders make up the panels; this sets the scene data the screen indexes
// (the reels and their positions, the spin buttons W00..W23 in their grid, the score card's slots, the
// number icons 1..12, the bonus sprites N, 2X..9X, the red and black keys), keeps the history row prefab
// under an inactive holder and hides the panels that open later.
using LCT;
using UnityEngine;

namespace Player
{
	public static class LCTScene
	{
		public static GameObject Build()
		{
			var root = new GameObject("LCT");
			root.SetActive(false);
			GameLCT game = root.AddComponent<GameLCT>();

			game.numberIcons = new Sprite[12];
			for (int n = 1; n <= 12; n++)
				game.numberIcons[n - 1] = new Sprite { name = n.ToString() };
			game.redButtonKeys = new[] { "01", "03", "05", "07", "09", "11" };
			game.blackButtonKeys = new[] { "02", "04", "06", "08", "10", "12" };
			game.powerValSprite.bonusSprites = new Sprite[9];
			for (int v = 1; v <= 9; v++)
				game.powerValSprite.bonusSprites[v - 1] = new Sprite { name = v == 1 ? "N" : v + "X" };

			// Two number reels (1..12 at 100 a step) and the power spin reel (1..9, its default positions);
			// a spinning reel runs down and wraps from the bottom of its strip to the top.
			game.slot.real = new Real_LCT[3];
			for (int i = 0; i < 3; i++)
			{
				Real_LCT reel = Child(game.slot.transform, "Reel" + i, false).AddComponent<Real_LCT>();
				reel.speed = 2000;
				reel.Down = true;
				reel.startPos = -600;
				reel.endPos = 600;
				if (i < 2)
				{
					reel.pos = new int[12];
					for (int n = 0; n < 12; n++)
						reel.pos[n] = n * 100 - 500;
				}
				game.slot.real[i] = reel;
			}

			// The spin panel's first child is the grid of its buttons, keys row-column.
			Transform grid = Child(game.spinPanel.transform, "Grid", true).transform;
			grid.SetSiblingIndex(0);
			game.spinPanel.spinButtons = new GameObject[12];
			for (int i = 0; i < 12; i++)
				game.spinPanel.spinButtons[i] = Child(grid, "W" + i / 4 + i % 4, true);

			// Each score card slot: icon, bonus, number, time.
			game.scoreCard.gamePlayHis = new Transform[10];
			for (int i = 0; i < 10; i++)
				game.scoreCard.gamePlayHis[i] = Child(game.scoreCard.transform, "Result" + i, true).transform;

			GameObject prefabs = Child(root.transform, "Prefabs", false);
			prefabs.SetActive(false);
			game.infoPanel.historyPrefab.transform.SetParent(prefabs.transform, false);
			game.infoPanel.historyPrefab.AddComponent<HistoryItem_LCT>();

			foreach (GameObject hidden in new[] { game.infoPanel.gameObject, game.report.gameObject, game.winDialog.gameObject })
				hidden.SetActive(false);
			return root;
		}

		static GameObject Child(Transform parent, string name, bool blank)
		{
			var go = new GameObject(name) { blank = blank };
			go.transform.SetParent(parent, false);
			return go;
		}
	}
}
