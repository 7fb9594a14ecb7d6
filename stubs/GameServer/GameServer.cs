// Stand-in for the game server that the game's network scripts talk to (not part of this project): it takes each
// transform that NetworkTransformSender sends, keeps the last one of each sender and writes a line for it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameServer
{
	public static readonly Dictionary<string, (Vector3 position, Quaternion rotation)> LastTransforms =
		new Dictionary<string, (Vector3 position, Quaternion rotation)>();

	public static void ReceiveTransform(string sender, Vector3 position, Quaternion rotation)
	{
		LastTransforms[sender] = (position, rotation);
		Console.WriteLine($"server: {sender} at {position} rotation {rotation}");
	}
}
