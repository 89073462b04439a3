// Does the Unity player's part: lays out the FC1 game scene as its scene file would. The engine stand-in's
// placeholders make up the texts, the chip highlight and the audio manager's sources and clips; this sets
// the chips (each with the face it turns) and their values.
using FC1;
using UnityEngine;

namespace Player
{
	public static class FC1Scene
	{
		public static GameObject Build()
		{
			var root = new GameObject("FC1");
			root.SetActive(false);
			GameFC game = root.AddComponent<GameFC>();
			int[] values = { 1, 5, 10, 50, 100 };
			var chips = new BetChip_FC[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				var chip = new GameObject("Chip" + values[i]);
				chip.transform.SetParent(game.betChipsController.transform, false);
				new GameObject("Face").transform.SetParent(chip.transform, false);
				chips[i] = chip.AddComponent<BetChip_FC>();
				chips[i].chipValue = values[i];
				chips[i].rotateChip = true;
			}
			game.betChipsController.betChips = chips;
			return root;
		}
	}
}
