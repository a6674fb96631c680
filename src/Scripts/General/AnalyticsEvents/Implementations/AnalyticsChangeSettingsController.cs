/*
 * Collects old and new values for each user setting until AnalyticsEvents sends change_settings,
 * then reports only the settings whose pair differs. Each Change method overwrites its pair, and
 * WasChanged checks whether any pair differs. GetParameters builds the event, and Clear resets the
 * pairs so that the next round of edits starts with nothing changed.
 */
using System.Collections.Generic;
using ShooterEngine.General.AnalyticsEvents.Interfaces;

namespace ShooterEngine.General.AnalyticsEvents.Implementations
{
    public class AnalyticsChangeSettingsController : IAnalyticsChangeSettingsController
    {
        string _oldNick;
        string _newNick;
        
        string _oldLanguage;
        string _newLanguage;
        
        string _oldServer;
        string _newServer;
        
        string _oldControls;
        string _newControls;

        float _oldMusicVolume;
        float _newMusicVolume;

        float _oldSoundsVolume;
        float _newSoundsVolume;

        /// <summary>
        /// Scene name used as the event's source; Clear leaves it as it is, and AnalyticsEvents
        /// overwrites it on every SetCurrentScene.
        /// </summary>
        string _currentScene;

        /// <summary>
        /// Strings are compared by value and floats exactly, so a volume moved away and back to the
        /// same value counts as unchanged, while 0.5 to 0.50001 counts as changed.
        /// </summary>
        public bool WasChanged => _oldNick != _newNick || _oldLanguage != _newLanguage ||
                                  _oldServer != _newServer || _oldControls != _newControls || _oldMusicVolume != _newMusicVolume ||
                                  _oldSoundsVolume != _newSoundsVolume;

        public void ChangeNickname(string oldNick, string newNick)
        {
            _oldNick = oldNick;
            _newNick = newNick;
        }

        public void ChangeLanguage(string oldLanguage, string newLanguage)
        {
            _oldLanguage = oldLanguage;
            _newLanguage = newLanguage;
        }

        public void ChangeServer(string oldServer, string newServer)
        {
            _oldServer = oldServer;
            _newServer = newServer;
        }

        public void ChangeControls(string oldControls, string newControls)
        {
            _oldControls = oldControls;
            _newControls = newControls;
        }

        public void ChangeMusicVolume(float oldMusicVolume, float newMusicVolume)
        {
            _oldMusicVolume = oldMusicVolume;
            _newMusicVolume = newMusicVolume;
        }

        public void ChangeSoundVolume(float oldSoundsVolume, float newSoundsVolume)
        {
            _oldSoundsVolume = oldSoundsVolume;
            _newSoundsVolume = newSoundsVolume;
        }

        public void SetCurrentScene(string currentScene)
        {
            _currentScene = currentScene;
        }

        /// <summary>
        /// Example: after ChangeNickname("a", "b") and ChangeServer("eu", "eu") only, the result
        /// holds old_name, new_name and source; the equal server pair is left out. Volumes add only
        /// a true flag, not the values. source is always present, even when nothing changed.
        /// </summary>
        public Dictionary<string, object> GetParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            if (_oldNick != _newNick)
            {
                parameters["old_name"] = _oldNick;
                parameters["new_name"] = _newNick;
            }

            if (_oldLanguage != _newLanguage)
            {
                parameters["old_language"] = _oldLanguage;
                parameters["new_language"] = _newLanguage;
            }

            if (_oldServer != _newServer)
            {
                parameters["old_server"] = _oldServer;
                parameters["new_server"] = _newServer;
            }

            if (_oldControls != _newControls)
            {
                parameters["old_control"] = _oldControls;
                parameters["new_control"] = _newControls;
            }

            if (_oldMusicVolume != _newMusicVolume)
            {
                parameters["music_volume"] = true;
            }

            if (_oldSoundsVolume != _newSoundsVolume)
            {
                parameters["sound_volume"] = true;
            }

            parameters["source"] = _currentScene;
            
            return parameters;
        }

        /// <summary>
        /// Nulls and zeros make every pair equal again, so WasChanged stays false until a Change
        /// call passes differing values.
        /// </summary>
        public void Clear()
        {
            _oldNick = null;
            _newNick = null;
            _oldLanguage = null;
            _newLanguage = null;
            _oldServer = null;
            _newServer = null;
            _oldControls = null;
            _newControls = null;
            _oldMusicVolume = 0f;
            _newMusicVolume = 0f;
            _oldSoundsVolume = 0f;
            _newSoundsVolume = 0f;
        }
    }
}
