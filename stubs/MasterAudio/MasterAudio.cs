// Stand-in for Master Audio (DarkTonic.MasterAudio): no sound device; it keeps bus volumes, paused buses and the playlist, and writes one line per sound it would play.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        static readonly Dictionary<string, string> groupBus = new Dictionary<string, string>();
        static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();
        static readonly HashSet<string> pausedBuses = new HashSet<string>();
        static string playlist;
        static float playlistVolume = 1;

        public static float MasterVolumeLevel { get; set; } = 1;
        public static float PlaylistMasterVolume { get; set; } = 1;

        // Which bus a sound group plays on (set up in the scene in Unity); a group on no bus plays on master only.
        public static void RouteGroupToBus(string sType, string busName) => groupBus[sType] = busName;

        public static void SetBusVolumeByName(string busName, float newVolume) => busVolumes[busName] = newVolume;
        public static void PauseBus(string busName) => pausedBuses.Add(busName);
        public static void UnpauseBus(string busName) => pausedBuses.Remove(busName);

        public static bool PlaySound(string sType, float volumePercentage = 1) => play(sType, volumePercentage, null, 0, "");

        public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0)
            => play(sType, volumePercentage, pitch, delaySoundTime, $" at ({sourcePosition.x:0.##}, {sourcePosition.y:0.##})");

        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1)
            => play(sType, volumePercentage, null, 0, " following " + sourceTrans.name);

        static bool play(string sType, float volume, float? pitch, float delay, string where)
        {
            groupBus.TryGetValue(sType, out string bus);
            if (bus != null && pausedBuses.Contains(bus))
                return false;
            float busVolume = bus != null && busVolumes.TryGetValue(bus, out float b) ? b : 1;
            Debug.Log($"[sound] {sType}{where} volume {volume * busVolume * MasterVolumeLevel:0.##}"
                + (pitch.HasValue ? $" pitch {pitch.Value:0.##}" : "") + (delay > 0 ? $" after {delay:0.##}s" : "")
                + (bus != null ? " bus " + bus : ""));
            return true;
        }

        public static void StartPlaylist(string playlistName)
        {
            playlist = playlistName;
            Debug.Log($"[music] playlist {playlist} volume {playlistVolume * PlaylistMasterVolume:0.##}");
        }

        // Callers fade in 0 seconds: the new volume holds at once.
        public static void FadePlaylistToVolume(float targetVolume, float fadeTime) => playlistVolume = targetVolume;
    }
}
