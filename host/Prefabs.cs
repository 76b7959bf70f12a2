/*
 * Registers with EngineHost one factory per Resources path, and each factory builds a fresh
 * hierarchy from Build helpers whenever that path is loaded. Single prefabs get their own lambdas
 * or methods. Effects, prompts, store help panels and tutorials are registered in loops, with each
 * path built from an entry here. Tutorials link to one another only through the NextTutorialName
 * string each one carries.
 */
using System;
using UnityEngine;
using B = Host.Build;

namespace Host
{
	/// <summary>
	/// Every prefab the code loads from Resources, built with the names, tags, children and components the code looks up.
	/// Art is missing: textures, atlases and sounds are not registered, so loading them gives null as in Unity.
	/// </summary>
	internal static class Prefabs
	{
		/// <summary>
		/// Each name becomes Prefabs/Prompts/&lt;name&gt;: a UITexture with a 0.8-second ShowPrompt
		/// clip.
		/// </summary>
		static readonly string[] PromptNames = { "ColorAwesome", "HueWee", "Tintastic", "RgbBaby", "Vibrant", "Infinitone", "ColorMaster", "Chromaticool" };

		/// <summary>
		/// Each subject becomes Prefabs/Store/GuiStore&lt;subject&gt;HelpPanel, with the subject as
		/// the panel's title text; Thunder gives GuiStoreThunderHelpPanel.
		/// </summary>
		static readonly string[] HelpPanels = { "Changers", "Smashers", "Thunder", "Moves", "Shield", "Timer", "NewWorld", "ChangersBundle", "SmashersBundle" };

		/// <summary>Tutorial prefab, the one NextButton loads after it, and its buttons.</summary>
		static readonly (string Name, string Next, bool NextButton, bool CloseButton)[] Tutorials =
		{
			("GuiTutorialOverlayPanel", "GuiTutorialRotateOverlay", true, false),
			("GuiTutorialRotateOverlay", "GuiTutorialFusingSameOverlay", false, false),
			("GuiTutorialFusingSameOverlay", "GuiTutorialFusingDifOverlay", false, false),
			("GuiTutorialFusingDifOverlay", "GuiTutorialFusingBombOverlay", false, false),
			("GuiTutorialFusingBombOverlay", "GuiTutorialClickingBombOverlay", false, false),
			("GuiTutorialClickingBombOverlay", "", false, false),
			("GuiTutorialEnemyOverlay", "", false, false),
			("GuiTutorialIntroPanel", "GuiTutorialIntro1Panel", true, true),
			("GuiTutorialIntro1Panel", "GuiTutorialIntro2Panel", true, true),
			("GuiTutorialIntro2Panel", "GuiTutorialIntro3Panel", true, true),
			("GuiTutorialIntro3Panel", "", false, true),
		};

		public static void RegisterAll()
		{
			EngineHost.RegisterPrefab("Prefabs/PrefabTile", Tile);
			EngineHost.RegisterPrefab("Prefabs/Level/Level", () =>
			{
				GameObject level = B.Child(null, "Level");
				level.tag = "Level";
				B.Add<UIPanel>(level);
				return level;
			});
			EngineHost.RegisterPrefab("Prefabs/Level/GameBgGridLine", () => B.Sprite(null, "GameBgGridLine").gameObject);
			EngineHost.RegisterPrefab("Prefabs/Powerups/GameInventoryItem", GameInventoryItem);
			EngineHost.RegisterPrefab("Prefabs/Powerups/ObjectivesInventoryItem", () => InventoryItem("ObjectivesInventoryItem"));
			EngineHost.RegisterPrefab("Prefabs/DisplayScore", () =>
			{
				UILabel label = B.Label(null, "DisplayScore");
				B.Add<DisplayScoreMono>(label.gameObject);
				return label.gameObject;
			});
			EngineHost.RegisterPrefab("Prefabs/Achievements/AchievementParent", () =>
			{
				// The 2-second ShowAchievement clip is its default clip, and the two labels and
				// the Icon texture sit directly under it.
				GameObject go = B.Animated(B.Child(null, "AchievementParent"), "ShowAchievement", 2f);
				B.Label(go, "TrophyName");
				B.Label(go, "AchievementNumber");
				B.Add<UITexture>(B.Child(go, "Icon"));
				return go;
			});

			// Effects: a Renderer (with a material), a ParticleSystem where the code plays one, and their scripts.
			Effect("Prefabs/Particles/BreakTileParticles", true);
			// The second argument adds a ParticleSystem; the types after it are the scripts
			// attached, and BreakTileParticles gets none.
			Effect("Prefabs/Particles/ThunderEffectParticles", true, typeof(ThunderEffectMono));
			Effect("Prefabs/Particles/BombBlastEffect", true, typeof(RemoveTileEffectMono));
			Effect("Prefabs/Particles/ActivateDoublePointsEffect", false, typeof(RemoveTileEffectMono));
			Effect("Prefabs/Particles/PlacePowerupEffect", false, typeof(PlacePowerupEffectMono));
			Effect("Prefabs/Particles/WildOneEffect1", false, typeof(WildOneEffectMono));
			Effect("Prefabs/Particles/EndLevelBonusLaser", false, typeof(EndLevelBonusLaserMono));
			Effect("Prefabs/Particles/BlackMatterEffect", false, typeof(BlackMatterEffectMono));
			Effect("Prefabs/BlackDeathEffect", false, typeof(BlackDeathEffectMono));
			Effect("Prefabs/VintageEffect", false, typeof(VintageParticleEffectMono));

			foreach (string name in PromptNames)
			{
				// Each lambda captures its own copy, so each registered path builds the prompt of
				// its own name.
				string prompt = name;
				EngineHost.RegisterPrefab("Prefabs/Prompts/" + prompt, () => B.Animated(B.Add<UITexture>(B.Child(null, prompt)).gameObject, "ShowPrompt", 0.8f));
			}
			foreach (string name in HelpPanels)
			{
				string subject = name;
				EngineHost.RegisterPrefab("Prefabs/Store/GuiStore" + subject + "HelpPanel", () => HelpPanel(subject));
			}
			foreach (var tutorial in Tutorials)
			{
				// t.Name is both the path's last part and the root's name; Next and the two flags
				// pass straight to Tutorial.
				var t = tutorial;
				EngineHost.RegisterPrefab("Prefabs/Tutorials/" + t.Name, () => Tutorial(t.Name, t.Next, t.NextButton, t.CloseButton));
			}
		}

		static GameObject Tile()
		{
			// A tile is a 70 by 70 sprite tagged Tile that carries TileMono and a BoxCollider,
			// with an empty Effects sprite as its only child.
			UISprite sprite = B.Sprite(null, "PrefabTile");
			GameObject tile = sprite.gameObject;
			tile.tag = "Tile";
			sprite.width = sprite.height = 70;
			B.Add<TileMono>(tile);
			B.Add<BoxCollider>(tile);
			B.Sprite(tile, "Effects");
			return tile;
		}

		static GameObject InventoryItem(string name)
		{
			GameObject item = B.Child(null, name);
			B.Sprite(item, "Image");
			B.Label(item, "Amount");
			return item;
		}

		/// <summary>The button reads its parent's name (GameInventoryItem&lt;id&gt;) to know the powerup.</summary>
		static GameObject GameInventoryItem()
		{
			GameObject item = InventoryItem("GameInventoryItem");
			B.Sprite(item, "ImageHighlighted");
			// The button is built without a handler; then a GuiGameScreenButtons is added on the
			// button's own object and wired to its click, so the handler's object is the button
			// and its parent is the item.
			UIButton button = B.Button(item, "Button", null, null);
			B.Add<UIPlaySound>(button.gameObject);
			button.onClick.Add(new EventDelegate(B.Add<GuiGameScreenButtons>(button.gameObject), "InventoryItemButton"));
			return item;
		}

		static void Effect(string path, bool particles, params Type[] scripts)
		{
			EngineHost.RegisterPrefab(path, () =>
			{
				// The object is named after the path's last part:
				// Prefabs/Particles/BombBlastEffect gives BombBlastEffect, and a path with no
				// slash gives the whole path, since LastIndexOf returns -1.
				GameObject go = B.Child(null, path.Substring(path.LastIndexOf('/') + 1));
				if (particles)
				{
					ParticleSystem system = B.Add<ParticleSystem>(go);
					system.startLifetime = 1f;
					system.startSize = 1f;
				}
				// Every effect, with particles or not, gets a renderer whose material uses the
				// Mobile/Particles/Additive shader.
				B.Add<Renderer>(go).material = new Material(Shader.Find("Mobile/Particles/Additive"));
				foreach (Type script in scripts)
					go.AddComponent(script);
				return go;
			});
		}

		static GameObject HelpPanel(string subject)
		{
			GameObject panel = B.Child(null, "GuiStore" + subject + "HelpPanel");
			panel.tag = "HelpPanel";
			B.Add<UIPanel>(panel);
			// The GuiStoreScreenButtons on the panel itself is the handler that CloseHelpButton
			// calls through CloseHelpPanel.
			GuiStoreScreenButtons handler = B.Add<GuiStoreScreenButtons>(panel);
			B.Add<AddLateButtonClickMono>(panel);
			B.Sprite(panel, "HelpPanelBg");
			B.Label(panel, "HelpPanelTitle", subject);
			B.Button(panel, "CloseHelpButton", handler, "CloseHelpPanel");
			return panel;
		}

		static GameObject Tutorial(string name, string next, bool nextButton, bool closeButton)
		{
			// The clip built here is named ShowTutorial, the same name later given to
			// AnimationClipName, and it lasts one second.
			GameObject panel = B.Animated(B.Child(null, name), "ShowTutorial", 1f);
			B.Add<UIPanel>(panel);
			TutorialAnimations animations = B.Add<TutorialAnimations>(panel);
			// An empty next name marks the end of a chain, as for GuiTutorialClickingBombOverlay
			// or GuiTutorialIntro3Panel.
			animations.NextTutorialName = next;
			animations.AnimationClipName = "ShowTutorial";
			animations.Speed = 1f;
			GuiTutorialScreenButtons handler = B.Add<GuiTutorialScreenButtons>(panel);
			B.Add<AddLateButtonClickMono>(panel);
			// Each button calls the handler method of its own name; GuiTutorialIntro3Panel, for
			// example, gets only CloseButton.
			if (nextButton)
				B.Button(panel, "NextButton", handler, "NextButton");
			if (closeButton)
				B.Button(panel, "CloseButton", handler, "CloseButton");
			return panel;
		}
	}
}
