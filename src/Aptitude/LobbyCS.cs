using System.Collections.Generic;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	/// <summary>
	/// The lobby: one button per room assigned to the player; a click joins that room.
	/// </summary>
	public class LobbyCS : MonoBehaviour
	{
		public bool showBanner;
		public GameObject banner;
		public Button roomButton;
		public Transform container;

		/// <summary>
		/// Shows the lobby and the header, and the banner once after showBanner is set. The room
		/// buttons are built anew from the button prefab, each labelled with its room name.
		/// </summary>
		public void OnLobbyJoined()
		{
			UIManager.Instance.RestLoginAndLobby(false, true);
			UIManager.Instance.EnableHeader(true);
			banner.SetActive(showBanner);
			showBanner = false;

			foreach (Transform child in container)
				Destroy(child.gameObject);
			List<string> rooms = new List<string>();
			foreach (string room in GameController.Instance.assginedGames) {
				if (rooms.Contains(room))
					continue;
				rooms.Add(room);
				Button button = Instantiate(roomButton);
				button.name = room;
				button.transform.SetParent(container, false);
				button.transform.Find("Text").GetComponent<Text>().text = room;
				button.onClick.AddListener(() => JoinRoom(room));
				button.gameObject.SetActive(true);
			}
		}

		void JoinRoom(string room)
		{
			SFSConnect.Instance.JoinRoom(room, UIManager.Instance.deviceType == GameDeviceType.PRINT, UIManager.Instance.gameTime);
		}
	}
}
