/*
 * Exception with no message or data, told apart only by its type.
 */
using System;

public class NotEnoughCoinsException : Exception {

	public NotEnoughCoinsException () {

	}
}
