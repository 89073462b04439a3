/*
 * Serializable record of one ticket: its game, ticket id, time and a map from string keys to
 * integer amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MultiBet 

{
	public string ticketID;

	public string gameID;

	public string ticketTime;

	public Dictionary <string, int> multibetDict = new Dictionary <string, int>();

	public MultiBet(string gId, string tickID, Dictionary<string, int> dict, string tickTime)
	{
		this.gameID = gId;

		this.ticketID = tickID;

		// The dictionary passed in is stored as given, replacing the empty one from the field
		// initializer.
		this.multibetDict = dict;

		this.ticketTime = tickTime;

	}
}
