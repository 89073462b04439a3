using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	/// <summary>
	/// Date picker of the info panels and reports. date is the picked day as the history services
	/// take it (milliseconds from 1970 to its local midnight), dateM the same day as dd-MM-yyyy; the
	/// first child is the calendar itself.
	/// </summary>
	public class CalendarController : MonoBehaviour
	{
		public GameObject calendar;
		public Text dateTxt;
		public string date;
		public string dateM;

		void Awake()
		{
			Reset();
		}

		public void Reset()
		{
			SetDate(DateTime.Today);
		}

		/// <summary>
		/// What a day button of the calendar calls, with the day as yyyy-MM-dd.
		/// </summary>
		public void SelectDate(string day)
		{
			SetDate(DateTime.ParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture));
		}

		void SetDate(DateTime day)
		{
			date = (day - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
			dateM = day.ToString("dd-MM-yyyy");
			dateTxt.text = dateM;
		}
	}
}
