// Stands in for the Unity player loop: the host runs frames on a simulated clock and presses buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		const float FrameTime = 0.02f;
		static double _fixedTime;

		public static List<string> GUILabels = new List<string>();
		public static readonly List<string> PressedButtons = new List<string>();
		// Run after each FixedUpdate step (the physics stand-in registers here).
		public static readonly List<Action> FixedSteps = new List<Action>();

		public static void Reset()
		{
			Scene.Clear();
			Time._time = 0;
			_fixedTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.deltaTime = FrameTime;
			PlayerPrefs.Clear();
			GUILabels.Clear();
			PressedButtons.Clear();
			Application.OpenedURLs.Clear();
			Application.systemLanguage = SystemLanguage.English;
			Resources.Clear();
			Screen.width = 1280;
			Screen.height = 720;
			AudioSource.Played.Clear();
		}

		// Start, FixedUpdate steps (0.02 s of scaled time each) with physics, Update, coroutines, Invoke,
		// delayed Destroy, OnGUI, end-of-frame coroutines.
		public static void RunFrame()
		{
			Scene.InFrame = true;
			try
			{
				Time.frameCount++;
				float dt = FrameTime * Time.timeScale;
				Time._time += dt;
				Time.deltaTime = dt;
				foreach (var mb in Scene.Behaviours())
					if (mb._isOn && !mb._started) { mb._started = true; Scene.Call(mb, "Start"); }
				while (_fixedTime + Time.fixedDeltaTime <= Time._time + 1e-6)
				{
					_fixedTime += Time.fixedDeltaTime;
					Time.deltaTime = Time.fixedDeltaTime;
					Scene.CallAll("FixedUpdate");
					foreach (var step in FixedSteps.ToArray()) step();
				}
				Time.deltaTime = dt;
				Scene.CallAll("Update");
				Coroutine.RunDue(false);
				Scene.RunDue(Scene.Invokes, true);
				Scene.RunDue(Scene.Destroys, false);
				GUILabels.Clear();
				Scene.CallAll("OnGUI");
				PressedButtons.Clear();
				Coroutine.RunDue(true);
			}
			finally { Scene.InFrame = false; }
		}

		// Whole frames, enough to cover the seconds of scaled time (of real time while the game is paused).
		public static void Run(float seconds)
		{
			float step = FrameTime * (Time.timeScale > 0f ? Time.timeScale : 1f);
			for (int i = (int)Math.Ceiling(seconds / step - 1e-3); i > 0; i--) RunFrame();
		}

		// An NGUI click: OnClick to the object's behaviours, when it is active and its collider (if any) enabled.
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return;
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled) return;
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		public static void PressGUIButton(string text) { PressedButtons.Add(text); }
	}
}
