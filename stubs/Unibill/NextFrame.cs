// Helper for the stand-ins of outside services (billing, ads): runs their answers on the next frame, as the services answer after their own UI.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class NextFrame : MonoBehaviour
{
	static NextFrame runner;
	List<Action> pending = new List<Action>();

	public static void Run(Action answer)
	{
		if (!runner)
		{
			GameObject go = new GameObject("OutsideServices");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<NextFrame>();
		}
		runner.pending.Add(answer);
	}

	void Update()
	{
		List<Action> now = pending;
		pending = new List<Action>();
		foreach (Action answer in now) answer();
	}
}
