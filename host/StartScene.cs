/*
 * Builds the start scene in code, in one pass: each object is made by name under the given parent,
 * or with a null parent, then given its components. B.Add returns the added component, so fields
 * such as the loading phrases and audio sources are set on the same line.
 */
using UnityEngine;
using B = Host.Build;

namespace Host
{
	/// <summary>
	/// The starting scene: the loader with its temporary splash, the managers, the cameras and the pool containers.
	/// Components wake in the order they are added, so SettingsManager comes before the audio managers that read it.
	/// </summary>
	internal static class StartScene
	{
		public static void Build()
		{
			B.Add<SettingsManager>(B.Child(null, "SettingsManager"));

			GameObject uiRoot = B.Child(null, "UI Root");
			GameObject uiCamera = B.Child(uiRoot, "Camera");
			uiCamera.transform.localPosition = new Vector3(0, 0, -885);
			B.Add<Camera>(uiCamera);
			B.Add<UICamera>(uiCamera);
			B.Add<UIPanel>(B.Child(null, "GameCamera"));
			GameObject mainCamera = B.Child(null, "Main Camera");
			// Unity's Camera.main looks up the camera by this tag.
			mainCamera.tag = "MainCamera";
			B.Add<Camera>(mainCamera);

			GameObject loader = B.Child(null, "StartLoad");
			B.Add<StartLoadMono>(loader);
			GameObject splash = B.Child(loader, "GuiSplashScreenTemp");
			// The foreground bar starts at width 0 against the 433-wide background, matching the
			// 0% label.
			B.Sprite(splash, "LoadingBarBg").width = 433;
			B.Sprite(splash, "LoadingBarFg").width = 0;
			B.Label(splash, "SplashScreenLoadingLabel", "loading... 0%");
			B.Add<LoadingPhrases>(B.Label(splash, "LoadingPhraseLabel").gameObject).Phrases = new string[0];

			GameObject manager = B.Child(null, "Manager");
			// ManagerMono and PoolManagerMono share this one tagged object.
			manager.tag = "Manager";
			B.Add<ManagerMono>(manager);
			B.Add<PoolManagerMono>(manager);
			B.Add<ScreenManager>(B.Child(null, "ScreenManager"));

			GameObject audio = B.Child(null, "AudioManager");
			// C# evaluates the left side first, so the manager component is added before its
			// AudioSource, then given it.
			B.Add<AudioManagerMono>(audio)._audioSource = B.Add<AudioSource>(audio);
			GameObject music = B.Child(null, "MusicManager");
			B.Add<MusicManagerMono>(music)._audioSource = B.Add<AudioSource>(music);

			B.Add<PromptManagerMono>(B.Child(null, "PromptManager"));
			B.Add<TimeManager>(B.Child(null, "TimeManager"));
			B.Add<TutorialManager>(B.Child(null, "TutorialManager"));
			B.Add<WebService>(B.Child(null, "WebService"));
			B.Add<EncryptionHelper>(B.Child(null, "EncryptionHelper"));
			B.Add<UniRate>(B.Child(null, "UniRate"));
			B.Add<GameTwitter>(B.Child(null, "GameTwitter"));
			B.Add<GameFacebook>(B.Child(null, "GameFacebook"));

			// The pool containers are bare named objects with no components.
			B.Child(null, "ScoresPoolContainer");
			B.Child(null, "ThunderParticlesPoolContainer");
		}
	}
}
