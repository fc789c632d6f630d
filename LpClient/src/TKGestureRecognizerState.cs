/*
 * States a gesture recognizer moves through, from possible to recognized.
 */
using UnityEngine;

public enum TKGestureRecognizerState
{
	Possible,
	Began,
	FailedOrEnded,
	RecognizedAndStillRecognizing,
	Recognized
}
