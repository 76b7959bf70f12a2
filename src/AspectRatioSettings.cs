/*
 * Keeps transform presets per aspect ratio for its GameObject. At Start the screen ratio is
 * classified by AspectRatioHelper, and if Settings holds an entry for that ratio, its position and
 * scale are applied. In the editor outside play mode, ticking Save stores the current world
 * position and local scale under CurrentAspectRatio. It updates an existing entry for that ratio
 * or adds a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeenPatti.AspectRatio;
using UnityEngine;

/// <summary>
/// Lets Start and Update run in the editor, which saving needs because SaveAspectRatio refuses to
/// store anything during play.
/// </summary>
[ExecuteInEditMode]
public class AspectRatioSettings : MonoBehaviour
{
    public List<AspectRatioSetting> Settings;

    public AspectRatio CurrentAspectRatio;

    private AspectRatioSetting CurrentSetting;

    public bool Save;

    [Serializable]
    
    public class AspectRatioSetting
    {
        public AspectRatio AspectRatio;

        public Vector3 Scale;
        
        public Vector3 Position;

        public AspectRatioSetting(AspectRatio ratio, Vector3 scale, Vector3 position)
        {
            this.AspectRatio = ratio;
            this.Scale = scale;
            this.Position = position;
        }
    }

    void Start()
    {
        UpdateAspectRatio(AspectRatioHelper.GetAspectRatio((float)Screen.width/(float)Screen.height));
    }

    void Update()
    {
        // The Save toggle acts as a button: ticking it stores the current position and scale.
        if (Save)
        {
            Save = false;
            SaveAspectRatio();
        }
    }

    private void SaveAspectRatio()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            // Looking up by CurrentAspectRatio first means this path updates an existing entry
            // instead of adding a second one for the same ratio.
            var setting = Settings.FirstOrDefault(s => s.AspectRatio == CurrentAspectRatio);
            if (setting == null)
            {
                Settings.Add(new AspectRatioSetting(CurrentAspectRatio, gameObject.transform.localScale, gameObject.transform.position));
            }
            else
            {
                setting.Position = gameObject.transform.position;
                setting.Scale = gameObject.transform.localScale;
            }
        }
        else
        {
            Debug.LogError("Failed to save aspect ratio - must be in editor and not in play mode");
        }
    }

    private void UpdateAspectRatio(AspectRatio aspectRatio)
    {
        CurrentSetting = GetSetting(aspectRatio);
        // With no entry for the ratio, the transform keeps whatever position and scale it has in
        // the scene.
        if (CurrentSetting != null)
        {
            gameObject.transform.position = CurrentSetting.Position;
            gameObject.transform.localScale = CurrentSetting.Scale;
        }
    }


    private AspectRatioSetting GetSetting(AspectRatio aspectRatio)
    {
        AspectRatioSetting setting = null;
        // A null list yields no setting; if several entries share a ratio, the first one wins.
        if (this.Settings != null)
        {
            foreach (var item in Settings)
            {
                if (item.AspectRatio == aspectRatio)
                {
                    setting = item;
                    break;
                }
            }
        }

        return setting;
    }
}
