using System;
using UnityEngine;

public class AlertDialog : MonoBehaviour
{
	public Action onClose;
}
