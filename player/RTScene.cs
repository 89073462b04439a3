// Does the Unity player's part: lays out the European roulette scene (RT1 and RT2) as its scene file would.
// Placeholders make up its parts; this sets the scene data the screen indexes: the roulette colours, the
// bonus sprites, the 38 pockets on the ball wheel's ring (placeHolders[n] is the pocket of n, 37 being "00",
// at the place Wheel_RT.numbers gives it), the ball's start, the second wheel's 37 places (in its own
// order), path and curve, the score card's slots; the ball, the win dialog and the prefabs start hidden.
// The info panel's and its report's buttons call the panel's own methods, as the scene wires them.
using System;
using System.Collections.Generic;
using EuropeanRoulette2;
using UnityEngine;

namespace Player
{
	public static class RTScene
	{
		// The pockets' ring is the ball's last orbit (Wheel_RT's third SetballParameters); it starts at 200.
		const float Ring = 130f;

		public static GameObject Build()
		{
			var root = new GameObject();
			root.SetActive(false);
			GameR game = root.AddComponent<GameR>();
			game.redButtonID = "1 3 5 7 9 12 14 16 18 19 21 23 25 27 30 32 34 36".Split(' ');
			game.blackButtonID = "2 4 6 8 10 11 13 15 17 20 22 24 26 28 29 31 33 35".Split(' ');
			game.powerSpinImages.bonusSprites = Array.ConvertAll("N 2X 3X 4X 5X".Split(' '), n => new Sprite { name = n });

			Wheel_RT wheel = game.wheel;
			wheel.placeHolders = new Transform[38];
			for (int i = 0; i < 38; i++)
				wheel.placeHolders[wheel.numbers[i]] = Place(wheel.transform, wheel.numbers[i] == 37 ? "00" : wheel.numbers[i].ToString(), i * 360f / 38, Ring);
			wheel.ballStartPos.localPosition = new Vector3(0, 200, 0);
			wheel.ball.enabled = false;
			wheel.ball.gameObject.SetActive(false);

			SpinWheelRoulette_RT spin = game.spinWheel;
			spin.prize = new List<int>(new int[37]);
			spin.animationCurves = new List<AnimationCurve> { AnimationCurve.EaseInOut(0, 0, 1, 1) };
			spin.gameItemNumber = new[] { 0 };
			spin.placeHolders = new Transform[37];
			for (int i = 0; i < 37; i++)
				spin.placeHolders[i] = Place(spin.transform, "Place" + i, i * 360f / 37, 100);
			spin.ballmovePath = new Transform[4];
			for (int i = 0; i < 4; i++)
				spin.ballmovePath[i] = Place(spin.transform, "Path" + i, i * 90, 160 - i * 15);

			game.scoreCard.gamePlayHis = new Transform[10];
			for (int i = 0; i < 10; i++)
			{
				var slot = new GameObject("His" + i) { blank = true };
				slot.transform.SetParent(game.scoreCard.transform, false);
				game.scoreCard.gamePlayHis[i] = slot.transform;
			}

			game.windialog.gameObject.SetActive(false);
			InfoPanel_RT info = game.infoPanel;
			info.rulesBtn.onClick.AddListener(info.OnRulesPressed);
			info.historyBtn.onClick.AddListener(() => info.OnHistoryPressed(false));
			info.resultBtn.onClick.AddListener(info.OnResultPressed);
			info.detailsBtn.onClick.AddListener(info.DetailsPressed);
			info.reportBtn.onClick.AddListener(info.OnReportPressed);
			info.resultViewBtn.onClick.AddListener(() => info.viewResultPressed(false));
			info.reportPanel.reportViewBtn.onClick.AddListener(info.reportPanel.OnViewReultPresed);
			info.resultImages = new Sprite[0];
			info.detailsBtn.interactable = false;
			var prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			prefabs.transform.SetParent(root.transform, false);
			foreach (GameObject prefab in new[] { info.gameHistoryPrefab, info.resultPrefab, info.BetDetailsItem })
				prefab.transform.SetParent(prefabs.transform, false);
			return root;
		}

		// Clockwise from the top of the ring.
		static Transform Place(Transform wheel, string name, float degrees, float radius)
		{
			var place = new GameObject(name);
			place.transform.SetParent(wheel, false);
			double a = (90 - degrees) * Math.PI / 180;
			place.transform.localPosition = new Vector3((float)(radius * Math.Cos(a)), (float)(radius * Math.Sin(a)), 0);
			return place.transform;
		}
	}
}
