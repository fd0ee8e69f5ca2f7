/*
 * Player settings saved through ISerializable under one-letter keys. The deserializing constructor
 * reads the same six keys that GetObjectData writes, so both must change together.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class Settings : ISerializable
{
    [Range(0f, 1f)]
    public float MusicVolume = 0.5f;
    [Range(0f, 1f)]
    public float EffectsVolume = 0.5f;
    public bool VibrationsEnabled;
    public bool CameraShakeEnabled = true;
    public enum SettingsPositions
    {
        MusicVolume = 0,
        EffectsVolume = 1,
        VibrationsEnabled = 2,
        CameraShakeEnabled = 3,
        None = 4
    }
    public enum Languages
    {
        English = 0
    }
    public enum ControlsModes
    {
        Standard  = 0,
        ScreenClick = 1
    }
    public ControlsModes controlsMode;

    public bool isAdsButtonTutorialShow;

    //deserialize
    public Settings(SerializationInfo info, StreamingContext ctxt)
    {
        // SerializationInfo.GetValue throws when a key is absent, so data saved without any of
        // these keys cannot be loaded.
        MusicVolume = (float)info.GetValue("M", typeof(float));
        EffectsVolume = (float)info.GetValue("E", typeof(float));
        VibrationsEnabled = (bool)info.GetValue("V", typeof(bool));
        CameraShakeEnabled = (bool)info.GetValue("C", typeof(bool));
        isAdsButtonTutorialShow = (bool)info.GetValue("T", typeof(bool));

        // The mode is stored as an int and cast back, so 1 loads as ScreenClick.
        controlsMode = (ControlsModes)(int)info.GetValue("A",typeof(int));
    }

    /// <summary>
    /// Used for fresh settings, which keep the field defaults: both volumes at 0.5 and camera shake
    /// on.
    /// </summary>
    public Settings(  ) {

    }

    //serialize
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("M", MusicVolume);
        info.AddValue("E", EffectsVolume);
        info.AddValue("V", VibrationsEnabled);
        info.AddValue("C", CameraShakeEnabled);
        info.AddValue("T", isAdsButtonTutorialShow);
        info.AddValue("A", (int)controlsMode);
    }
}
